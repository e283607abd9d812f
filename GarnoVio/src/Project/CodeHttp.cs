namespace GarnoVio.Project
{
    /// <summary>
    /// HTTP status numbers the SiTef BLL sends in its answers.
    /// </summary>
    public static class CodeHttp
    {
        public const int OK = 200;
        public const int InternalServerError = 500;
    }
}
