namespace GarnoVio.Project
{
    /// <summary>
    /// States and defaults of a Zelle payment code (Zelle models).
    /// </summary>
    public static class Stc
    {
        /// <summary>Flag off (a new code is not synced).</summary>
        public const int DISABLE = 0;
        /// <summary>Status of a code already used; active codes have status 0.</summary>
        public const int LIQUIDATED = 1;
        /// <summary>Bank of a code whose bank was not chosen.</summary>
        public const int DEFAULT_ZELLE_BANK_ID = 0;
        /// <summary>Bank type of a confirmation not yet tied to a configured bank.</summary>
        public const int ZELLE_NEW_BANK = 0;
    }
}
