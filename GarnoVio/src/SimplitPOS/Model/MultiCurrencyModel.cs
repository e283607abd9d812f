/*
 * Data shapes for multiple currencies: MultiCurrencyModel pairs a boffice value and a decimal
 * factor with its Denom list, while GetMultiCurrency and its login variant carry currency lists.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class MultiCurrencyModel
    {
        public string boffice { get; set; }
        public decimal factor { get; set; }                
        public List<Denom> denoms { get; set; }
    }

    public class Denom
    {
        public int id { get; set; }
        public int idCountry { get; set; }
        public string name { get; set; }
        public decimal value { get; set; }
        public bool active { get; set; }
    }

    public class GetMultiCurrency
    {
        /// <summary>
        /// Defaults to an empty string so it is not null after construction; password and both
        /// lists stay null until assigned.
        /// </summary>
        public string codUser { get; set; } = "";
        public string password { get; set; }
        public List<GetCurrency> currency { get; set; }
        public List<GetInstrumentPay> paymentMethods { get; set; }
    }

    public class GetMultiCurrency_Login
    {        
        public List<GetCurrency_login> currency { get; set; }        
    }
}
