namespace GarnoVio.Project
{
    /// <summary>
    /// HTTP status numbers the BLLs return in their result tuples (fact sync).
    /// </summary>
    public static class THttp_StatusCode
    {
        public const int OK = 200;
        public const int InternalServerError = 500;
    }
}
