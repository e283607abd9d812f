namespace GarnoVio.Project
{
    /// <summary>
    /// Default flag of a new station IP/name entry (nonzero: active).
    /// </summary>
    public static class R_Kernel
    {
        public const int DEFICIENT_VALUE = 1;
    }
}
