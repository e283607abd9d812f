/*
 * A request body carrying a new factor and rounding quantity along with user credentials.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class PostCurrencyFactor
    {
        public decimal factor { get; set; }
        public int roundQty { get; set; }
        /// <summary>
        /// codUser defaults to an empty string, while password stays null unless it is set.
        /// </summary>
        public string codUser { get; set; } = "";
        public string password { get; set; }
    }
}
