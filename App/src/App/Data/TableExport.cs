/*
 * Extension methods that push a List<T> or a DataTable into a database table, each through a new
 * SqlBulkLoader. Every method runs in the same order: seed Error from PayloadReader and clear
 * Mensaje, call one loader method, then copy the loader's Error and Mensaje back. The two static
 * fields are the only state, shared by all callers, so each call overwrites the result of the
 * previous one.
 */
using System.Collections.Generic;
using System.Data;
namespace App.Data
{
    internal static class TableExport
    {
        /// <summary>
        /// Holds the result of the last export only, because every method replaces it with the
        /// loader's own value when it finishes.
        /// </summary>
        private static int error;
        private static string mensaje;

        public static int Error
        {
            get { return error; }
            set { error = value; }
        }
        public static string Mensaje
        {
            get { return mensaje; }
            set { mensaje = value; }
        }

        #region <List>
        /// <summary>
        /// This overload takes a full connection string, and columns may stay null; it is passed
        /// unchanged to BulkInsert.
        /// </summary>
        public static void ExportList<T>(this List<T> list
             , string connectionString, string tableName, string[] columns = null)
             where T : class
        {
            // Error is seeded before the loader runs and is replaced by the loader's Error once
            // BulkInsert returns.
            Error = PayloadReader.ReadInt(6302);
            Mensaje = "";

            SqlBulkLoader d = new SqlBulkLoader();
            d.BulkInsert<T>(list, connectionString, tableName, columns);
            Error = d.Error;
            Mensaje = d.Mensaje;
        }
        /// <summary>
        /// Same flow as the connection-string overload, but the loader gets the server, database,
        /// user and password to connect with.
        /// </summary>
        public static void ExportList<T>(this List<T> list
             , string server, string database, string user, string password,
             string tableName, string[] columns = null)
            where T : class
        {
            Error = PayloadReader.ReadInt(6306);
            Mensaje = "";

            SqlBulkLoader d = new SqlBulkLoader();
            d.BulkInsertFromParts<T>(list, server, database, user, password, tableName, columns);
            Error = d.Error;
            Mensaje = d.Mensaje;
        }
        #endregion

        #region DataTable
        /// <summary>
        /// DataTable counterpart of ExportList: rows go through BulkInsertDataTable, with the
        /// optional column list.
        /// </summary>
        public static void ExportTable(this DataTable table, string connectionString, string tableName, string[] columns = null)
        {
            Error = PayloadReader.ReadInt(6310);
            Mensaje = "";
            SqlBulkLoader d = new SqlBulkLoader();
            d.BulkInsertDataTable(table, connectionString, tableName, columns);
            Error = d.Error;
            Mensaje = d.Mensaje;
        }
        public static void ExportTable(this DataTable table, string server,
        string database, string user, string password, string tableName, string[] columns = null)
        {
            Error = PayloadReader.ReadInt(6314);
            Mensaje = "";
            SqlBulkLoader d = new SqlBulkLoader();
            d.BulkInsertDataTableFromParts(table, server, database, user, password, tableName, columns);
            Error = d.Error;
            Mensaje = d.Mensaje;
        }
        /// <summary>
        /// These variants take no column list and call the loader's BulkCopy methods instead of the
        /// BulkInsert ones.
        /// </summary>
        public static void ExportTableSimple(this DataTable table, string connectionString, string tableName)
        {
            Error = PayloadReader.ReadInt(6318);
            Mensaje = "";
            SqlBulkLoader d = new SqlBulkLoader();
            d.BulkCopyDataTable(table, connectionString, tableName);
            Error = d.Error;
            Mensaje = d.Mensaje;
        }
        public static void ExportTableSimple(this DataTable table, string server,
            string database, string user, string password, string tableName)
        {
            Error = PayloadReader.ReadInt(6322);
            Mensaje = "";
            SqlBulkLoader d = new SqlBulkLoader();
            d.BulkCopyDataTableFromParts(table, server, database, user, password, tableName);
            Error = d.Error;
            Mensaje = d.Mensaje;
        }
        #endregion
    }
}
