namespace GarnoVio.Project
{
    /// <summary>
    /// Zero values the Z-report models start with.
    /// </summary>
    public static class Const
    {
        public const int cInt0 = 0;
        public const double cDouble0 = 0;
    }
}
