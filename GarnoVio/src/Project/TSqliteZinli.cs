using System;
using System.Globalization;
using GarnoVio.Package.SQLite;
using static GarnoVio.Project.Model.Zinli_Sqlite;

namespace GarnoVio.Project
{
    public static class TSqliteZinli
    {
        public static string _DBGarnoVioCodeZinli = AppDomain.CurrentDomain.BaseDirectory
            + "SistemaGarnoVioPost.slt";

        #region SqliteConfig
        public static (int nRes, string sRes) TInitDBSQLiteCodeZinli()
        {
            int nRes = Glob.FALSE;
            string sRes = "";

            TDBMSQLite Obj = new TDBMSQLite();
            try
            {
                Obj.CreateBD(TSqliteZinli._DBGarnoVioCodeZinli, false, ExtBDSqlite.SQLite3);
                TProccess(Obj.Error, Obj.Mensaje, ref nRes, ref sRes);

                if (Obj.Error == Glob.FALSE)
                {
                    //Create Table
                    bool bCorrecto = Obj.CreateTable
                    <TZinli_Model>(TSqliteZinli._DBGarnoVioCodeZinli, 
                    true, ExtBDSqlite.SQLite3);
                    TProccess(Obj.Error, Obj.Mensaje, ref nRes, ref sRes);
                }
            }
            catch (Exception err)
            {
                TProccess(Glob.TRY_CATCH_ERROR, err.Message, ref nRes, ref sRes);
            }
            finally
            {
                Obj = null;
            }

            return (nRes, sRes);
        }
        #endregion

        #region Zinli_Models
        public static (int nRes, string sRes, long nId) TInsertCodeZinli
            (this TZinli_Model Obj)
        {
            int nRes = Glob.FALSE;
            string sRes = "";
            long nId = 0;

            var datInit = TInitDBSQLiteCodeZinli();
            TProccess(datInit.nRes, datInit.sRes, Glob.SUCCESS_EXE, 
                ref nRes, ref sRes, ref nId);

            if (nRes == Glob.FALSE)
            {
                TDBMSQLite SQLObj = new TDBMSQLite();
                try
                {
                    int nResInt = SQLObj.Insert
                        <TZinli_Model>(TSqliteZinli._DBGarnoVioCodeZinli, Obj,
                        true, ExtBDSqlite.SQLite3);

                    TProccess(SQLObj.Error, SQLObj.Mensaje, SQLObj.Error == Glob.FALSE ? Obj.Id : 0, ref nRes, ref sRes, ref nId);
                }
                catch (Exception err)
                {
                    TProccess(Glob.TRY_CATCH_ERROR, err.Message, Glob.SUCCESS_EXE, 
                        ref nRes, ref sRes, ref nId);
                }
                finally
                {
                    SQLObj = null;
                }
            }

            return (nRes, sRes, nId);
        }

        /// <summary>
        /// The code stored for a sale: 1 with the row, 0 when the sale has none, or the store's
        /// error.
        /// </summary>
        public static (int nRes, string sRes, TZinli_Model oCode) TGetCodeZinli(string sUniqueSpId)
        {
            var datInit = TInitDBSQLiteCodeZinli();
            if (datInit.nRes != Glob.FALSE)
            {
                return (datInit.nRes, datInit.sRes, null);
            }

            TDBMSQLite SQLObj = new TDBMSQLite();
            try
            {
                var lstCodes = SQLObj.GetList<TZinli_Model>(TSqliteZinli._DBGarnoVioCodeZinli,
                    $"SELECT * FROM TZinli_Model WHERE UniqueSpId = '{sUniqueSpId?.Replace("'", "''")}' ORDER BY Id DESC LIMIT 1;",
                    true, ExtBDSqlite.SQLite3);
                if (SQLObj.Error != Glob.FALSE)
                {
                    return (SQLObj.Error, SQLObj.Mensaje, null);
                }
                return lstCodes == null || lstCodes.Count == 0 ? (Glob.FALSE, "", null) : (Glob.TRUE, "", lstCodes[0]);
            }
            catch (Exception err)
            {
                return (Glob.TRY_CATCH_ERROR, err.Message, null);
            }
        }

        public static (int nRes, string sRes) TUpdateSyncCodeZinli
            (long nId)
        {
            int nRes = Glob.FALSE;
            string sRes = "";

            TDBMSQLite SQLObj = new TDBMSQLite();
            try
            {
                int nResInt = SQLObj.ExecuteTran(
                TSqliteZinli._DBGarnoVioCodeZinli,
                $"UPDATE TZinli_Model " +
                $"SET IsSync = 1 " +
                $", DateSync = '{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}' " +
                $"WHERE Id = {nId}",
                true, ExtBDSqlite.SQLite3);

                TProccess(SQLObj.Error, SQLObj.Mensaje, ref nRes, ref sRes);
            }
            catch (Exception err)
            {
                TProccess(Glob.TRY_CATCH_ERROR, err.Message, ref nRes, ref sRes);
            }
            finally
            {
                SQLObj = null;
            }

            return (nRes, sRes);
        }

        public static (int nRes, string sRes) TUpdateStatusCodeZinli
            (long nId, string sKey, int isAuto)
        {
            int nRes = Glob.FALSE;
            string sRes = "";

            TDBMSQLite SQLObj = new TDBMSQLite();
            try
            {
                int nResInt = SQLObj.ExecuteTran(
                TSqliteZinli._DBGarnoVioCodeZinli,
                $"UPDATE TZinli_Model " +
                $"SET Key = '{sKey?.Replace("'", "''")}', IsAuto = {isAuto} " +
                $"WHERE Id = {nId}",
                true, ExtBDSqlite.SQLite3);

                TProccess(SQLObj.Error, SQLObj.Mensaje, ref nRes, ref sRes);
            }
            catch (Exception err)
            {
                TProccess(Glob.TRY_CATCH_ERROR, err.Message, ref nRes, ref sRes);
            }
            finally
            {
                SQLObj = null;
            }

            return (nRes, sRes);
        }
        
        public static (int nRes, string sRes) TUpdateKeyAmountZelle
            (long nId, string sKey, decimal dAmount)
        {
            int nRes = Glob.FALSE;
            string sRes = "";

            TDBMSQLite SQLObj = new TDBMSQLite();
            try
            {
                int nResInt = SQLObj.ExecuteTran(
                TSqliteZinli._DBGarnoVioCodeZinli,
                $"UPDATE TZinli_Model " +
                $"SET Key = '{sKey?.Replace("'", "''")}', Amount = {dAmount.ToString(CultureInfo.InvariantCulture)} " +
                $"WHERE Id = {nId}",
                true, ExtBDSqlite.SQLite3);

                TProccess(SQLObj.Error, SQLObj.Mensaje, ref nRes, ref sRes);
            }
            catch (Exception err)
            {
                TProccess(Glob.TRY_CATCH_ERROR, err.Message, ref nRes, ref sRes);
            }
            finally
            {
                SQLObj = null;
            }

            return (nRes, sRes);
        }
        #endregion

        #region Tools
        private static void TProccess(int cError, string cMensaje, ref int nRes, 
            ref string sRes)
        {
            nRes = cError;
            sRes = cMensaje;
        }

        private static void TProccess(int cError, string cMensaje, long nResInt,
            ref int nRes, ref string sRes, ref long nId)
        {
            nRes = cError;
            sRes = cMensaje;
            nId = nResInt;
        }
        #endregion
    }
}
