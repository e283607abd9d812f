namespace GarnoVio.Project
{
    /// <summary>
    /// Protocol result texts of the Z-report answer.
    /// </summary>
    public static class THelperProtocol
    {
        public const string C_Success = "Success";
        public const string C_Fail = "Fail";
    }
}
