/*
 * A narrower currency shape that has no active, roundQty, denoms or oriCountry fields.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class GetCurrency_login
    {
        public int id { get; set; }
        public string idCountry { get; set; }
        public string symbol { get; set; }
        public string name { get; set; }
        public decimal factor { get; set; }
        public int typeDecimal { get; set; }
    }
}
