namespace GarnoVio
{
    /// <summary>How this build of the service runs: release or debug, and the language value the development app name passes.</summary>
    public static class TApp
    {
#if DEBUG
        public const bool IsRelease = false;
#else
        public const bool IsRelease = true;
#endif
        /// <summary>Language TSolvaTia_BLL passes where the station detail takes one.</summary>
        public const string APP_NAME_DEVELOPMENT_VALUE = "ES";
    }
}
