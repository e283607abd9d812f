/*
 * A currency row carrying the same fields as GetCurrency, except roundQty, denoms and oriCountry.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class ListCurrency
    {
        public int id { get; set; }
        public string idCountry { get; set; }
        public string name { get; set; }
        public string symbol { get; set; }
        public decimal factor { get; set; }
        public bool active { get; set; }
        public int typeDecimal { get; set; }
    }
}
