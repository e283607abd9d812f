namespace GarnoVio.PerSimplitPos
{
    /// <summary>
    /// Status codes the free-form print action reports (ImpFormaLibreController; written from its
    /// callers). Exception is the code of an unexpected failure.
    /// </summary>
    public static class CStatus
    {
        public const int Exception = 1;
    }
}
