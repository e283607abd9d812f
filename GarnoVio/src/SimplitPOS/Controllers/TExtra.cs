namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Text helpers of the controllers (FreeFormController; written from its callers).
    /// </summary>
    public static class TExtra
    {
        /// <summary>The word without surrounding spaces; null becomes "".</summary>
        public static string GetWordSpace(string sWord)
        {
            return (sWord ?? "").Trim();
        }
    }
}
