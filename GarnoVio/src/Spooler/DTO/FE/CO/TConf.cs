/*
 * Pairs an Empresa string with a Pass string, both stored and returned unchanged and null until
 * set.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
     public class TConf
    {
        public TConf()
        {

        }
        string _empresa;
        public string Empresa
        {
            get { return _empresa; }
            set { _empresa = value; }
        }
        string _pass;

        public string Pass
        {
            get { return _pass; }
            set { _pass = value; }
        }

        ~TConf()
        {

        }

    }
}
