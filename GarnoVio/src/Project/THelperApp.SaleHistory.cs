/*
 * Keeps sale records moving between the local SQLite stores for current sales, sale history, the
 * outbound sending queue and a per-sale trace store. Each method opens a fresh TDBMSQLite, runs
 * one SQL statement or typed insert, update or select, and passes the store's Error and Mensaje by
 * ref into TShowAndAddError to build the returned (Error, Mensaje) pair. Exceptions go through the
 * same path under A.Err.Catch, so callers always get a tuple and never a thrown exception.
 * TMoveAndDeleteSale chains the others: it copies a sale into history and only then removes it
 * from the current store. TGetSaleTrace calls TInitDBSQLiteSaleTrace before reading, so the trace
 * tables exist before they are queried or written.
 */
namespace GarnoVio.Project
{
    #region "NameSpaces"

    using System;
    using System.Collections.Generic;
    using GarnoVio.Package;
    using GarnoVio.Package.SQLite;
    using GarnoVio.Project.Model;

    #endregion

    public static partial class THelperApp
    {
        #region History

        /// <summary>
        /// Mueve la venta de la bd de venta a el historial de ventas
        /// </summary>
        /// <param name="obj">Venta a mover.</param>
        public static (int Error, string Mensaje) TSaleMoveHistory(this TSale_Model obj)
        {
            // The error code starts at A.Err.Ok and moves away from it only through
            // TShowAndAddError. The same pattern is used by every method below that returns a
            // code.
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                // The logging flag is worked out by comparing 1 with a converted literal instead
                // of being written as a constant.
                bool bIsLog = 1 == A.THardCode.TConvertToByte.ToInt("1");
                // The first step clears any history row with this key, so moving the same sale
                // twice replaces its history row instead of adding a second one. Doubling single
                // quotes keeps the key inside the SQL string literal; for example ab'c becomes
                // 'ab''c'.
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioHistorySale, $"delete from TSale_Model where [key]='{obj.Key?.Replace("'", "''")}';", bIsLog, ExtBDSqlite.Sqlite);
                // The insert runs whether or not the delete changed any rows. Its count overwrites
                // the delete's count, which is not read anywhere.
                iCountDB = objDB.Insert<TSale_Model>(_DBGarnoVioHistorySale, obj, bIsLog, ExtBDSqlite.Sqlite);
                // This reads objDB's state only after both statements have run, so it reports what
                // the object holds after the insert.
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                // Dropping the reference in finally happens on both the success path and the
                // exception path.
                objDB = null;
            }

            return (nError, sMensaje);
        }

        /// <summary>
        /// Elimiar la venta y registros relacionados
        /// </summary>
        /// <param name="sKey">Key del log.</param>
        public static (int Error, string Mensaje) TDeleteSale(this string sKey, bool bIsDeleteMerchant = true)
        {
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                //Primero eliminamos la venta y sus elementos relacionados
                bool bIsLog = true;
                // This targets the current-sale store, not the history store. The key is quoted
                // the same way as in TSaleMoveHistory.
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioSale, $"delete from TSale_Model where [key]='{sKey?.Replace("'", "''")}';", bIsLog, ExtBDSqlite.Sqlite);
                // Only the outcome of the sale delete is passed on. The merchant delete below is
                // not followed by a TShowAndAddError call, so its result does not affect the
                // returned code.
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);

                //Si ya cuasa los efectos respectivos , ahora eliminamos registro relacionados a sas ventas en la bd de comercio
                if (bIsDeleteMerchant)
                {
                    // The merchant rows are removed from the same current-sale store, matched on
                    // the same key as the sale. When bIsDeleteMerchant is false, they are left in
                    // place.
                    iCountDB = objDB.ExecuteTran(_DBGarnoVioSale, $"delete from TMerchant_Model where [key]='{sKey?.Replace("'", "''")}';", bIsLog, ExtBDSqlite.Sqlite);
                }
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }

