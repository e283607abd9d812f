/*
 * Keeps a local SQLite store of station resource snapshots, resource details and disk details, and
 * tracks which rows still need uploading through their DateSync column. The insert and read
 * methods first run TInitDBSQLiteStationResources, which creates the database file and its three
 * tables. They go on only when that step reports success. The update and delete methods skip it
 * and write straight to the file. Every public method returns a code and message pair (plus lists
 * for the readers) instead of throwing, and each status passes through TReturnCodeErrorMessate, so
 * a later step's status replaces an earlier one.
 */
using System;
using System.Collections.Generic;

using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using static GarnoVio.Project.Model.TStationResources_Sqlite;
using GarnoVio.Project.Model;
using TExtBDSqlite = GarnoVio.Package.SQLite.ExtBDSqlite;

namespace GarnoVio.SimplitPOS.Util
{
    public static class TStationResourcesSqlite
    {
        /// <summary>
        /// Path of the database file used by every method here, built from the application base
        /// directory; as a public static field, assigning it redirects all later reads and writes.
        /// </summary>
        public static string _DBGarnoVioStationResources = AppDomain.CurrentDomain.BaseDirectory + "/dbgarnoVioStationResources.s3db";

        /// <summary>
        /// Creates the database file, then the three tables, passing the reset flag whenever
        /// TConstantApi.SQLite_Reset is 1. Tables are created only if the database step left
        /// tDBMSQLite.Error at nA_OK. The status after the three CreateTable calls is read once, so
        /// the returned pair reflects what tDBMSQLite holds after the third call. An exception
        /// becomes nA_ERR with its message.
        /// </summary>
        public static ValueTuple<int, string> TInitDBSQLiteStationResources()
        {
            int cError = TConstantApi.nA_OK;
            string dError = "";

            TDBMSQLite tDBMSQLite = new TDBMSQLite();
            try
            {
                bool resp_CreateBD = tDBMSQLite.CreateBD(_DBGarnoVioStationResources, TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);
                // Copies the database step's status into the result, so when the table block is
                // skipped this failure is what the caller receives.
                TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);

                if (tDBMSQLite.Error == TConstantApi.nA_OK)
                {
                    bool resp_CreateTable_TStationResources_Sqlite = tDBMSQLite.CreateTable<TStationResources_Sqlite_Model>(_DBGarnoVioStationResources,TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);
                    bool resp_CreateTable_SistemDisk = tDBMSQLite.CreateTable<SystemDisk_Model>(_DBGarnoVioStationResources,TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);
                    bool resp_CreateTable_SistemResources = tDBMSQLite.CreateTable<SystemResourcesSQLIte_Model>(_DBGarnoVioStationResources,TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);

                    TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);
                }
            }
            catch (Exception ex)
            {
                TReturnCodeErrorMessate(TConstantApi.nA_ERR, ex.Message, ref cError, ref dError);
            }
            finally
            {
                tDBMSQLite = null;
            }

