namespace GarnoVio.PerSimplitPos
{
    /// <summary>
    /// Print options the spooler actions pass to TPublic.Print (SpoolerController; written from its
    /// callers). 0 is the plain print option the other callers use.
    /// </summary>
    public static class TSpooler
    {
        public const short UID_APRINTER_2020 = 0;
    }
}
