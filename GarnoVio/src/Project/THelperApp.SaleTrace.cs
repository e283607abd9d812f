/*
 * Records in a local SQLite store the stages a sale passes through, and keeps two side tables
 * keyed by unique id and by merchant transaction. Each SaleTrace update reads the trace row for a
 * key with TGetSaleTrace, fills one stage's fields, sets Status to that stage's number (1
 * registered, 2 DSql number, 3 SQL Server save, 4 multi-system JSON, 5 fiscal print) and writes
 * the row back through TUpdateSaleTrace. Stages 1 to 3 write only while their marker field is
 * empty, so a repeated call keeps the first values; stages 4 and 5 overwrite on every call. Every
 * method reports through a local TSetError that overwrites a captured error/message pair, so the
 * returned tuple holds the result of the last step that ran, and any exception becomes code
 * C6_UDepureP_500 with the exception message. TDeleteHistoricTrace prunes old trace rows.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using GarnoVio.Project.Model;
using static GarnoVio.Package.THelperValidate;
using static GarnoVio.Package.THelperJson;
using static GarnoVio.Package.THelper_Encrypt_Compress;

namespace GarnoVio.Project
{
    /// <summary>
    /// Función:
    /// Clase que contiene funciones, procedimientos y extenciones propias de la app
    /// </summary>
    public static partial class THelperApp
    {
        #region SaleTrace

        /// <summary>
        /// Extensión que actualiza el modelo tTraceIf de la base de datos SQLite de tabla SaleTrace
        /// En este caso actualiza todos los campos, se ejecuta al final del proceso de la factura, al grabar en BD
        /// </summary>
        /// <param name="sKey">Clave hasta de la factura</param>
        /// <param name="obj">Objeto del objeto a traves de json</param>
        /// <param name="sUniqueSpId">Identificador único de la factura</param>
        /// <param name="sNumerDApp">Numero de documento de la variable del sistema</param>
        /// <param name="sTypeFac">Tipo de factura</param>
        /// <param name="sBoffice">Serie del documento</param>
        /// <param name="dtDateE">Fecha del documento</param>
        /// <param name="nPrinterType">Tipo de impresora</param>
        /// <param name="bIsOffLine">Es offline</param>
        /// <param name="sStageId">Id del Stage del punto, cambiarlo para bajarlo de la API</param>
        /// <param name="sUserId">Id del usuario, cambiarlo para ser del API, se guarda el id del mismo en el stage</param>
        /// <param name="sClientId">Cliente código</param>
        /// <param name="sClientName">Cliente nombre</param>
        /// <param name="dTotalAmount">Total de la factura</param>
        public static (int Error, string Mensaje) TUpdateJsonSaleTrace(this string sKey, object obj, string sUniqueSpId, string sNumerDApp, string sTypeFac, string sBoffice, DateTime dtDateE, int nPrinterType, bool bIsOffLine, string sStageId, string sUserId, string sClientId, string sClientName, decimal dTotalAmount)
        {
            // The result starts as the Ok code and changes only through TSetError, so the last
            // TSetError call decides what the caller receives.
            int nError = THelperError.Ok.TGetIntError();

            string sMensaje = "";
            try
            {
                (int Error, string Mensaje, TTraceIF_Model Obj) t = TGetSaleTrace(sKey);

                // The lookup result is recorded first, so when the stage is skipped the caller
                // still gets the lookup's code and message; this happens when the lookup failed or
                // NumberDApp is already set.
                TSetError(t.Error, t.Mensaje);

                if (t.Error == THelperError.Ok.TGetIntError())
                {
                    // NumberDApp is the marker for stage 1. Once it is filled, later calls for the
                    // same key change nothing and return the lookup result, so the first
                    // registration of the sale is kept.
                    if (TIsNullOrEmpty(t.Obj.NumberDApp))
                    {
                        string sJson = THelperJson.TSerializeObjectOrDefault(obj);
                        // A null serialization result is stored as null instead of being passed to
                        // TEncrypt; any other JSON text is stored encrypted in JsonSale.
                        t.Obj.JsonSale = sJson == null ? null : THelper_Encrypt_Compress.TEncrypt(sJson);
                        t.Obj.UniqueSpId = sUniqueSpId;
                        t.Obj.NumberDApp = sNumerDApp;
                        t.Obj.TypeFac = sTypeFac;
                        t.Obj.Boffice = sBoffice;
                        t.Obj.DateE = dtDateE;
                        t.Obj.PrinterType = nPrinterType;
                        t.Obj.IsOffLine = bIsOffLine;
                        // Status 1 marks the sale as registered; the later stage methods in this
                        // class set 2 to 5.
                        t.Obj.Status = 1;
                        t.Obj.StageId = sStageId;
                        t.Obj.UserId = sUserId;
                        t.Obj.ClientId = sClientId;
                        t.Obj.ClientName = sClientName;
                        t.Obj.TotalAmount = dTotalAmount;
                        t.Obj.DescripStatus = "Registro de la venta ";
                        (int Error, string Mensaje) r = TUpdateSaleTrace(t.Obj);
                        // The write result replaces the lookup result, so a failed update is what
                        // the caller sees.
                        TSetError(r.Error, r.Mensaje);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the lookup, the serialization or the update ends here with the
                // fixed code C6_UDepureP_500 and the exception text as the message.
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), ex.Message);
            }

            return (nError, sMensaje);

            // Local function that writes the captured nError and sMensaje; each call replaces the
            // previous pair rather than adding to it.
            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        /// <summary>
        /// Extensión que actualiza el modelo tTraceIf de la base de datos SQLite de tabla SaleTrace
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sNumberDSql"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TUpdateSaleTraceNumberDSql(this string sKey, string sNumberDSql)
        {
            int nError = THelperError.Ok.TGetIntError();

            string sMensaje = "";
            try
            {

                (int Error, string Mensaje, TTraceIF_Model Obj) t = TGetSaleTrace(sKey);

                // Same pattern as the stage 1 method: the lookup result stands unless the update
                // below runs.
                TSetError(t.Error, t.Mensaje);

                if (t.Error == THelperError.Ok.TGetIntError())
                {
                    // NumberDSql is the marker for stage 2. Only this field decides; nothing here
                    // checks that stage 1 has run. A second call for the same key keeps the first
                    // DSql number.
                    if (TIsNullOrEmpty(t.Obj.NumberDSql))
                    {
                        t.Obj.NumberDSql = sNumberDSql;
                        // Status 2 records that the system printed the DSql number.
                        t.Obj.Status = 2;
                        t.Obj.DescripStatus = "Número de la DSql impresa por el sistema ";
                        (int Error, string Mensaje) r = TUpdateSaleTrace(t.Obj);
                        TSetError(r.Error, r.Mensaje);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported as C6_UDepureP_500 with its message.
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), ex.Message);
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        /// <summary>
        /// Extensión que actualiza el modelo tTraceIf de la base de datos SQLite de tabla SaleTrace
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sConexSql"></param>
        /// <param name="sSql"></param>
        /// <param name="bIsStatusSQL"></param>
        /// <param name="sErrorSQL"></param>
        /// <param name="sMessageSQL"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TUpdateSaleTraceSQL(this string sKey, string sConexSql, string sSql, bool bIsStatusSQL, string sErrorSQL, string sMessageSQL)
        {
            int nError = THelperError.Ok.TGetIntError();

            string sMensaje = "";
            try
            {

                (int Error, string Mensaje, TTraceIF_Model Obj) t = TGetSaleTrace(sKey);

                // The lookup result stands when the row already holds a connection string.
                TSetError(t.Error, t.Mensaje);

                if (t.Error == THelperError.Ok.TGetIntError())
                {
                    // ConexSql is the marker for stage 3, so only the first reported SQL Server
                    // save for a key is stored.
                    if (TIsNullOrEmpty(t.Obj.ConexSql))
                    {
                        // The connection string and the SQL text are stored encrypted. The SQL
                        // Server error and message below are stored as given.
                        t.Obj.ConexSql = THelper_Encrypt_Compress.TEncrypt(sConexSql);
                        t.Obj.Sql = THelper_Encrypt_Compress.TEncrypt(sSql);
                        // StatusSQL takes the caller's flag unchanged; Status 3 records the SQL
                        // Server save whether it succeeded or not.
                        t.Obj.StatusSQL = bIsStatusSQL;
                        t.Obj.Status = 3;
                        t.Obj.ErrorSQL = sErrorSQL;
                        t.Obj.MessageSQL = sMessageSQL;
                        t.Obj.DescripStatus = "Guardado de la Factura en el SQL Server ";
                        (int Error, string Mensaje) r = TUpdateSaleTrace(t.Obj);
                        TSetError(r.Error, r.Mensaje);
                    }
                }
            }
            catch (Exception ex)
            {
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), ex.Message);
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        /// <summary>
        /// Extensión que actualiza el modelo tTraceIf de la base de datos SQLite de tabla SaleTrace
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TUpdateJsonHomogTrace(this string sKey, object obj)
        {
            int nError = THelperError.Ok.TGetIntError();

            string sMensaje = "";
            try
            {

                (int Error, string Mensaje, TTraceIF_Model Obj) t = TGetSaleTrace(sKey);

                // A failed lookup is returned as is and nothing is written.
                TSetError(t.Error, t.Mensaje);

                if (t.Error == THelperError.Ok.TGetIntError())
                {
                    // No marker check here: each call serializes obj again and replaces JsonHomog,
                    // encrypting it unless serialization gave null.
                    string sJson = THelperJson.TSerializeObjectOrDefault(obj);
                    t.Obj.JsonHomog = sJson == null ? null : THelper_Encrypt_Compress.TEncrypt(sJson);
                    // Status becomes 4 on each call, whatever stage the row had reached before.
                    t.Obj.Status = 4;
                    t.Obj.DescripStatus = "Guardado del json que se envila a los múltiples sistemas ";
                    (int Error, string Mensaje) r = TUpdateSaleTrace(t.Obj);
                    TSetError(r.Error, r.Mensaje);
                }
            }
            catch (Exception ex)
            {
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), ex.Message);
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        /// <summary>
        /// Extensión que actualiza el modelo tTraceIf de la base de datos SQLite de tabla SaleTrace
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sNumberP"></param>
        /// <param name="sNumberF"></param>
        /// <param name="sNumberZ"></param>
        /// <param name="nErrorIF"></param>
        /// <param name="sMessageIF"></param>
        /// <param name="sTrace"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TUpdateSaleTraceIF(this string sKey, string sNumberP, string sNumberF, string sNumberZ, int nErrorIF, string sMessageIF, string sTrace)
        {
            int nError = THelperError.Ok.TGetIntError();

            string sMensaje = "";
            try
            {

                (int Error, string Mensaje, TTraceIF_Model Obj) t = TGetSaleTrace(sKey);

                // A failed lookup is returned as is and nothing is written.
                TSetError(t.Error, t.Mensaje);

                if (t.Error == THelperError.Ok.TGetIntError())
                {
                    // No marker check: each call overwrites the P, F and Z numbers with the values
                    // from the printer.
                    t.Obj.NumberP = sNumberP;
                    t.Obj.NumberF = sNumberF;
                    t.Obj.NumberZ = sNumberZ;
                    // StatusIF is true only for printer error 0. For example, 0 gives true, and 5
                    // or -1 gives false; the raw code is still kept in ErrorIF.
                    t.Obj.StatusIF = nErrorIF == 0 ? true : false;
                    t.Obj.ErrorIF = nErrorIF;
                    t.Obj.MessageIF = sMessageIF;
                    t.Obj.Trace = sTrace;
                    // Status 5 records the fiscal printer result.
                    t.Obj.Status = 5;
                    t.Obj.DescripStatus = "Factura impresa por TheFactory Hka ";
                    (int Error, string Mensaje) r = TUpdateSaleTrace(t.Obj);
                    TSetError(r.Error, r.Mensaje);
                }
            }
            catch (Exception ex)
            {
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), ex.Message);
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        /// <summary>
        /// Deletes trace rows whose document date is more than 30 days before today. It runs one
        /// SQL statement on the SaleTrace database and returns that call's error and message.
        /// </summary>
        public static (int Error, string Mensaje) TDeleteHistoricTrace()
        {
            int nError = THelperError.Ok.TGetIntError();
            string sMensaje = "";
            TDBMSQLite db = new TDBMSQLite();
            try
            {

                // date() drops the time of day on both sides before julianday subtracts them. For
                // example, a DateE 31 days before today gives 31 and is deleted, while 30 days
                // gives 30 and is kept. In SQLite, 'now' is UTC.
                String sSql = @"delete from TTraceIF_Model where cast(julianday(date('now')) - julianday(date(DateE)) as int) >30";
                // ExecuteTran runs on the same SaleTrace database path. Unlike the UniqueSpId
                // lookup and the merchant methods, this method does not call
                // TInitDBSQLiteSaleTrace first.
                int nResult = db.ExecuteTran(_DBGarnoVioSaleTrace, sSql, false, ExtBDSqlite.Auto);
                // The error and message of the TDBMSQLite instance become the method's result; the
                // affected row count is not reported.
                TSetError(db.Error, db.Mensaje);
            }
            catch (Exception e)
            {
                // Any exception is reported as C6_UDepureP_500 with its message.
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), e.Message);
            }
            finally
            {
                // Only the local reference is cleared; this runs on both the success and the
                // exception path.
                db = null;
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        #endregion SaleTrace

        #region UniqueSpId

        /// <summary>
        /// Extensión que inserta un registro en la tabla UniqueSpId
        /// </summary>
        /// <param name="Obj"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TInsertUniqueSpId(this TUniqueSpId_Model Obj)
        {
            // Inserts the model exactly as given. This method does not initialize the database;
            // TGetUniqueSpId calls TInitDBSQLiteSaleTrace before it reaches here.
            int nError = THelperError.Ok.TGetIntError();
            string sMensaje = "";
            TDBMSQLite db = new TDBMSQLite();
            try
            {

                // Count, Trace and Json are whatever the caller filled in; TGetUniqueSpId sets
                // them for a first sighting.
                int nResult = db.Insert(_DBGarnoVioSaleTrace, Obj, false, ExtBDSqlite.Auto);
                TSetError(db.Error, db.Mensaje);
            }
            catch (Exception e)
            {
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), e.Message);
            }
            finally
            {
                db = null;
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        /// <summary>
        /// Extensión que actualiza un registro en la tabla UniqueSpId
        /// </summary>
        /// <param name="Obj"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TUpdateUniqueSpId(this TUniqueSpId_Model Obj)
        {
            // Updates the stored row from the model. Like the insert, it does not initialize the
            // database itself.
            int nError = THelperError.Ok.TGetIntError();
            string sMensaje = "";
            TDBMSQLite db = new TDBMSQLite();
            try
            {
                // The TDBMSQLite error and message become the result.
                int nResult = db.Update(_DBGarnoVioSaleTrace, Obj, false, ExtBDSqlite.Auto);
                TSetError(db.Error, db.Mensaje);
            }
            catch (Exception e)
            {
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), e.Message);
            }
            finally
            {
                db = null;
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        /// <summary>
        /// Extensión que retorna un registro de la tabla UniqueSpId
        /// </summary>
        /// <param name="sUniqueSpId"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje, TUniqueSpId_Model Obj) TGetUniqueSpId(this string sUniqueSpId, Object obj = null)
        {
            // Looks up a unique id. On first sight it inserts a row with Count 1; on later sights
            // it increments Count and appends to Trace. The returned model tells the caller how
            // many times the id has been seen.
            int nError = THelperError.Ok.TGetIntError();
            string sMensaje = "";
            // A fresh model is returned when the database step fails or throws, so the caller gets
            // a non-null Obj with no stored values.
            TUniqueSpId_Model Obj = new TUniqueSpId_Model();
            try
            {

                (int Error, string Mensaje) t = TInitDBSQLiteSaleTrace();
                TSetError(t.Error, t.Mensaje);

                // The lookup runs only when the SaleTrace database initialized with the Ok code.
                if (t.Error == THelperError.Ok.TGetIntError())
                {
                    TDBMSQLite db = new TDBMSQLite();
                    // A null id becomes an empty string, and single quotes are doubled so a quote
                    // in the id does not end the SQL literal early. For example, A'B becomes
                    // 'A''B'.
                    String sSql = "Select * from tUniqueSpId where UniqueSpId = '" + (sUniqueSpId ?? "").Replace("'", "''") + "'";
                    List<TUniqueSpId_Model> lObj = db.GetList<TUniqueSpId_Model>(_DBGarnoVioSaleTrace, sSql, false, ExtBDSqlite.Auto);
                    TSetError(db.Error, db.Mensaje);

                    if (db.Error == 0)
                    {
                        // The || evaluates lObj[0] only when the list is non-empty, so an empty
                        // result never reaches the index.
                        if (TIsNullOrEmpty(lObj) || TIsNull(lObj[0]))
                        {
                            // First sighting: the trace starts with the current time, for example
                            // "Registro en primer lugar 10:00:00".
                            Obj.UniqueSpId = sUniqueSpId;
                            Obj.Trace = "Registro en primer lugar " + DateTime.Now.ToString("HH:mm:ss");
                            Obj.Count = 1;
                            // The optional obj is serialized and stored encrypted together with
                            // the first record.
                            Obj.Json = THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(obj));
                            t = TInsertUniqueSpId(Obj);
                        }
                        else
                        {
                            // The first matching row is used if more than one row has this id.
                            Obj = lObj[0];
                            // t2 is the same instance as Obj, so the Trace set through t2 is saved
                            // by the update below.
                            TUniqueSpId_Model t2 = Obj;
                            int nCount = Obj.Count + 1;
                            Obj.Count = nCount;
                            // For example, Count 1 becomes 2 and Trace becomes "Registro en primer
                            // lugar 10:00:00  //  #2 - 10:05:12".
                            t2.Trace = Obj.Trace + "  //  #" + nCount.ToString() + " - " + DateTime.Now.ToString("HH:mm:ss");
                            Obj.DateUpd = DateTime.Now;
                            t = Obj.TUpdateUniqueSpId();
                        }
                        // The insert or update result replaces the lookup result. Obj still holds
                        // the new Count even if that write failed.
                        TSetError(t.Error, t.Mensaje);
                    }
                    db = null;
                }
            }
            catch (Exception e)
            {
                // Any exception is reported as C6_UDepureP_500 with its message.
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), e.Message);
            }

            return (nError, sMensaje, Obj);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }
        #endregion

        #region MerchantTrace
        /// <summary>
        /// Extensión que inserta un registro en la tabla Merchant
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TInsertMerchantTrace(this TMerchant_Model obj)
        {
            // Inserts a merchant row after making sure the SaleTrace database is initialized; if
            // initialization fails, nothing is inserted and that error is returned.
            int nError = THelperError.Ok.TGetIntError();
            string sMensaje = "";
            try
            {

                (int Error, string Mensaje) t = TInitDBSQLiteSaleTrace();
                TSetError(t.Error, t.Mensaje);

                if (t.Error == THelperError.Ok.TGetIntError())
                {
                    TDBMSQLite db = new TDBMSQLite();
                    // Both timestamps are set to the local time of insertion, overwriting any
                    // values the caller set.
                    obj.DateRecords = DateTime.Now;
                    obj.DateUpd = DateTime.Now;
                    int nResult = db.Insert(_DBGarnoVioSaleTrace, obj, false, ExtBDSqlite.Auto);
                    // The TDBMSQLite error and message become the result.
                    TSetError(db.Error, db.Mensaje);
                    db = null;
                }

            }
            catch (Exception e)
            {
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), e.Message);
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }


        /// <summary>
        /// Extensión que inserta un registro en la tabla Merchant
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="nType"></param>
        /// <param name="nTypeMerchant"></param>
        /// <param name="sVoucher"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TInsertMerchantTrace(this string sKey, int nType, int nTypeMerchant, string sVoucher, object obj)
        {
            // Builds a merchant model from the key, the two type codes, the voucher and a
            // serialized object, then hands it to the model overload, which initializes the
            // database and stamps the dates.
            int nError = THelperError.Ok.TGetIntError();
            string sMensaje = "";
            try
            {

                TMerchant_Model Obj = new TMerchant_Model();
                Obj.Key = sKey;
                Obj.Type = nType;
                Obj.TypeMerchant = nTypeMerchant;
                Obj.Voucher = sVoucher;
                // JsonMerchant is stored as the serialized text, without the TEncrypt step applied
                // to the sale JSON.
                Obj.JsonMerchant = THelperJson.TSerializeObjectOrDefault(obj);

                (int Error, string Mensaje) t = Obj.TInsertMerchantTrace();
                // The insert result becomes this method's result.
                TSetError(t.Error, t.Mensaje);
                Obj = null;

            }
            catch (Exception e)
            {
                // Any exception is reported as C6_UDepureP_500 with its message.
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), e.Message);
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }


        /// <summary>
        /// Extensión que actualiza un registro en la tabla Merchant
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static (int Error, string Mensaje) TUpdateMerchantTrace(this TMerchant_Model obj)
        {
            // Updates a merchant row after the same database initialization as the insert.
            int nError = THelperError.Ok.TGetIntError();
            string sMensaje = "";

            try
            {

                (int Error, string Mensaje) t = TInitDBSQLiteSaleTrace();
                TSetError(t.Error, t.Mensaje);

                if (t.Error == THelperError.Ok.TGetIntError())
                {
                    TDBMSQLite db = new TDBMSQLite();
                    // Only DateUpd is refreshed; DateRecords keeps the value the model already
                    // carries.
                    obj.DateUpd = DateTime.Now;
                    int nResult = db.Update(_DBGarnoVioSaleTrace, obj, false, ExtBDSqlite.Auto);
                    TSetError(db.Error, db.Mensaje);
                    db = null;
                }
            }
            catch (Exception e)
            {
                // Any exception is reported as C6_UDepureP_500 with its message.
                TSetError(THelperError.C6_UDepureP_500.TGetIntError(), e.Message);
            }

            return (nError, sMensaje);

            void TSetError(int nErrorSet, string sMensajeSet)
            {
                nError = nErrorSet;
                sMensaje = sMensajeSet;
            }
        }

        #endregion MerchantTrace 
    }
}
