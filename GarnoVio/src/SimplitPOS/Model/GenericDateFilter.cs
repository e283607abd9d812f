namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>Request of the date-filtered cash-box queries: the encrypted key and the POS date.</summary>
    public class GenericDateFilter
    {
        public class Request
        {
            public string key { get; set; }
            public string pos_date { get; set; }
        }
    }
}
