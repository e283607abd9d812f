/*
 * Prints sales documents and keeps a print-retry queue in a local SQLite store, while sale and
 * document data are read from SQL Server. Update_Pend_Safact and Reprint return tasks that are
 * already started. Each task parses the connection key, calls SetDatosCn, tests IsOK, checks the
 * serials and the key pair, and then routes the sale by its qrCode and the terminal's tblConfig
 * row to a non-fiscal format print, a free-form print, a queue insert or a fiscal spooler call.
 * Several steps test the inherited IsOK and Mensaje right after a database call or SetDatosCn, so
 * the order of those calls matters. The oDatosCn field is filled by SetDatosCn and replaced by
 * FreeAll when a task runs to its end.
 */
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.SQLite;
using GarnoVio.Project.BLL;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GarnoVio.Project;
using static GarnoVio.SimplitPOS.Model.PrinterRetryModel;
using GarnoVio.PerPelvavexPos.Model;
namespace GarnoVio.SimplitPOS.Controllers {
    public partial class SalesDAL : TBase_GarnoVioProject {
        /// <summary>
        /// Posts a refund advance only when advPayAmountRefound is above zero; otherwise it runs
        /// the card-code query and returns. The advance takes the first cxc document as its sale,
        /// its amount from the sale, its cancel totals from GETCancels and its detail lines from
        /// GetIpaCxc, and AdvacementDAL.PostAdvacement is waited on through Result. Any exception
        /// is rethrown unchanged, including an index error when sKey has fewer than 16
        /// pipe-separated fields.
        /// </summary>
        void AdvacementReturn(string sKey, Sales oDto, string language = "ES") {
            try {
                string sqlAdv = SalesQuery.TranIpaVtaBegin;
                StringBuilder strBowner = new StringBuilder();
                string sKeyProy = TFuncSP.GetCnx(sKey);
                TInfo_Anonymous_DTO oInfo = new TInfo_Anonymous_DTO();
                AdvacementDAL _InventarioDAL = new AdvacementDAL(sKey);
                PostAdvac operRefound = new PostAdvac();
                operRefound.detPayAdv = new List<DetItPagAdv>();
                string document = "";
                // Fields 14 and 15 of the pipe-separated key are passed to the SQL Server helpers
                // as flags that are true unless the field is "0". A null scalar converts to 0,
                // which selects the second TIPREN filter below.
                int isExistCodPos = Convert.ToInt16(Get_Scalar_SqlServer(sKeyProy, AdvacementQuery.CodTarjExist, sKey.Split('|')[14] != "0"));
                if (oDto.advPayAmountRefound > 0) {
                    string cSales = "";
                    List<DetItPagAdv> detAmountPays = new List<DetItPagAdv>();
                    // With no cxc documents, cSales and document stay empty, so both queries get
                    // an empty @sales@ and the advance is posted with an empty saleId.
                    if (!GarnoVio.Package.THelperValidate.TIsNullOrEmpty(oDto.cxcDocs)) {
                        // Builds a quoted list body: each documentId has its single quotes doubled
                        // and is appended after a comma. For example, ids A1 and B'2 give
                        // ",'A1','B''2'", and the next line drops the leading comma to give
                        // "'A1','B''2'". A null documentId adds ''.
                        oDto.cxcDocs.ForEach(i => { cSales += $",'{i.documentId?.Replace("'", "''")}'"; });
                        cSales = cSales.Substring(1, cSales.Length - 1 );
                        document = oDto.cxcDocs[0].documentId;
                    }

                    string getIpaCxc = SalesQuery.GetIpaCxc;
                    // Only an isExistCodPos of exactly 1 picks the first TIPREN filter; any other
                    // value, including 0, picks the second.
                    getIpaCxc = getIpaCxc.Replace("%TIPREM%", isExistCodPos == 1 ? @" and TIPREN = 'Tgkt2s' " :  @" and TIPREN = 'Pagosp' ");
                    getIpaCxc = getIpaCxc.Replace("@sales@", cSales);

                    string getCancel = SalesQuery.GETCancels;
                    getCancel = getCancel.Replace("@sales@", cSales);

                    decimal cancelC = 0;
                    decimal cancelD = 0;

                    // GETCancels is read as two result sets, each holding one value in its first
                    // cell.
                    DataSet res = Get_DataSet_SqlServer(sKeyProy, getCancel, sKey.Split('|')[14] != "0", sKey.Split('|')[15] != "0");
                    if (IsOK) {
                        // Any read failure here, such as a missing table, an empty result or a
                        // DBNull cell, sets both totals back to 0 and the refund goes on.
                        try {
                            cancelC = Convert.ToDecimal(res.Tables[0].Rows[0][0]);
                            cancelD = Convert.ToDecimal(res.Tables[1].Rows[0][0]);
                        } catch (Exception) {
                            cancelC = 0;
                            cancelD = 0;
                        }

                    }

                    // The IsOK test further down is made after this call.
                    operRefound.detPayAdv = Get_List_SqlServer<DetItPagAdv>(sKeyProy, getIpaCxc);

                    operRefound.saleId = document;
                    operRefound.salesType = oDto.salesType;
                    operRefound.amount = oDto.advPayAmountRefound;
                    operRefound.netAmount = oDto.cancelE + oDto.cancelT;
                    operRefound.asocAmount = oDto.totalAmount;
                    operRefound.cancelA = oDto.cancelA;
                    // The first result set's value goes to cancelT and the second's to cancelE,
                    // while netAmount adds the sale's own cancelE and cancelT.
                    operRefound.cancelE = cancelD;
                    operRefound.cancelT = cancelC;
                    operRefound.clientId = oDto.clientId;
                    operRefound.userId = oDto.userId;
                    operRefound.operId = oDto.operationId;
                    operRefound.seller = oDto.sellerId;
                    // For example, saleId "F-10" gives the document text "Return: F-10".
                    operRefound.document = "Return: " + operRefound.saleId;

                    // The refund is posted only while IsOK holds; otherwise the current status
                    // message is turned into an error on oInfo.
                    if (IsOK) {
                        oInfo = _InventarioDAL.PostAdvacement(operRefound, language).Result;
                    } else {
                        oInfo.InternalServerError_EN(Mensaje);
                    }
                }

            } catch (Exception) {
                throw;
            }
        }
        /// <summary>
        /// Removes one document from the SQLite retry queue. The %idItem% and %type% tokens are
        /// replaced with retryId and retrySaleType, with single quotes doubled, and the statement
        /// runs as a transaction on THelperSpooler._sBD. A null retryId or retrySaleType removes
        /// its token, because String.Replace with a null new value deletes the match. A non-zero
        /// oDBMS.Error gives a BadRequest status, and an exception inside the try becomes an error
        /// status instead of being thrown. Reprint sets THelperSpooler._sBD first and skips a
        /// document only when this method reports success.
        /// </summary>
        TInfoEstatus_DTO DeleteRetryQueue(String sKey, Sales oDto)
        {
            TDBMSQLite oDBMS = new TDBMSQLite();
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();
            try
            {


                string queryDelete = SalesQuery.Sql_DeleteDocsRetryQueue;
                queryDelete = queryDelete.Replace("%idItem%", oDto.retryId?.Replace("'", "''"));
                queryDelete = queryDelete.Replace("%type%", oDto.retrySaleType?.Replace("'", "''"));

                // The row count returned is not read; success depends only on oDBMS.Error.
                int exe = oDBMS.ExecuteTran(THelperSpooler._sBD, queryDelete, true, ExtBDSqlite.SqliteMySistema);
                if (oDBMS.Error == 0)
                {
                    result.Mensaje = $"Doc: {oDto.retryId} Removido Exitosamente";

                }
                else
                {
                    result.InternalServerError("No fué posible eliminar el doc", TTypeError.BadRequest, "");
                }
            }
            catch (Exception oEx)
            {
                result.InternalServerError(oEx, "Error al eliminar el doc", "");
            }
            finally
            {
                oDBMS = null;
            }
            return result;
        }

        /// <summary>
        /// Prints a document from its FactModel using the TConf deserialized from the first spooler
        /// config row in SQLite. A non-empty sClavee overwrites Notas1. TipoFac FAVE or TEST,
        /// compared upper-cased, goes to TPublic.Print. The four listed non-fiscal codes call the
        /// three-argument PrintNoFiscalFormat with NumeroD, and any other code leaves result as a
        /// fresh status. An empty config list or a null TipoFac throws inside the try and returns
        /// as an "Error al imprimir" status.
        /// </summary>
        TInfoEstatus_DTO _Print(string sKey, string sKeyPrint, FactModel oDtoFac, string sClavee = "", Sales oDto = null)
        {
            this.Traza("Print", oDatosCn.DOLOG_APLICA);
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();
            try
            {
                PrintJson oPrint = new PrintJson();
                TDBMSQLite oDBMS = new TDBMSQLite();
                // An empty list passes the Error check and then throws at index 0, which ends in
                // the catch.
                List<TblConfigSpooler> oConfigSpoolerList = oDBMS.GetList<TblConfigSpooler>(TFuncSP._sBD, true, ExtBDSqlite.SqliteMySistema);
                if (oDBMS.Error == 0)
                {
                    this.Traza("Deserialización del JSON", oDatosCn.DOLOG_APLICA);
                    TConf oConfig = THelperJson.TDeserializeObjectOrDefault<TConf>(oConfigSpoolerList[0].JsonConfig);
                    this.Traza("Fin Deserialización del JSON", oDatosCn.DOLOG_APLICA);
                    oPrint.Fact = oDtoFac.safact;
                    oPrint.Config = oConfig;
                    oPrint.Conex_SAINT = oDtoFac.conex;
                    this.Traza("Variable pasadas", oDatosCn.DOLOG_APLICA);

                    if (!THelperValidate.TIsNullOrEmpty(sClavee))
                    {
                        oPrint.Fact.Notas1 = sClavee;
                    }
                    if (THelper.TIn(oDtoFac.safact.TipoFac.ToUpper(), "FAVE", "TEST"))
                    {
                        using (TPublic oPublic = new TPublic())
                        {
                            this.Traza("Haciendo impresion Fiscal local", oDatosCn.DOLOG_APLICA);
                            result = oPublic.Print(sKey, sKeyPrint, oPrint);

                            if (result.IsOK)
                            {
                                // Any nroCopia above zero triggers exactly one reprint, after a
                                // 500 ms pause, of the number and type TPublic reports for the
                                // document just printed. The reprint status is held only in a
                                // local.
                                if (oConfig.nroCopia > 0)
                                {
                                    System.Threading.Thread.Sleep(500);
                                    TInfoEstatus_DTO oinfoReprint = oPublic.TRePrintDoc(Convert.ToInt32(oPublic.NumeroF), oPublic.TipoFac);
                                }
                            }
                            this.Traza("Fin impresion Fiscal local", oDatosCn.DOLOG_APLICA);
                        }
                    }
                    else if (oDtoFac.safact.TipoFac.ToUpper() == "TFHKA" ||
                        oDtoFac.safact.TipoFac.ToUpper() == "THKA_COMANDAS" || oDtoFac.safact.TipoFac.ToUpper() == "EPSON-T20" || oDtoFac.safact.TipoFac.ToUpper() == "EPSON_EXTERNA")
                    {
                        // The last argument is true only for the external-printer code in the
                        // list.
                        PrintNoFiscalFormat(oDto, oDtoFac.safact.NumeroD, (oDtoFac.safact.TipoFac.ToUpper() == "EPSON_EXTERNA"));
                    }
                }
                else
                {
                    result.InfoEstatus("InternalServerError", "Configuracion no definida", HttpStatusCode.InternalServerError, TTypeError.InternalServerError, "");
                }
            }
            catch (Exception oEx)
            {
                result = THelperInfoEstatus.TException(oEx, "Error al imprimir");

            }
            return result;
        }
        public Task<TInfoEstatus_DTO> Update_Pend_Safact(String sKey, Sales oDto)
        {
            DataSet oDSDocxSend = new DataSet();
            Task<TInfoEstatus_DTO> Tarea = new Task<TInfoEstatus_DTO>(() =>
            {


                TInfoEstatus_DTO oInfoTask = new TInfoEstatus_DTO();
                TInfoEstatus_DTO oInfoTaskFree = new TInfoEstatus_DTO();
                TDatosConex_DTO oDatosCn;



                try
                {
                    // The spooler helper's database path is set from TFuncSP before the SQLite
                    // work below runs.
                    THelperSpooler._sBD = TFuncSP._sBD;
                    oDatosCn = TFuncSP.StringCnxToObject(sKey);
                    if (oDatosCn.DOPUBSKey)
                    {
                        // Writes the field oDatosCn, with its DB set to TotalSpooler_DB, and sets
                        // the status that the next IsOK test reads. The lambda's local oDatosCn
                        // hides that field and keeps the database parsed from sKey.
                        this.SetDatosCn(sKey, false, "TotalSpooler_DB");
                        // The HostName header is read once and stored as UrlPrinter on the queue
                        // rows built below.
                        String HostName = HttpService.GetHeader("HostName");
                        string sClave = oDto.invoiceCode;
                        decimal totalAPagar = oDto.totalAmount;
                        if (this.IsOK)
                        {
                            if (!TFuncSP.bValidSeriales())
                            {
                                oInfoTask.InternalServerError("Seriales no son Validos", TTypeError.InternalServerError, "");
                                return oInfoTask;
                            }
                            string key = oDatosCn.DOPUBKey;
                            // DOPUBKey is split on "!=" into the pair that bValidKey checks. A key
                            // without that separator has no second element, and the resulting
                            // index error is caught below as a send error.
                            string[] valueString = key.Split(new string[] { "!=" }, StringSplitOptions.None);
                            if (!TFuncSP.bValidKey(valueString[0], valueString[1]))
                            {
                                oInfoTask.InternalServerError("Key no es Valido", TTypeError.InternalServerError, "");
                                return oInfoTask;
                            }
                            GarnoVio.Package.SQLite.TDbResult oTDbQuery;

                            // A sale whose qrCode is exactly "NoFiscal" never reaches the terminal
                            // config. An IGTF payment first triggers the IGTF print, then the
                            // format print runs, and a second copy goes to the sale's form printer
                            // when playFormatPrinter is 1.
                            if (oDto.qrCode == "NoFiscal")
                            {
                                if (oDto.payments.Exists(x => x.PaymentTypeId == "SIST.IGTF"))
                                {
                                    TApi_Print_IGTF_NF oPrintNF = new TApi_Print_IGTF_NF();
                                    TInfoEstatus_DTO oInforDoc = oPrintNF.Print_IGTF_NF_Print(sKey, oDto);
                                }
                                oInfoTask.Mensaje = "Factura NoFiscal";
                                PrintNoFiscalFormat(oDto);
                                if (oDto.qrCode == "NoFiscal" && oDto.playFormatPrinter == 1)
                                {
                                    PrintNoFiscalFormat(oDto, forceFormPrinter: true);
                                }
                                return oInfoTask;
                            }

                            oTDbQuery = new GarnoVio.Package.SQLite.TDbResult();
                            // Looks up the default terminal's row by a trimmed, case-insensitive
                            // code, limited to the TotalSpooler app and the TotalSpooler or TPOS
                            // module. The terminal code has its quotes doubled, and LIMIT 1 keeps
                            // a single row when several match.
                            oTDbQuery = CommonModelDao.ExecuteBatchTransaction($"SELECT sPosPrinter,sPrinterFiscal,sForceForm,cMode FROM tblConfig where LOWER(cTerCode) = LOWER(TRIM('{TFuncSP.GetTerminalDefected()?.Replace("'", "''")}')) AND cMapp like '%TotalSpooler%' " +
                                $"AND (cModule = 'TotalSpooler' OR cModule = 'TPOS') LIMIT 1", Continue: true, isQuery: false, Extension: ExtBDSqlite.SqliteMySistema);

                            bool isFormaTrue = false;
                            string sPrintFormPos = "";
                            if (oTDbQuery.dbDataTable.Rows.Count > 0)
                            {
                                this.Traza("Accediendo a la configuración", oDatosCn.DOLOG_APLICA);
                                oTDbQuery.dataRow = oTDbQuery.dbDataTable.Rows[0];
                                sPrintFormPos = oTDbQuery.dataRow["sPosPrinter"].ToString();
                                string sPrintFiscal = oTDbQuery.dataRow["sPrinterFiscal"].ToString();
                                string sPrintFormF = oTDbQuery.dataRow["sForceForm"].ToString();
                                string cMode = oTDbQuery.dataRow["cMode"].ToString();
                                // bool.Parse accepts only True or False (any case, surrounding
                                // spaces allowed). An empty sForceForm or any other value throws,
                                // and the task ends in the outer catch.
                                isFormaTrue = bool.Parse(sPrintFormF);

                                // When sForceForm is false, the document goes to the free-form
                                // printer named by sPosPrinter. This branch needs that name and
                                // returns the message of a free-form print whose cod is not 1.
                                if (!isFormaTrue)
                                {
                                    if (THelperValidate.TIsNullOrEmpty(sPrintFormPos))
                                    {
                                        oInfoTask.InternalServerError("No se ha seleccionado impresora de formas libre", TTypeError.BadRequest, "");
                                        return oInfoTask;
                                    }
                                    // Result blocks the task's thread until the free-form print
                                    // finishes. It prints what TFuncSP.GetInfo returns for the
                                    // invoice code.
                                    Print_AsyncResult estatus = thPrintForFormaLibre(sKey, sPrintFormPos, TFuncSP.GetInfo(sKey, sClave)).Result;
                                    if (estatus.cod == 1)
                                    {
                                        oInfoTask.Mensaje = estatus.Mensaje;
                                    }
                                    else
                                    {
                                        oInfoTask.Mensaje = estatus.Mensaje;
                                        return oInfoTask;
                                    }

                                    // DOPUBInForm adds a non-fiscal format print after a
                                    // successful free-form print.
                                    if (oDatosCn.DOPUBInForm && !isFormaTrue)
                                    {
                                        PrintNoFiscalFormat(oDto);

                                    }
                                }
                                else if (sPrintFiscal != null && sPrintFiscal.ToUpper() != "NOFISCAL" && oDto.qrCode != "NoFiscal")
                                {

                                    // Reached only when sForceForm is true and the fiscal printer
                                    // is not NOFISCAL in any case. The three listed model codes
                                    // are written to the SQLite print queue instead of being
                                    // printed here.
                                    if (sPrintFiscal.ToUpper() == "SARPU" || sPrintFiscal.ToUpper() == "NAKISAN" || sPrintFiscal.ToUpper() == "BIXOLON")
                                    {
                                        DataSet oDSDocxSendLoc;
                                        String sql;
                                        sql = @""; // Recibos en pendiente para ser impresos.
                                        sql += " SELECT rtrim(cast(DMI.numerod as Char(10))) AS Correlativo, "; // Documento Número
                                        sql += "        DMI.tipoFac, "; // Tipo del Documento
                                        sql += "        DMI.numerod, "; // Número del Documento
                                        sql += "        cast(DMI.safact as nvarchar(max)) as safact,";
                                        sql += "        cast(DMI.conex as nvarchar(max)) as conex ";
                                        sql += "   FROM DocMoveIngreso DMI ";
                                        sql += "   WHERE DMI.numerod = '" + sClave?.Replace("'", "''") + "' ";

                                        // Reads the DocMoveIngreso row whose numerod equals the
                                        // invoice code. The two flags are the key's DOPUBCNC and
                                        // DOPUBCNV values converted to integers and tested for
                                        // being above zero.
                                        oDSDocxSendLoc = Get_DataSet_SqlServer(TFuncSP.GetCnx(sKey), sql, Convert.ToInt32(TFuncSP.GetFilterValue(sKey, "DOPUBCNC")) > 0, (Convert.ToInt32(TFuncSP.GetFilterValue(sKey, "DOPUBCNV")) > 0));
                                        // getSize keeps the first row's columns. An empty result
                                        // throws at Rows[0] a few lines below and ends in the
                                        // outer catch.
                                        var oEntNumFact = getSize(oDSDocxSendLoc.Tables[0]);

                                        var safact = oDSDocxSendLoc.Tables[0].Rows[0].Field<string>("safact");
                                        var conex = oDSDocxSendLoc.Tables[0].Rows[0].Field<string>("conex");

                                        // The queue row carries safact and conex wrapped in
                                        // anonymous objects, no taxpayer info, isReprint 0 and the
                                        // caller's HostName. NroFiscal takes the NRO_FISCAL column
                                        // when getSize found a row, or else the invoice code.
                                        var objQuery = new InsertQueueParams
                                        {
                                            SKey = sKey,
                                            InfoTaxpayer = "",
                                            Safact = new { SafactLoc = safact },
                                            Conex = new { ConexLoc = conex },
                                            NroFiscal = oEntNumFact.Count != 0 ? oEntNumFact["NRO_FISCAL"].ToString() : oDto.invoiceCode,
                                            OnlyCmd = false,
                                            isReprint = 0,
                                            UrlPrinter = HostName
                                        };

                                        // This branch leaves oInfoTask as it was before the
                                        // insert.
                                        TInfoEstatus_DTO newQuery = CommonModelDao.ExecuteCmd(CommonModelDao.insertQueueQuery, true, extension: ExtBDSqlite.SqliteMySistema, objQuery);
                                    }
                                    else
                                    {





                                        // sForceForm is always true here, because the false case
                                        // was handled above. So isFormaLibre is true, printName is
                                        // sPrintFormPos, and PrintNoFiscalFormat runs after the
                                        // spooler call.
                                        InfoSpooler spooler = new InfoSpooler();

                                        spooler.isFormaLibre = isFormaTrue;
                                        spooler.cMode = cMode;
                                        if (isFormaTrue)
                                        {
                                            spooler.printName = sPrintFormPos;

                                        }
                                        else
                                        {
                                            spooler.printName = sPrintFiscal;

                                        }
                                        string sHostName = HttpService.GetHeader("HostName");
                                        // GetImpFiscalSpooler is waited on through Result. A null
                                        // reply means no printer was found and ends the task with
                                        // an error.
                                        InfoSpooler getSpooler = GetImpFiscalSpooler(spooler, sKey).Result;

                                        if (getSpooler == null)
                                        {
                                            oInfoTask.InternalServerError("Impresora no asignada o existente", TTypeError.InternalServerError, "");
                                            return oInfoTask;
                                        }
                                        oInfoTask.Mensaje = getSpooler.Mensaje;

                                        if (isFormaTrue)
                                        {
                                            PrintNoFiscalFormat(oDto);
                                        }
                                        // If oInfoTask reports a failure at this point, its
                                        // message becomes Tiquete.
                                        if (!oInfoTask.IsOK)
                                        {
                                            oInfoTask.Mensaje = "Tiquete";

                                        }
                                    }




                                }
                                else
                                {
                                    // Here the fiscal printer reads NOFISCAL, and sales with
                                    // qrCode NoFiscal have already returned before the config
                                    // lookup.
                                    this.Traza("CONFIG: UpdateDocPending - Impresion Forma Libre De-activa NoFisCal-A", false);
                                    oInfoTask.Mensaje = "NoFiscal";
                                    PrintNoFiscalFormat(oDto);
                                    if (sPrintFormPos != null && oDto.qrCode == "NoFiscal" && oDto.playFormatPrinter == 1)
                                    {
                                        PrintNoFiscalFormat(oDto, forceFormPrinter: true);
                                    }
                                }
                            }
                            else
                            {
                                // A terminal with no config row ends the task with an error before
                                // any print.
                                oInfoTask.InfoEstatus("InternalServerError", "Configuración no definida", HttpStatusCode.InternalServerError, TTypeError.InternalServerError, "");
                                return oInfoTask;
                            }
                            this.Traza("CONFIG: UpdateDocPending", false);
                        }

                        else
                        {
                            // Runs when SetDatosCn did not succeed. Only a status message equal to
                            // the alias text starts the DOOPDB recovery; any other failure goes
                            // straight to the safact lookup below.
                            if (Mensaje == $"Please validate Alias {oDatosCn.DOKEY} found")
                            {
                                base.Traza("Buscando Docs NoSend en Te_DB");
                                // Reads up to five invoices not yet flagged as sent, but getSize
                                // uses only the first, so each call writes at most one queue row.
                                DataSet oDSDocxSendTe = Get_DataSet_SqlServer(oDatosCn.DOOPDB, "Select top 5 *, Convert(Varchar(19), Id) as Id_Convert from TBL_InvoicesToSend where isnull(DOCUMENTO_SEND,0) = 0", false, false);
                                if (IsOK && Convert.ToInt32(oDSDocxSendTe.Tables[0].Rows.Count) > 0)
                                {
                                    var oEntNumFact = getSize(oDSDocxSendTe.Tables[0]);
                                    // Taxpayer code, phone, address and email come from the first
                                    // row, or are empty strings when there is none, and are
                                    // serialized to JSON for the queue row.
                                    var InfoTaxpayer = new InfoTaxpayer
                                    {
                                        Code = oEntNumFact.Count != 0 ? oEntNumFact["COD_CONTRIBUYENTE"].ToString() : "",
                                        Phone = oEntNumFact.Count != 0 ? oEntNumFact["TELEFONO_CONTRIBUYENTE"].ToString() : "",
                                        Address = oEntNumFact.Count != 0 ? oEntNumFact["DIRECCION_CONTRIBUYENTE"].ToString() : "",
                                        Email = oEntNumFact.Count != 0 ? oEntNumFact["EMAIL_CONTRIBUYENTE"].ToString() : ""
                                    };

                                    var objQuery = new InsertQueueParams
                                    {
                                        SKey = sKey,
                                        InfoTaxpayer = JsonConvert.SerializeObject(InfoTaxpayer),
                                        Safact = "",
                                        NroFiscal = oEntNumFact.Count != 0 ? oEntNumFact["NRO_FISCAL"].ToString() : "",
                                        OnlyCmd = false,
                                        isReprint = 0,
                                        UrlPrinter = HostName
                                    };

                                    // A row without a fiscal number is not queued.
                                    if (objQuery.NroFiscal != "")
                                    {
                                        TInfoEstatus_DTO newQuery = CommonModelDao.ExecuteCmd(CommonModelDao.insertQueueQuery, true, extension: ExtBDSqlite.SqliteMySistema, objQuery);
                                    }
                                }

                                this.Traza("Updatendo SqlServer");
                                TInfo_Anonymous_DTO oInforDoc;
                                // A separate SalesDAL updates the sale on the DOOPDB database with
                                // the local connection data before the safact lookup.
                                SalesDAL oSalesDAL = new SalesDAL();
                                oInforDoc = oSalesDAL.Update(oDatosCn.DOOPDB, oDatosCn, oDto, false);
                            }



                            // IsOK is reset so that the following ReadDataSet call alone decides
                            // success.
                            this.StatusCode = default;
                            string oSqlConf;
                            string oSqlConf1;
                            // The table name comes from DOPUBTbSafact. The token @0 is replaced by
                            // the invoice code in single quotes with its quotes doubled; for
                            // example, invoice 0001 gives where NroDoc = '0001'.
                            oSqlConf = "SELECT top 1 Id,TipoFac,NroDoc,Convert(Varchar(19),id) as Id FROM " + oDatosCn.DOPUBTbSafact + " where NroDoc = @0";
                            oSqlConf1 = oSqlConf;
                            oSqlConf = oSqlConf.Replace("@0", "'" + oDto.invoiceCode?.Replace("'", "''") + "'");

                            // ReadDataSet uses the local oDatosCn parsed from sKey, not the field
                            // that SetDatosCn filled.
                            DataSet oDSPending = ReadDataSet(oSqlConf, oDatosCn);
                            if (IsOK)
                            {
                                // Rows[0] throws when no document matches, so an empty result ends
                                // in the catch and not in the error below.
                                string tipofact = oDSPending.Tables[0].Rows[0].Field<string>("TipoFac");
                                // The invoice code is passed twice: once as sClave and once cut to
                                // at most 30 characters as sClavee. Whatever PrintPendingDocument
                                // returns becomes the task's result, and FreeAll is not reached on
                                // this path.
                                return PrintPendingDocument(oDSPending, oDto, sKey, sClave, totalAPagar, oDatosCn, sClavee: THelperString.TSubstrMax(sClave, 30), HostName);

                            }

                            // Used when the safact query failed. The message joins the status
                            // text, the query sent and two connection fields.
                            oInfoTask.InfoEstatus("InternalServerError", "Error Remote Server Select Top Pc: " + Mensaje + " " + oSqlConf + " " + oDatosCn.DOPUBUserDB + " " + oDatosCn.DOPUBEncrypt,
                                                    HttpStatusCode.InternalServerError, TTypeError.InternalServerError, "");
                        }
                    }
                }
                catch (Exception oEx)
                {
                    // Any exception becomes the task's status, with the current status message
                    // added to its text.
                    oInfoTask = THelperInfoEstatus.TException(oEx, "Error de Envio de Documento " + Mensaje);
                }
                // Resets the field to an empty connection object. Only paths that fall through to
                // this point run it; every return inside the try skips it.
                this.FreeAll();
                return oInfoTask;

            });

            // The task is started on the current scheduler before it is returned, so callers await
            // it and do not start it.
            Tarea.Start();
            return Tarea;
        }

