/*
 * Provides string and file helpers plus the sale storage layer, which works on three SQLite
 * databases: sales, sale history and a sales interface queue. Every query method first calls
 * TInitDBSQLiteSale, which creates any missing database files and tables, and it only queries when
 * that step reports Error 0. Each method folds the result of every step into a running error code
 * and message through TValideError. It returns them in a tuple with the record or list it read.
 * Exceptions are caught and turned into TConstant._Error with the exception message, so callers
 * should check Error rather than expect a throw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using GarnoVio.Project.Model;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;

namespace GarnoVio.Project
{
    public static partial class THelperApp
    {
        /// <summary>
        /// convertir string a una lista
        /// </summary>
        /// <param name="sLine"></param>
        /// <returns></returns>
        public static string[] TLines(this string sLine) {
            // "\r\n" is listed first so a Windows line break splits once instead of leaving an
            // empty entry between "\r" and "\n". StringSplitOptions.None keeps empty lines, so
            // "a\n\nb" gives ["a", "", "b"] and a trailing newline gives a final empty entry. A
            // null sLine throws NullReferenceException.
            return sLine.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// retorna un string nuvo donde se quitaran los caracteres suministrados
        /// </summary>
        /// <param name="sValue"></param>
        /// <param name="nLen"></param>
        /// <param name="sChar"></param>
        /// <returns></returns>
        public static string TNewReplace(this string sValue, int nLen, params string[] sChar) {
            // Each string is removed in the order given, and every later Replace sees the result
            // of the earlier ones. An empty string in sChar makes String.Replace throw
            // ArgumentException, and a null one throws ArgumentNullException.
            foreach (var item in sChar) {
                sValue = sValue.Replace(item, "");
            }
            // Truncation runs after the removals, so the length limit applies to the cleaned text.
            // For example, "12-34-56" with nLen 4 and "-" becomes "123456" and then "1234". An
            // nLen of zero or less keeps the full length.
            if (nLen > 0) {
                if (sValue.Length > nLen) {
                    sValue = sValue.Substring(0, nLen);
                }
            }
            return sValue;
        }

        /// <summary>
        /// metodo que lee un archivo de texto y lo retorna en string
        /// </summary>
        /// <param name="sRootFile"></param>
        /// <returns></returns>
        public static string TFileRead(this string sRootFile, System.Text.Encoding _oEncoding)
        {
            // A missing file is not an error; the method returns this empty string, so callers
            // cannot tell a missing file from an empty one.
            string sValue = "";
            //-existe el archivo
            if (File.Exists(sRootFile))
            {
                //leer archivo
                using (FileStream _FileShareReadMode = new FileStream(sRootFile, FileMode.Open, FileAccess.Read))
                {
                    //definir la variable de salida de lectura
                    StreamReader reader = new StreamReader(_FileShareReadMode, _oEncoding, false);
                    // Byte-order-mark detection is turned off, so the text is decoded with the
                    // encoding the caller passes in. FileAccess.Read with the default share mode
                    // lets other readers in but blocks writers while the read is open.
                    sValue = reader.ReadToEnd();
                    // The reader is closed explicitly because it is not in a using block. The
                    // enclosing using still disposes the stream if ReadToEnd throws.
                    reader.Close();
                    //consumir la variable de file share
                    _FileShareReadMode.Close();

                }
            }

            //Devolver variables
            return sValue;
        }

        /// <summary>
        /// metodo que obtiene el directorio para guardar ls facturas
        /// </summary>
        public static string TCreateDirectoryU4FC()
        {
            // The folder is built by plain concatenation onto the application base directory, so
            // it sits beside the executable.
            string sValue = AppDomain.CurrentDomain.BaseDirectory + "SQLite";
            // Directory.CreateDirectory does nothing if the folder already exists, so calling this
            // method again only returns the same path.
            if (!Directory.Exists(sValue))
                Directory.CreateDirectory(sValue);
            return sValue;
        }


        /// <summary>
        /// metodo que crea la tabla y el archivo si no existe
        /// </summary>
        public static (int Error, string Mensaje) TInitDBSQLiteSale()
        {
            // The running error starts at TConstant._Exis instead of 0. Each TValideError call
            // below may then update nError and sMensaje from that starting value.
            int nError = TConstant._Exis;
            string sMensaje = "";
            TIDBMSQLite _DBGarnoVio = new TDBMSQLite();



            // Creation runs as a chain: every file or table step runs only while _DBGarnoVio.Error
            // is still 0 after the previous step. The first failure therefore stops all later
            // steps, and the error is kept in nError and sMensaje.
            try
            {
                //Sale
                //1-CreacionArchivo
                bool bCreateDisk = _DBGarnoVio.CreateBD(THelperApp._DBGarnoVioSale, bIsDirectoryDefault: true, oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                //Validaiones
                TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                // The sale database gets three tables, in order: sales, merchants and the
                // invoice-number queue that TGetNumF reads and writes.
                if (_DBGarnoVio.Error == 0)
                {
                    //2-Crear las tablas
                    bool bCreateTableSale = _DBGarnoVio.CreateTable<TSale_Model>(THelperApp._DBGarnoVioSale, bIsDirectoryDefault: true,
                    oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                    //Validaiones
                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                    if (_DBGarnoVio.Error == 0)
                    {
                        //3-Crear las tablas
                        bool bCreateTableMerchant = _DBGarnoVio.CreateTable<TMerchant_Model>(THelperApp._DBGarnoVioSale, bIsDirectoryDefault: true,
                        oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                        //Validaiones
                        TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                        if (_DBGarnoVio.Error == 0)
                        {
                            //4-Crear las tablas
                            bool bCreateTableQueueIF = _DBGarnoVio.CreateTable<TQueueIF_NumF_Model>(THelperApp._DBGarnoVioSale,
                            bIsDirectoryDefault: true,
                            oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                            //Validaiones
                            TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                            // The history database gets its own sales and merchant tables with the
                            // same models. TGetSaleHistoric, TGetALLSaleNotSync and
                            // TGetALLSaleSync read from it.
                            if (_DBGarnoVio.Error == 0)
                            {
                                #region HistoricalSale

                                //Sale
                                //1-CreacionArchivo
                                bool bCreateDiskSaleHistory = _DBGarnoVio.CreateBD(THelperApp._DBGarnoVioHistorySale,
                                    bIsDirectoryDefault: true,
                                    oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                                //Validaiones
                                TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                                if (_DBGarnoVio.Error == 0)
                                {
                                    //2-Crear las tablas
                                    bool bCreateTableSaleHistory = _DBGarnoVio.CreateTable<TSale_Model>(THelperApp._DBGarnoVioHistorySale, bIsDirectoryDefault: true,
                                    oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                                    //Validaiones
                                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                                    if (_DBGarnoVio.Error == 0)
                                    {
                                        //3-Crear las tablas
                                        bool bCreateTableMerchantHistory = _DBGarnoVio.CreateTable<TMerchant_Model>(THelperApp._DBGarnoVioHistorySale, bIsDirectoryDefault: true,
                                        oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                                        //Validaiones
                                        TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                                    }
                                }

                                #endregion
                                #region QueueSaleInterface
                                // This check also runs after a failure in the history region, so
                                // an error there skips creating the queue database as well.
                                if (_DBGarnoVio.Error == 0)
                                {
                                    //Sale
                                    //1-CreacionArchivo
                                    bool bCreateDiskSaleQueueIF = _DBGarnoVio.CreateBD(THelperApp._DBGarnoVioSaleQueueIF,
                                         bIsDirectoryDefault: true,
                                         oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                                    //Validaiones
                                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                                    if (_DBGarnoVio.Error == 0)
                                    {
                                        //2-Crear las tablas
                                        bool bCreateTableSaleHistory = _DBGarnoVio.CreateTable<TSalesQueueIF_Model>(THelperApp._DBGarnoVioSaleQueueIF, bIsDirectoryDefault: true,
                                        oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                                        //Validaiones
                                        TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                                        if (_DBGarnoVio.Error == 0)
                                        {
                                            //3-Crear las tablas
                                            bool bCreateTableMerchantHistory = _DBGarnoVio.CreateTable<TMerchant_Model>(THelperApp._DBGarnoVioSaleQueueIF, bIsDirectoryDefault: true,
                                            oExt: ExtBDSqlite.NO_SQLITE_OPEN_NOMUTEX);
                                            //Validaiones
                                            TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                                        }
                                    }
                                }
                                #endregion
                            }
                        }

                    }

                }



            }
            catch (Exception ex)
            {
                //enviar mensaje de error
                TValideError(TConstant._Error, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                // The instance is dropped here on both the success path and the exception path.
                // Every call builds a new TDBMSQLite, so no state is shared between calls.
                _DBGarnoVio = null;
            }
            // Getters treat only Error == 0 as success here, and they skip their query for any
            // other code.
            return (nError, sMensaje);
        }

        /// <summary>
        /// metodo que devuelve un registro de la la venta suguarda en la base de datos
        /// </summary>
        /// <param name="sKey">keu de venta</param>
        public static (int Error, string Mensaje, TSale_Model Obj) TGetSale(this string sKey)
        {

            // The getters below share one pattern: set up the databases, query with a new
            // TDBMSQLite, and fold every error into nError and sMensaje. They return the default
            // or found object even when an error was recorded.
            int nError = 0;
            string sMensaje = "";

            TSale_Model oSale_Model = new TSale_Model();


            try
            {
                (int Error, string Mensaje) _IDBMSQLiteCreateDisk = TInitDBSQLiteSale();
                //validar
                TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                // If setup fails, no query runs and the caller gets the empty TSale_Model with no
                // Key.
                if (_IDBMSQLiteCreateDisk.Error == 0)
                {
                    TIDBMSQLite _DBGarnoVio = new TDBMSQLite();
                    // Each single quote is doubled, so a key like O'Neil stays inside the SQL
                    // literal as 'O''Neil'. A null key makes the literal empty, matching Key=''.
                    // Rows with DateDelete set are skipped, and only the first live match is read.
                    string sQuery = "Where Key='" + sKey?.Replace("'", "''") + "'  and DateDelete is null  limit 1 ;";
                    List<TSale_Model> oLstSale_Model = _DBGarnoVio.GetList<TSale_Model>(THelperApp._DBGarnoVioSale,
                        sQuery,
                        oExt: ExtBDSqlite.SQLITE_OPEN_SHAREDCACHE | ExtBDSqlite.SQLITE_OPEN_NOMUTEX);

                    //validar
                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                    //validar
                    if (_DBGarnoVio.Error == 0)
                    {
                        // When no live row matches the key, a new sale holding only the Key is
                        // inserted and returned. Reading an unknown key therefore creates it, and
                        // an insert failure is reported in the returned Error.
                        if (oLstSale_Model.TIsNullOrEmpty() || oLstSale_Model[0].TIsNull())
                        {
                            //sin regsitro
                            oSale_Model.Key = sKey;
                            //inster
                            _IDBMSQLiteCreateDisk = TInsertSale(oSale_Model);
                            //validar
                            TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                        }
                        else
                        {
                            //retornar la sale registrada en base de datos
                            oSale_Model = oLstSale_Model[0];
                        }
                    }
                    _DBGarnoVio = null;
                }
            }
            catch (System.Exception ex)
            {
                //enviar mensaje de error
                TValideError(TConstant._Error, ex.Message, ref nError, ref sMensaje);
            }
            // On the insert path the returned model is the in-memory object, which holds only the
            // Key. Its other fields keep the defaults of a new TSale_Model.
            return (nError, sMensaje, oSale_Model);
        }

        /// <summary>
        /// metodo que devuelve un registro de la la venta suguarda en la base de datos
        /// </summary>
        /// <param name="sNumF">numero de factura</param>
        /// <param name="Json">json de la factura</param>
        public static (int Error, string Mensaje, TQueueIF_NumF_Model oQueueIF_NumF_Model) TGetNumF(this string sNumF, string Json)
        {

            int nError = 0;
            string sMensaje = "";

            TQueueIF_NumF_Model oQueueIF_NumF_Model = new TQueueIF_NumF_Model();


            try
            {
                (int Error, string Mensaje) _IDBMSQLiteCreateDisk = TInitDBSQLiteSale();
                //validar
                TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                if (_IDBMSQLiteCreateDisk.Error == 0)
                {
                    TIDBMSQLite _DBGarnoVio = new TDBMSQLite();
                    // The invoice-number queue table lives in the sale database, not the queue
                    // database, because TInitDBSQLiteSale creates TQueueIF_NumF_Model there. The
                    // quoting and soft-delete filter work the same as in TGetSale.
                    string sQuery = "Where NumF='" + sNumF?.Replace("'", "''") + "'  and DateDelete is null  limit 1 ;";
                    List<TQueueIF_NumF_Model> oLstQueueIF_NumF_Model = _DBGarnoVio.GetList<TQueueIF_NumF_Model>(THelperApp._DBGarnoVioSale,
                        sQuery,
                        oExt: ExtBDSqlite.SQLITE_OPEN_SHAREDCACHE | ExtBDSqlite.SQLITE_OPEN_NOMUTEX);

                    //validar
                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                    //validar
                    if (_DBGarnoVio.Error == 0)
                    {
                        // A NumF that is not yet stored is inserted with its timestamp and
                        // encrypted JSON. A NumF that is already stored returns the existing row
                        // and is marked with TConstant._Error and an empty message, so a repeat
                        // number can be told apart from a new one.
                        if (oLstQueueIF_NumF_Model.TIsNullOrEmpty() || oLstQueueIF_NumF_Model[0].TIsNull())
                        {
                            //sin regsitro
                            oQueueIF_NumF_Model.NumF = sNumF;
                            // DateRecords uses local time from DateTime.Now, the same clock
                            // TGetSaleQueueIF compares against.
                            oQueueIF_NumF_Model.DateRecords = DateTime.Now;
                            //encrioatr y comprimir json 
                            oQueueIF_NumF_Model.Json = Json.TEncrypt();
                            //inster
                            _IDBMSQLiteCreateDisk = TInserNumF(oQueueIF_NumF_Model);
                            //validar
                            TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                        }
                        else
                        {
                            //retornar el registro existente en base de datos
                            oQueueIF_NumF_Model = oLstQueueIF_NumF_Model[0];
                            //enviar error
                            TValideError(TConstant._Error, "", ref nError, ref sMensaje);
                        }
                    }
                    _DBGarnoVio = null;
                }
            }
            catch (System.Exception ex)
            {
                //enviar mensaje de error
                TValideError(TConstant._Error, ex.Message, ref nError, ref sMensaje);
            }
            // If setup or the query fails, the returned model is the empty one created above, with
            // no NumF set.
            return (nError, sMensaje, oQueueIF_NumF_Model);
        }

        /// <summary>
        /// metodo que devuelve un registro de la la venta suguarda en la base de datos
        /// </summary>
        /// <param name="sKey">keu de venta</param>
        public static (int Error, string Mensaje, TSale_Model oSale) TGetSaleHistoric(this string sKey)
        {

            int nError = 0;
            string sMensaje = "";

            TSale_Model oSale_Model = new TSale_Model();


            try
            {
                (int Error, string Mensaje) _IDBMSQLiteCreateDisk = TInitDBSQLiteSale();
                //validar
                TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                if (_IDBMSQLiteCreateDisk.Error == 0)
                {
                    TIDBMSQLite _DBGarnoVio = new TDBMSQLite();
                    // This works like TGetSale but reads the history database.
                    string sQuery = "Where Key='" + sKey?.Replace("'", "''") + "'  and DateDelete is null  limit 1 ;";
                    List<TSale_Model> oLstSale_Model = _DBGarnoVio.GetList<TSale_Model>(THelperApp._DBGarnoVioHistorySale,
                        sQuery,
                        oExt: ExtBDSqlite.SQLITE_OPEN_SHAREDCACHE | ExtBDSqlite.SQLITE_OPEN_NOMUTEX);

                    //validar
                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                    //validar
                    if (_DBGarnoVio.Error == 0)
                    {
                        // A miss here is not reported as an error and nothing is inserted. The
                        // caller gets a new model that carries only the requested Key, so found
                        // and not-found both return Error from the earlier steps only.
                        if (oLstSale_Model.TIsNullOrEmpty() || oLstSale_Model[0].TIsNull())
                        {
                            //sin regsitro
                            oSale_Model.Key = sKey;
                        }
                        else
                        {
                            //retornar la sale registrada en base de datos
                            oSale_Model = oLstSale_Model[0];
                        }
                    }
                    _DBGarnoVio = null;
                }
            }
            catch (System.Exception ex)
            {
                //enviar mensaje de error
                TValideError(TConstant._Error, ex.Message, ref nError, ref sMensaje);
            }
            // The returned model is the stored row, or the Key-only placeholder on a miss or
            // error.
            return (nError, sMensaje, oSale_Model);
        }

        /// <summary>
        /// metodo que devuelve un registro de la la venta suguarda en la base de datos
        /// </summary>
        public static (int Error, string Mensaje, List<TSale_Model> oSale) TGetALLSale()
        {

            int nError = 0;
            string sMensaje = "";


            List<TSale_Model> oLstSale_Model = new List<TSale_Model>();
            try
            {
                //validar
                (int Error, string Mensaje) _IDBMSQLiteCreateDisk = TInitDBSQLiteSale();
                //validar
                TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                if (_IDBMSQLiteCreateDisk.Error == 0)
                {
                    TIDBMSQLite _DBGarnoVio = new TDBMSQLite();
                    // There is no DateDelete filter here, so rows that TGetSale would skip as
                    // deleted are included. Rows come newest Id first.
                    string sQuery = " ORDER BY Id DESC";
                    oLstSale_Model = _DBGarnoVio.GetList<TSale_Model>(THelperApp._DBGarnoVioSale,
                        sQuery,
                        oExt: ExtBDSqlite.SQLITE_OPEN_SHAREDCACHE | ExtBDSqlite.SQLITE_OPEN_NOMUTEX);

                    //validar
                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                    _DBGarnoVio = null;
                }
            }
            catch (System.Exception ex)
            {
                //enviar mensaje de error
                TValideError(TConstant._Error, ex.Message, ref nError, ref sMensaje);
            }
            // The initial empty list is what callers get only when setup fails or an exception is
            // thrown before the assignment. Otherwise this is whatever GetList returned.
            return (nError, sMensaje, oLstSale_Model);
        }

        /// <summary>
        /// metodo que devuelve un registro de la la venta suguarda en la base de datos
        /// </summary>
        public static (int Error, string Mensaje, List<TSale_Model> oSale) TGetALLSaleNotSync()
        {

            int nError = 0;
            string sMensaje = "";


            List<TSale_Model> oLstSale_Model = new List<TSale_Model>();
            try
            {
                //validar
                (int Error, string Mensaje) _IDBMSQLiteCreateDisk = TInitDBSQLiteSale();
                //validar
                TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                if (_IDBMSQLiteCreateDisk.Error == 0)
                {
                    TIDBMSQLite _DBGarnoVio = new TDBMSQLite();
                    // The filter is an exact match on 'NO' in the history database. A row whose
                    // status is null or spelled differently is in neither this list nor the one
                    // from TGetALLSaleSync.
                    string sQuery = " WHERE ESTATUS_INTERFAZ_CERRADA = 'NO' ORDER BY Id DESC ";
                    oLstSale_Model = _DBGarnoVio.GetList<TSale_Model>(THelperApp._DBGarnoVioHistorySale,
                        sQuery,
                        oExt: ExtBDSqlite.SQLITE_OPEN_SHAREDCACHE | ExtBDSqlite.SQLITE_OPEN_NOMUTEX);

                    //validar
                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                    _DBGarnoVio = null;
                }
            }
            catch (System.Exception ex)
            {
                //enviar mensaje de error
                TValideError(TConstant._Error, ex.Message, ref nError, ref sMensaje);
            }
            return (nError, sMensaje, oLstSale_Model);
        }

        /// <summary>
        /// metodo que devuelve un registro de la la venta suguarda en la base de datos
        /// </summary>
        public static (int Error, string Mensaje, List<TSale_Model> oSale) TGetALLSaleSync()
        {

            int nError = 0;
            string sMensaje = "";


            List<TSale_Model> oLstSale_Model = new List<TSale_Model>();
            try
            {
                //validar
                (int Error, string Mensaje) _IDBMSQLiteCreateDisk = TInitDBSQLiteSale();
                //validar
                TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                if (_IDBMSQLiteCreateDisk.Error == 0)
                {
                    TIDBMSQLite _DBGarnoVio = new TDBMSQLite();
                    // This mirrors TGetALLSaleNotSync with 'SI'. Together the two queries split
                    // history rows by that column, newest Id first.
                    string sQuery = " WHERE ESTATUS_INTERFAZ_CERRADA = 'SI' ORDER BY Id DESC ";
                    oLstSale_Model = _DBGarnoVio.GetList<TSale_Model>(THelperApp._DBGarnoVioHistorySale,
                        sQuery,
                        oExt: ExtBDSqlite.SQLITE_OPEN_SHAREDCACHE | ExtBDSqlite.SQLITE_OPEN_NOMUTEX);

                    //validar
                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                    _DBGarnoVio = null;
                }
            }
            catch (System.Exception ex)
            {
                //enviar mensaje de error
                TValideError(TConstant._Error, ex.Message, ref nError, ref sMensaje);
            }
            return (nError, sMensaje, oLstSale_Model);
        }

        /// <summary>
        /// metodo que devuelve un registro de la la venta suguarda en la base de datos
        /// </summary>
        /// <param name="nIndex">indice de la consulta de la cola</param>
        public static (int Error, string Mensaje, TSalesQueueIF_Model oSale) TGetSaleQueueIF(int nIndex)
        {

            int nError = 0;
            string sMensaje = "";

            TSalesQueueIF_Model oSalesQueueIF_Model = new TSalesQueueIF_Model();
            try
            {
                (int Error, string Mensaje) _IDBMSQLiteCreateDisk = TInitDBSQLiteSale();
                //validar
                TValideError(_IDBMSQLiteCreateDisk.Error, _IDBMSQLiteCreateDisk.Mensaje, ref nError, ref sMensaje);
                if (_IDBMSQLiteCreateDisk.Error == 0)
                {
                    TIDBMSQLite _DBGarnoVio = new TDBMSQLite();
                    // Only the row with the highest Id in the queue database is read. nIndex does
                    // not change which row is picked; it only switches on the age check below.
                    string sQuery = " ORDER BY Id DESC limit 1;";
                    List<TSalesQueueIF_Model> oLstTSalesQueueIF_Model = _DBGarnoVio.GetList<TSalesQueueIF_Model>(THelperApp._DBGarnoVioSaleQueueIF,
                        sQuery,
                        oExt: ExtBDSqlite.SQLITE_OPEN_SHAREDCACHE | ExtBDSqlite.SQLITE_OPEN_NOMUTEX);

                    //validar
                    TValideError(_DBGarnoVio.Error, _DBGarnoVio.Mensaje, ref nError, ref sMensaje);
                    //validar
                    if (_DBGarnoVio.Error == 0)
                    {
                        // An empty queue is reported as TConstant._Error with the message "SIN
                        // PROCESOS", and the empty model created above is returned.
                        if (oLstTSalesQueueIF_Model.TIsNullOrEmpty() == false)
                        {
                            //retornar la TSalesQueueIF_Model registrada en base de datos
                            oSalesQueueIF_Model = oLstTSalesQueueIF_Model[0];

                            //validar
                            if (oSalesQueueIF_Model.TIsNull() == false)
                            {
                                //-validar uyo
                                if (oSalesQueueIF_Model.NumberDSql.TIsNullOrEmpty())
                                {
                                    // The fallback changes only the returned object. Nothing is
                                    // written back to the queue database here.
                                    oSalesQueueIF_Model.NumberDSql = oSalesQueueIF_Model.NumberDApp;
                                }


                                //validar que el primer registro tenga + 2 min
                                //validar fechas
                                if(nIndex > 1)
                                {
                                    // When nIndex is 1 or less, the age check is skipped. With
                                    // nIndex 2 and a difference of 3 minutes from DateRecords, the
                                    // row is deleted by Key, and the call reports TConstant._Error
                                    // with "MSJ_4876".
                                    int nDtDiff = oSalesQueueIF_Model.DateRecords.TDateDiff(DateTime.Now, TDateInterval.Minute);
                                    // The record that was deleted is still returned to the caller
                                    // below, together with the error.
                                    if (nDtDiff >= 2)
                                    {
                                        //eliminar registro
                                        (int Error, string Mensaje) _IDBMSQLiteDeleteAllBDA4876 = TDeleteSaleQueueIF(oSalesQueueIF_Model.Key);
                                        //enviar error
                                        TValideError(TConstant._Error, "MSJ_4876", ref nError, ref sMensaje);
                                    }
                                }
                            }
                            else
                            {
                                //enviar 
                                TValideError(TConstant._Error, "", ref nError, ref sMensaje);
                            }



                        }
                        else
                        {
                            //enviar sin procesos
                            TValideError(TConstant._Error, "SIN PROCESOS", ref nError, ref sMensaje);
                        }
                    }
                    _DBGarnoVio = null;
                }
            }
            catch (System.Exception ex)
            {
                //enviar mensaje de error
                TValideError(TConstant._Error, ex.Message, ref nError, ref sMensaje);
            }
            // Every path returns a model: the empty default, the newest queue row, or a row just
            // deleted for age. Callers must check Error to tell these apart.
            return (nError, sMensaje, oSalesQueueIF_Model);
        }

    }
}
