namespace GarnoVio.Project
{
    /// <summary>
    /// Error messages of the Zelle BLL.
    /// </summary>
    public static class Res_Constants
    {
        public static class TMessageError
        {
            public const string INTERNAL_SERVER_ERROR_QUERY_EN = "Internal server error executing the query.";
        }
    }
}
