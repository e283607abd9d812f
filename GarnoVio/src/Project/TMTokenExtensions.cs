namespace GarnoVio.Project
{
    /// <summary>
    /// Marks and separators of the online-lookup queries: a mark stands for itself, a separator
    /// is its first character.
    /// </summary>
    public static class TMTokenExtensions
    {
        public static string TMToken(this string sMark)
        {
            return sMark;
        }

        public static char TMChar(this string sSeparator)
        {
            return sSeparator[0];
        }
    }
}
