namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>Result codes of the fingerprint jobs (TblFingerPrint.error starts at ErrorConnecSinc until filled).</summary>
    public static class ErrorPr
    {
        public const int OK = 0;
        public const int ErrorConnecSinc = 1;
    }
}
