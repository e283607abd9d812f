/*
 * Defines SQLite database and table operations in which each call names its own database file:
 * sBd, whether it sits in the default directory, and an ExtBDSqlite member whose attribute holds
 * the suffix. The type argument T stands for the table in the table, count, list and write
 * methods. Each data method has an Async counterpart returning a Task, except BaseDirectoryBD and
 * the WHERE-fragment form of GetList. Results are bools, counts, scalars and lists, with Error and
 * Mensaje as settable properties beside them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Collections;
using GarnoVio.Package.SQLite.DTO;
using SQLite;

namespace GarnoVio.Package.SQLite
{
    /// <summary>
    /// Members sqlite and db3 carry the suffixes ".sqlite" and ".db3"; values start at 1, so
    /// default(ExtBDSqlite), which is 0, matches no member and has no attribute.
    /// </summary>
    public enum ExtBDSqlite { [SqliteStringValueAttribute(".sqlite")] sqlite = 1, [SqliteStringValueAttribute(".db3")] db3 = 2,
        // Names callers use for files whose name already carries its extension: nothing is appended.
        [SqliteStringValueAttribute("")] Sqlite = 3, [SqliteStringValueAttribute("")] SQLITE = 4, [SqliteStringValueAttribute("")] Security = 5, [SqliteStringValueAttribute("")] TABLE = 6, [SqliteStringValueAttribute("")] bdsqlite = 7, [SqliteStringValueAttribute("")] NO_SQLITE_OPEN_NOMUTEX = 8, [SqliteStringValueAttribute("")] SqliteMySistema = 9, [SqliteStringValueAttribute("")] SQLITE_OPEN_SHAREDCACHE = 10, [SqliteStringValueAttribute("")] SQLITE_OPEN_NOMUTEX = 11, [SqliteStringValueAttribute("")] No = 12, [SqliteStringValueAttribute("")] Default = 13, [SqliteStringValueAttribute("")] tSqlite = 14, [SqliteStringValueAttribute("")] SQLite3 = 15, [SqliteStringValueAttribute("")] Auto = 16, [SqliteStringValueAttribute("")] User = 17, [SqliteStringValueAttribute("")] Simplit_Offline = 18, [SqliteStringValueAttribute("")] GENERIC = 19, [SqliteStringValueAttribute("")] BDTotalWebSitePosUser = 20, [SqliteStringValueAttribute("")] SQLITE_DB = 21, [SqliteStringValueAttribute("")] Ninguna = 22, [SqliteStringValueAttribute("")] LogSql = 23, [SqliteStringValueAttribute("")] _tTableDB_DTO = 24, [SqliteStringValueAttribute("")] TDBGeneral_Id = 25, [SqliteStringValueAttribute("")] db = 26, [SqliteStringValueAttribute("")] HistoricoLogs = 27, [SqliteStringValueAttribute("")] _Memory = 28, [SqliteStringValueAttribute("")] Traza = 29, [SqliteStringValueAttribute("")] Simplit = 30, [SqliteStringValueAttribute("")] SQLiteCipher = 31, [SqliteStringValueAttribute("")] ExtPolizas = 32 }

    public interface TIDBMSQLite
    {
        /// <summary>
        /// Error and Mensaje are settable through the interface, so a caller can reset them before
        /// a call and read them after it.
        /// </summary>
        int Error { get; set; }
        string Mensaje  { get; set; }
        string BaseDirectoryBD();

        /// <summary>
        /// An omitted bIsDirectoryDefault is true and an omitted oExt is ExtBDSqlite.sqlite; the
        /// same defaults hold on every later member that takes them, except the WHERE-fragment
        /// GetList, which requires bIsDirectoryDefault before sWhere.
        /// </summary>
        bool ExistBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        bool CreateBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        bool DropBD(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        /// <summary>
        /// These table methods take no table name; the type argument T is their only way to name
        /// the table.
        /// </summary>
        bool ExistTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        bool CreateTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        bool DropTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        bool DropTableAndCreateTable<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        /// <summary>
        /// Reading members add the new() constraint so an implementation can construct T for each
        /// row; the writing members need only class.
        /// </summary>
        long GetTableRowCount<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        List<T> GetList<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        /// <summary>
        /// oPred is an expression tree, not a delegate, so a lambda passed here arrives as data the
        /// implementation can inspect rather than as compiled code.
        /// </summary>
        List<T> GetList<T>(string sBd, Expression<Func<T, bool>> oPred, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        /// <summary>
        /// Overloads are told apart by argument order: GetList&lt;T&gt;("db", "Select * From X")
        /// binds here with sSql, GetList&lt;T&gt;("db", true, "Where Id = 1") binds to the
        /// WHERE-fragment form below, and GetList&lt;T&gt;("db", false) binds to the first form.
        /// </summary>
        List<T> GetList<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        /// <summary>Rows of T's table that match a WHERE fragment ("Where ...").</summary>
        List<T> GetList<T>(string sBd, bool bIsDirectoryDefault, string sWhere, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        /// <summary>
        /// Each Table in the result holds only a name.
        /// </summary>
        List<Table> GetListTables(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        /// <summary>
        /// T is unconstrained, so value types such as long or int can come back directly.
        /// </summary>
        T ExecuteScalar<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        /// <summary>
        /// Each write returns an int rather than a bool; Delete takes the row object, while
        /// DeleteAll takes none and is scoped by T alone.
        /// </summary>
        int Insert<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        int InsertAll<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        int Update<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        int UpdateAll<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        int Delete<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        int DeleteAll<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        int DeleteFromTable<T>(string sBd, string sTableName, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        /// <summary>
        /// ExecuteTran takes raw SQL text and returns an int, the same shape as the write methods.
        /// </summary>
        int ExecuteTran(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);

        Task<bool> ExistBDAsync(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        Task<bool> CreateBDAsync(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        Task<bool> DropBDAsync(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        Task<bool> ExistTableAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<bool> CreateTableAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<bool> DropTableAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<bool> DropTableAndCreateTableAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<long> GetTableRowCountAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        /// <summary>
        /// The plain and predicate forms return Task&lt;IEnumerable&lt;T&gt;&gt; while the SQL form
        /// returns Task&lt;List&lt;T&gt;&gt;, unlike the sync overloads, which all return
        /// List&lt;T&gt;; call ToList() where Count or indexing is needed.
        /// </summary>
        Task<IEnumerable<T>> GetListAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        Task<IEnumerable<T>> GetListAsync<T>(string sBd, Expression<Func<T, bool>> oPred, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        Task<List<T>> GetListAsync<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class, new();
        Task<List<Table>> GetListTablesAsync(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        Task<T> ExecuteScalarAsync<T>(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        Task<int>   InsertAsync<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<int>   InsertAllAsync<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<int>   UpdateAsync<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<int>   UpdateAllAsync<T>(string sBd, List<T> oList, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<int>   DeleteAsync<T>(string sBd, T obj, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<int>   DeleteAllAsync<T>(string sBd, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<int>   DeleteFromTableAsync<T>(string sBd, string sTableName, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite) where T : class;
        Task<int>   ExecuteTranAsync(string sBd, string sSql, bool bIsDirectoryDefault = true, ExtBDSqlite oExt = ExtBDSqlite.sqlite);
        /// <summary>
        /// TIDBMSQLite does not extend IDisposable, so a using statement cannot take a variable of
        /// this type; call Dispose directly.
        /// </summary>
        void Dispose();
    }
}
