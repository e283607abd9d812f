namespace GarnoVio.PerSimplitPos
{
    /// <summary>
    /// Result codes of the spooler call (InvokeSpooler; written from its callers). OK is the code of
    /// a finished run.
    /// </summary>
    public static class Result
    {
        public const int OK = 0;
    }
}
