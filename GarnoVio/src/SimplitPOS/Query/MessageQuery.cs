namespace GarnoVio.SimplitPOS.Query
{
    /// <summary>Error texts of the currency jobs (MultiCurrencyDAL).</summary>
    public static class MessageQuery
    {
        public const string GET_ERROR = "Error getting the currencies";
        public const string GET_ERROR_CATCH = "Unexpected error getting the currencies";
        public const string CREATE_ERROR = "Error saving the currencies";
        public const string IDENT_ERROR = "Currency not found";
    }
}
