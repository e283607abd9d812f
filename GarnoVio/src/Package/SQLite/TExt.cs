namespace GarnoVio.Package.SQLite
{
    /// <summary>
    /// File extensions THelperSQLite opens its databases with. They differ, so THelperSQLite only
    /// creates missing tables and never drops them before a write.
    /// </summary>
    public static class TExt
    {
        public static ExtBDSqlite ExtBDSqlite()
        {
            return SQLite.ExtBDSqlite.Sqlite;
        }

        public static ExtBDSqlite ExtBDSqliteSQLBD()
        {
            return SQLite.ExtBDSqlite.db3;
        }
    }
}
