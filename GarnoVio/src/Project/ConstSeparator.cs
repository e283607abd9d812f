namespace GarnoVio.Project
{
    /// <summary>
    /// Separators of the fiscal-printer values (TPrintIF_BLL).
    /// </summary>
    public static class ConstSeparator
    {
        public const string cSlash = "/";
        public const string cDoubleQuotations = "\"";
    }
}
