namespace GarnoVio.PelvavexPOS.Controllers
{
    /// <summary>
    /// Texts the controllers use when a request body is missing (ImageController; written from its callers).
    /// </summary>
    public static class Cfg
    {
        public static class OthersMsg
        {
            public const string oDtoIsNull = "The request body is empty.";
        }
    }
}
