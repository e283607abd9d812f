/*
 * Moves queued and pending sales documents between the local SQLite spooler database and a SQL
 * server chosen by a lot key. Pending invoice rows are read from SQLite, bulk-copied into a server
 * table, applied by a server-side update and then deleted locally. Queued document ids are read
 * from SQLite, and each one is loaded from the server and sent for fiscal reprinting with a
 * per-document result. Errors are recorded in TInfoEstatus_DTO status objects rather than thrown.
 * Small helpers match IGTF tax lines, payment amounts, offline document status and lot codes, and
 * resolve a payment number from configuration.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.PrinterRetryModel;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Reads the whole sales queue from the spooler database. On a query error it sets a 500
        /// status and returns Data as first created, and exceptions are also stored in Info, so
        /// callers must check Info before trusting Data.
        /// </summary>
        private TListGeneric_DTO<TInfoEstatus_DTO, DocsQueue> List_DDocQueue(string cLote)
        {
            var olist = new TListGeneric_DTO<TInfoEstatus_DTO, DocsQueue>();
            var dao = new TDBMSQLite();
            try
            {
                var cSql = SalesQuerySqlite.GetQueueSales;

                var query = dao.GetList<DocsQueue>(THelperSpooler._sBD, cSql);

                if (dao.Error != 0)
                {
                    olist.Info.InternalServerError((int)HttpStatusCode.InternalServerError, Message.QUERY_ERROR, TTypeError.QUERY_ERROR, "");
                    return olist;
                }


                olist.Data = query;

                return olist;
            }
            catch (Exception ex)
            {
                olist.Info.InternalServerError(ex, ex.Message, "");
            }

            return olist;
        }

        /// <summary>
        /// The comparison with "IGTF" is ordinal and case-sensitive, so "igtf" or a value with
        /// spaces does not match.
        /// </summary>
        private bool TaxRetention(TaxSale d)
        {
            return d.taxsId == "IGTF";
        }

        private bool TaxRetention1(TaxSale d)
        {
            return d.taxsId == "IGTF";
        }
        private bool TaxRetention2(TaxSale d)
        {
            return d.taxsId == "IGTF";
        }
        private bool TaxRetention3(TaxSale d)
        {
            return d.taxsId == "IGTF";
        }
        /// <summary>
        /// Projects a payment line to its amount.
        /// </summary>
        private decimal TaxRetention(TListPayFormatTrans x)
        {
            return x.amount;
        }
        private decimal TaxRetention1(TListPayFormatTrans x)
        {
            return x.amount;
        }
        private decimal TaxRetention2(TListPayFormatTrans x)
        {
            return x.amount;
        }

        /// <summary>
        /// Only documents with Status 1 pass; 0 and every other value are filtered out.
        /// </summary>
        private bool Process_Documents(TblDocOffline x)
        {
            return x.Status == 1;
        }


        /// <summary>
        /// Sets the payment number and description from the first active configured payment form
        /// whose CodIP equals the payment's CodPago.
        /// </summary>
        private void Process_PayForm(TConf oConf, SAIPAVTA pay)
        {
            var ipag = new iPagT();
            try
            {
                // When nothing matches, indexing [0] on the empty list throws, the catch leaves
                // DescripPag unchanged, and the number falls back to 1 below.
                ipag = THelperLinq.TToList<iPagT>(
                    THelperLinq.TWhereIf<iPagT>(oConf.iPag.liPag, p => p.CodIP == pay.CodPago && p.Active)
                )[0];
                pay.NroPag = ipag.Nro;
                pay.DescripPag = ipag.Descrip;
            }
            catch
            {
                ipag.Nro = 0;
            }

            // This overrides the number set in the try. A match with Nro 3 gives 3, while no
            // match, or Nro 0 or below, gives 1.
            pay.NroPag = ipag.Nro <= 0 ? 1 : (ipag.Active ? ipag.Nro : 1);
        }


        /// <summary>
        /// Resolves the number the same way as Process_PayForm: a match with Nro 5 gives 5, and no
        /// match gives 1.
        /// </summary>
        private void Process_PayForm1(TConf oConf, SAIPAVTA pay)
        {
            var ipag = new iPagT();
            try
            {
                ipag = THelperLinq.TToList<iPagT>(
                    THelperLinq.TWhereIf<iPagT>(oConf.iPag.liPag, p => p.CodIP == pay.CodPago && p.Active)
                )[0];
                pay.NroPag = ipag.Nro;
                pay.DescripPag = ipag.Descrip;
            }
            catch
            {
                ipag.Nro = 0;
            }

            pay.NroPag = ipag.Nro <= 0 ? 1 : (ipag.Active ? ipag.Nro : 1);
        }


        /// <summary>
        /// Uploads locally stored pending invoice rows to the lot's server and reports the first
        /// failing step in the returned status.
        /// </summary>
        private TInfoEstatus_DTO Process_PutDocuments(string cLote)
        {
            // Fixes the thread culture so number and date formatting in this thread follows en-US,
            // whatever the machine's regional settings are.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            Get_Key();


            var oInfo = new TInfoEstatus_DTO();
            var dao = new TDBMSQLite();
            try
            {
                // If no rows are pending, the server is never contacted and an empty status is
                // returned.
                var lTrans = dao.GetList<TFact_Pend_X_ActSAINT>(THelperSpooler._sBD);

                if (lTrans.Count > 0)
                {
                    var cSql = TFuncSP.GetCnx(cLote);
                    // The return code is not checked. Reachability is tested through IsConnect
                    // right after.
                    int nError = ExecSqlInSpecificServer(cSql, SalesQuery.TranTaSpPendFactTable);

                    if (!IsConnect())
                    {
                        oInfo.InfoEstatus(GetError(), Message.Database_without_connection, GetHttpStatus(), TTypeError.QUERY_ERROR, "");
                    }
                    else
                    {
                        var bulk = new TBulkCopy_DAL();
                        bulk.SqlBulkCopy(
                           lTrans,
                           cSql,
                           "TFact_Pend_X_ActSAINT"
                        );

                        // A bulk copy error stops here, so the update and the local delete are
                        // skipped and the rows stay for the next run.
                        if (bulk.Error != 0)
                        {
                            oInfo.InfoEstatus(bulk.Error, "Error al insertar documentos pendientes", HttpStatusCode.InternalServerError, TTypeError.QUERY_ERROR, "");
                        }
                        else
                        {
                            nError = ExecSqlInSpecificServer(cSql, SalesQuery.TranUpdateFactPend);

                            if (!IsConnect())
                            {
                                oInfo.InfoEstatus(GetError(), "Error al actualizar documentos pendientes", HttpStatusCode.InternalServerError, TTypeError.QUERY_ERROR, "");
                            }
                            else
                            {
                                // Local rows are deleted only after the bulk copy and the update
                                // succeeded and the server is still reachable, so a failed upload
                                // keeps them for the next run.
                                nError = dao.DeleteFromTable<TFact_Pend_X_ActSAINT>(
                                    THelperSpooler._sBD,
                                    "1 = 1"
                                );
                            }
                        }
                    }

                    // Runs after every path inside this block that does not throw, whether the
                    // upload succeeded or not.
                    int nError1 = ExecSqlInSpecificServer(cSql, SalesQuery.TranTaSpPendFactTableClean);
                }
            }
            catch (Exception ex)
            {
                oInfo.InternalServerError(ex, ex.Message, "");
            }
            finally
            {
                dao = null;
            }

            return oInfo;
        }


        /// <summary>
        /// Re-fetches each queued document from the lot's server and submits it for fiscal
        /// reprinting, collecting one response per document.
        /// </summary>
        private TListGeneric_DTO<TInfoEstatus_DTO, ResponsePrintErrors> List_RespPrintError(string cLote, List<DocsQueue> olist)
        {
            var oResponse = new TListGeneric_DTO<TInfoEstatus_DTO, ResponsePrintErrors>();

            var cconex = TFuncSP.GetCnx(cLote);

            var cSql = SalesQuery.GetBill;

            // A single model is reused for all documents. Its fields are overwritten on each
            // iteration before it is passed on.
            var oFactModel = new FactModel();

            try
            {
                // A null list makes ForEach throw, and the outer catch records that as a 500
                // status.
                olist.ForEach(x =>
               {
                 try
                 {
                   // Doubling single quotes keeps the value inside the SQL string literal. A null
                   // id replaces the placeholder with nothing.
                   var cSqlDoc = cSql.Replace("@IdDoc", x.idDoc?.Replace("'", "''"));

                   cSqlDoc = cSqlDoc.Replace("@DocType", x.docType?.Replace("'", "''"));

                   var ds = ExecSqlInSpecificServerOrDefault(cconex, cSqlDoc);

                   var doc = new SAFACT();

                   // The query returns four result sets in a fixed order: header, items, payments,
                   // serials. If no header row comes back, indexing [0] throws and the catch below
                   // reports this document as failed.
                   doc = THelperConvert.TDataTableToListOrDefault<SAFACT>(ds.Tables[0])[0];

                   doc.ITEMFAC = THelperConvert.TDataTableToListOrDefault<SAITEMFAC>(ds.Tables[1]);

                   doc.IPAVTA = THelperConvert.TDataTableToListOrDefault<SAIPAVTA>(ds.Tables[2]);

                   doc.SERIALES = THelperConvert.TDataTableToListOrDefault<SASEPRFAC>(ds.Tables[3]);

                   oFactModel.safact = doc;
                   // The connection string is sent Base64-encoded instead of as plain text.
                   oFactModel.conex = THelperBase64.TBase64EncodeOrDefault(cconex);
                   oFactModel.message = " Documento de respaldo para impresora fiscal";
                   oFactModel.numeroD = doc.NumeroD;

                   var oInfo1 = GenerarFiscalSpReImpresionDemo(x.idDoc, oFactModel);

                   var resp = new ResponsePrintErrors();

                   resp.cause = oInfo1.Mensaje;
                   resp.docType = doc.TipoFac;
                   resp.error = oInfo1.Error;
                   resp.idDoc = oFactModel.numeroD;
                   // The message depends only on the reprint call's Error code. Zero means
                   // processed.
                   if (oInfo1.Error == 0)
                   {
                       resp.message = "DOCUMENTO PROCESADO PARA REIMPRESIÓN";
                   }
                   else
                   {
                       resp.message = "DOCUMENTO CON ERROR EN REIMPRESIÓN";
                   }

                   oResponse.Data.Add(resp);
                 }
                 catch (Exception exDoc)
                 {
                   var respErr = new ResponsePrintErrors();
                   respErr.cause = exDoc.Message;
                   respErr.docType = x.docType;
                   respErr.error = 1;
                   respErr.idDoc = x.idDoc;
                   respErr.message = "DOCUMENTO CON ERROR EN REIMPRESIÓN";
                   oResponse.Data.Add(respErr);
                 }

               });
            }
            catch (Exception ex)
            {
                oResponse.Info.InternalServerError(ex, ex.Message, "");
            }

            return oResponse;
        }

        /// <summary>
        /// True only when the record's LotSitef equals the lot code exactly.
        /// </summary>
        private bool TaxRetention_TTV(TblSitefData x, string lote, Sales oDto)
        {
            return x.LotSitef == lote;
        }
    }
}