            return (nError, sMensaje);
        }

        /// <summary>
        /// Elimiar la venta y registros relacionados del historico
        /// </summary>
        /// <param name="sKey">Key del log.</param>
        public static (int Error, string Mensaje) TDeleteSaleHistoric(this string sKey)
        {
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                bool bIslog = A.THardCode.TConvertToBool.ToBool("1");
                // This removes the sale row with this key from the history store. It does not
                // touch the current-sale store or the queue store.
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioHistorySale, $"delete from TSale_Model where [key]='{sKey?.Replace("'", "''")}';", bIslog, ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }

            return (nError, sMensaje);
        }

        /// <summary>
        /// Elimiar la venta en cola de envios de datos.
        /// </summary>
        /// <param name="sKey">Key del log.</param>
        public static (int Error, string Mensaje) TDeleteSaleQueueIF(this string sKey)
        {
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                bool bIslog = A.THardCode.TConvertToBool.ToBool("1");
                // This deletes only from the TSalesQueueIF_Model table in the queue store, matched
                // on the same quoted key.
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioSaleQueueIF, $"delete from TSalesQueueIF_Model where [key]='{sKey?.Replace("'", "''")}';", bIslog, ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }

            return (nError, sMensaje);
        }

        /// <summary>
        /// Revisamos se alla offline.
        /// </summary>
        /// <param name="sKey">Key del log.</param>
        public static (int Error, string Mensaje) TCheckDocsOffline(this string sKey)
        {
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                bool bIslog = A.THardCode.TConvertToBool.ToBool("1");
                // The statement is the same delete that TDeleteSaleHistoric runs: it removes this
                // key's row from TSale_Model in the history store.
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioHistorySale, $"delete from TSale_Model where [key]='{sKey?.Replace("'", "''")}';", bIslog, ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }
            return (nError, sMensaje);
        }

        /// <summary>
        /// Da salida a los registros relacionado a una venta de la db de venta actual y los mueve al historico, luego elimina registros relacionados.
        /// </summary>
        /// <param name="sKey">Key del log.</param>
        public static (int Error, string Mensaje) TMoveAndDeleteSale(this string sKey)
        {
            int nError = A.Err.Ok;
            string sMensaje = "";

            try
            {
                (int iCode, string sRpta) item = THelperApp.TSaleMoveHistory(sKey);
                // If the history copy fails, neither the merchant move nor the delete runs, and
                // the sale stays in the current store.
                if (item.iCode == A.Err.Ok)
                {
                    item = THelperApp.TMoveMerchantHistoric(sKey);
                    // Whether the merchant rows are also deleted depends on a converted literal
                    // being equal to A.MergeSale.Yes, cast to byte.
                    item = THelperApp.TDeleteSale(sKey, (A.THardCode.TConvertToByte.ToInt("1") == (byte)A.MergeSale.Yes));
                }
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }

            // nError changes only in the catch block, so the return reflects exceptions and not
            // error codes from the steps.
            return (nError, sMensaje);
        }

        /// <summary>
        /// Inserta la venta, los items de la venta y registro relacionado en la cola de envios de datos.
        /// </summary>
        /// <param name="sKey">Key del log.</param>
        public static (int Error, string Mensaje) TInsertQueueIF(this string sKey)
        {
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                //Creamos la BD, si ya existe la toma
                string sCondi = $"CREATE TABLE IF NOT EXISTS TSalesQueueIF_Model ([id] AUTOINCREMENT UNSIGNED BIG INT(10) PRIMARY KEY NOT NULL UNIQUE ,[key] VARCHAR(20)  NOT NULL   UNIQUE, [IsAffectStock] INTEGER(2), [StockIn] INTEGER(2), [numf] VARCHAR(20) , [stype] INTEGER(2) , [cntlines] INTEGER(5) , [users] VARCHAR(10) , [store] VARCHAR(10) , [client] VARCHAR(10) , [status] INTEGER(2) , [creason] VARCHAR(60) , [units] INTEGER(5) , [qtyunits] DECIMAL(19,2) , [uniqueaux] VARCHAR(10), [reports] VARCHAR(20), [change] DECIMAL(19,2), [tpumxs] DECIMAL(19,2), [uniquepos] VARCHAR(10), [uniquespid] VARCHAR(10), [sid] VARCHAR(20), [hash] BLOB, [trans] VARCHAR(10), [note] BLOB, [dcto] DECIMAL(19,2), [discount] DECIMAL(19,2), [salequeueif] VARCHAR(10), [fiscalnf] varchar(120), [sdocref] VARCHAR(20),[isneedbalance] integer(2), [packages] INTEGER(5), [ixpaymentsopmode] Varchar(30), [typesale] Varchar(90), [syncstep] INTEGER(2), [storestock] VARCHAR(10), [delivery] Memo, [uniqueurl] VARCHAR(30), [searchby] VARCHAR(350), [branch] VARCHAR(10), [seller] VARCHAR(10), [timestamp] TEXT(30), [pocuid] VARCHAR(10), [xproductcnt] INTEGER(5), [warehouse] VARCHAR(10), [printcopies] INTEGER(3), [ix_pm_other] INTEGER(2), [ix_pm_other_desc] VARCHAR(50), [PGmtoDcng] DECIMAL(19,2), [isturn] INTEGER(2), [eturn] INTEGER(2), [dateturg] DATETIME, [dateupd] DATETIME, [uniquepocloud] varchar(10), [isgOs] INTEGER(2) 	);";
                // The table is created with IF NOT EXISTS, so later calls leave an existing queue
                // table and its rows unchanged.
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioSaleQueueIF, sCondi, true, ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch
            {
            }

            try
            {
                // A new TDBMSQLite is created for this second stage, so no state carries over from
                // the table-creation call.
                objDB = new TDBMSQLite();
                // The sale is loaded by key through TGetSale. Its error, if any, is added to the
                // result, and nothing is inserted unless it is Ok.
                var res = THelperApp.TGetSale(sKey);
                THelperApp.TShowAndAddError(res.Error, res.Mensaje, ref nError, ref sMensaje);
                if (res.Error == A.Err.Ok)
                {
                    //Insertaremos la venta y los items
                    TSalesQueueIF_Model _IFSaleQueue = new TSalesQueueIF_Model();
                    // The JSON round trip turns the sale object into a TSalesQueueIF_Model. It
                    // serializes res.Obj with SQLMessages.Sales and then deserializes the text as
                    // the queue type.
                    _IFSaleQueue = THelperJson.TDeserializeObjectOrDefault<TSalesQueueIF_Model>(THelperJson.TSerializeObjectOrDefault(res.Obj, SQLMessages.Sales));
                    
                    // The key column is declared UNIQUE in the table above. Because of this,
                    // SQLite rejects a second insert for a key that is already queued, and that
                    // failure reaches the result through objDB's error.
                    int iCountDB = objDB.Insert<TSalesQueueIF_Model>(_DBGarnoVioSaleQueueIF, _IFSaleQueue, true, ExtBDSqlite.Sqlite);
                    THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);

                    _IFSaleQueue = null;
                }
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }

            return (nError, sMensaje);
        }

        /// <summary>
        /// Elimiar la historico de ventas
        /// </summary>
        public static (int Error, string Mensaje) TDeleteHistoricSale()
        {
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                // This removes rows whose SendDate is before the date 90 days before today in
                // UTC. It runs against the history store.
                string sCondi = $"delete FROM TSale_Model where SendDate< date('now','-90 days');";
                // The statement runs against the history store with a logging flag taken from a
                // converted literal.
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioHistorySale, sCondi, A.THardCode.TConvertToBool.ToBool("1"), ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }

            return (nError, sMensaje);
        }

        /// <summary>
        /// Elimiar la historico de estados de cuentas sin uso
        /// </summary>
        public static (int Error, string Mensaje) TDeleteHistoricNumF()
        {
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                // This runs against the current-sale store, not the history store, so
                // treports_model must be in that same database file. It removes only rows whose
                // numf appears in a report of type 'A' and whose status is 3, 4, 5 or 6.
                string sCondi = $"delete from TSale_Model where numf in (select numf from treports_model where reporttype='A') and status in (3,4,5,6);";
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioSale, sCondi, A.THardCode.TConvertToBool.ToBool("1"), ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }

            return (nError, sMensaje);
        }

        /// <summary>
        /// Actualiza el estado de la venta segun su numf.
        /// </summary>
        /// <param name="sNumF">Numero fiscal de la venta.</param>
        public static (int Error, string Mensaje) TDeleteNumF(this string sNumF)
        {
            int nError = A.Err.Ok;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();

            try
            {
                bool bIsLog = true;
                // This does not delete anything. It updates the status from 7 to A.StatusFe.Bill
                // for sales with this numf. With a single value, "in (...)" acts as an equality
                // test, and rows with any status other than 7 are left as they are.
                string sSQL = $"update TSale_Model set status={(byte)A.StatusFe.Bill} where status in (7) and numf in ('{sNumF?.Replace("'", "''")}');";
                int iCountDB = objDB.ExecuteTran(_DBGarnoVioSale, sSQL, bIsLog, ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }

            return (nError, sMensaje);
        }

        #endregion

        #region Trace

        /// <summary>
        /// Crea la BD de trace y sus tablas si no existen.
        /// </summary>
        public static (int Error, string Mensaje) TInitDBSQLiteSaleTrace()
        {
            int nError = 0;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();
            try
            {
                /*Creo la bd*/
                bool bReq = objDB.CreateBD(_DBGarnoVioSaleTrace, A.THardCode.TConvertToBool.ToBool("false"), ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
                if (objDB.Error == A.Err.Ok)
                {
                    /*Creo la tbla seguida*/
                    bReq = objDB.CreateTable<TTraceIF_Model>(_DBGarnoVioSaleTrace, A.THardCode.TConvertToBool.ToBool("true"), ExtBDSqlite.Sqlite);
                    THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);

                    if (objDB.Error == A.Err.Ok)
                    {
                        /*Creo la tabla de misega spid unica*/
                        bReq = objDB.CreateTable<TUniqueSpId_Model>(_DBGarnoVioSaleTrace, A.THardCode.TConvertToBool.ToBool("true"), ExtBDSqlite.Sqlite);
                        THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);

                        if (objDB.Error == A.Err.Ok)
                        {
                            /*Creo la tabla de merchant*/
                            bReq = objDB.CreateTable<TMerchant_Model>(_DBGarnoVioSaleTrace, A.THardCode.TConvertToBool.ToBool("true"), ExtBDSqlite.Sqlite);
                            THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }
            return (nError, sMensaje);
        }

        /// <summary>
        /// Inserta en la BD de trazeabilidad de venta.
        /// </summary>
        public static (int Error, string Mensaje) TInsertSaleTrace(this TTraceIF_Model Obj)
        {
            int nError = 0;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();
            try
            {
                // The insert goes into the trace store. It assumes the tables exist, which
                // TInitDBSQLiteSaleTrace provides when it is called through TGetSaleTrace.
                int iCountDB = objDB.Insert<TTraceIF_Model>(_DBGarnoVioSaleTrace, Obj, A.THardCode.TConvertToBool.ToBool("true"), ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }
            return (nError, sMensaje);
        }

        /// <summary>
        /// Obtiene la trace de la venta por key.
        /// </summary>
        /// <param name="sKey">Key de la venta.</param>
        public static (int Error, string Mensaje, TTraceIF_Model item) TGetSaleTrace(this string sKey)
        {
            int nError = 0;
            string sMensaje = "";
            // The result starts as a new model, so a failed init or a failed query returns an
            // empty trace instead of null.
            TTraceIF_Model Obj = new TTraceIF_Model();

            try
            {
                /*Precauciones ante ella de bd*/
                var res = THelperApp.TInitDBSQLiteSaleTrace();
                THelperApp.TShowAndAddError(res.Error, res.Mensaje, ref nError, ref sMensaje);
                if (res.Error == A.Err.Ok)
                {
                    // This evaluates to false, so the select runs with logging off.
                    bool bIsLog = 1 == 0;
                    TDBMSQLite objDB = new TDBMSQLite();
                    // The key is quoted with doubled single quotes so it stays inside the literal,
                    // as in the deletes above.
                    string sSQL = $"select * from TTraceIF_Model where [key]='{sKey?.Replace("'", "''")}'";
                    List<TTraceIF_Model> lstTrace = objDB.GetList<TTraceIF_Model>(_DBGarnoVioSaleTrace, sSQL, bIsLog, ExtBDSqlite.Sqlite);
                    THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);

                    if (objDB.Error == A.Err.Ok)
                    {
                        // The list counts as empty when it is null or empty, or when its first
                        // element is null. Only the first row is ever used.
                        if (THelperValidate.TIsNullOrEmpty<TTraceIF_Model>(lstTrace) || THelperValidate.TIsNull(lstTrace[A.Valor.Zero]))
                        {
                            /*No exite trace, la iniciamos*/
                            Obj.Key = sKey;
                            // The result of this insert overwrites res but is never added to
                            // nError, so a failed insert still returns Ok along with the unsaved
                            // object.
                            res = THelperApp.TInsertSaleTrace(Obj);
                        }
                        else
                        {
                            // If more than one row shares the key, the first row the select
                            // returns is the one handed back.
                            Obj = lstTrace[A.Valor.Zero];
                        }
                    }
                    // This reference is dropped only on the success path. If an exception is
                    // thrown, the catch below runs without clearing it.
                    objDB = null;
                }
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }

            // For example, a key with no stored trace returns Ok with a new model whose only set
            // field is Key, and that model has already been passed to TInsertSaleTrace.
            return (nError, sMensaje, Obj);
        }

        /// <summary>
        /// Actualiza la trace en la BD de trazeabilidad de venta.
        /// </summary>
        public static (int Error, string Mensaje) TUpdateSaleTrace(this TTraceIF_Model obj)
        {
            int nError = 0;
            string sMensaje = "";
            TDBMSQLite objDB = new TDBMSQLite();
            try
            {
                // DateUpd is stamped with local time, not UTC, before the update, so the stored
                // row carries the time of this call.
                obj.DateUpd = DateTime.Now;
                // The update goes to the trace store. How the row is matched is decided inside
                // objDB.Update for TTraceIF_Model.
                int iCountDB = objDB.Update<TTraceIF_Model>(_DBGarnoVioSaleTrace, obj, A.THardCode.TConvertToBool.ToBool("true"), ExtBDSqlite.Sqlite);
                THelperApp.TShowAndAddError(objDB.Error, objDB.Mensaje, ref nError, ref sMensaje);
            }
            catch (Exception ex)
            {
                THelperApp.TShowAndAddError(A.Err.Catch, ex.Message, ref nError, ref sMensaje);
            }
            finally
            {
                objDB = null;
            }
            return (nError, sMensaje);
        }

        #endregion

    }
}
