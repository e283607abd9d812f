/*
 * A payment instrument that refers to its currency by integer id.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class GetInstrumentPay
    {
        #region Property
        public string id { get; set; }
        public string name { get; set; }
        public int currencyId { get; set; }
        /// <summary>
        /// This defaults to an empty string, while the other strings stay null until set.
        /// </summary>
        public string codTaxs { get; set; } = "";
        #endregion
    }
}