        /// <summary>
        /// Prints a document on the free-form printer through ImpFormaLibre. It uses the server,
        /// database, user and password parsed from sKey and the settings of a new FreePrinter. Only
        /// the error code of the spooler config read is used: a read error returns a BadRequest
        /// status asking to sync or connect by QR. A printerForm of 0 blanks the printer name, and
        /// any other value keeps the FreePrinter defaults. PrintAsync is waited on through Result,
        /// and exceptions are rethrown unchanged.
        /// </summary>
        public TInfoEstatus_DTO FreePrint(string sKey, string numeroD, string tipoFact, int printerForm)
        {
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();
            FreePrinter freePrinter = new FreePrinter();
            try
            {
                TDBMSQLite oDBMS = new TDBMSQLite();
                List<TblConfigSpooler> oConfigSpoolerList = oDBMS.GetList<TblConfigSpooler>(TFuncSP._sBD, true, ExtBDSqlite.SqliteMySistema);
                TConf confi = new GarnoVio.Spooler.DTO.TConf();
                if (oDBMS.Error != 0)
                {
                    result.InternalServerError("No existe una configuracion inicial establecida para el Spooler, Por favor Sincronice o establezca una conexion via QR", TTypeError.BadRequest, "");
                    return result;
                }
                TDatosConex_DTO oDatosCn = TFuncSP.StringCnxToObject(sKey);
                switch (printerForm)
                {
                    case 0:
                        freePrinter.sPrinter = "";
                        break;
                    default:
                        break;

                }
                using (ImpFormaLibre imp = new ImpFormaLibre())
                {
                    result = imp.PrintAsync(oDatosCn.Server, 
                                                oDatosCn.DB, 
                                                oDatosCn.User, 
                                                oDatosCn.Pass, 
                                                freePrinter.sIsGenRep, 
                                                freePrinter.sFormatName,
                                                freePrinter.sPrinter, 
                                                freePrinter.sCopy, 
                                                freePrinter.sfldnames,
                                                freePrinter.sCondition,
                                                tipoFact,
                                                numeroD
                                            ).Result;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }
        
        /// <summary>
        /// Starts and returns a task that lists the retry documents that Sql_getDocsRetry returns
        /// from the SQLite store. A read error gives a BadRequest status with the sync-or-QR text
        /// and no data; otherwise Mensaje is OK and Data holds the list, which may be empty.
        /// </summary>
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, DocsQueue>> GetRetryQueue()
        {
            Task<TListGeneric_DTO<TInfoEstatus_DTO, DocsQueue>> _task = new Task<TListGeneric_DTO<TInfoEstatus_DTO, DocsQueue>>(() =>
            {
                TListGeneric_DTO<TInfoEstatus_DTO, DocsQueue> result = new TListGeneric_DTO<TInfoEstatus_DTO, DocsQueue>();
                TDBMSQLite oDBMS = new TDBMSQLite();
                // Reads from TFuncSP._sBD, while DeleteRetryQueue writes through
                // THelperSpooler._sBD, which the print tasks copy from it.
                List<DocsQueue> getDocsByRetry = oDBMS.GetList<DocsQueue>(TFuncSP._sBD, SalesQuery.Sql_getDocsRetry, true, ExtBDSqlite.SqliteMySistema);
                if (oDBMS.Error != 0)
                {
                    result.InternalServerError("No existe una configuracion inicial establecida para el Spooler, Por favor Sincronice o establezca una conexion via QR", TTypeError.BadRequest, "");
                    return result;
                }
                result.Mensaje = "OK";
                result.Data = getDocsByRetry;
                return result;

            });

            _task.Start();

            return _task;
        }

        /// <summary>
        /// Prints a FactModel straight through TPublic with the TConf from the first spooler config
        /// row, passing the encrypted key as the print key. When CancelT is above zero, the ICT
        /// fields of the items that TToList yields from IPAVTA are zeroed, and when Fabricante is 1
        /// their IGTF fields are zeroed too. sClavee and TipoFac play no part here. An empty config
        /// list or any other exception returns an "Error al imprimir directamente" status.
        /// </summary>
        TInfoEstatus_DTO _PrintDirectSpooler(string sKey, FactModel oDtoFac)
        {
            TInfoEstatus_DTO result = new TInfoEstatus_DTO();
            try
            {
                PrintJson oPrint = new PrintJson();
                TDBMSQLite oDBMS = new TDBMSQLite();
                List<TblConfigSpooler> oConfigSpoolerList = oDBMS.GetList<TblConfigSpooler>(TFuncSP._sBD, true, ExtBDSqlite.SqliteMySistema);
                if (oDBMS.Error == 0)
                {
                    TConf oConfig = THelperJson.TDeserializeObjectOrDefault<TConf>(oConfigSpoolerList[0].JsonConfig);

                    if (oDtoFac.safact.CancelT > 0)
                    {
                        // The ICT tax, amount and rate are set to zero on each item.
                        THelperLinq.TForEach<SAIPAVTA>(THelperLinq.TToList<SAIPAVTA>(oDtoFac.safact.IPAVTA), s =>
                         {
                             s.ImpuestoICT = 0;
                             s.MontoICT = 0;
                             s.TasaICT = 0;
                         });
                        // Fabricante 1 also zeroes the IGTF amount and rate, and sets the ICT
                        // fields to zero again.
                        if (oConfig.Fabricante == 1)
                        {
                            THelperLinq.TForEach<SAIPAVTA>(THelperLinq.TToList<SAIPAVTA>(oDtoFac.safact.IPAVTA), s =>
                            {
                                s.MontoIGTF = 0;
                                s.TasaIGTF = 0;
                                s.ImpuestoICT = 0;
                                s.MontoICT = 0;
                                s.TasaICT = 0;
                            });
                        }
                    }
                    oPrint.Fact = oDtoFac.safact;
                    oPrint.Config = oConfig;
                    // conex is Base64-encoded here, while _Print passes it as it was read.
                    oPrint.Conex_SAINT = THelperBase64.TBase64EncodeOrDefault(oDtoFac.conex);

                    using (TPublic oPublic = new TPublic())
                    {
                        string sJson = THelperJson.TSerializeObjectOrDefault(oPrint, "");
                        // bIsOffline is true here, unlike in _Print.
                        result = oPublic.Print(sKey, THelper_Encrypt_Compress.TEncrypt(sKey), oPrint, 0, true);
                    }
                }
                else
                {
                    result.InfoEstatus("InternalServerError", "Configuracion no definida", HttpStatusCode.InternalServerError, TTypeError.InternalServerError, "");
                }
            }
            catch (Exception oEx)
            {
                result = THelperInfoEstatus.TException(oEx, "Error al imprimir directamente");

            }
            return result;
        }

        // Controlador para reimpresion de Documentos
        public Task<TListGeneric_DTO<TInfoEstatus_DTO, ResponsePrintErrors>> Reprint(String sKey, List<DocsQueue> docs)
        {
            // Each entry in the list is handled on its own. Per-document failures are written into
            // Data, and the loop continues.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, ResponsePrintErrors>> Tarea = new Task<TListGeneric_DTO<TInfoEstatus_DTO, ResponsePrintErrors>>(() =>
            {
                // One response object collects the per-document entries, but several paths below
                // replace it or its Data list.
                TListGeneric_DTO<TInfoEstatus_DTO, ResponsePrintErrors>  oInfoTask = new TListGeneric_DTO<TInfoEstatus_DTO,ResponsePrintErrors>();
                TInfoEstatus_DTO oInfoTaskFree = new TInfoEstatus_DTO();
                TDatosConex_DTO oDatosCn;

                // errorDoc is shared by all iterations, and its Code is cleared at the start of
                // each one.
                ResponsePrintErrors errorDoc = new ResponsePrintErrors();

                // auxKE records whether the first document with a key other than sKey has been
                // seen, so the connection data switches only for that first one.
                Int32 auxKE = 0;


                try
                {
                    // Set before the loop, where DeleteRetryQueue runs its statement on
                    // THelperSpooler._sBD.
                    THelperSpooler._sBD = TFuncSP._sBD;

                    oDatosCn = TFuncSP.StringCnxToObject(sKey);

                    if (oDatosCn.DOPUBSKey)
                    {
                        // As in Update_Pend_Safact, the local oDatosCn hides the field that
                        // SetDatosCn fills. A failure here reports "Base de datos no Encontrada".
                        this.SetDatosCn(sKey, false, "TotalSpooler_DB");
                        if (this.IsOK)
                        {
                            if (!TFuncSP.bValidSeriales())
                            {
                                oInfoTask.InternalServerError("Seriales no son Validos", TTypeError.InternalServerError, "");
                                return oInfoTask;
                            }

                            string key = oDatosCn.DOPUBKey;

                            string[] valueString = key.Split(new string[] { "!=" }, StringSplitOptions.None);

                            if (!TFuncSP.bValidKey(valueString[0], valueString[1]))
                            {
                                oInfoTask.InternalServerError("Key no es Valido", TTypeError.InternalServerError, "");
                                return oInfoTask;
                            }

                // A null docs list throws here and ends in the outer catch. An empty list adds the
                // no-retries entry.
                if (docs.Count > 0)
                {
                    foreach (DocsQueue element in docs)
                    {
                        errorDoc.Code = "";
                        // Only FACTPDV items are reprinted; every other type gets a no-ticket
                        // entry.
                        if (element.cTypeItem == "FACTPDV")
                        {
                            try
                            {
                                string sClave = element.cCodItem;

                                // The sale is loaded from cCodItem before the retry count is
                                // checked, so DeleteRetryQueue receives that sale's retryId and
                                // retrySaleType.
                                Sales oDto = Get_One_Sales(sKey,element.cCodItem);

                                // From the fifth retry on (retryNumber 5 or more), the item is
                                // deleted from the queue and skipped. If the delete fails, the
                                // item is still reprinted.
                                if (element.retryNumber >= 5)
                                {
                                    if (DeleteRetryQueue(sKey, oDto).IsOK)
                                    {
                                    // Data is recreated for each document, so the response
                                    // holds only the entry of the last document processed.
                                    oInfoTask.Data = new List<ResponsePrintErrors>();
                                    oInfoTask.Data.Add(new ResponsePrintErrors(){
                                         Code = $"DOC: {sClave} Removido exitosamente",
                                        ProcedureName = "-----",
                                        Line = 0,
                                        Number = 0,
                                        Message = "-----",
                                        cTipoMensaje = 2,
                                        bIsAutodestruible = true,
                                        bIsRequerido = false,
                                        bSetMaster = false
                                    }) ;
                                continue;
                                }
                                
                                }
                                
                                string liveKey = element.oSKey;

                                // For example, with sKey K1 and items keyed K2, K2, K1, the first
                                // item uses K2's data and the second and third use K1's, because
                                // auxKE stays 1 after the first switch.
                                if (sKey != liveKey && auxKE == 0){
                                    auxKE = 1;
                                    oDatosCn = TFuncSP.StringCnxToObject(liveKey);
                                }
                                else{
                                    oDatosCn = TFuncSP.StringCnxToObject(sKey);
                                }


                                decimal totalAPagar = oDto.totalAmount;
                                GarnoVio.Package.SQLite.TDbResult oTDbQuery;

                                // A NoFiscal sale is printed as in Update_Pend_Safact and skipped
                                // with continue, so it adds no entry to Data.
                                if (oDto.qrCode == "NoFiscal")
                                {
                                    if (oDto.payments.Exists(x => x.PaymentTypeId == "SIST.IGTF"))
                                    {
                                        TApi_Print_IGTF_NF oPrintNF = new TApi_Print_IGTF_NF();
                                        TInfoEstatus_DTO oInforDoc = oPrintNF.Print_IGTF_NF_Print(sKey, oDto);
                                    }
                                    oInfoTask.Mensaje = "Factura NoFiscal";
                                    PrintNoFiscalFormat(oDto);
                                    if (oDto.qrCode == "NoFiscal" && oDto.playFormatPrinter == 1)
                                    {
                                        PrintNoFiscalFormat(oDto, forceFormPrinter: true);
                                    }
                                    continue;
                                }
                                else
                                {
                                    oTDbQuery = new GarnoVio.Package.SQLite.TDbResult();
                                    // The same terminal lookup as in Update_Pend_Safact, but
                                    // reading only sPrinterFiscal and cMode.
                                    oTDbQuery = CommonModelDao.ExecuteBatchTransaction($"SELECT sPrinterFiscal,cMode FROM tblConfig where LOWER(cTerCode) = LOWER(TRIM('{TFuncSP.GetTerminalDefected()?.Replace("'", "''")}')) AND cMapp like '%TotalSpooler%' " +
                                        $"AND (cModule = 'TotalSpooler' OR cModule = 'TPOS') LIMIT 1", Continue: true, isQuery: false, Extension: ExtBDSqlite.SqliteMySistema);


                                    if (oTDbQuery.dbDataTable.Rows.Count > 0)
                                    {
                                        oTDbQuery.dataRow = oTDbQuery.dbDataTable.Rows[0];

                                        string sPrintFiscal = oTDbQuery.dataRow["sPrinterFiscal"].ToString();
                                        string cMode = oTDbQuery.dataRow["cMode"].ToString();


                                        // NOFISCAL is compared here as stored, without ToUpper. A
                                        // terminal with no config row skips this block and falls
                                        // through to the success entry.
                                        if (sPrintFiscal != null && sPrintFiscal != "NOFISCAL" && oDto.qrCode != "NoFiscal")
                                        {



                                            InfoSpooler spooler = new InfoSpooler();

                                            spooler.isFormaLibre = false;
                                            spooler.cMode = cMode;

                                            spooler.printName = sPrintFiscal;

                                            string sHostName = HttpService.GetHeader("HostName");
                                            // When the HostName header is empty, the printer URL
                                            // stored with the queue item is used.
                                            if (THelperValidate.TIsNullOrEmpty(sHostName))
                                            {
                                                sHostName = element.cUrlPrinter;
                                            }
                                            // The spooler lookup uses the item's own key. A null
                                            // reply returns the whole response at once, so the
                                            // remaining items are not processed and FreeAll does
                                            // not run.
                                            InfoSpooler getSpooler = GetImpFiscalSpooler(spooler, element.oSKey).Result;

                                            if (getSpooler == null)
                                            {
                                                oInfoTask.InternalServerError("Impresora no asignada o existente", TTypeError.InternalServerError, "");
                                                return oInfoTask;
                                            }
                                            oInfoTask.Mensaje = getSpooler.Mensaje;

                                            // The InsertSpoolerActive result replaces the response
                                            // object, which drops the entries added for earlier
                                            // items.
                                            oInfoTask = InsertSpoolerActive(sPrintFiscal, element.oSKey, oDto);

                                            // The free-format reprint runs only when the spooler
                                            // result has no entries or its first entry has error
                                            // 0, cFormatType contains freeformat in any case, the
                                            // stored safact and conex exist, and safact has no
                                            // NumeroF. Otherwise oInfoTaskFree is a new
                                            // TInfoEstatus_DTO. For example, cFormatType
                                            // "FreeFormat" with an empty NumeroF calls
                                            // ReqFreeFormat with button REPRINT and the taxpayer
                                            // info deserialized from cTaxpayerInfo.
                                            oInfoTaskFree = oInfoTask.Data.Count == 0 || oInfoTask.Data[0].error == 0
                                                ? (element.cFormatType.ToLower().Contains("freeformat") && element.oData.safact != null 
                                                && element.oData.conex != null && THelperValidate.TIsNullOrEmpty(element.oData.safact.NumeroF))
                                                ? ReqFreeFormat(
                                                                        element.oSKey, 
                                                                        oDto, 
                                                                        clave: element.cCodItem, 
                                                                        safact: element.oData.safact, 
                                                                        conex: element.oData.conex, 
                                                                        button: "REPRINT",
                                                                        infoTaxpayer: JsonConvert.DeserializeObject<InfoTaxpayer>(element.cTaxpayerInfo))
                                                : new TInfoEstatus_DTO()
                                                : new TInfoEstatus_DTO();


                                            if (!oInfoTask.IsOK || !oInfoTaskFree.IsOK)
                                            {
                                                // The spooler message takes precedence over the
                                                // free-format one, and an empty message becomes the
                                                // text asking to check the log. Data is recreated
                                                // with that single entry, and the loop moves on.
                                                errorDoc.Code = !oInfoTask.IsOK ? oInfoTask.Mensaje.ToString() : oInfoTaskFree.Mensaje;
                                                errorDoc.Code = errorDoc.Code.Length > 0 ? errorDoc.Code : "Debe Examinar el Log para Mayor Detalle";

                                                oInfoTask.Data = new List<ResponsePrintErrors>();
                                                oInfoTask.Data.Add(new ResponsePrintErrors(){
                                                     Code = errorDoc.Code,
                                                    ProcedureName = "-----",
                                                    Line = 0,
                                                    Number = 0,
                                                    Message = "-----",
                                                    cTipoMensaje = 2,
                                                    bIsAutodestruible = true,
                                                    bIsRequerido = false,
                                                    bSetMaster = false
                                                }) ;
                                                continue;
                                                
                                            }
                                        }
                                    }
                                }
                                    // Printed items end here with a success entry that replaces
                                    // Data, and so do fiscal items whose terminal has no config
                                    // row.
                                    oInfoTask.Data = new List<ResponsePrintErrors>();
                                     oInfoTask.Data.Add(new ResponsePrintErrors(){
                                         Code =$"DOC: {element.cCodItem} re-impreso exitosamente",
                                        ProcedureName = "-----",
                                        Line = 0,
                                        Number = 0,
                                        Message = "-----",
                                        cTipoMensaje = 2,
                                        bIsAutodestruible = true,
                                        bIsRequerido = false,
                                        bSetMaster = false
                                    }) ;
                                continue;


                            }
                            catch (Exception)
                            {
                            // An exception for one item becomes an "Error Inesperado" entry in a
                            // new Data list, and the loop goes on with the next item.
                            oInfoTask.Data = new List<ResponsePrintErrors>();
                                     oInfoTask.Data.Add(new ResponsePrintErrors(){
                                         Code = $"DOC: {element.cCodItem} " +  "Error Inesperado",
                                        ProcedureName = "-----",
                                        Line = 0,
                                        Number = 0,
                                        Message = "-----",
                                        cTipoMensaje = 2,
                                        bIsAutodestruible = true,
                                        bIsRequerido = false,
                                        bSetMaster = false
                                    }) ;
                                continue;
                            }
                        }
                        else
                        {
                                     // Adds to the list the response starts with (or the one
                                     // the last recorded entry created).
                                     oInfoTask.Data.Add(new ResponsePrintErrors(){
                                         Code = $"DOC: {element.cCodItem} no cuenta con un ticket para reimpresión ",
                                        ProcedureName = "-----",
                                        Line = 0,
                                        Number = 0,
                                        Message = "-----",
                                        cTipoMensaje = 2,
                                        bIsAutodestruible = true,
                                        bIsRequerido = false,
                                        bSetMaster = false
                                    }) ;

                                continue;
                        }
                    }
                }
                else
                {
                                     // An empty docs list adds one entry to the Data list the
                                     // response started with.
                                     oInfoTask.Data.Add(new ResponsePrintErrors(){
                                         Code = $"No existen Reintentos en Cola ",
                                        ProcedureName = "-----",
                                        Line = 0,
                                        Number = 0,
                                        Message = "-----",
                                        cTipoMensaje = 2,
                                        bIsAutodestruible = true,
                                        bIsRequerido = false,
                                        bSetMaster = false
                                    }) ;
                             
                }

                            // Once the loop ends, this overwrites whatever message the last item
                            // left, such as the spooler's.
                            oInfoTask.Mensaje = "Documentos Recibidos";

                        }

                        else
                        {
                            // Reached when SetDatosCn did not succeed.
                            oInfoTask.InternalServerError("Base de datos no Encontrada", TTypeError.InternalServerError, "");
                            return oInfoTask;
                        }

                    }

                    else
                    {
                        // Reached when the key's DOPUBSKey is false.
                        oInfoTask.InternalServerError("Conexion no Encontrada", TTypeError.InternalServerError, "");
                        return oInfoTask;
                    }

                }

                catch (Exception oEx)
                {
                    // Any exception outside the per-item handling, such as a key without the "!="
                    // separator, becomes an error status carrying the exception text.
                    oInfoTask.InternalServerError(oEx, oEx.Message.ToString(),"");
                    return oInfoTask;
                }

                // Runs only when the whole loop completes; every early return leaves the field as
                // SetDatosCn set it.
                this.FreeAll();
                return oInfoTask;

            });

