/*
 * Carries three string values, TaLicense, Vers and IdApp, as required data members with private
 * fields. The constructor assigns nothing, so all three stay null until a caller sets them, and
 * the setters accept null or empty text unchecked.
 */
using System.Runtime.Serialization;

namespace BraneNix.DTO
{
    public class TAppVers_DTO
    {
        private string _taLicense;
        private string _vers;
        private string _idApp;

        public TAppVers_DTO()
        {
        }

        [DataMemberAttribute(IsRequired = true)]
        public string TaLicense
        {
            get { return _taLicense; }
            set { _taLicense = value; }
        }

        [DataMemberAttribute(IsRequired = true)]
        public string Vers
        {
            get { return _vers; }
            set { _vers = value; }
        }

        [DataMemberAttribute(IsRequired = true)]
        public string IdApp
        {
            get { return _idApp; }
            set { _idApp = value; }
        }
    }
}
