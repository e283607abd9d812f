/*
 * Builds SQL batches by filling '#name#' placeholders in templates from Query.OrderQuery and runs
 * each batch with the base class's Tran_Exec_SqlServer. GetProdTemplate reads three supplier
 * files, each in its own layout, and turns every priced row into an insert statement. It puts a
 * header and a delete keyed by the creator ahead of those inserts, runs the batch, then reads the
 * template list back. PostOrder writes one order statement followed by one statement per detail
 * line, and PostInvoiceDrugStore turns a delimited invoice file into statements. Each public
 * method does its work in a Task that is started before it is returned, and checks success through
 * the inherited IsOK flag after each execution.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Query;
using static CalvoTia.GarnoVio.SimplitPOS.Message.Message;
using GarnoVio.SimplitPOS.DAL;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Holds no state of its own besides the trace labels and the file name. Connection keys, IsOK,
    /// Error, StatusCode and the _oResp response all come from TBaseProyectDAL, so calls on one
    /// instance share them.
    /// </summary>
    public class OrderDAL : TBaseProyectDAL
    {
        // Folder of the drugstore interface files (under the service folder) and the trace labels of
        // each call.
        private static readonly string PathIntefazFarmacia = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InterfazFarmacia") + System.IO.Path.DirectorySeparatorChar;
        private const string SAL_Start = "Inicio", SAL_Error = "Error: ", SAL_End = "Fin";

        /// <summary>
        /// Set once per instance from the local time at construction, as FA_ then year, month, day,
        /// an underscore, hours, minutes, seconds and the literal .TXT.
        /// </summary>
        private string strFileNameDrugStore;

        public OrderDAL() : base()
        {
            strFileNameDrugStore = PathIntefazFarmacia + "FA_" + DateTime.Now.ToString("yyyyMMdd_HHmmss'.TXT'");
        }

        /// <summary>
        /// Passes the key to the base constructor and builds the same kind of file name as the
        /// parameterless constructor.
        /// </summary>
        public OrderDAL(string sKey) : base(sKey)
        {
            this.strFileNameDrugStore = PathIntefazFarmacia + "FA_" + DateTime.Now.ToString("yyyyMMdd_HHmmss'.TXT'");
        }

        ~OrderDAL()
        {
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s. A null value stays null, and string.Replace with a null replacement
        /// removes the placeholder.
        /// </summary>
        private static string SqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Runs on a new started Task and returns an error in oResp.Info instead of throwing. File
        /// reading, Substring and Convert failures are all caught below, so one bad row in any of
        /// the three files stops the whole batch.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.OrderModel.GetProdTemplate>> GetProdTemplate(String sKey, String user, String boffice, String lang)
        {
            var oTask = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.OrderModel.GetProdTemplate>>(() =>
            {
                // Resets the inherited status before any work, so a failure from an earlier call
                // on this instance is not reported again.
                OK();
                var oResp = new TListGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.OrderModel.GetProdTemplate>();
                try
                {
                    var sCnx = TFuncSP.GetCnx(sKey);
                    string sQuery = string.Empty;
                    double? defaultPrice = null;
                    decimal? defaultCost = null;
                    // Collects the insert statements of all three files so they run in one batch
                    // after the delete.
                    StringBuilder sQuerytmp = new StringBuilder();

                    #region Carga Archivo

                    String sPath = "FOXPOS";

                    // Called with the folder name before the file is read. The file is expected at
                    // BaseDirectory/FOXPOS/FOXPOS.txt.
                    TFuncFTP.SetConexFTP(sPath);

                    String strPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + System.IO.Path.DirectorySeparatorChar + sPath + System.IO.Path.DirectorySeparatorChar + sPath + ".txt");

                    var lines = System.IO.File.ReadAllLines(strPath);

                    foreach (var line in lines)
                    {
                        // This first file has fixed-width rows. A '-' in column 0 marks a row to
                        // skip. Any other row must be at least 120 characters long, because the
                        // name is read from columns 70 to 119.
                        if (line.Substring(0, 1) != "-")
                        {
                            // Cost is columns 30 to 40 and price is columns 41 to 51. The dot is
                            // turned into a comma, e.g. 12.50 becomes 12,50, so parsing depends on
                            // the thread culture using a comma as the decimal separator.
                            defaultCost = Convert.ToDecimal(line.Substring(30, 11).Trim().Replace('.', ','));
                            defaultPrice = Convert.ToDouble(line.Substring(41, 11).Trim().Replace('.', ','));

                            // Rows priced at zero or below produce no statement.
                            if (defaultPrice > 0)
                            {
                                // Every placeholder has a '#' at both ends, so #default# does not
                                // match inside #defaultPrice#, and the order of these replacements
                                // does not change the result.
                                sQuery = Query.OrderQuery.TransProductTemplate;
                                sQuery = sQuery.Replace("#codSupplier#", sPath);
                                sQuery = sQuery.Replace("#codCreator#", SqlText(user));
                                // The product code is columns 1 to 9 and the second code is
                                // columns 10 to 29.
                                sQuery = sQuery.Replace("#codProd#", SqlText(line.Substring(1, 9).Trim()));
                                sQuery = sQuery.Replace("#codBProd#", SqlText(line.Substring(10, 20).Trim()));
                                // The name goes through Utils14.consComillaSimpleH for its single
                                // quotes rather than through SqlText.
                                sQuery = sQuery.Replace("#prodName#", line.Substring(70, 50).Trim().Replace("'", Utils14.consComillaSimpleH));
                                sQuery = sQuery.Replace("#defaultPrice#", defaultPrice.ToString());
                                sQuery = sQuery.Replace("#default#", defaultCost.ToString());
                                sQuerytmp.Append(sQuery);
                            }
                        }
                    }

                    #endregion

                    sPath = "Telebros";

                    TFuncFTP.SetConexFTP(sPath);

                    strPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + System.IO.Path.DirectorySeparatorChar + sPath + System.IO.Path.DirectorySeparatorChar + sPath + ".txt");
                    // The second file is comma-separated. It is read whole and split on '\n', with
                    // empty pieces dropped.
                    var linesCsv = System.IO.File.ReadAllText(strPath);

                    string PRECIO_VENTA, PRECIO_COSTO;

                    foreach (var line in linesCsv.Split('\n', StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            // Field 7 is the cost and field 8 is the price. A row with fewer than
                            // nine fields throws an IndexOutOfRangeException here.
                            PRECIO_COSTO = line.Split(',')[7].Replace('.', ',');
                            PRECIO_VENTA = line.Split(',')[8].Replace('.', ',');

                            // Quote characters are stripped only when the value starts with one.
                            // After that, every occurrence of the quote constant is removed.
                            if (PRECIO_COSTO[0] == '"')
                            {
                                PRECIO_COSTO = PRECIO_COSTO.Replace(Utils14.consComillaDoble, "");
                            }
                            if (PRECIO_VENTA[0] == '"')
                            {
                                PRECIO_VENTA = PRECIO_VENTA.Replace(Utils14.consComillaDoble, "");
                            }

                            defaultCost = Convert.ToDecimal(PRECIO_COSTO);
                            defaultPrice = Convert.ToDouble(PRECIO_VENTA);

                            if (defaultPrice > 0)
                            {
                                sQuery = Query.OrderQuery.TransProductTemplate;
                                sQuery = sQuery.Replace("#codSupplier#", sPath);
                                sQuery = sQuery.Replace("#codCreator#", SqlText(user));
                                // Field 2 fills both code placeholders, and field 6 is the name.
                                sQuery = sQuery.Replace("#codProd#", SqlText(line.Split(',')[2]));
                                sQuery = sQuery.Replace("#codBProd#", SqlText(line.Split(',')[2]));
                                sQuery = sQuery.Replace("#prodName#", line.Split(',')[6].Replace("'", Utils14.consComillaSimpleH));

                                sQuery = sQuery.Replace("#defaultPrice#", defaultPrice.ToString());
                                sQuery = sQuery.Replace("#default#", defaultCost.ToString());
                                sQuerytmp.Append(sQuery);
                            }
                        }
                    }

                    sPath = "BioPlus";

                    TFuncFTP.SetConexFTP(sPath);

                    strPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + System.IO.Path.DirectorySeparatorChar + sPath + System.IO.Path.DirectorySeparatorChar + sPath + ".txt");
                    lines = System.IO.File.ReadAllLines(strPath);
                    var tmpTelebros = "";

                    foreach (var line in lines)
                    {
                        // The third file groups several lines into one record, using the first
                        // four characters as a marker. This means any line shorter than four
                        // characters throws.
                        var prefix = line.Substring(0, 4);
                        var valor = line.Substring(4, line.Length - 4).Replace(Utils14.consComillaDobleH, Utils14.consComillaDoble).Trim();

                        // Lines marked Cod_ are ignored completely.
                        if (prefix == "Cod_")
                        {
                            continue;
                        }
                        // A cod_ line starts a new record, and its text after the marker replaces
                        // whatever was accumulated before.
                        if (prefix == "cod_")
                        {
                            tmpTelebros = valor;
                            continue;
                        }

                        // Every other line is appended after Utils14.consEnter. Only a COD_ line
                        // closes the record and lets it be parsed. For example, cod_A, then xxxxB,
                        // then COD_C give A, B and C joined by consEnter.
                        tmpTelebros = tmpTelebros + Utils14.consEnter + valor;

                        if (prefix != "COD_")
                        {
                            continue;
                        }

                        // Field 3 of the joined record is used for both cost and price, so the two
                        // are always equal for this supplier.
                        PRECIO_COSTO = tmpTelebros.Split(',')[3].Replace('.', ',');
                        PRECIO_VENTA = tmpTelebros.Split(',')[3].Replace('.', ',');

                        if (PRECIO_COSTO[0] == '"')
                        {
                            PRECIO_COSTO = PRECIO_COSTO.Replace(Utils14.consComillaDoble, "");
                        }
                        if (PRECIO_VENTA[0] == '"')
                        {
                            PRECIO_VENTA = PRECIO_VENTA.Replace(Utils14.consComillaDoble, "");
                        }

                        defaultCost = Convert.ToDecimal(PRECIO_COSTO);
                        defaultPrice = Convert.ToDouble(PRECIO_VENTA);

                        if (defaultPrice > 0)
                        {
                            sQuery = Query.OrderQuery.TransProductTemplate;
                            sQuery = sQuery.Replace("#codSupplier#", sPath);
                            sQuery = sQuery.Replace("#codCreator#", SqlText(user));
                            // Field 1 fills both code placeholders, and field 2 is the name.
                            sQuery = sQuery.Replace("#codProd#", SqlText(tmpTelebros.Split(',')[1]));
                            sQuery = sQuery.Replace("#codBProd#", SqlText(tmpTelebros.Split(',')[1]));
                            sQuery = sQuery.Replace("#prodName#", tmpTelebros.Split(',')[2].Replace("'", Utils14.consComillaSimpleH));

                            sQuery = sQuery.Replace("#defaultPrice#", defaultPrice.ToString());
                            sQuery = sQuery.Replace("#default#", defaultCost.ToString());
                            sQuerytmp.Append(sQuery);
                        }
                    }

                    // The delete is keyed by the creator only. Running it ahead of the inserts
                    // replaces that user's earlier rows with the rows just read.
                    String sQueryDel = Query.OrderQuery.TransProductTemplateDelete;
                    sQueryDel = sQueryDel.Replace("#codCreator#", SqlText(user));

                    // The order is header, then delete, then every insert from the three files.
                    sQuery = Query.OrderQuery.TransProductTemplateHeader + sQueryDel + sQuerytmp;


                    var iResult = Tran_Exec_SqlServer(sCnx, sQuery);

                    // IsOK is set by the base class during execution. On failure the goto skips
                    // the read-back and returns the error.
                    if (!IsOK)
                    {
                        oResp.Info.InfoEstatus(Error, SAL_ErrorInternal(lang), System.Net.HttpStatusCode.InternalServerError, TTypeError.WARNING);
                        goto EndFunction;
                    }

                    // Runs the template as it stands, with no placeholders filled, after the batch
                    // has run.
                    sQuery = Query.OrderQuery.GetProdTemplate;

                    oResp.Data = Get_List_SqlServer<GarnoVio.PelvavexPOS.Model.OrderModel.GetProdTemplate>(sCnx, sQuery);

                    if (!IsOK) { oResp.Info.InfoEstatus(Error, SAL_ErrorInternal(lang), System.Net.HttpStatusCode.InternalServerError, TTypeError.WARNING); goto EndFunction; }
                }
                catch (Exception ex)
                {
                    // Captures the exception in the response, so the task always completes with a
                    // result.
                    oResp.Info.InternalServerError(ex, SAL_ErrorInternal(lang));
                }
                EndFunction:
                return oResp;
            });
            // A Task built with its constructor does not run until Start is called. Without this
            // call, anyone awaiting the returned task would wait forever.
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Returns 201 Created in the response info when the batch runs; otherwise it returns a
        /// 500-class status with the localized message.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.OrderModel.PostOrder>> PostOrder(String sKey, GarnoVio.PelvavexPOS.Model.OrderModel.PostOrder oDto, String lang = "ES")
        {
            var oTask = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.OrderModel.PostOrder>>(() =>
            {
                //Fix Exception DateTime Venezuela
                System.Threading.Thread.CurrentThread.CurrentCulture
                                            = new System.Globalization.CultureInfo("es-ES"); //Hold the information of our explicit culture
                // Runs after the culture change, so every ToString below formats numbers with
                // es-ES rules, e.g. 2.5 becomes 2,5.
                OK();
                var oResp = new TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.OrderModel.PostOrder>();
                OnTraza(SAL_Start);
                try
                {
                    var sCnx = TFuncSP.GetCnx(sKey);
                    StringBuilder sQuery = new StringBuilder();
                    String sQueryTemp = String.Empty;
                    var query = "";

                    // When the detail list counts as null, no detail statements are built and only
                    // the order statement runs.
                    if (!THelperValidate.TIsNull(oDto.orderDetail))
                    {

                        // Each line reuses the shared sQueryTemp, starting again from a fresh
                        // template, and adds one statement ending in a newline.
                        oDto.orderDetail.TForEach(des =>
                        {
                            sQueryTemp = Query.OrderQuery.TransPostOderDetail;
                            
                            // Text fields go through SqlText. Numeric fields are inserted bare,
                            // through ToString.
                            sQueryTemp = sQueryTemp.Replace("#codSuppl#", SqlText(des.supplier));
                            sQueryTemp = sQueryTemp.Replace("#nLine#", des.nLine.ToString());
                            sQueryTemp = sQueryTemp.Replace("#codItem#", SqlText(des.codItem));
                            sQueryTemp = sQueryTemp.Replace("#prodName#", SqlText(des.name));
                            sQueryTemp = sQueryTemp.Replace("#quantity#", des.quantity.ToString());

                            sQueryTemp = sQueryTemp.Replace("#quantityR#", des.quantityR.ToString());
                            sQueryTemp = sQueryTemp.Replace("#quantityE#", des.quantityExis.ToString());
                            sQueryTemp = sQueryTemp.Replace("#suggested#", des.suggested.ToString());
                            sQueryTemp = sQueryTemp.Replace("#suggestedP#", des.suggestedPrice.ToString());
                            sQueryTemp = sQueryTemp.Replace("#price#", des.price.ToString());
                            sQueryTemp = sQueryTemp.Replace("#cost#", des.cost.ToString());

                            sQueryTemp = sQueryTemp.Replace("#orderType#", des.orderType.ToString());

                            sQuery.Append(sQueryTemp);
                            sQuery.Append("\n");
                        });
                    }
                    

                    // Holds all the detail statements, which are placed after the order statement.
                    var strXml = sQuery.ToString();
                    query = Query.OrderQuery.TransPostOrder;

                    query = query.Replace("#docType#", SqlText(oDto.docType));
                    query = query.Replace("#numDoc#", SqlText(oDto.numeroD));
                    query = query.Replace("#codUser#", SqlText(oDto.codUser));
                    query = query.Replace("#codUserA#", SqlText(oDto.codUserA));

                    query = query.Replace("#quantityP#", oDto.quantityP.ToString());
                    query = query.Replace("#quantityD#", oDto.quantityD.ToString());
                    query = query.Replace("#quantityR#", oDto.quantityR.ToString());

                    query = query.Replace("#orderType#", oDto.orderType.ToString());

                    query = query.Replace("#numDocP#", SqlText(oDto.NumeroP));

                    query = query.Replace("#observ#", SqlText(oDto.observ));

                    query = query.Replace("#bill#", SqlText(oDto.bill));

                    // The header comes first, then the order, then the details, all in one
                    // execution.
                    query = Query.OrderQuery.TransPostOrderHeader + query + strXml;


                    var iResult = Tran_Exec_SqlServer(sCnx, query);



                    // The goto leaves the try, so the finally still writes the end trace.
                    if (!IsOK) { oResp.Info.InfoEstatus(Error, SAL_ErrorInternal(lang), System.Net.HttpStatusCode.InternalServerError, TTypeError.WARNING); goto EndFunction; }
                    // Only reached when execution succeeded.
                    oResp.Info.StatusCode = System.Net.HttpStatusCode.Created;
                }
                catch (Exception ex)
                {
                    // The exception message goes to the trace, while the caller gets the generic
                    // localized error.
                    OnTraza(SAL_Error + ex.Message);
                    oResp.Info.InternalServerError(ex, SAL_ErrorInternal(lang));
                }
                finally
                {
                    OnTraza(SAL_End);
                }
            EndFunction:
                return oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Uses the inherited _oResp field rather than a local variable, so the returned object is
        /// the one this instance holds when the task finishes.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> PostInvoiceDrugStore(String lang = "ES")
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza(SAL_Start);
                try
                {
                    // Checks the response that was just created, before any file is touched.
                    if (!_oResp.IsOK) goto EndFunction;

                    string strInsert = string.Empty;
                    string strInsertDet = string.Empty;

                    String strData = "";
                    String cedCustomer = "";
                    String codInvoice = "";

                    //Parametros de Connection -- /Conexión a FTP Farmacias
                    String sPath = "FileDoc/GetTxtFactura";
                    // The path contains '/', so the file is expected at
                    // FileDoc/GetTxtFactura/FileDoc/GetTxtFactura.txt under the base directory.
                    TFuncFTP.SetConexFTP(sPath);
                    
                    var strPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + System.IO.Path.DirectorySeparatorChar + sPath + System.IO.Path.DirectorySeparatorChar + sPath + ".txt");

                    var strFile = System.IO.File.ReadAllText(strPath);
                    StringBuilder detalle = new StringBuilder();
                    string sSqlInsert = string.Empty;
                    // Records are split on Utils14.consBarraEner and fields are split on
                    // Utils14.consSimboloPuntoComa. Field 0 gives the record type.
                    string[] sDetalle = strFile.Split(Utils14.consBarraEner);
                    int iTotalProdRegistrados = 0; 
                    foreach (var item in sDetalle)
                    {
                        if (string.IsNullOrEmpty(item)) continue;
                        string strTmp = item.Split(Utils14.consSimboloPuntoComa)[0];
                        // For a master record, field 4 is kept for later detail records, field 2
                        // is the customer and field 3 is the invoice. A master record with fewer
                        // than five fields throws.
                        if (strTmp.ToString() == Utils14.consMembMaestro)
                        {
                            // Counts master records. The count also numbers each one, so the first
                            // gets nItem 1 and the second gets nItem 2.
                            iTotalProdRegistrados++;
                            strData = item.Split(Utils14.consSimboloPuntoComa)[4];
                            cedCustomer = item.Split(Utils14.consSimboloPuntoComa)[2].Replace(Utils14.consComillaDoble, "");
                            codInvoice = item.Split(Utils14.consSimboloPuntoComa)[3].Replace(Utils14.consComillaDoble, "");
                            cedCustomer = cedCustomer.Replace(Utils14.consComillaDobleH, Utils14.consComillaDoble);
                            codInvoice = codInvoice.Replace(Utils14.consComillaDobleH, Utils14.consComillaDoble);

                            sSqlInsert = Query.OrderQuery.TransInvoiceDrugStoreDet;
                            // The id is field 1. After SqlText, Utils14.consComillaDobleH inside
                            // it is replaced with Utils14.consComillaSimpleH.
                            sSqlInsert = sSqlInsert.Replace("#strId#", SqlText(item.Split(Utils14.consSimboloPuntoComa)[1]).Replace(Utils14.consComillaDobleH, Utils14.consComillaSimpleH));
                            sSqlInsert = sSqlInsert.Replace("#codInvoice#", SqlText(item.Split(Utils14.consSimboloPuntoComa)[3]));
                            sSqlInsert = sSqlInsert.Replace("#strCedCustomer#", SqlText(cedCustomer.ToString()));
                            sSqlInsert = sSqlInsert.Replace("#nItem#", iTotalProdRegistrados.ToString());
                            sSqlInsert = sSqlInsert.Replace("#strInvoice#", SqlText(codInvoice.ToString()));

                            detalle.Append(sSqlInsert);
                        }
                        else if (strTmp.ToString() == Utils14.consMembDetalle)
                        {
                            // strInsertDet holds a single statement. Each later detail record
                            // replaces it, using strData from the most recent master record.
                            strInsertDet = Query.OrderQuery.TransInvoiceDrugStore;
                            strInsertDet = strInsertDet.Replace("#data#", SqlText(strData));
                        }
                    }

                    // The header comes first, then the statement from the last detail record, then
                    // all the master statements.
                    strInsert = Query.OrderQuery.TransInvoiceDrugStoreHeader + strInsertDet + detalle?.ToString();

                    //Ejecucion - Guardardo Infromacion en BBDD
                    int iResult = Tran_Exec_SqlServer(strInsert);
                    // Execution here uses the overload without a connection string, and IsOK
                    // reports its outcome.
                    if (!IsOK) { _oResp.InternalServerError_EN(SAL_ErrorInternal(lang)); goto EndFunction; }
                    // Reports the number of master records registered, together with a fixed
                    // success message.
                    _oResp.Set_Notif_Error_Message(StatusCode, iTotalProdRegistrados, "Se ha registrado de forma exitosa");
                }
                catch (Exception ex)
                {
                    // Any parse or I/O failure ends here. Nothing has been executed if the failure
                    // came before the batch ran.
                    _oResp.InternalServerError_EN(SAL_ErrorInternal(lang));
                    OnTraza(SAL_Error + ex.Message);
                }
                finally
                {
                    OnTraza(SAL_End);
                }
            EndFunction:
                return _oResp;
            });
            // Started before it is returned, like the other methods, so callers receive a task
            // that is already running.
            oTask.Start();
            return oTask;
        }
    }
}