            // Started before it is returned, the same way Update_Pend_Safact starts its task.
            Tarea.Start();
            return Tarea;

        }
        
        
        /// <summary>
        /// Non-fiscal print of a sale under its own number (numberD, else invoiceCode). With
        /// forceFormPrinter the copy goes to the sale's form and printer (RegularPrinterFormat).
        /// </summary>
        private TInfoEstatus_DTO PrintNoFiscalFormat(Sales oDto, bool forceFormPrinter = false)
        {
            // numberD is used when it is not null or empty. For example, numberD "" with
            // invoiceCode "A-7" prints under "A-7".
            string numeroD = string.IsNullOrEmpty(oDto.numberD) ? oDto.invoiceCode : oDto.numberD;
            if (!forceFormPrinter)
                return PrintNoFiscalFormat(oDto, numeroD, false);
            var oInfo = new TInfoEstatus_DTO();
            // Prints with this instance's Key and the sale's own formatName and printerName.
            var oPrint = RegularPrinterFormat(Key, oDto, numeroD, oDto.formatName, oDto.printerName);
            // A failed print becomes an Exclamacion status carrying the print's JSON data; success
            // returns a new status object.
            if (!oPrint.IsOK)
                oInfo.InternalServerError(oPrint.GetDataJson, TTypeError.Exclamacion, "");
            return oInfo;
        }
        /// <summary>Connection data of the key the print flow works and logs with (DOLOG_APLICA), read by SetDatosCn.</summary>
        private TDatosConex_DTO oDatosCn = new TDatosConex_DTO();

