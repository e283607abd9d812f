/*
 * A payment instrument whose id is an int and whose currency is a string.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class InstrumentPay
    {
        #region Property
        public int id { get; set; }
        public string cod { get; set; }
        public string name { get; set; }
        public string currency { get; set; }
        #endregion
    }
}
