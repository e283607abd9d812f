/*
 * Checks whether a document exists in SQL Server, and records a merchant transaction by printing a
 * non-fiscal voucher and then running an insert. AddInfoTransaction fills a numbered-placeholder
 * insert template with values from the merchant's JSON payload and the printing data, then passes
 * it to Tran_ExecTradicional. Tran_ExecTradicional prints when the merchant is not yet printed and
 * runs the SQL inside the caller's transaction when it has not yet been run. It then saves the
 * merchant through THelperApp.TUpdateMerchant. The StatusIF and StatusSQL flags on the merchant
 * let a repeated call skip the steps that already succeeded.
 */
using System;
using System.Collections.Generic;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using GarnoVio.Spooler;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Project;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using GarnoVio.Package.DTO;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Verifica si existe en saint
        /// </summary>
        public bool ExistInSaintDocOffline(string sKey, string numeroUnic)
        {
            try
            {
                //Verificar si es ofline
                string sCnx = TFuncSP.GetCnx(sKey);
                // The key is put into the query with its single quotes doubled, so a value placed
                // inside a quoted literal cannot end it early.
                string sql = SalesQuery.GetExistSainDoc.Replace("{0}", TEscapeSql(numeroUnic));
                object i = Get_Scalar_SqlServer(sCnx, sql, _sBD);
                // Convert.ToInt32 turns a null scalar into 0, so an empty result counts as not
                // found.
                if (Convert.ToInt32(i) > 0) { return true; }

                return false;
            }
            catch (Exception) { throw; }
        }

        public void UpdateZPFTemp(string sKey)
        {
            //Recupera con SQLite
            TDBMSQLite bd = new TDBMSQLite();

            //-- Actualiza documentos en el temp
            String sCnx = TFuncSP.GetCnx(sKey);


            // Recupera el data set por que el tipo pos no se encuentra en vpos
            List<TblOfflineData> ls = bd.GetList<TblOfflineData>(THelperSpooler._sBD, true, ExtBDSqlite.ExtPolizas);
            /// Recorre documentos
            ls.ForEach(fac =>
            { 
            });

        }

        public void ImpTraza(string sMensaje)
        {
        }

        ~SalesDAL()
        {
        }

        #region Metodos Privados

        /// <summary>
        /// Doubles each single quote, for example O'Neil becomes O''Neil. A null input gives null,
        /// and string.Replace with a null new value removes the placeholder entirely.
        /// </summary>
        private static string TEscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Prints first, then persists, then always saves the merchant status, whatever happened in
        /// the earlier steps. The returned dto carries any print or save error. A failed SQL
        /// statement is not reported here; its outcome only goes into StatusSQL.
        /// </summary>
        private TInfoEstatus_DTO Tran_ExecTradicional(TMerchant_Model merchant, string sql, ref PrintingObject print, ref TResSQLTran sqlTran)
        {
            TInfoEstatus_DTO dto = new TInfoEstatus_DTO();
            // The dto starts as successful and changes only through the error calls below.
            dto.OK();

            //En caso de que no exista el timbrado hecho
            if (!merchant.StatusIF)
            {
                // Only reached when StatusIF is false. When StatusIF is already true,
                // print.ResPrinting is read as the caller supplied it, so the caller must have set
                // it.
                TPublic _TPublic = new TPublic();
                print.ResPrinting = _TPublic.PrintNoFiscal(merchant.Voucher);
                // Storing the print result in StatusIF means a retry with the same merchant will
                // not print again.
                merchant.StatusIF = print.ResPrinting.IsOK;
            }

            //Actualización de datos

            //En el caso de que el llamado a la impresora falla, entendemos que la operación falla en su totalidad
            if (print.ResPrinting.IsOK)
            {
                // Skipped once StatusSQL is true, and also when sql is empty. The
                // Tran_UpdatePolicyMerchantSql path always passes an empty string, so it runs no
                // SQL.
                if (!merchant.StatusSQL)
                {
                    if (!THelperValidate.TIsNullOrEmpty(sql))
                    {
                        //Se salva el sql
                        merchant.Sql = sql;                        
                        //Se ejecuta la persistencia
                        Tran_Exec_SqlServer(sqlTran.Tran, sql, _sBD);
                        // StatusSQL takes the inherited IsOK state after execution on the caller's
                        // transaction.
                        merchant.StatusSQL = IsOK;
                    }
                }

            }
            else
            {
                // A print failure marks the whole operation as failed, and the SQL step is not
                // attempted.
                dto.InternalServerError($"No se ha podido imprimir la factura, por favor vuelva a intentarlo...", TTypeError.PrinterFiscal, "");
            }

            //Actualiza en temp
            var sResUpdate = THelperApp.TUpdateMerchant(merchant);
            // A nonzero Item1 means the save failed. Its message is added to any existing message,
            // so a print error and a save error end up in one text.
            if (sResUpdate.Item1 != 0)
            {
                dto.InternalServerError(dto.Mensaje + $", además de una incidencia en bd: {sResUpdate.Item2}", TTypeError.Data, "");
            }

            return dto;
        }

        /// <summary>
        /// Builds the vpos insert only when StatusSQL is false and the payload holds a non-empty
        /// JsonVpos. In every other case sqlTemp stays empty, and only printing and the status save
        /// happen.
        /// </summary>
        private TInfoEstatus_DTO AddInfoTransaction(TMerchant_Model merchant, ref PrintingObject print, ref TResSQLTran sqlTran)
        {
            //se debe generar un sql temporal en caso de que no exista un sql, este solo se manipula en esta función
            string sqlTemp = "";
            if (!merchant.StatusSQL)
            {
                TblVposData vpos = THelperJson.TDeserializeObjectOrDefault<TblVposData>(merchant.JsonMerchant);
                if (!THelperValidate.TIsNull(vpos))
                {
                    if (!THelperValidate.TIsNullOrEmpty(vpos.JsonVpos))
                    {
                        //Se prepara la consulta sql
                        sqlTemp = VposQuery.TranInsertVpos;
                        ///Es un caso personalizado de jsons
                        TVPOS_Response_DTO item = THelperJson.TDeserializeObjectOrDefault<TVPOS_Response_DTO>(vpos.JsonVpos);
                        // The result of the inner deserialization is used without a null check.
                        // Its client, branch, document and sales type fields are overwritten from
                        // the printing data.
                        item.Cliente = print.OInfoPrinting_DTO.clientName;
                        item.CodClie = print.OInfoPrinting_DTO.clientId;
                        item.CodSucu = print.OInfoPrinting_DTO.bOffice;
                        item.NumeroD = print.numeroD;
                        item.TipoFact = print.OInfoPrinting_DTO.salesType;
                        item.Estatus = 0;
                        item.ID3 = print.OInfoPrinting_DTO.id3;
                        //se redefine la cadena del sql                        
                        sqlTemp = sqlTemp.Replace("{0}", TEscapeSql(item.numeroLote));
                        sqlTemp = sqlTemp.Replace("{1}", TEscapeSql(item.fechaTransaccion));
                        // The registration date is written as fixed 24-hour text, for example
                        // 2000-01-31 13:05:09.
                        sqlTemp = sqlTemp.Replace("{2}", vpos.FechaReg.ToString("yyyy-MM-dd HH:mm:ss"));
                        sqlTemp = sqlTemp.Replace("{3}", TEscapeSql(item.horaTransaccion));
                        // The raw JSON and the voucher are quote-doubled inline rather than
                        // through TEscapeSql.
                        sqlTemp = sqlTemp.Replace("{4}", vpos.JsonVpos.Replace("'", "''"));
                        sqlTemp = sqlTemp.Replace("{5}", vpos.Voucher.Replace("'", "''"));
                        sqlTemp = sqlTemp.Replace("{6}", TEscapeSql(item.codRespuesta));
                        sqlTemp = sqlTemp.Replace("{7}", TEscapeSql(item.mensajeRespuesta));
                        sqlTemp = sqlTemp.Replace("{8}", TEscapeSql(item.numSeq));
                        sqlTemp = sqlTemp.Replace("{9}", TEscapeSql(item.cedula));
                        sqlTemp = sqlTemp.Replace("{10}", TEscapeSql(item.tipoCuenta));
                        sqlTemp = sqlTemp.Replace("{11}", TEscapeSql(item.tipoTarjeta));
                        sqlTemp = sqlTemp.Replace("{12}", TEscapeSql(item.fechaExpiracion));
                        sqlTemp = sqlTemp.Replace("{13}", TEscapeSql(item.existeCopiaVoucher));
                        sqlTemp = sqlTemp.Replace("{14}", TEscapeSql(item.terminalVirtual));
                        sqlTemp = sqlTemp.Replace("{15}", TEscapeSql(item.tipoTransaccion));
                        sqlTemp = sqlTemp.Replace("{16}", TEscapeSql(item.numeroAutorizacion));
                        sqlTemp = sqlTemp.Replace("{17}", TEscapeSql(item.codigoAfiliacion));
                        sqlTemp = sqlTemp.Replace("{18}", TEscapeSql(item.tid));
                        sqlTemp = sqlTemp.Replace("{19}", TEscapeSql(item.numeroReferencia));
                        sqlTemp = sqlTemp.Replace("{20}", TEscapeSql(item.nombreAutorizador));
                        sqlTemp = sqlTemp.Replace("{21}", TEscapeSql(item.codigoAdquiriente));
                        sqlTemp = sqlTemp.Replace("{22}", TEscapeSql(print.OInfoPrinting_DTO.stageId));
                        sqlTemp = sqlTemp.Replace("{23}", TEscapeSql(item.tipoProducto));
                        sqlTemp = sqlTemp.Replace("{24}", TEscapeSql(item.bancoEmisorCheque));
                        sqlTemp = sqlTemp.Replace("{25}", TEscapeSql(item.numeroCuenta));
                        sqlTemp = sqlTemp.Replace("{26}", TEscapeSql(item.numeroCheque));
                        sqlTemp = sqlTemp.Replace("{27}", TEscapeSql(item.numeroLote));
                        sqlTemp = sqlTemp.Replace("{28}", TEscapeSql(item.archivoCierre));
                        // Both {29} and {30} receive the merchant key.
                        sqlTemp = sqlTemp.Replace("{29}", TEscapeSql(merchant.Key));
                        sqlTemp = sqlTemp.Replace("{30}", TEscapeSql(merchant.Key));
                        sqlTemp = sqlTemp.Replace("{31}", TEscapeSql(print.OInfoPrinting_DTO.clientName));
                        sqlTemp = sqlTemp.Replace("{32}", TEscapeSql(print.OInfoPrinting_DTO.clientId));
                        sqlTemp = sqlTemp.Replace("{33}", TEscapeSql(print.OInfoPrinting_DTO.id3));
                        // Estatus was set to 0 above, so this always writes "0".
                        sqlTemp = sqlTemp.Replace("{34}", item.Estatus.ToString());
                        sqlTemp = sqlTemp.Replace("{35}", TEscapeSql(print.OInfoPrinting_DTO.bOffice));
                        sqlTemp = sqlTemp.Replace("{36}", TEscapeSql(print.numeroD));
                        sqlTemp = sqlTemp.Replace("{37}", TEscapeSql(print.OInfoPrinting_DTO.salesType));
                        // {38} always receives the literal N1.
                        sqlTemp = sqlTemp.Replace("{38}", "N1");
                        sqlTemp = sqlTemp.Replace("{39}", TEscapeSql(item.montoTransaccion));
                    }
                }
            }


            // sqlTemp may still be empty here, in which case Tran_ExecTradicional only prints and
            // saves the status.
            return Tran_ExecTradicional(merchant, sqlTemp, ref print, ref sqlTran);
        }

        /// <summary>
        /// Passes an empty statement, so the call amounts to printing when needed and saving the
        /// merchant status.
        /// </summary>
        private TInfoEstatus_DTO Tran_UpdatePolicyMerchantSql(TMerchant_Model merchant, ref PrintingObject print, ref TResSQLTran sqlTran)
        {
            //No tiene insert a pos
            string sqlTemp = "";
            bool IsOpen = merchant.StatusSQL;
            return Tran_ExecTradicional(merchant, sqlTemp, ref print, ref sqlTran);
        }
        #endregion

    }
}