        /// <summary>
        /// Reads the connection data of the key into oDatosCn, on the named database when one is
        /// given (the spooler's); the status tells whether it was read.
        /// </summary>
        private void SetDatosCn(string sKey, bool bIsDirectoryDefault, string sDBName)
        {
            try
            {
                // A null parse result is replaced by an empty object, so the DB assignment and
                // later field reads do not fail.
                oDatosCn = TFuncSP.StringCnxToObject(sKey) ?? new TDatosConex_DTO();
                // An empty sDBName keeps the database parsed from the key.
                if (!string.IsNullOrEmpty(sDBName)) oDatosCn.DB = sDBName;
                // Marks success in the inherited status, which the callers test with IsOK right
                // after the call.
                OK();
            }
            catch (Exception ex)
            {
                // A parse failure is stored as an error status instead of being thrown, and
                // oDatosCn keeps its previous value.
                InternalServerError(ex);
            }
        }

        /// <summary>Releases the connection data read for the print flow.</summary>
        private void FreeAll()
        {
            // A new empty object and not null, so later reads such as oDatosCn.DOLOG_APLICA in
            // _Print still work.
            oDatosCn = new TDatosConex_DTO();
        }
            /// <summary>The first row of a table as column name to value (empty when there is none).</summary>
        private static Dictionary<string, object> getSize(DataTable dt)
        {
            // Keys ignore case, so NRO_FISCAL matches a column named nro_fiscal. A null or empty
            // table yields an empty dictionary, which callers test with Count.
            var dRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (dt != null && dt.Rows.Count > 0)
                foreach (DataColumn c in dt.Columns) dRow[c.ColumnName] = dt.Rows[0][c];
            return dRow;
        }

        /// <summary>Runs a query on the given connection data (the key's ERP database).</summary>
        private DataSet ReadDataSet(string sSql, TDatosConex_DTO oCn) => Get_DataSet_SqlServer(oCn, sSql);
    }
}
