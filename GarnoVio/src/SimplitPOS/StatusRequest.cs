namespace GarnoVio.SimplitPOS
{
    /// <summary>Status numbers InitDBDAL gives its results (0 stays "no error" as in TInfoEstatus_DTO).</summary>
    public static class StatusRequest
    {
        public const int Err = 1;
        public const int SaveOk = 2;
        public const int Conf = 3;
        public const int ConnectionServerBD = 4;
    }
}
