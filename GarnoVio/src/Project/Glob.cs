namespace GarnoVio.Project
{
    /// <summary>
    /// Result codes of the Zinli SQLite store (TSqliteZinli): 0 no error, 1 done, 2 exception.
    /// </summary>
    public static class Glob
    {
        public const int FALSE = 0;
        public const int TRUE = 1;
        public const int SUCCESS_EXE = 1;
        public const int TRY_CATCH_ERROR = 2;
    }
}
