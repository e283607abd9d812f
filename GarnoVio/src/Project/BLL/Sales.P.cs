/*
 * Declares TSales_BLL with three constructors that forward an optional key and language to
 * TBase_GarnoVioProject.
 */
namespace GarnoVio.Project.BLL
{
    public class TSales_BLL : TBase_GarnoVioProject
	{
		public TSales_BLL() : base() {}
		public TSales_BLL( string sKey ) : base(sKey) {}
		public TSales_BLL( string sKey, string sLang ) : base(sKey, sLang) {}
    }
}
