/*
 * Writes SQL log rows into a separate SQLite logs database. Each ExportLogSql call makes sure the
 * database and the TblHistoricoLog table exist, then inserts one row stamped with the local time.
 * The row holds the encrypted current stack trace and the encrypted SQL text. Every exception is
 * swallowed, so a logging failure never reaches the caller.
 */
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.PelvavexPOS.Model;
using System;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.Util
{
    public class GenerateLogs
    {
        
        public GenerateLogs()
        {

        }
        public void ExportLog(string arch, string message = "")
        {
        }

        /// <summary>
        /// The message is stored as given, while the module and SQL fields are encrypted.
        /// </summary>
        public static void ExportLogSql(string message = "", string sql = "")
        {
            try
            {
                TIDBMSQLite _oDBMSQLite = new TDBMSQLite();
                _oDBMSQLite.CreateBD(TFuncSP.BDSQLITE_LOGS, true, ExtBDSqlite.LogSql);
                _oDBMSQLite.CreateTable<TblHistoricoLog>(TFuncSP.BDSQLITE_LOGS, true, ExtBDSqlite.HistoricoLogs);

                TblHistoricoLog data = new TblHistoricoLog();
                data.FechaReg = System.DateTime.Now;
                // Environment.StackTrace records the call path that reached this logger.
                data.Modulo = THelper_Encrypt_Compress.TEncrypt(Environment.StackTrace);
                data.Sql = THelper_Encrypt_Compress.TEncrypt(sql);
                data.Mensaje = message;
                _oDBMSQLite.Insert(TFuncSP.BDSQLITE_LOGS, data, false, ExtBDSqlite.LogSql);

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The object is serialized to JSON, with "() =&gt; " passed as the default value, and the
        /// JSON is encrypted before it is stored as the message.
        /// </summary>
        public static void ExportLogSql<T>(T objAnon, string sql = "")
        {
            
            try
            {
                TIDBMSQLite _oDBMSQLite = new TDBMSQLite();
                _oDBMSQLite.CreateBD(TFuncSP.BDSQLITE_LOGS, true, ExtBDSqlite.LogSql);
                _oDBMSQLite.CreateTable<TblHistoricoLog>(TFuncSP.BDSQLITE_LOGS, true, ExtBDSqlite.HistoricoLogs);

                TblHistoricoLog data = new TblHistoricoLog();
                data.FechaReg = System.DateTime.Now;
                data.Modulo = THelper_Encrypt_Compress.TEncrypt(Environment.StackTrace);
                data.Sql = THelper_Encrypt_Compress.TEncrypt(sql);
                data.Mensaje = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(objAnon, "() => "));
                _oDBMSQLite.Insert(TFuncSP.BDSQLITE_LOGS, data, false, ExtBDSqlite.LogSql);

            }
            catch (Exception)
            {
            }
        }
    }
}
