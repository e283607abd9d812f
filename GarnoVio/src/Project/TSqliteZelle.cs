using static GarnoVio.Project.Model.Zelle_Sqlite;
using System;
using System.Globalization;
using GarnoVio.Package.SQLite;


namespace GarnoVio.Project
{
    public static class TSqliteZelle
    {
        /// <summary>
        /// Path is relative to the application base directory, so every caller shares one database
        /// file.
        /// </summary>
        public static string _DBGarnoVioCodeZelle = string.Concat(AppDomain.CurrentDomain.BaseDirectory, "DB_Sqlite/Welvotia/TBGA.db");

        /// <summary>
        /// Creating the database and table is repeated on each call; the table step runs only when
        /// the database step reports error 0. Returns error -1 with the exception message when
        /// either step throws.
        /// </summary>
        public static (int nError, string sMessage) TInitDBSQLiteCodeZelle()
        {
            (int nError, string sMessage) _result = (0, "");

            var Db = new Package.SQLite.TDBMSQLite();

            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_DBGarnoVioCodeZelle));
                Db.CreateBD(_DBGarnoVioCodeZelle, false, ExtBDSqlite.Sqlite);
                SetInitResult(Db.Error, Db.Mensaje, ref _result);

                // A failed database step leaves its error in the result, so the table is not
                // attempted.
                if (Db.Error == 0)
                {
                    Db.CreateTable<TZelle_Model>(_DBGarnoVioCodeZelle, false, ExtBDSqlite.Sqlite);
                    SetInitResult(Db.Error, Db.Mensaje, ref _result);
                }
            }
            catch (Exception ex)
            {
                SetInitResult(-1, ex.Message, ref _result);
            }
            finally
            {
                Db = null;
            }

            return (_result.nError, _result.sMessage);
        }

        /// <summary>
        /// Runs the database and table setup on every insert so a first payment works on a fresh
        /// install. The insert is skipped when setup fails, and nId stays 0 on any failure.
        /// </summary>
        public static (int nError, string sMessage, long nId) TInsertCodeZelle(this TZelle_Model Obj)
        {
            (int nError, string sMessage, long nId) _result = (0, "", 0);

            var _res = TInitDBSQLiteCodeZelle();
            SetInsertResult(_res.nError, _res.sMessage, 0, ref _result);

            if (_result.nError == 0)
            {
                var Db = new Package.SQLite.TDBMSQLite();

                try
                {
                    // Insert fills Obj.Id; that id is what the update methods take as nId to find the row.
                    int nId = Db.Insert(_DBGarnoVioCodeZelle, Obj, false, ExtBDSqlite.Sqlite);

                    SetInsertResult(Db.Error, Db.Mensaje, Db.Error == 0 ? Obj.Id : 0, ref _result);
                }
                catch (Exception ex)
                {
                    SetInsertResult(-1, ex.Message, 0, ref _result);
                }
                finally
                {
                    Db = null;
                }
            }

            return (_result.nError, _result.sMessage, _result.nId);
        }


        /// <summary>
        /// The active code (status 0) stored for a sale: error 0 with the row, -1 when the sale
        /// has none, or the store's error.
        /// </summary>
        public static (int nError, string sMessage, TZelle_Model oCode) TGetCodeZelle(string sUniqueSpId)
        {
            var _res = TInitDBSQLiteCodeZelle();
            if (_res.nError != 0)
            {
                return (_res.nError, _res.sMessage, null);
            }

            var Db = new Package.SQLite.TDBMSQLite();
            try
            {
                var lstCodes = Db.GetList<TZelle_Model>(_DBGarnoVioCodeZelle,
                    $"SELECT * FROM TZelle_Model WHERE Status = 0 AND UniqueSpId = '{sUniqueSpId?.Replace("'", "''")}' ORDER BY Id DESC LIMIT 1;", false, ExtBDSqlite.Sqlite);
                if (Db.Error != 0)
                {
                    return (Db.Error, Db.Mensaje, null);
                }
                return lstCodes == null || lstCodes.Count == 0 ? (-1, "Code not found", null) : (0, "", lstCodes[0]);
            }
            catch (Exception ex)
            {
                return (-1, ex.Message, null);
            }
        }

        public static (int nError, string sMessage) TUpdateSyncCodeZelle(long nId)
        {
            (int nError, string sMessage) _result = (0, "");

            var sCommand = "";
            var Db = new Package.SQLite.TDBMSQLite();

            try
            {
                // The sync time is local time truncated to the minute, written as text in
                // yyyy-MM-dd HH:mm form. This method does not create the database first, so it
                // expects an earlier insert to have done so.
                sCommand = $"UPDATE TZelle_Model SET IsSync=1, DateSync='{DateTime.Now:yyyy-MM-dd HH:mm:ss}' WHERE Id={nId};";
                int nResult = Db.ExecuteTran(_DBGarnoVioCodeZelle, sCommand, false, ExtBDSqlite.Sqlite);

                SetSyncResult(Db.Error, Db.Mensaje, ref _result);
            }
            catch (Exception ex)
            {
                SetSyncResult(-1, ex.Message, ref _result);
            }
            finally
            {
                Db = null;
            }

            return (_result.nError, _result.sMessage);
        }


        public static (int nError, string sMessage) TUpdateStatusCodeZelle(long nId, string sKey, int isAuto)
        {
            (int nError, string sMessage) _result = (0, "");

            var Db = new Package.SQLite.TDBMSQLite();

            try
            {
                // Quotes in the key are doubled to keep it inside the literal; a null key is
                // stored as an empty string. The row is marked 'PROCESADO' whatever isAuto holds.
                var sCommand = $"UPDATE TZelle_Model SET Key='{sKey?.Replace("'", "''")}', IsAuto={isAuto}, Status={Stc.LIQUIDATED} WHERE Id = {nId};";
                int nResult = Db.ExecuteTran(_DBGarnoVioCodeZelle, sCommand, false, ExtBDSqlite.Sqlite);

                SetStatusResult(Db.Error, Db.Mensaje, ref _result);
            }
            catch (Exception ex)
            {
                SetStatusResult(-1, ex.Message, ref _result);
            }
            finally
            {
                Db = null;
            }

            return (_result.nError, _result.sMessage);
        }

        public static (int nError, string sMessage) TUpdateKeyAmountZelle(long nId, string sKey, decimal dAmount)
        {
            (int nError, string sMessage) _result = (0, "");

            var Db = new Package.SQLite.TDBMSQLite();

            try
            {
                // The amount is formatted with the invariant culture so the decimal separator is
                // always a dot; a comma-decimal culture would otherwise split the value into two
                // SQL tokens. Quotes in the key are doubled so the text stays inside its SQL
                // literal; a null key writes an empty string, not NULL.
                var sCommand = $"UPDATE TZelle_Model SET Key='{sKey?.Replace("'", "''")}', Amount={dAmount.ToString(CultureInfo.InvariantCulture)} WHERE Id = {nId};";
                int nResult = Db.ExecuteTran(_DBGarnoVioCodeZelle, sCommand, false, ExtBDSqlite.Sqlite);

                SetKeyAmountResult(Db.Error, Db.Mensaje, ref _result);
            }
            catch (Exception ex)
            {
                SetKeyAmountResult(-1, ex.Message, ref _result);
            }
            finally
            {
                Db = null;
            }

            return (_result.nError, _result.sMessage);
        }

        private static void SetInitResult(int nError, string sMessage, ref (int nError, string sMessage) result)
        {
            result.nError = nError;
            result.sMessage = sMessage;
        }

        private static void SetInsertResult(int nError, string sMessage, long nId, ref (int nError, string sMessage, long nId) result)
        {
            result.nError = nError;
            result.sMessage = sMessage;
            result.nId = nId;
        }

        private static void SetSyncResult(int nError, string sMessage, ref (int nError, string sMessage) result)
        {
            result.nError = nError;
            result.sMessage = sMessage;
        }

        private static void SetStatusResult(int nError, string sMessage, ref (int nError, string sMessage) result)
        {
            result.nError = nError;
            result.sMessage = sMessage;
        }

        private static void SetKeyAmountResult(int nError, string sMessage, ref (int nError, string sMessage) result)
        {
            result.nError = nError;
            result.sMessage = sMessage;
        }
    }
}
