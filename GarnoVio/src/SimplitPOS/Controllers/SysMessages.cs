namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Message texts by id (CashBoxController turn actions; written from its callers).
    /// </summary>
    public static class SysMessages
    {
        public static class MessageID
        {
            public const string MS000001 = "Internal server error";
        }
    }
}
