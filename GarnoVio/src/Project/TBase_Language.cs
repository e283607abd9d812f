namespace GarnoVio.Project
{
    /// <summary>
    /// Language codes the BLLs take as their default.
    /// </summary>
    public static class TBase_Language
    {
        public const string csEspaniol = "ES";
        public const string csEnglish = "EN";
    }
}
