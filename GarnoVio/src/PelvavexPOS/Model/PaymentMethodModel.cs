/*
 * Defines two payment-method shapes: GetPaymentMethod, a flat record of strings, the decimals tax,
 * retBase and retIva, and the integers difDays and insType, and PaymentMethod, whose urlImage
 * property builds an address from the configured domain and a stored logo value.
 */
using CalvoTia.Config;
using GarnoVio.Package;

namespace GarnoVio.PelvavexPOS.Model
{
    public class PaymentMethodModel
    {
        public class GetPaymentMethod
        {
            private string _sid;
            private string _sname;
            private string _stclass;
            private decimal _stax;
            private int _sdifDays;
            private decimal _sretBase;
            private decimal _sretIva;
            private int _sinsType;


            public GetPaymentMethod()
            {
            }

            public string id { get => _sid; set => _sid = value; }
            public string name { get => _sname; set => _sname = value; }
            public string tclass { get => _stclass; set => _stclass = value; }
            public decimal tax { get => _stax; set => _stax = value; }
            public int difDays { get => _sdifDays; set => _sdifDays = value; }
            public decimal retBase { get => _sretBase; set => _sretBase = value; }
            public decimal retIva { get => _sretIva; set => _sretIva = value; }
            public int insType { get => _sinsType; set => _sinsType = value; }
        }

        public class PaymentMethod
        {
            private string _sid;
            private string _sname;
            private GeneralConfig config = new GeneralConfig();
            private string _surlLogo = "";


            public PaymentMethod()
            {
            }

            public string id { get => _sid; set => _sid = value; }
            public string name { get => _sname; set => _sname = value; }
            
            public string urlImage
            {
                get
                {
                    // Each read calls GetDomain on this instance's own GeneralConfig and appends
                    // TDecrypting of the stored value; a null stored value adds nothing, since C#
                    // string concatenation treats null as empty, so the result is the domain
                    // alone. The setter stores its input unchanged, so reading urlImage does not
                    // return what was written.
                    return config.GetDomain() + (_surlLogo == null ? null : THelper_Encrypt_Compress.TDecrypting(_surlLogo));
                }
                set
                {
                    _surlLogo = value;
                }
            }
        }
    }
   
}
