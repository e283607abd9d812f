namespace GarnoVio.SimplitPOS
{
    /// <summary>Result numbers of the local SQLite helpers and whether their databases are reset (1) on creation.</summary>
    public static class TConstantApi
    {
        public const int nA_OK = 0;
        public const int nA_ERR = 1;
        public static int SQLite_Reset = 0;
    }
}
