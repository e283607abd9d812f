/*
 * A denomination with a decimal factor; idCountry is an int here, unlike the string idCountry in
 * the currency models.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class ListDenom
    {
        public int idDenom { get; set; }
        public int idCountry { get; set; }
        public string key { get; set; }
        public decimal factor { get; set; }
    }
}
