/*
 * Loads point-of-sale documents from SQL Server: a list of documents within a date window, and the
 * full detail of one document, with its lines reshaped for conversion between document types. Each
 * query method fills bracketed placeholders in a query template, doubling single quotes in text
 * values, and reads the rows through inherited helpers whose OK/IsOK/Error/StatusCode state
 * reports failure. GetDocument and GetDocumentDetail do their work inside a Task they start
 * themselves and return. GetDocumentDetail keeps the fetched DataSet in the dsClass field and
 * calls GetAdvacenmentsForDocs synchronously for order targets.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.DocumentDetail;
using GarnoVio.Package.LINQ;
using static GarnoVio.PelvavexPOS.Model.DocumentLoadModel;
using TaxItf = GarnoVio.SimplitPOS.Model.DocumentDetail.TaxItf;
#endregion
namespace GarnoVio.SimplitPOS.DAL
{
    public class DocumentLoadDAL : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Set by each GetDocumentDetail call and read afterwards inside the per-line lambda, so it
        /// holds the DataSet from the most recent call on this instance.
        /// </summary>
        DataSet dsClass;

        public DocumentLoadDAL() { }

        /// <summary>
        /// Doubles single quotes so a value stays inside a SQL string literal once spliced into a
        /// template, e.g. O'Neil becomes O''Neil; null stays null, and string.Replace then removes
        /// the placeholder.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Builds the task cold and starts it before returning, so callers receive work already
        /// running on the thread pool.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetDocument>> GetDocument(string sKey , string boffice = "00000" ,string docType = "", string sinceDate = "", string untilDate = "",  string client = "" , bool filterProcess = true , string lang = "ES")
        {
            var task = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetDocument>>(() =>
            {
                // Resets the inherited status first, so the IsOK check below reflects only this
                // call's query.
                OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetDocument> response = new TListGeneric_DTO<TInfoEstatus_DTO, GetDocument>();
                try
                {
                    // An empty bound defaults to the current moment in the MSSQL query format, so
                    // omitting both dates gives a window of "now" to "now".
                    if (THelperValidate.TIsNullOrEmpty(sinceDate))
                        sinceDate = DateTime.Now.ToString(TValueConstants.FormatDateTimeQueryMssql);
                    if (THelperValidate.TIsNullOrEmpty(untilDate) )
                        untilDate = DateTime.Now.ToString(TValueConstants.FormatDateTimeQueryMssql);

                    // The dates go into the template without SqlText, so they must first parse in
                    // the expected format; an invalid value returns an error response before any
                    // connection is looked up.
                    if (!THelperValidate.TIsDateTime(sinceDate, TValueConstants.FormatDateTimeQueryMssql) || !THelperValidate.TIsDateTime(untilDate, TValueConstants.FormatDateTimeQueryMssql))
                    {
                        response.Info.InternalServerError(TValueConstants.ErrorCode , CalvoTia.GarnoVio.SimplitPOS.Message.Message.InvalidFormatDate(lang) , TypeMessage.ERROR );
                        return response;
                    }

                    // The key selects the connection string used for this call.
                    string cnx = TFuncSP.GetCnx(sKey);
                    var query = DocumentLoadQuery.GetDocument;
                    query = query.Replace("[@SinceDate]", sinceDate);
                    query = query.Replace("[@UntilDate]", untilDate);
                    query = query.Replace("[@office]", SqlText(boffice));
                    query = query.Replace("[@doctype]", SqlText(docType));
                    query = query.Replace("[@client]", SqlText(client));
                    response.Data = Get_List_SqlServer<GetDocument>(cnx, query, TValueConstants.StatusOK == TValueConstants.StatusOne, TValueConstants.WithExecption);

                    // On failure the response carries the inherited Error and StatusCode with a
                    // not-found text in the requested language; Data keeps whatever the reader
                    // returned.
                    if (!IsOK)
                        response.Info.InfoEstatus(Error, CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang), StatusCode, TypeMessage.ERROR);
                }
                catch (Exception ex)
                {
                    // Exceptions are turned into an internal-server-error response instead of
                    // faulting the task, so awaiting it yields a response whether or not the query
                    // succeeds.
                    response.Info.InternalServerError(ex, TValueConstants.ErrorCode);
                }
                return response;
            });
            task.Start();
            return task;
        }

        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, Sales>> GetDocumentDetail(string sKey, string boffice = "00000",  string docType = "", string id = "", string originDoc = "" , string lang = "ES")
        {
            var task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, Sales>>(() =>
            {
                // aux totals the adjusted line quantities, isLot records that a conversion branch
                // requiring a non-zero total was taken, and isMaterial enables serial lookups. All
                // three are captured by the lambda, so once set to true they stay true for every
                // later line.
                decimal aux = 0;
                bool isLot = false;
                OK();
                var isMaterial = false;
                TClassGeneric_DTO<TInfoEstatus_DTO, Sales> response = new TClassGeneric_DTO<TInfoEstatus_DTO, Sales>();
                try
                {
                    string cnx = TFuncSP.GetCnx(sKey);
                    var query = DocumentLoadQuery.GetDocumentDetail;
                    // The scalar decides how [@bTipoPvp] is filled: StatusOK inserts a constant 1,
                    // any other value inserts a call to dbo.BArtPvp with company and article
                    // arguments formatted by FormatCodigoArticulo. A non-numeric result makes
                    // Convert.ToInt16 throw, which ends in the catch below.
                    var pvpExist = Convert.ToInt16(Get_Scalar_SqlServer(cnx, SalesQuery.TipoPvpExist, true));
                    query = query.Replace("[@numeroD]", SqlText(id));
                    query = query.Replace("[@office]", SqlText(boffice));
                    query = query.Replace("[@tipoFac]", SqlText(docType));
                    if(pvpExist == TValueConstants.StatusOK)
                    {
                        query = query.Replace("[@bTipoPvp]", "CAST(1 AS INT)");
                    }
                    else
                    {
                        query = query.Replace("[@bTipoPvp]", "dbo.BArtPvp(" + string.Format(TValueConstants.FormatCodigoArticulo, "@empresa,@cod_art") + ")");
                    }
                    // The DataSet holds several result tables that are read by name constants:
                    // master, detail, payment rows and taxes.
                    dsClass = Get_DataSet_SqlServer(cnx, query);

                    if (!IsOK)
                    {
                        response.Info.InfoEstatus(Error, CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang), StatusCode, TypeMessage.ERROR);
                    }
                    else
                    {

                        // The master table becomes the Sales object; the line, payment, tax and
                        // serial work below runs only when the detail table has rows.
                        response.Data = THelperJson.TDeserializeObjectOrDefault<Sales>(dsClass.Tables[TValueConstants.SelectDtMaster], true);

                        if (!THelperValidate.TIsNullOrEmptyTable(dsClass.Tables[TValueConstants.SelectDtDetail]))
                        {
                            response.Data.saleDetail = dsClass.Tables[TValueConstants.SelectDtDetail].TDataTableToListOrDefault<SalesDetail>();
                            response.Data.detItPag = dsClass.Tables[TValueConstants.SelectDtDetItPag].TDataTableToListOrDefault<DetItPag>();

                            response.Data.saleDetail.TForEach(x =>
                            {
                                // The tax table is converted again for every line; each line keeps
                                // only the rows whose oLine matches its own, and the
                                // serialize/deserialize round trip gives each line separate tax
                                // objects.
                                var taxes = dsClass.Tables[TValueConstants.SelectDtItfTax].TDataTableToListOrDefault<TaxItf>();
                                if (!THelperValidate.TIsNullOrEmpty(taxes))
                                {
                                    x.itemTax = taxes
                                        .TWhereIf(s => s.oLine == x.oLine)
                                        .TToList()
                                        .TSerializeObjectOrDefault()
                                        .TDeserializeListObjectOrDefault<TaxItf>()
                                    ;
                                }

                                // For lot-tracked lines the available quantity is taken from the
                                // lot quantity.
                                if(x.isLot == TValueConstants.StatusOK)
                                {
                                    x.exist = x.qtyLot;
                                }

                                // The pair originDoc/docType picks the quantity source. Here oQty
                                // wins unless it is zero: qty 5 with oQty 0 stays 5, and with oQty
                                // 3 it becomes 3.
                                if (originDoc == TValueConstants.DocLoad)
                                {
                                    x.qty = x.oQty == 0 ? x.qty : x.oQty;
                                }
                                else if (originDoc == TValueConstants.DocOrv)
                                {
                                    if (docType == TValueConstants.DocLoad)
                                    {
                                        x.qty = x.qtyCtrl;
                                        isLot = true;
                                    }
                                    else
                                    {
                                        x.qty = x.oQty == 0 ? x.qty : x.oQty;
                                    }
                                }
                                else if (originDoc == SalesQuery.DocPromesa)
                                {
                                    //PROMESA A FACTURA
                                    if (docType == TValueConstants.DocFac)
                                    {
                                        //Se resuelve con solo reiniciar los saldos de "Order"
                                        x.qty = x.qtyCtrl;

                                        isLot = true;
                                        isMaterial = true;
                                    }
                                    else
                                    {
                                        x.qty = x.oQty == 0 ? x.qty : x.oQty;
                                    }

                                    // For promise sources the available quantity mirrors the
                                    // chosen qty, replacing any lot value set above.
                                    x.exist = x.qty;
                                }
                                else if (originDoc == TValueConstants.DocFac)
                                {
                                    // Invoice sources going to an order or a direct load take
                                    // qtySa; any other target takes qtyCtrl.
                                    if (docType == TValueConstants.DocOrv || docType == TValueConstants.DocLoad)
                                    {
                                        x.qty = x.qtySa;

                                        isLot = true;
                                    }
                                    else
                                    {
                                        x.qty = x.qtyCtrl;
                                    }
                                }
                                else if (originDoc == SalesQuery.DocProforma)
                                {
                                    if (docType == SalesQuery.DocPreVenta)
                                    {
                                        x.qty = x.qtyCtrl;

                                        isLot = true;
                                        isMaterial = true;
                                    }
                                    else
                                    {
                                        x.qty = x.oQty == 0 ? x.qty : x.oQty;
                                    }
                                    x.exist = x.qty;
                                }
                                else if (originDoc == SalesQuery.DocPreVenta)
                                {
                                    ///-- PRE VENTA A FACTURA
                                    if (docType == TValueConstants.DocFac)
                                    {
                                        x.qty = x.qtyCtrl;

                                        isLot = true;
                                        isMaterial = true;
                                    }
                                    else if (docType == TValueConstants.DocOrv || docType == TValueConstants.DocLoad)
                                    {
                                        ///- DE PRE VENTA A PEDIDO OR CARGA DIRECTA
                                        x.qty = x.qtySa;

                                        isLot = true;
                                    }
                                    else
                                    {
                                        x.qty = x.oQty == 0 ? x.qty : x.oQty;
                                    }
                                }

                                // These target types enable serial lookups whatever the origin
                                // document is.
                                if (docType == TValueConstants.DocInvoiceRsm || docType == SalesQuery.DocPromesa || docType == SalesQuery.DocProforma)
                                {
                                    isMaterial = true;
                                }

                                // Summed after adjustment and before zero-quantity lines are
                                // removed, so the total covers every line.
                                aux += x.qty;

                                if(isMaterial)
                                {

                                    // Serials are fetched per line, only for lines flagged isSer
                                    // == StatusOne, keyed by the line's storageId, article, this
                                    // document number and docType; only the serial column is kept,
                                    // as an array.
                                    if (x.isSer == TValueConstants.StatusOne)
                                    {
                                        var query2 = DocumentLoadQuery.GetSeriDetail;
                                        query2 = query2.Replace("[empresa]", SqlText(x.storageId));
                                        query2 = query2.Replace("[@cod_art]", SqlText(x.id));
                                        query2 = query2.Replace("[@numeroD]", SqlText(id));
                                        query2 = query2.Replace("[@stipo_doc]", SqlText(docType));
                                        x.detSeri = Get_List_SqlServer<DetSeri>(cnx, query2).TSelect(x1 => x1.serial).TToArray();
                                    }
                                }

                                // qtyBo records the final chosen quantity for each line.
                                x.qtyBo = x.qty;
                            });

                            // When a conversion branch ran and the adjusted quantities add up to
                            // zero (for example, two lines whose qtyCtrl is 0), the response
                            // reports the document, by number, as already processed; Data is still
                            // returned.
                            if (isLot)
                            {
                                if (aux == 0)
                                    response.Info.NotFound(CalvoTia.GarnoVio.SimplitPOS.Message.Message.LD_ProccesDocument(lang).Replace("[@numeroD]", id), TypeMessage.ERROR);
                            }

                            ///- solo se retiran los saldos que sean cero
                            response.Data.saleDetail.RemoveAll(x => x.qty == 0);

                            //Busco los abonos para documentos que pueden usarlos
                            if (docType == TValueConstants.DocOrv)
                            {
                                // Advance payments are looked up only for order targets that
                                // already have payment rows.
                                if(!THelperValidate.TIsNullOrEmpty(response.Data.detItPag))
                                    response.Data.advancePaymentList = GetAdvacenmentsForDocs(sKey, id, docType);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    response.Info.InternalServerError(ex, TValueConstants.ErrorCode);
                }
                return response;
            });
            task.Start();
            return task;
        }

        /// <summary>
        /// Runs synchronously and never throws from its query: a failure is written to the trace
        /// and leaves the initially empty list, and the closing trace entry is written in every
        /// case by the finally block.
        /// </summary>
        public List<DetAdvacenment> GetAdvacenmentsForDocs(string sKey, string numeroD, string tipoFac)
        {
            List<DetAdvacenment> listaAbonos = new List<DetAdvacenment>();
            string cnx = TFuncSP.GetCnx(sKey);

            OnTraza(DocumentLoadQuery.TrazaDetAdvacenments);

            try
            {
                string cSql = DocumentLoadQuery.GetAdvacementForDocument;

                // The office comes from the key, not from a parameter, so it can differ from the
                // boffice passed to GetDocumentDetail.
                cSql = cSql.Replace("[@office]", TFuncSP.GetBoffice(sKey));
                cSql = cSql.Replace("[@numeroD]", SqlText(numeroD));
                cSql = cSql.Replace("[@tipoFac]", SqlText(tipoFac));

                // Same reader call as in GetDocument; any exception it raises is handled by the
                // catch below.
                listaAbonos = Get_List_SqlServer<DetAdvacenment>(cnx, cSql, TValueConstants.StatusOK == TValueConstants.StatusOne, TValueConstants.WithExecption);
            }
            catch (Exception ex)
            {
                OnTraza(DocumentLoadQuery.TrazaErrDetAdvacenments + ex.Message);
            }
            finally
            {
                OnTraza(DocumentLoadQuery.TrazaEndDetAdvacenments);
            }

            return listaAbonos;
        }
    }
}
