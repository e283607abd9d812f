/*
 * ExportLogSql writes a row to a SQLite logs database, with the current time, the calling method's
 * name, the message and an encrypted copy of the SQL text. It calls CreateBD and CreateTable
 * before every insert. Any exception is swallowed, so a failed write never reaches the caller.
 * ExportLog has an empty body.
 */
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using System;
using System.Diagnostics;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.PerSimplitPos.Util
{
    public class GenerateLogs
    {
        public GenerateLogs()
        {
        }

        public void ExportLog(string arch, string message = "")
        {
        }

        public static void ExportLogSql(string message = "", string sql = "")
        {
            try
            {
                TIDBMSQLite _DBCalls = new TDBMSQLite();
                var lCreateDbReport = _DBCalls.CreateBD(GarnoVio.SimplitPOS.TFuncSP.BDSQLITE_LOGS);
                var lCreateTable = _DBCalls.CreateTable<TblHistoricoLog>(GarnoVio.SimplitPOS.TFuncSP.BDSQLITE_LOGS);
                StackTrace stackTrace = new StackTrace();
                // Frame 1 is the method that called ExportLogSql, and its name is stored as
                // Modulo. If the JIT inlines that caller, a different frame can show up here.
                var cNameMethods = stackTrace.GetFrame(1).GetMethod().Name;
                var adddHistorial = new TblHistoricoLog();
                adddHistorial.FechaReg = DateTime.Now;
                adddHistorial.Modulo = cNameMethods;
                adddHistorial.Sql = THelper_Encrypt_Compress.TEncrypt(sql);
                adddHistorial.Mensaje = message;
                var lCreate = _DBCalls.Insert(GarnoVio.SimplitPOS.TFuncSP.BDSQLITE_LOGS, adddHistorial);
            }
            catch (Exception)
            {
            }
        }
    }
}
