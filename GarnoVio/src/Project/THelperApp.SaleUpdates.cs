/*
 * Records a sale's progress, its merchant rows and queued NumF entries in the app's SQLite sale
 * database, and returns every outcome as an (Error, Mensaje) tuple instead of throwing. The sale
 * methods share one pattern: load the record by key through TGetSale, change some fields plus
 * Status and DescripStatus, then write it back through TUpdateSale, which stamps DateUpd. Every
 * method starts from a Cs.Error result, overwrites it through TGetResultDB, and turns any
 * exception into a Cs.ErrorCatch result. The merchant methods first call TInitDBSQLiteSale and
 * touch the database only when that call returns 0. The history methods copy rows from
 * _DBGarnoVioSale into _DBGarnoVioHistorySale.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;


namespace GarnoVio.Project
{  
    public static partial class THelperApp
    {
        // Insert Sale
        public static (int Error, string Mensaje) TInsertSale(this Model.TSale_Model Obj)
        {
            // The default result is Cs.Error with an empty message, so a caller never gets a
            // success unless the insert reports one.
            var vResult = (Error: (int)Cs.Error, Mensaje: "");
            // Each call builds its own TDBMSQLite, so no database object is shared between these
            // helpers.
            var db = new TDBMSQLite();       
            try
            {                
               // The flag argument is the bool from testing Cs.True's integer value against zero.
               // This idiom recurs throughout the file wherever a bool comes from Cs.True or
               // Cs.False. The returned count is ignored, and success is judged only from db.Error
               // and db.Mensaje.
               var n = db.Insert(_DBGarnoVioSale, Obj, (int)Cs.True != 0, (ExtBDSqlite)Cs.SaleTypeSQLite);
               vResult = TGetResultDB(db.Error, db.Mensaje);
            }
            catch (Exception error)
            {
               // An exception replaces whatever the insert reported with Cs.ErrorCatch and the
               // exception text.
               vResult = TGetResultDB((int)Cs.ErrorCatch, error.Message);    
            }
            finally
            {
               // This only drops the local reference and runs whether the insert succeeded or
               // threw.
               db = null;
            }

            return vResult;            
        }

        // Insert NumF
        public static (int Error, string Mensaje) TInserNumF(this string sNumF, string sJson)
        {
            // Wraps the raw NumF and JSON into a queue row stamped with the current local time.
            // The JSON is encrypted with THelper_Encrypt_Compress.TEncrypt before it is stored.
            return TInserNumF(new Model.TQueueIF_NumF_Model { NumF = sNumF, DateRecords = DateTime.Now, Json = THelper_Encrypt_Compress.TEncrypt(sJson) });
        }

        // Insert NumF
        public static (int Error, string Mensaje) TInserNumF(this Model.TQueueIF_NumF_Model Obj)
        {
            // Same insert pattern as TInsertSale, but a cleanup step runs first.
            var vResult = (Error:(int)Cs.Error, Mensaje: "");
            try
            {
                // Any exception from purging old NumF rows is swallowed, so a failed cleanup never
                // blocks the new row from being queued.
                TDeleteHistoricNumF();
            }
            catch { }
            var db = new TDBMSQLite();
            try
            {
                // The insert still runs after a failed purge. Its result is the only one reported.
                var n = db.Insert(_DBGarnoVioSale, Obj, (int)Cs.True != 0, (ExtBDSqlite)Cs.SaleTypeSQLite);
                vResult = TGetResultDB(db.Error, db.Mensaje);
            }
            catch (Exception error)
            {
                vResult = TGetResultDB((int)Cs.ErrorCatch, error.Message);                
            }
            finally
            {
                db = null;
            }

            return vResult;
        }
        // Update Sale
        public static (int Error, string Mensaje) TUpdateSale(this Model.TSale_Model obj)
        {
            var vResult = (Error: (int)Cs.Error, Mensaje: "");
            var db = new TDBMSQLite();
            try
            {
                // DateUpd is set on the caller's object before writing. Every sale update in this
                // file goes through here, so each one refreshes the timestamp.
                obj.DateUpd = DateTime.Now;
                var n = db.Update(_DBGarnoVioSale, obj, (int)Cs.True != 0, (ExtBDSqlite)Cs.SaleTypeSQLite);
                vResult = TGetResultDB(db.Error, db.Mensaje);
            }
            catch (Exception error)
            {
                vResult = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            finally
            {
                db = null;
            }

            return vResult;
        }

        // Se actualiza el Json + NumberDApp
        public static (int Error, string Mensaje) TUpdateJsonSale(this string sKey, object obj, string sNumerDApp, string sTypeFac, string sBoffice, DateTime dtDateE, int nPrinterType, bool bIsOffLine)
        {
            // If TGetSale succeeds but NumberDApp is already filled, the method returns the read's
            // outcome and writes nothing.
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                var vResult = TGetSale(sKey);               
                (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);
                // Fields are changed only when the sale was found. Otherwise the read error is
                // what the caller gets.
                if (vResult.Error == 0)
                {
                    // Solo si esta vacio
                    if (vResult.Obj.NumberDApp.TIsNullOrEmpty())
                    {
                        // The null-conditional means a null serialization result stores a null
                        // JsonSale instead of throwing.
                        vResult.Obj.JsonSale = THelperJson.TSerializeObjectOrDefault(obj)?.TEncrypt();                        
                        vResult.Obj.NumberDApp = sNumerDApp;
                        vResult.Obj.TypeFac = sTypeFac;
                        vResult.Obj.Boffice = sBoffice;
                        vResult.Obj.DateE = dtDateE;
                        vResult.Obj.PrinterType = nPrinterType;
                        vResult.Obj.IsOffLine = bIsOffLine;
                        // This step marks the sale as OffLine with its DApp text. Later steps in
                        // this file, such as TUpdateSaleSQL and TUpdateSaleIF, overwrite Status
                        // with their own values.
                        vResult.Obj.Status = (int)TStatusSale.OffLine;
                        vResult.Obj.DescripStatus = "Se envio para la DApp";
                        // The write result replaces the read result, so the caller sees the
                        // outcome of the save.
                        var vResultSql = TUpdateSale(vResult.Obj);
                        (ErrorGet, MensajeGet) = TGetResultDB(vResultSql.Error, vResultSql.Mensaje);
                    }
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            // Returns the last outcome recorded: the exception, the update, or the read.
            return (ErrorGet, MensajeGet);
        }

        // Se actualiza el NumberDSql
        public static (int Error, string Mensaje) TUpdateSaleNumberDSql(this string sKey, string sNumberDSql)
        {
            // The first write wins: once NumberDSql holds a value, later calls leave the sale
            // untouched and report only the read result.
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                var vResult = TGetSale(sKey);
                (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);
                if (vResult.Error == 0)
                {
                    // Solo si esta vacio
                    if (vResult.Obj.NumberDSql.TIsNullOrEmpty())
                    {
                        // Setting NumberDSql also moves the sale to End. TUpdateSaleSync sets the
                        // same status.
                        vResult.Obj.NumberDSql = sNumberDSql;
                        vResult.Obj.Status = (int)TStatusSale.End;
                        vResult.Obj.DescripStatus = "Numero de Documento Fiscal";
                        var vResultSql = TUpdateSale(vResult.Obj);
                        (ErrorGet, MensajeGet) = TGetResultDB(vResultSql.Error, vResultSql.Mensaje);
                    }
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            // When NumberDSql was already set, the result comes from the earlier TGetSale call
            // rather than from a write.
            return (ErrorGet, MensajeGet);
        }

        // Se actualiza SQL
        // Envio de Json a la DApp
        public static (int Error, string Mensaje) TUpdateSaleSQL(this string sKey, string sConexSql, string sSql, bool bIsStatusSQL)
        {
            // The guard below checks only ConexSql. A sale whose ConexSql is already set keeps its
            // old Sql and StatusSQL, even if new values are passed.
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                var vResult = TGetSale(sKey);
                (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);                
                if (vResult.Error == 0)
                {
                    // Solo si esta vacio
                    if (vResult.Obj.ConexSql.TIsNullOrEmpty())
                    {
                        // The connection text and the SQL text are both stored encrypted, and the
                        // status changes to Send.
                        vResult.Obj.ConexSql = sConexSql.TEncrypt();
                        vResult.Obj.Sql = sSql.TEncrypt();
                        vResult.Obj.StatusSQL = bIsStatusSQL;
                        vResult.Obj.Status = (int)TStatusSale.Send;
                        vResult.Obj.DescripStatus = "Json Enviado a la DApp" ;
                        var vResultSql = TUpdateSale(vResult.Obj);
                        (ErrorGet, MensajeGet) = TGetResultDB(vResultSql.Error, vResultSql.Mensaje);
                    }
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            return (ErrorGet, MensajeGet);
        }

        // Se actualiza el Json de la homologacion
        public static (int Error, string Mensaje) TUpdateJsonHomog(this string sKey, object obj)
        {
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                // Unlike the DApp, DSql and SQL updates, this one has no "only if empty" guard.
                // Each call overwrites JsonHomog and resets Status to Homologated.
                var vResult = TGetSale(sKey);
               (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);
                if (vResult.Error == 0)
                {
                    // The homologation JSON is encrypted the same way as JsonSale, and becomes
                    // null if serialization yields null.
                    vResult.Obj.JsonHomog = THelperJson.TSerializeObjectOrDefault(obj)?.TEncrypt();
                    vResult.Obj.Status = (int)TStatusSale.Homologated;
                    vResult.Obj.DescripStatus = "Homologada" ;
                    var vResultSql = TUpdateSale(vResult.Obj);
                    (ErrorGet, MensajeGet) = TGetResultDB(vResultSql.Error, vResultSql.Mensaje);
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            return (ErrorGet, MensajeGet);
        }

        // Se actualiza el resultado del equipo Fiscal
        public static (int Error, string Mensaje) TUpdateSaleIF(this string sKey, string sNumberP, string sNumberF, string sNumberZ, int nErrorIF, string sTrace)
        {
            // Overwrites the fiscal numbers, the error code and the trace on every call, with no
            // emptiness guard.
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                var vResult = TGetSale(sKey);
                (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);
                if (vResult.Error == 0)
                {
                    vResult.Obj.NumberP = sNumberP;
                    vResult.Obj.NumberF = sNumberF;
                    vResult.Obj.NumberZ = sNumberZ;
                    // StatusIF is derived from the error code. For example, nErrorIF = 0 gives the
                    // bool from Cs.True, and any other value, such as 3, gives the bool from
                    // Cs.False. The raw code is kept separately in ErrorIF.
                    vResult.Obj.StatusIF = nErrorIF == 0 ? (int)Cs.True != 0 : (int)Cs.False != 0;
                    vResult.Obj.ErrorIF = nErrorIF;
                    vResult.Obj.Trace = sTrace;
                    vResult.Obj.Status = (int)TStatusSale.SendIF;
                    vResult.Obj.DescripStatus = "Envio al equipo Fiscal";
                    var vResultSql = TUpdateSale(vResult.Obj);
                    (ErrorGet, MensajeGet) = TGetResultDB(vResultSql.Error, vResultSql.Mensaje);
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            return (ErrorGet, MensajeGet);
        }

        // Insert Merchant
        public static (int Error, string Mensaje) TInsertMerchant(this Model.TMerchant_Model obj)
        {
            // Unlike the sale insert, this one makes sure the sale database is initialised before
            // inserting.
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                // If initialisation fails, nothing is inserted and its error becomes the result.
                var vResultInit = TInitDBSQLiteSale();
                (ErrorGet, MensajeGet) = TGetResultDB(vResultInit.Error, vResultInit.Mensaje);
                if (vResultInit.Error == 0)
                {
                    var db = new TDBMSQLite();
                    // Both timestamps come from separate DateTime.Now calls, so they can differ by
                    // a few ticks.
                    obj.DateRecords = DateTime.Now;
                    obj.DateUpd = DateTime.Now;
                    // The local db is cleared only on the normal path. An exception here jumps
                    // straight to the catch.
                    var n = db.Insert(_DBGarnoVioSale, obj, (int)Cs.True != 0, (ExtBDSqlite)Cs.SaleTypeSQLite);
                    (ErrorGet, MensajeGet) = TGetResultDB(db.Error, db.Mensaje);
                    db = null;
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            return (ErrorGet, MensajeGet);
        }

        // Insert Merchant
        public static (int Error, string Mensaje, Model.TMerchant_Model Obj) TInsertMerchant(this string sKey, int nType, int nTypeMerchant, string sVoucher, object obj)
        {
            // Builds a merchant row from loose values, inserts it, then records a trace of it.
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            var vObj = new Model.TMerchant_Model();
            try
            {
                vObj.Key = sKey;
                vObj.Type = nType;
                vObj.TypeMerchant = nTypeMerchant;
                vObj.Voucher = sVoucher;
                // JsonMerchant is stored as plain serialized text, whereas the sale JSON fields in
                // this file are encrypted.
                vObj.JsonMerchant = THelperJson.TSerializeObjectOrDefault(obj);

                var vResult = TInsertMerchant(vObj);
                (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);

                // The trace insert runs even when the merchant insert failed, and its result is
                // discarded. It does not affect the tuple returned.
                var vResultTrace = vObj.TInsertMerchantTrace();
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }


            // The built object is returned in every case, including after a failed insert or an
            // exception.
            return (ErrorGet, MensajeGet, vObj);
        }

        public static (int Error, string Mensaje, List<Model.TMerchant_Model> Obj) TGetMerchantBySale(this string sKey)
        {
            // Obj starts as an empty list, so a failed init or an exception gives the caller an
            // empty list rather than null.
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            var Obj = new List<Model.TMerchant_Model>();
            try
            {
                var vResultInit = TInitDBSQLiteSale();
                (ErrorGet, MensajeGet) = TGetResultDB(vResultInit.Error, vResultInit.Mensaje);
                if (vResultInit.Error == 0)
                {
                    var db = new TDBMSQLite();
                    // Single quotes in the key are doubled, so the key a'b becomes 'a''b'. A null
                    // key yields Where Key = ''.
                    var sql = "Where Key = '" + sKey?.Replace("'", "''") + "'";
                    // Reads from the live sale database, with the flag built from Cs.False instead
                    // of Cs.True.
                    Obj = db.GetList<Model.TMerchant_Model>(_DBGarnoVioSale, sql, (int)Cs.False != 0, (ExtBDSqlite)Cs.SaleTypeSQLite);
                    (ErrorGet, MensajeGet) = TGetResultDB(db.Error, db.Mensaje);
                    db = null;
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            return (ErrorGet, MensajeGet, Obj);
        }

        public static (int Error, string Mensaje, List<Model.TMerchant_Model> Obj) TGetMerchantHistoricBySale(this string sKey)
        {
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            var Obj = new List<Model.TMerchant_Model>();
            try
            {
                var vResultInit = TInitDBSQLiteSale();
                (ErrorGet, MensajeGet) = TGetResultDB(vResultInit.Error, vResultInit.Mensaje);
                if (vResultInit.Error == 0)
                {
                    var db = new TDBMSQLite();
                    var sql = "Where Key = '" + sKey?.Replace("'", "''") + "'";
                    // This query is the same as TGetMerchantBySale, but it reads the history
                    // database filled by TMoveMerchantHistoric.
                    Obj = db.GetList<Model.TMerchant_Model>(_DBGarnoVioHistorySale, sql, (int)Cs.False != 0, (ExtBDSqlite)Cs.SaleTypeSQLite);
                    (ErrorGet, MensajeGet) = TGetResultDB(db.Error, db.Mensaje);
                    db = null;
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            return (ErrorGet, MensajeGet, Obj);
        }

        // Update Merchant
        public static (int Error, string Mensaje) TUpdateMerchant(this Model.TMerchant_Model obj)
        {
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                var vResultInit = TInitDBSQLiteSale();
                (ErrorGet, MensajeGet) = TGetResultDB(vResultInit.Error, vResultInit.Mensaje);
                // The trace update after this block runs even when initialisation fails. Its
                // result is ignored, so the tuple reflects only the init or the update.
                if (vResultInit.Error == 0)
                {
                    var db = new TDBMSQLite();
                    obj.DateUpd = DateTime.Now;
                    // DateUpd is refreshed on the caller's object just before the update.
                    var n = db.Update(_DBGarnoVioSale, obj, (int)Cs.True != 0, (ExtBDSqlite)Cs.SaleTypeSQLite);
                    (ErrorGet, MensajeGet) = TGetResultDB(db.Error, db.Mensaje);
                    db = null;
                }
                // Guardamos el Rastro
                var vResultTrace = obj.TUpdateMerchantTrace();

            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            return (ErrorGet, MensajeGet);
        }

        // Movemos las Merchant a Merchant Historico
        public static (int Error, string Mensaje) TMoveMerchantHistoric(this string sKey)
        {
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                // Loads the sale's merchant rows through TGetMerchantBySale, which also
                // initialises the database.
                var vResult = sKey.TGetMerchantBySale();
                (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);
                if (vResult.Error == 0)
                {
                    // The list count is compared with Cs.False's integer value. When that test
                    // fails, the read result is returned and nothing is copied.
                    if (vResult.Obj.Count > (int)Cs.False)
                    {
                        var db = new TDBMSQLite();
                        // All rows are inserted into the history database in one call. Nothing
                        // here deletes them from _DBGarnoVioSale.
                        var n = db.InsertAll(_DBGarnoVioHistorySale, vResult.Obj, (int)Cs.False != 0, (ExtBDSqlite)Cs.SaleTypeSQLite);
                        (ErrorGet, MensajeGet) = TGetResultDB(db.Error, db.Mensaje);
                        db = null;
                    }
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            return (ErrorGet, MensajeGet);
        }

        // Se actualiza la sincronizacion de la Venta
        public static (int Error, string Mensaje) TUpdateSaleSync(this string sKey, bool bIsSync)
        {
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                // Any found sale is set to End with the given sync flag, whatever its current
                // status.
                var vResult = TGetSale(sKey);
                (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);               
                if (vResult.Error == 0)
                {
                    vResult.Obj.IsSync = bIsSync;
                    // Uses the same End status as TUpdateSaleNumberDSql, but with a different
                    // DescripStatus text.
                    vResult.Obj.Status = (int)TStatusSale.End;
                    vResult.Obj.DescripStatus = "Fin de la Venta" ;
                    var vResultSql = TUpdateSale(vResult.Obj);
                    (ErrorGet, MensajeGet) = TGetResultDB(vResultSql.Error, vResultSql.Mensaje);
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }            
            return (ErrorGet, MensajeGet);
        }

        // Mover a Historia
        public static (int Error, string Mensaje) TSaleMoveHistory(this string sKey)
        {
            var (ErrorGet, MensajeGet) = (Error: (int)Cs.Error, Mensaje: "");
            try
            {
                // Resolves the key to the stored sale, then hands it to the TSaleMoveHistory
                // overload that takes the sale object.
                var vResult = TGetSale(sKey);
                (ErrorGet, MensajeGet) = TGetResultDB(vResult.Error, vResult.Mensaje);
                if (vResult.Error == 0)
                {
                    // Movemos la Venta al Historico
                    var vResultMSale = TSaleMoveHistory(vResult.Obj);
                    (ErrorGet, MensajeGet) = TGetResultDB(vResultMSale.Error, vResultMSale.Mensaje);
                }
            }
            catch (Exception error)
            {
                (ErrorGet, MensajeGet) = TGetResultDB((int)Cs.ErrorCatch, error.Message);
            }
            // Reports the move's outcome if the sale was found, and otherwise the lookup error.
            return (ErrorGet, MensajeGet);
        }
    }
}