            return new ValueTuple<int, string>(cError, dError);
        }

        /// <summary>
        /// Runs the initializer before every insert, so a missing file or table is created first;
        /// if initialization fails, its code and message are returned and no insert is tried.
        /// </summary>
        public static ValueTuple<int, string> TInsertStationResources(TStationResources_Sqlite_Model Obj)
        {
            int cError = TConstantApi.nA_OK;
            string dError = "";

            ValueTuple<int, string> valResp = TInitDBSQLiteStationResources();
            TReturnCodeErrorMessate(valResp.Item1, valResp.Item2, ref cError, ref dError);

            if (cError == TConstantApi.nA_OK)
            {
                TDBMSQLite tDBMSQLite = new TDBMSQLite();
                try
                {
                    // The returned count is not inspected; success is judged only by
                    // tDBMSQLite.Error and Mensaje on the next line.
                    int resp = tDBMSQLite.Insert<TStationResources_Sqlite_Model>(_DBGarnoVioStationResources, Obj, TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);
                    TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);
                }
                catch (Exception ex)
                {
                    TReturnCodeErrorMessate(TConstantApi.nA_ERR, ex.Message, ref cError, ref dError);
                }
                finally
                {
                    tDBMSQLite = null;
                }
            }
            return new ValueTuple<int, string>(cError, dError);
        }

        /// <summary>
        /// Returns unsynced station resource rows. An empty or null result is turned into nA_ERR
        /// with a message, so an empty result and a failed query both come back as nA_ERR and
        /// differ only in the message. If an exception occurs before the query, the list stays as
        /// the empty one created at the start.
        /// </summary>
        public static ValueTuple<int, string, List<TStationResources_Sqlite_Model>> TGetStationResourcesNoSync()
        {
            int cError = TConstantApi.nA_OK;
            string dError = "";
            List<TStationResources_Sqlite_Model> lista = new List<TStationResources_Sqlite_Model>();

            try
            {
                ValueTuple<int, string> valResp = TInitDBSQLiteStationResources();
                // The initializer's status is copied first and then replaced by the query's status
                // when the query runs.
                TReturnCodeErrorMessate(valResp.Item1, valResp.Item2, ref cError, ref dError);

                if (valResp.Item1 == TConstantApi.nA_OK)
                {
                    // Rows not yet uploaded carry either the 1900-01-01 sentinel or null in
                    // DateSync. Newest rows come first.
                    string wc = $@"WHERE DateSync = '1900-01-01T00:00:00' or  DateSync is null ORDER BY Id DESC";
                    TDBMSQLite tDBMSQLite = new TDBMSQLite();
                    lista = tDBMSQLite.GetList<TStationResources_Sqlite_Model>(_DBGarnoVioStationResources, wc,
                        TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);

                    TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);

                    if (tDBMSQLite.Error == TConstantApi.nA_OK)
                    {
                        // The empty check runs only when the query itself succeeded, so a query
                        // error keeps its own message.
                        if (THelperValidate.TIsNullOrEmpty(lista))
                        {
                            TReturnCodeErrorMessate(TConstantApi.nA_ERR, "No existen registros sin sincronizar", ref cError, ref dError);
                        }
                    }
                    tDBMSQLite = null;
                }
            }
            catch (Exception ex)
            {
                TReturnCodeErrorMessate(TConstantApi.nA_ERR, ex.Message, ref cError, ref dError);
            }
            finally
            {
            }
            return new ValueTuple<int, string, List<TStationResources_Sqlite_Model>>(cError, dError, lista);
        }

        /// <summary>
        /// Marks one row as synced, without running the initializer, so the file and table must
        /// already exist. The SQL starts with the fragment from
        /// CMD_Sqlite_Update_TStationResources_Sql and appends SET and WHERE clauses. Because nId
        /// is a long, it is written as a bare number. The timestamp uses the yyyy-MM-dd HH:mm:ss
        /// format, whose text differs from the T-separated sentinel.
        /// </summary>
        public static ValueTuple<int, string> TUpdateStationResources(long nId)
        {
            int cError = TConstantApi.nA_OK;
            string dError = "";

            TDBMSQLite tDBMSQLite = new TDBMSQLite();
            try
            {

                // Setting DateSync to the current local time moves the row off the sentinel, so it
                // no longer appears in TGetStationResourcesNoSync.
                int resp = tDBMSQLite.ExecuteTran(_DBGarnoVioStationResources, TCommandSqlite.CMD_Sqlite_Update_TStationResources_Sql() + string.Format(@"
                    SET DateSync = '{0}'
                    WHERE Id = {1}
                    ", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), nId), TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);

                TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);

            }
            catch (Exception ex)
            {
                TReturnCodeErrorMessate(TConstantApi.nA_ERR, ex.Message, ref cError, ref dError);
            }
            finally
            {
                tDBMSQLite = null;
            }
            return new ValueTuple<int, string>(cError, dError);
        }

        /// <summary>
        /// Inserts Obj into the store, optionally clearing or flagging the station's earlier rows
        /// first. T only supplies the table name for the DELETE and UPDATE statements; Obj is
        /// passed to Insert typed as Object.
        /// </summary>
        public static ValueTuple<int, string> TInsertStationResourcesInfo<T>(Object Obj, string stationId, bool isReset = false, bool isDelete = false)
        {
            int cError = TConstantApi.nA_OK;
            string dError = "";

            ValueTuple<int, string> valResp = TInitDBSQLiteStationResources();
            TReturnCodeErrorMessate(valResp.Item1, valResp.Item2, ref cError, ref dError);

            if (cError == TConstantApi.nA_OK)
            {
                TDBMSQLite tDBMSQLite = new TDBMSQLite();

                try
                {
                    if (isDelete)
                    {
                        // Convert.ToInt32 turns isReset into 1 for true and 0 for false, and the
                        // DELETE runs only when that number equals nA_OK.
                        if (Convert.ToInt32(isReset) == TConstantApi.nA_OK)
                        {
                            int respDelete = tDBMSQLite.ExecuteTran(_DBGarnoVioStationResources,
                                $@"DELETE FROM {typeof(T).Name} where {typeof(T).Name}.StationId = {TSqlLiteral(stationId)};",
                            TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);
                        }

                        // Runs whenever isDelete is set, after any DELETE. It sets is_active to 1
                        // when isReset is true and 0 otherwise on the station's remaining rows.
                        // stationId goes through TSqlLiteral, so quotes in it are doubled.
                        int resp = tDBMSQLite.ExecuteTran(_DBGarnoVioStationResources,
                            $@"UPDATE {typeof(T).Name} set is_active = {Convert.ToInt32(isReset)} where {typeof(T).Name}.StationId = {TSqlLiteral(stationId)};",
                            TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);
                    }
                    // The insert runs whether or not isDelete is set. The DELETE and UPDATE
                    // results are not checked, so the returned status is what tDBMSQLite holds
                    // after the insert.
                    int respObj = tDBMSQLite.Insert<Object>(_DBGarnoVioStationResources, Obj,
                        TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);

                    TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);
                }
                catch (Exception ex)
                {
                    TReturnCodeErrorMessate(TConstantApi.nA_ERR, ex.Message, ref cError, ref dError);
                }
                finally
                {
                    tDBMSQLite = null;
                }
            }
            return new ValueTuple<int, string>(cError, dError);
        }

        /// <summary>
        /// Sets order_receipt_flag to 0 on every TStation_Model row whose stationId matches. Table
        /// and column names come from nameof, so renaming the model or property changes the SQL.
        /// This method does not run the initializer.
        /// </summary>
        public static ValueTuple<int, string> TUpdateReset(string stationId)
        {
            int cError = TConstantApi.nA_OK;
            string dError = "";

            TDBMSQLite tDBMSQLite = new TDBMSQLite();
            try
            {
                int respDelete = tDBMSQLite.ExecuteTran(_DBGarnoVioStationResources,
                    $@"Update {nameof(TStation_Model)} set order_receipt_flag = 0 where {nameof(TStation_Model.stationId)} = {TSqlLiteral(stationId)};",
                    TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);

                TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);

            }
            catch (Exception ex)
            {
                TReturnCodeErrorMessate(TConstantApi.nA_ERR, ex.Message, ref cError, ref dError);
            }
            finally
            {
                tDBMSQLite = null;
            }

            return new ValueTuple<int, string>(cError, dError);
        }

        #region Info

        /// <summary>
        /// Returns unsynced resource rows together with all disk rows, both newest first. Only the
        /// resource list decides the empty-result error: with no unsynced resource rows the result
        /// is nA_ERR even if disk rows exist, and an empty disk list alone is not an error.
        /// </summary>
        public static ValueTuple<int, string, List<SystemResourcesSQLIte_Model>, List<SystemDisk_Model> > TGetStationResourcesInfoNoSync()
        {
            int cError = TConstantApi.nA_OK;
            string dError = "";
            List<SystemResourcesSQLIte_Model> lista = new List<SystemResourcesSQLIte_Model>();
            List<SystemDisk_Model> listaDisk = new List<SystemDisk_Model>();

            try
            {
                ValueTuple<int, string> valResp = TInitDBSQLiteStationResources();
                TReturnCodeErrorMessate(valResp.Item1, valResp.Item2, ref cError, ref dError);

                if (valResp.Item1 == TConstantApi.nA_OK)
                {
                    string wc = $@"WHERE DateSync = '1900-01-01T00:00:00' or  DateSync is null ORDER BY Id DESC";
                    string wcd = $@"ORDER BY Id DESC";
                    TDBMSQLite tDBMSQLite = new TDBMSQLite();
                    lista = tDBMSQLite.GetList<SystemResourcesSQLIte_Model>(_DBGarnoVioStationResources, wc,TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);
                    listaDisk = tDBMSQLite.GetList<SystemDisk_Model>(_DBGarnoVioStationResources, wcd, TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);

                    // Read once after both queries, so the status reflects the state after the
                    // disk query.
                    TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);

                    if (tDBMSQLite.Error == TConstantApi.nA_OK)
                    {
                        if (THelperValidate.TIsNullOrEmpty(lista))
                        {
                            TReturnCodeErrorMessate(TConstantApi.nA_ERR, "No existen registros sin sincronizar", ref cError, ref dError);
                        }
                    }
                    tDBMSQLite = null;
                }
            }
            catch (Exception ex)
            {
                TReturnCodeErrorMessate(TConstantApi.nA_ERR, ex.Message, ref cError, ref dError);
            }
            finally
            {
            }
            return new ValueTuple<int, string, List<SystemResourcesSQLIte_Model>, List<SystemDisk_Model>>(cError, dError, lista, listaDisk);
        }

        /// <summary>
        /// Clears station rows in two steps: first the statement built by
        /// TCommandSqlite.DeleteSyncRows, then the disk rows. The first statement's result is not
        /// checked on its own; the returned status is read after the second DELETE.
        /// </summary>
        public static ValueTuple<int, string> TDeleteSyncRows(string stationId)
        {
            int cError = TConstantApi.nA_OK;
            string dError = "";

            TDBMSQLite tDBMSQLite = new TDBMSQLite();
            try
            {
                int respDelete = tDBMSQLite.ExecuteTran(_DBGarnoVioStationResources, TCommandSqlite.DeleteSyncRows(stationId),
                   TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);

                // All disk rows of the station are deleted, synced or not, since this statement
                // has no DateSync condition.
                respDelete = tDBMSQLite.ExecuteTran(_DBGarnoVioStationResources, $@"DELETE FROM {typeof(SystemDisk_Model).Name} where StationId = {TSqlLiteral(stationId)};",
                   TConstantApi.SQLite_Reset == 1, TExtBDSqlite.Security);

                TReturnCodeErrorMessate(tDBMSQLite.Error, tDBMSQLite.Mensaje, ref cError, ref dError);
            }
            catch (Exception ex)
            {
                TReturnCodeErrorMessate(TConstantApi.nA_ERR, ex.Message, ref cError, ref dError);
            }
            finally
            {
                tDBMSQLite = null;
            }
            return new ValueTuple<int, string>(cError, dError);
        }

        #endregion

        #region Manejador Error

        /// <summary>
        /// Overwrites rather than combines: the output pair always takes the newest code and
        /// message, so a success reported after a failure replaces that failure.
        /// </summary>
        private static void TReturnCodeErrorMessate(int cError, string dError, ref int nError, ref string mError)
        {
            nError = cError;
            mError = dError;
        }

        #endregion

        /// <summary>
        /// Builds a SQL string literal. Null becomes the bare word NULL; any other text is wrapped
        /// in single quotes with each inner quote doubled, so st'1 becomes 'st''1'. In a StationId
        /// = NULL comparison SQL yields unknown, so a null stationId matches no rows.
        /// </summary>
        private static string TSqlLiteral(string value)
        {
            return value == null ? "NULL" : "'" + value.Replace("'", "''") + "'";
        }
    }
}
