/*
 * Groups country, provider, company, password, token, a test flag and a Windows printer name into
 * one object, each a plain property with no validation and no defaults beyond the language's.
 */
namespace GarnoVio.Spooler.DTO.FE.CO
{
    public class Factelec
    {
        public Factelec()
        {

        }
        string _Pais;
        public string Pais
        {
            get { return _Pais; }
            set { _Pais = value; }
        }
        /// <summary>
        /// The property keeps the field's lower-case name; both bools in this class start false
        /// until set.
        /// </summary>
        bool _correlativoSA;

        public bool correlativoSA
        {
            get { return _correlativoSA; }
            set { _correlativoSA = value; }
        }

        string _proveedor;

        public string Proveedor
        {
            get { return _proveedor; }
            set { _proveedor = value; }
        }
        string _empresa;

        public string Empresa
        {
            get { return _empresa; }
            set { _empresa = value; }
        }
        /// <summary>
        /// Password and Token are stored and returned exactly as given; nothing in this class
        /// encodes, masks or clears them.
        /// </summary>
        string _password;

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        
        string _token;

        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }
        bool _testeo;

        public bool Testeo
        {
            get { return _testeo; }
            set { _testeo = value; }
        }

        /// <summary>
        /// The field name differs from the property ImpresoraWindows, and the value is null until
        /// set.
        /// </summary>
        string _Impresora;

        public string ImpresoraWindows
        {
            get { return _Impresora; }
            set { _Impresora = value; }
        }

        ~Factelec()
        {

        }


    }
}
