namespace GarnoVio.PerSimplitPos
{
    /// <summary>
    /// Titles, delays and flags the spooler actions use (SpoolerController; written from its callers).
    /// </summary>
    public static class Uid
    {
        public static class DialogBoxHeader
        {
            public const string Error = "Error";
            public const string ErrorInterno = "Error interno";
        }

        /// <summary>Pause in ms after each spooler call.</summary>
        public static class VeryLowLatency
        {
            public const int Value = 50;
        }

        /// <summary>The job comes through the spooler API, so it is not an offline document.</summary>
        public static class TagUsingSpooler
        {
            public const bool Value = false;
        }
    }
}
