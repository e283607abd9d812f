using GarnoVio.Package.SQLite;

namespace GarnoVio.Package
{
    /// <summary>
    /// Settings of the local offline database files.
    /// </summary>
    public static class THelper_BDSQLite
    {
        /// <summary>Extension passed with a path from TFuncSP.PathOfflineDB, which already ends in ".db3": nothing is appended.</summary>
        public const ExtBDSqlite ExtDB = ExtBDSqlite.SQLiteCipher;
    }
}
