/*
 * Keeps a local SQLite file of TItemDelete_Model records. It can create the database and table,
 * insert a record, list the rows whose CDT_Fecha_UpdateSync is null, and run a stored statement
 * for one id. Every public method reports a (code, message) pair through setting_err. The last
 * step reached sets that pair, and a caught exception maps to code 1. The insert and list methods
 * call TInitDBSQLiteItemDelete first, so the file and table are requested before each use, while
 * the id-based update goes straight to the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using static GarnoVio.Project.Model.TItemDelete_Sqlite;

namespace GarnoVio.PelvavexPOS.Util
{
    public static class TItemDeleteSqlite
    {
        /// <summary>
        /// The file sits in the application's base directory, so every method here reads and writes
        /// the same single database, whatever the process's current directory.
        /// </summary>
        public static string _DBGarnoVioItemDelete = AppDomain.CurrentDomain.BaseDirectory + "PelvavexPOSData.db";
        public static (int cod, string message) TInitDBSQLiteItemDelete()
        {
            // Each path through the try below overwrites this 2: the CreateBD result, the
            // CreateTable result, or code 1 from an exception.
            int NcodeResult = 2;
            string mensajeResultado = "";
            GarnoVio.Package.SQLite.TIDBMSQLite dBMSQLite = new GarnoVio.Package.SQLite.TDBMSQLite();
            try
            {
                bool bitexisteDB = dBMSQLite.CreateBD(_DBGarnoVioItemDelete, true, ExtBDSqlite.BDTotalWebSitePosUser);
                setting_err(dBMSQLite.Error, dBMSQLite.Mensaje, ref NcodeResult, ref mensajeResultado);
                // The table is created once CreateBD reports no error, and its result then
                // replaces the CreateBD result.
                if (dBMSQLite.Error == 0)
                {
                    bool bitEx = dBMSQLite.CreateTable<TItemDelete_Model>(_DBGarnoVioItemDelete, true, ExtBDSqlite.BDTotalWebSitePosUser);
                    setting_err(dBMSQLite.Error, dBMSQLite.Mensaje, ref NcodeResult, ref mensajeResultado);
                }
            }
            catch (Exception ex)
            {
                setting_err(1, ex.Message, ref NcodeResult, ref mensajeResultado);
            }
            finally
            {
                dBMSQLite = null;
            }

            return (NcodeResult, mensajeResultado);
        }

        /// <summary>
        /// Initialisation runs again on every insert, so a missing file or table is requested
        /// before each write rather than once at startup.
        /// </summary>
        public static (int cod, string message) TInsertItemDelete(TItemDelete_Model Obj)
        {
            int NcodeResult = 2;
            string mensajeResultado = "";

            var res = TInitDBSQLiteItemDelete();
            setting_err(res.cod, res.message, ref NcodeResult, ref mensajeResultado);
            // The insert runs only when initialisation returned no error; any other code is passed
            // straight back to the caller.
            if (NcodeResult == 0)
            {
                GarnoVio.Package.SQLite.TIDBMSQLite dBMSQLite = new GarnoVio.Package.SQLite.TDBMSQLite();
                try
                {
                    int Nerr = dBMSQLite.Insert(_DBGarnoVioItemDelete, Obj, true, ExtBDSqlite.BDTotalWebSitePosUser);
                    setting_err(dBMSQLite.Error, dBMSQLite.Mensaje, ref NcodeResult, ref mensajeResultado);
                }
                catch (Exception ex)
                {
                    setting_err(1, ex.Message, ref NcodeResult, ref mensajeResultado);
                }
                finally
                {
                    dBMSQLite = null;
                }
            }
            return (NcodeResult, mensajeResultado);
        }

        /// <summary>
        /// The list starts empty and is returned as-is whenever the query is skipped or throws, so
        /// callers always receive a non-null list.
        /// </summary>
        public static (int cod, string message, List<TItemDelete_Model> items) TGetItemDeleteNoSync()
        {
            int NcodeResult = 2;
            string mensajeResultado = "";
            List<TItemDelete_Model> objRetries = new List<TItemDelete_Model>();

            try
            {
                var res = TInitDBSQLiteItemDelete();
                setting_err(res.cod, res.message, ref NcodeResult, ref mensajeResultado);
                if (res.cod == 2)
                {
                    // A null sync timestamp marks a row not yet synchronised; rows with any
                    // timestamp are left out.
                    string query = @"select * from TItemDelete where CDT_Fecha_UpdateSync IS NULL";
                    GarnoVio.Package.SQLite.TIDBMSQLite dBMSQLite = new GarnoVio.Package.SQLite.TDBMSQLite();
                    objRetries = dBMSQLite.GetList<TItemDelete_Model>(_DBGarnoVioItemDelete, query, true, ExtBDSqlite.BDTotalWebSitePosUser);
                    setting_err(dBMSQLite.Error, dBMSQLite.Mensaje, ref NcodeResult, ref mensajeResultado);
                    // When GetList reports error 1 and the list is null or empty, the library's
                    // message is replaced by a fixed note saying there is no data to sync in the
                    // current batch, and the code stays 1.
                    if (dBMSQLite.Error == 1)
                    {
                        if (THelperValidate.TIsNullOrEmpty<TItemDelete_Model>(objRetries))
                        {
                            setting_err(1, @"Sin datos a sincronizar en el lote de procesamiento actual.", ref NcodeResult, ref mensajeResultado);
                        }
                    }
                    dBMSQLite = null;
                }
            }
            catch (Exception ex)
            {
                setting_err(1, ex.Message, ref NcodeResult, ref mensajeResultado);
            }
            finally
            {
            }

            return (NcodeResult, mensajeResultado, objRetries);
        }

        /// <summary>
        /// Unlike insert and list, this does not initialise the database first, so it relies on an
        /// earlier call having created the file and table.
        /// </summary>
        public static (int cod, string message) TUpdateItemDelete(long nId)
        {
            int NcodeResult = 2;
            string mensajeResultado = "";

            GarnoVio.Package.SQLite.TIDBMSQLite dBMSQLite = new GarnoVio.Package.SQLite.TDBMSQLite();
            try
            {
                // The SQL text comes from Tcripto.Decrypt and is filled with the current local
                // time in yyyy-MM-dd HH:mm:ss form as placeholder 0 and nId as placeholder 1. The
                // returned count is not used; only the library's Error and Mensaje decide the
                // result.
                int Nitems = dBMSQLite.ExecuteTran(_DBGarnoVioItemDelete, string.Format(Tcripto.Decrypt("Mla4962e48a5e50e660b4783a515c9983689189349cca22d489298d16a506f707"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), nId), true, ExtBDSqlite.BDTotalWebSitePosUser);
                setting_err(dBMSQLite.Error, dBMSQLite.Mensaje, ref NcodeResult, ref mensajeResultado);
            }
            catch (Exception ex)
            {
                setting_err(1, ex.Message, ref NcodeResult, ref mensajeResultado);
            }
            finally
            {
                dBMSQLite = null;
            }
            return (NcodeResult, mensajeResultado);
        }

        /// <summary>
        /// Overwrites both of the caller's locals on each call, so the pair the caller returns
        /// comes from the last setting_err reached, not from the worst error seen.
        /// </summary>
        private static void setting_err(int codErr, string Mensaje, ref int code, ref string mensajeResultado)
        {
            code = codErr;
            mensajeResultado = Mensaje;
        }

    }
}
