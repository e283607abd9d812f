/*
 * Records a point-of-sale sale in the local JSON journal. It then takes one of three paths: it
 * prints the sale without posting, accepts it as offline, or posts it to the back office through
 * SalesSAINTDAL and prints it according to the station's printer type. DirectPrint drives the
 * whole path. The three private helpers at the end each wrap one back-office step and turn any
 * exception into a returned status instead of throwing. A single TInfoEstatus_DTO is carried
 * through every step, so later steps append to or overwrite the message and status set by earlier
 * ones. The journal entry keyed by uniqueSpId is written before any branch, because the branches
 * later move or delete it.
 */
using Microsoft.VisualBasic;
using System;
using System.Net;
using System.Net.Mail;
using System.Timers;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.Package;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Project.BLL;
using GarnoVio.Spooler.DTO;
using GarnoVio.Spooler;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Controllers;
using static GarnoVio.SimplitPOS.Model.StorageModel;
using static Microsoft.Win32.Registry;
using static GarnoVio.Project.THelperApp;
using GarnoVio.Project;
using static GarnoVio.Package.LINQ.THelperLinq;
using static CalvoTia.GarnoVio.SimplitPOS.Message.Message;
using static GarnoVio.SimplitPOS.TFuncSP;
using static GarnoVio.Spooler.TPublicEnum;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesDAL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Returns Error 0 with status OK when the sale was handled fully. If the sale was posted
        /// but a print step failed, it returns a WARNING error with status 500 and the print
        /// message appended. Posting or journal failures come back with their own error, and
        /// exceptions become a 500.
        /// </summary>
        public TInfoEstatus_DTO DirectPrint(string sqlTP, Sales sales)
        {
            TInfoEstatus_DTO info = new TInfoEstatus_DTO();
            TInfoEstatus_DTO infoFiscalVarious = new TInfoEstatus_DTO();
            string Cnx = TFuncSP.GetCnx(sqlTP);
            try
            {
                // The encrypted uniqueSpId becomes the sale key used for the trace journal, the
                // offline print and the spooler print.
                sales.NewKey = THelper_Encrypt_Compress.TEncrypt(sales.uniqueSpId);
                var jsonDeleteHistoric = THelperApp.TDeleteHistoricTrace();
                // A sale flagged as offline-synchronised has isOffline cleared to 0 here, before
                // the isOffline tests below choose a branch.
                if (sales.isSync == eSync.Offline.GetHashCode())
                {
                    sales.isOffline = 0;
                }
                // The trace copy is written under the encrypted key. Its result is never checked,
                // so a failure here does not stop the sale.
                var jsonUpdateTrace = THelperApp.TUpdateJsonSaleTrace
                    (sales.NewKey,
                    sales,
                    sales.uniqueSpId,
                    sales.numberD,
                    sales.salesType,
                    sales.bOffice,
                    sales.dateE,
                    sales.printerType,
                    sales.isOffline > 0, 
                    sales.stageId,
                    sales.userId,
                    sales.clientId,
                    sales.clientName,
                    sales.totalAmount
                    );
                // Only this journal write gates the rest. When its Error is nonzero, nothing is
                // posted or printed and info is returned as constructed.
                var jsonUpdate = THelperApp.TUpdateJsonSale
                    (sales.uniqueSpId, sales, sales.numberD, sales.salesType, sales.bOffice, sales.dateE, sales.printerType, sales.isOffline > 0);
                if (jsonUpdate.Error == 0)
                {
                    // Print-only branch: the sale is printed from the local data and never posted
                    // here.
                    if (sales.isOffline == eSaleOfflineVsOnline.ImpDocsVarios.GetHashCode())
                    {
                        ImpTraza("Printers.GetConfigPrinters()");
                        // Quotations and production orders go to PrintOffline with the encrypted
                        // key. Every other document type prints in the non-fiscal format.
                        if (THelperValidate.TIn(sales.salesType, TFuncSP.GetIdDocByName_Es("Cotizacion"), TFuncSP.GetIdDocByName_Es("OrdenP"))) info = PrintOffline(sales, sales.NewKey);
                        else
                        {
                            info = PrintNoFiscalFormat(sales, sales.numberD, base.getAutomaticPrintNoFiscal());
                            if (info.Error == 0)
                            {
                                info.Mensaje = "Documento No. " + sales.numberD + " agregado con éxito.";
                                // On success the journal entry is moved and deleted. On failure it
                                // is deleted, and the message is prefixed with the document
                                // number.
                                jsonUpdate = THelperApp.TMoveAndDeleteSale(sales.uniqueSpId);
                            }
                            else
                            {
                                jsonUpdate = THelperApp.TDeleteSale(sales.uniqueSpId, base.getFlagFileApi());
                                info.Mensaje = "Ocurrió un error en la " + sales.numberD + ": " + info.Mensaje;
                            }
                        }
                        ImpTraza("Printers.GetConfigPrinters()");
                    }
                    else
                    if (sales.isOffline == eSaleOfflineVsOnline.Offline.GetHashCode() && (sales.printerType == 0 || sales.printerType == eSalePrinterType.Fiscal.GetHashCode() || sales.printerType == eSalePrinterType.Others.GetHashCode()))
                    {
                        // An offline capture on an unset (0), fiscal or "others" printer type is
                        // accepted without posting or printing. The reply is OK and the journal
                        // entry is moved out.
                        info.Mensaje = "Documento No. " + sales.numberD + " agregado con éxito.";
                        info.Error = 0;
                        info.StatusCode = (HttpStatusCode)GarnoVio.Package.eHttp.OK.GetHashCode();
                        info.MensajeDev = "";
                        jsonUpdate = THelperApp.TMoveAndDeleteSale(sales.uniqueSpId);
                    }
                    else
                    {
                        // Any other case posts the sale to the back office before printing.
                        ImpTraza("Se ejecutó la function");
                        SalesSAINTDAL salesSAINTDAL = new SalesSAINTDAL();
                        // PostSalesV2 returns Info (status), Data (numeroD, message, conex) and
                        // Aux. The DAL's own trace is copied into this one.
                        var rsl = (salesSAINTDAL.PostSalesV2(sqlTP, sales, false));
                        ImpTraza(salesSAINTDAL.Leer_Traza());
                        ImpTraza("Resultado del procedimiento");
                        // A posting failure returns only its error, message and status. Nothing is
                        // printed, and the journal entry is left in place.
                        if (rsl.Info.Error != 0)
                        {
                            info.Error = rsl.Info.Error;
                            info.Mensaje = rsl.Info.Mensaje;
                            info.StatusCode = rsl.Info.StatusCode;
                        }
                        else
                        {
                            // For non-fiscal printer types with isCheckDocs set, the local copy is
                            // deleted only when the back office confirms the posted number exists.
                            // Fiscal printer types skip this step.
                            if (sales.printerType != eSalePrinterType.Fiscal.GetHashCode())
                            {
                                bool check = false;
                                if (sales.isCheckDocs)
                                {
                                    var infoConfig = CheckIfExistDocument(sqlTP, rsl.Data.numeroD, sales);
                                    check = infoConfig.IsOK;
                                }
                                if (check) jsonUpdate = THelperApp.TDeleteSale(sales.uniqueSpId, base.getFlagFileApi());
                            }
                            Traza("Para imprimir 1", getFlagFileApi());
                            // In this branch info has not been assigned since construction, so
                            // this gate depends on the DTO's initial state.
                            if (info.IsOK)
                            {
                                Traza("Para imprimir 2", getFlagFileApi());
                                // Mensaje takes the back-office message and MensajeDev the posted
                                // number. Print failures below append to this Mensaje.
                                info.Mensaje = rsl.Data.message;
                                info.Error = 0;
                                info.StatusCode = (HttpStatusCode)GarnoVio.Package.eHttp.OK.GetHashCode();
                                info.MensajeDev = rsl.Data.numeroD;
                                // Set only for an invoice that carries payment detail lines
                                // (detItPag). It triggers the advance insert after printing.
                                var printDeatilsSinFac = false;
                                if (sales.salesType == TFuncSP.GetIdDocByName_Es(nameof(eSalesType.Facturas)))
                                {
                                    if (!THelperValidate.TIsNullOrEmpty(sales.detItPag)) printDeatilsSinFac = true;
                                }
                                Traza("Para imprimir 3", getFlagFileApi());
                                var infoPrinter = new TInfo_Anonymous_DTO();
                                var impTable = new TFreeForm_BLL(sqlTP);
                                // An invoice tied to a table (idTable nonzero) skips every print
                                // path below. The post-steps after the switch still run.
                                var isSinFacturacion = false;
                                if (sales.salesType == TFuncSP.GetIdDocByName_Es(nameof(eSalesType.Facturas)))
                                {
                                    if (sales.idTable != 0) isSinFacturacion = true;
                                }
                                if (!isSinFacturacion)
                                {
                                    // Printing runs only when the Aux returned by posting differs
                                    // from this machine's motherboard name. The same test gates
                                    // the post-steps further down.
                                    if (rsl.Aux != TPublic.GetNameMotherBoard())
                                    {
                                        // printerType picks one of four print paths. Any other
                                        // value prints nothing and leaves the reply as set above.
                                        switch (sales.printerType)
                                        {
                                            case (int)TPublicEnum.ePrinter.PosFiscal:
                                                Traza("PAra imprimir 4", getFlagFileApi());
                                                // Only invoices and delivery notes go to the fiscal
                                                // spooler. Other document types use the non-fiscal
                                                // format, whose result replaces info entirely,
                                                // including the posted message.
                                                if(THelperValidate.TIn(sales.salesType, TFuncSP.GetIdDocByName_Es("Facturas"), TFuncSP.GetIdDocByName_Es("NotasEntrega")))
                                                {
                                                    try
                                                    {
                                                        ImpTraza("try de fiscal");
                                                        ImpTraza("marca de impresora fiscal");

                                                        Traza("PAra imprimir 5", getFlagFileApi());
                                                        ImpTraza("voy antes de guetpath");
                                                        // SimplitToSpooler builds the fiscal document from
                                                        // the sale. Only when that succeeds is it stamped
                                                        // with the posted data and sent.
                                                        var infoSpooler = SimplitToSpooler(sales, sqlTP);
                                                        ImpTraza("depues de spooler");
                                                        Traza("Para imprimir 6 " + infoSpooler.Info.Mensaje, getFlagFileApi());
                                                        if (infoSpooler.Info.IsOK)
                                                        {
                                                            Traza("Para imprimir 7", getFlagFileApi());
                                                            // The posted number, connection and message are
                                                            // copied onto the spooler document. Each serial gets
                                                            // the same number, the sale's branch and Tipodoc
                                                            // "FACT", for delivery notes as well as invoices.
                                                            infoSpooler.Data.conex = rsl.Data.conex;
                                                            infoSpooler.Data.numeroD = rsl.Data.numeroD;
                                                            infoSpooler.Data.message = rsl.Data.message;
                                                            infoSpooler.Data.safact.NumeroD = rsl.Data.numeroD;
                                                            if (infoSpooler.Data.safact.SERIALES.Count > 0)
                                                            {
                                                                infoSpooler.Data.safact.SERIALES.ForEach(x =>
                                                                {
                                                                    x.NumeroD = rsl.Data.numeroD;
                                                                    x.CodSucu = sales.bOffice;
                                                                    x.Tipodoc = "FACT";
                                                                });
                                                            }
                                                            infoSpooler.Data.safact.CodSucu = sales.bOffice;
                                                            ImpTraza("Desde aqui");
                                                            // PrintPosSpooler's status is kept in
                                                            // infoFiscalVarious, so the check below can judge
                                                            // the fiscal print separately from the posting.
                                                            infoFiscalVarious = PrintPosSpooler(sales.uniqueSpId, sales.NewKey, infoSpooler.Data, sales.currencyAmount, sales);
                                                            ImpTraza("Desde aqui");
                                                            // When a Sitef lot is present, it is saved against
                                                            // the posted number under the invoice dispatch type.
                                                            // Its result is not checked.
                                                            if (!THelperValidate.TIsNullOrEmpty(sales.lotSitef))
                                                            {
                                                                var infoUpdateSitef2 = Save_Sitef(sqlTP, sales.lotSitef, rsl.Data.numeroD, sales, eTypeDispattch.Facturas.ToString());
                                                            }
                                                            // Any non-OK status turns the reply into a
                                                            // WARNING with status 500 and appends the fiscal
                                                            // message.
                                                            if ((int)infoFiscalVarious.StatusCode != GarnoVio.Package.eHttp.OK.GetHashCode())
                                                            {
                                                                if ((int)infoFiscalVarious.StatusCode != GarnoVio.Package.eHttp.OK.GetHashCode())
                                                                {
                                                                    // The sale is already posted at this point, so a
                                                                    // fiscal print failure only downgrades the reply and
                                                                    // undoes nothing.
                                                                    Traza("CUIDADO", getFlagFileApi());
                                                                    info.Error = eError.WARNING.GetHashCode();
                                                                    info.StatusCode = (HttpStatusCode)GarnoVio.Package.eHttp.InternalServerError.GetHashCode();
                                                                    info.Mensaje += ". Mensaje de la fiscal:" + infoFiscalVarious.Mensaje;
                                                                    info.Traza("Mensaje de la fiscal:" + infoFiscalVarious.Mensaje, getFlagFileApi());
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // If the spooler document cannot be built, its
                                                            // error, message and status replace info's, classed
                                                            // as Error rather than WARNING.
                                                            info.InfoEstatus(infoSpooler.Info.Error, infoSpooler.Info.Mensaje, infoSpooler.Info.StatusCode, GarnoVio.Package.TTypeError.Error);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // Any exception on the fiscal path becomes a WARNING
                                                        // with 500 and appends the exception text. The trace
                                                        // line records infoFiscalVarious's message instead.
                                                        Traza("CUIDADO", getFlagFileApi());
                                                        info.Error = eError.WARNING.GetHashCode();
                                                        info.StatusCode = (HttpStatusCode)GarnoVio.Package.eHttp.InternalServerError.GetHashCode();
                                                        info.Mensaje += ". Mensaje de la fiscal:" + ex.Message;
                                                        info.Traza("Mensaje de la fiscal:" + infoFiscalVarious.Mensaje, getFlagFileApi());
                                                    }
                                                }
                                                else
                                                {
                                                    info = PrintNoFiscalFormat(sales, rsl.Data.numeroD, getAutomaticPrintNoFiscal());
                                                }
                                                break;
                                            case (int)TPublicEnum.ePrinter.PrinterRaw:
                                                Traza("Para imprimir 8", getFlagFileApi());
                                                // Raw printing needs a format name. With an empty
                                                // one nothing is printed, and the outcome depends on
                                                // infoPrinter's initial state.
                                                if (sales.formatName != "")
                                                {
                                                    TFuncSP.CheckAndCreateIfNotExistPatth(TFuncSP.spwebfilespath() + "Impresion/");
                                                    var pathFile = TFuncSP.spwebfilespath() + @"Impresion/" + sales.bOffice + @"/" + TFuncSP.GetNomeDocById_Es(sales.salesType) + @"/" + rsl.Data.numeroD + @"/" + DateTime.Now.ToString("ddMMyyyy_HHmmssffff") + @"/";
                                                    // PrintFreeForm returns a tuple: Item1 nonzero means
                                                    // failure, with Item2 as the text. On success Item3
                                                    // is the output, handed to the caller through
                                                    // info.Cadena.
                                                    var infoPrintFile = impTable.PrintFreeForm(sales.formatName, pathFile, "Default", "0", eTypePrinter.Raw.ToString(), "SQL", "Pendiente", sales.salesType, rsl.Data.numeroD, sales.bOffice);
                                                    if (infoPrintFile.Item1 != 0)
                                                    {
                                                        infoPrinter.InternalServerError(infoPrintFile.Item2);
                                                    }
                                                    else
                                                    {
                                                        infoPrinter.OK_EN(TFuncSP.GetNameDocById_Es(sales.salesType) + " se ha imprimido Exitosamente");
                                                        infoPrinter.Data = infoPrintFile.Item3;
                                                    }
                                                    impTable = null;
                                                }
                                                // A raw print failure downgrades the reply to a
                                                // WARNING with status 500 and appends text to the
                                                // message.
                                                if (!infoPrinter.IsOK)
                                                {
                                                    info.Error = eError.WARNING.GetHashCode();
                                                    info.StatusCode = (HttpStatusCode)GarnoVio.Package.eHttp.InternalServerError.GetHashCode();
                                                    info.Mensaje = info.Mensaje + " Mensaje de la fiscal:" + infoFiscalVarious.Mensaje + ": " + infoFiscalVarious.MensajeDev;
                                                    info.Traza("Mensaje de la fiscal:" + infoFiscalVarious.Mensaje, getFlagFileApi());
                                                }
                                                else
                                                    info.Cadena = infoPrinter.Data?.ToString();
                                                break;
                                            case (int)TPublicEnum.ePrinter.PrinterPos:
                                                // POS printing needs both a format and a printer
                                                // name. A copy count of "0" skips the print, which
                                                // leaves infoPrinter as constructed.
                                                if (sales.formatName != "" && sales.printerName != "")
                                                {
                                                    if (sales.copy != "0")
                                                    {
                                                        // Prints through the Word printer type to the named
                                                        // printer, with the sale's copy count.
                                                        var infoPrintService = impTable.PrintFreeForm(sales.formatName, sales.printerName, sales.copy, "0", eTypePrinter.Word.ToString(), "SQL", "Pendiente", sales.salesType, rsl.Data.numeroD, sales.bOffice);
                                                        if (infoPrintService.Item1 != 0)
                                                        {
                                                            infoPrinter.InternalServerError(infoPrintService.Item2);
                                                        }
                                                    }
                                                    if (!infoPrinter.IsOK)
                                                    {
                                                        info.Error = eError.WARNING.GetHashCode();
                                                        info.StatusCode = (HttpStatusCode)GarnoVio.Package.eHttp.InternalServerError.GetHashCode();
                                                        info.Mensaje = info.Mensaje + " Mensaje de la fiscal:" + infoFiscalVarious.Mensaje + ": " + infoFiscalVarious.MensajeDev;
                                                        info.Traza("Mensaje de la fiscal:" + infoFiscalVarious.Mensaje, getFlagFileApi());
                                                    }
                                                }
                                                break;
                                            case (int)TPublicEnum.ePrinter.ElectronicInvoice:
                                                // The sale is serialised only for the trace. When it
                                                // cannot be serialised, the fixed fallback text is
                                                // traced instead.
                                                string salesJson = THelperJson.TSerializeObjectOrDefault(sales, "No se convertio en JSON");
                                                ImpTraza("sales in Json: " + salesJson);
                                                // An electronic-invoice failure keeps that step's
                                                // own error code rather than WARNING, sets 500 and
                                                // appends its message. Success resets Error to NONE.
                                                var infoFiscalElect = Facturacion_Electronica(sqlTP, sales, rsl.Data.numeroD);
                                                if (!infoFiscalElect.IsOK)
                                                {
                                                    info.Error = infoFiscalElect.Error;
                                                    info.StatusCode = (HttpStatusCode)GarnoVio.Package.eHttp.InternalServerError.GetHashCode();
                                                    info.Mensaje = info.Mensaje + ".  Mensaje " + infoFiscalElect.Mensaje + ": " + infoFiscalElect.MensajeDev;
                                                    info.Traza("Mensaje de la fiscal:" + infoFiscalElect.Mensaje, getFlagFileApi());
                                                }
                                                else
                                                    info.Error = eError.NONE.GetHashCode();

                                                break;
                                        }
                                    }
                                }
                                // Post-steps for a posted sale run on the same Aux test as
                                // printing, and they run even when printing was skipped or failed.
                                if (rsl.Aux != TPublic.GetNameMotherBoard())
                                {
                                    if (printDeatilsSinFac)
                                    {
                                        // A failed insert replaces the whole message with the
                                        // insert-advance text framed by TFText(4), so the earlier
                                        // posted message is lost.
                                        var infoInst = AddButtonAdvance(sqlTP, sales, rsl.Data.numeroD, tb_action: "sspGetSalesBottomsAndAdvance");
                                        if (!infoInst.IsOK)
                                        {
                                            info.Mensaje = CalvoTia.GarnoVio.SimplitPOS.Message.Message.TFText(4) + CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInsertAdv("sspGetSalesBottomsAndAdvance") + CalvoTia.GarnoVio.SimplitPOS.Message.Message.TFText(4);
                                        }
                                    }
                                    // When detItPagO has entries, each line of detItPag is marked
                                    // as an Insert with updateDb set and added to the local table
                                    // journal.
                                    if (!THelperValidate.TIsNullOrEmpty(sales.detItPagO))
                                    {
                                        sales.detItPag.TForEach(x =>
                                        {
                                            x.tb_action = eTable_Action.Insert.ToString();
                                            x.updateDb = true;
                                            THelperApp.TAddTableDoc(sales.detItPag, x);
                                        });
                                    }
                                    // A refunded advance calls the same procedure under its
                                    // default name. Its result is ignored.
                                    if (sales.advPayAmountRefound > 0)
                                    {
                                        AddButtonAdvance(sqlTP, sales, rsl.Data.numeroD);
                                    }
                                    if (sales.isCommand)
                                    {
                                        // Command details are posted against the posted number and
                                        // the sale's branch.
                                        var cdal = new CommandDAL(sqlTP);
                                        cdal.PostCommandDetail_SaleV2(sales, rsl.Data.numeroD, sales.bOffice);
                                    }
                                    if (sales.useDispatch)
                                    {
                                        // The dispatch report goes back to the caller in info.Aux.
                                        info.Aux = GetDispatchRPT(sqlTP, rsl.Data.numeroD, sales.salesType);
                                    }

                                    //OpenCascadingOfTheStorageDrawer
                                    try
                                    {
                                        // The drawer opens only when a printer is configured, the
                                        // document is an order or production order, and the
                                        // station has useCashDrawer. Any exception in this block
                                        // is discarded, so the reply is unaffected.
                                        if (isConfigPrinter())
                                        {
                                            if (sales.salesType == TFuncSP.GetIdDocByName_Es("Pedidos") || sales.salesType == TFuncSP.GetIdDocByName_Es("OrdenP"))
                                            {
                                                ConfigStationDAL csdal = new ConfigStationDAL();
                                                var rll = csdal.GetStationDetailV3(sqlTP, sales.stageId, "", true);
                                                if (rll.Data.useCashDrawer)
                                                {
                                                    // The spooler's TPublic is disposed by the using
                                                    // block right after OpenDrawer, and the drawer
                                                    // status is not used.
                                                    using (GarnoVio.Spooler.TPublic publicClass = new GarnoVio.Spooler.TPublic())
                                                    {
                                                        TInfoEstatus_DTO res = publicClass.OpenDrawer();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                Traza("Para imprimir 13", getFlagFileApi());
                            }
                        }
                    }
                }
            }
            catch (NullReferenceException nullReferenceException)
            {
                // A null reference is traced and then turned into a 500. Any other exception
                // becomes a 500 too, replacing whatever info held.
                Traza("Error en: " + nullReferenceException.Message, getFlagFileApi());
                info.InternalServerError(nullReferenceException);
            }
            catch (Exception ex)
            {
                info.InternalServerError(ex);
            }
            // For a sale saved offline, any failure is restated as an internal server error
            // carrying the same error code and message.
            if (info.Error != 0 && sales.isOffline == eDocumentSaveState.SaveOffline.GetHashCode())
            {
                info.InternalServerError(info.Error, info.Mensaje);
            }
            return info;
        }
        /// <summary>
        /// Whether the posted document stands in the back office, as ExistFact reads it (local
        /// journal, then the server procedure; it answers Conflict when the document exists): OK when
        /// it exists, so the local copy of the sale may be deleted.
        /// </summary>
        private TInfoEstatus_DTO CheckIfExistDocument(string sKey, string numeroD, Sales sales)
        {
            // The fresh DTO is returned unchanged only when ExistFact answers Conflict. That is
            // the single case the caller reads as "exists".
            var info = new TInfoEstatus_DTO();
            try
            {
                // The asynchronous lookup is awaited synchronously through .Result. A null branch
                // is sent as "00000".
                var exist = ExistFact(sKey, numeroD, sales.salesType, 0, sales.bOffice ?? "00000").Result;
                // Any status other than Conflict, OK included, becomes NotFound. If ExistFact says
                // OK with number A100, the result is NotFound("A100"), so DirectPrint keeps the
                // local copy.
                if (exist.StatusCode != HttpStatusCode.Conflict)
                    info.NotFound(exist.IsOK ? numeroD : exist.Mensaje);
            }
            catch (Exception ex)
            {
                // An exception also yields a non-OK status, so the local sale is kept rather than
                // deleted.
                info.InternalServerError(ex);
            }
            return info;
        }

        /// <summary>
        /// Sends the posted fiscal sale to the print spooler under the sale's key: the pending
        /// invoice print of Update_Pend_Safact, whose status the caller reports.
        /// </summary>
        private TInfoEstatus_DTO PrintPosSpooler(string uniqueSpId, string sKey, FactModel fact, string currencyAmount, Sales sales)
        {
            try
            {
                // Only the key and the sale reach Update_Pend_Safact. The call blocks on .Result,
                // and the exceptions it throws are caught below.
                return Update_Pend_Safact(sKey, sales).Result;
            }
            catch (Exception ex)
            {
                // The exception is returned as a 500 status instead of propagating. DirectPrint
                // therefore reports a fiscal WARNING rather than falling into its outer catch.
                var info = new TInfoEstatus_DTO();
                info.InternalServerError(ex);
                return info;
            }
        }

        /// <summary>
        /// Stores the prepayment buttons and advances of a posted sale (and a refunded advance)
        /// through the back office procedure tb_action, values passed as parameters. With no
        /// server the error comes back in the status.
        /// </summary>
        private TInfoEstatus_DTO AddButtonAdvance(string sKey, Sales sales, string numeroD, string tb_action = "sspGetSalesBottomsAndAdvance")
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                // Each call opens its own connection from GetCnx(sKey) and runs tb_action as a
                // stored procedure. The using blocks dispose both the command and the connection.
                using (var cn = new System.Data.SqlClient.SqlConnection(TFuncSP.GetCnx(sKey)))
                using (var cmd = new System.Data.SqlClient.SqlCommand(tb_action, cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    // Null number, branch and type are sent as empty strings. MontoDev carries the
                    // refunded advance amount, which is 0 when there is none.
                    cmd.Parameters.AddWithValue("@NumeroD", numeroD ?? "");
                    cmd.Parameters.AddWithValue("@CodSucu", sales.bOffice ?? "");
                    cmd.Parameters.AddWithValue("@TipoFac", sales.salesType ?? "");
                    cmd.Parameters.AddWithValue("@MontoDev", sales.advPayAmountRefound);
                    // The connection opens just before execution, so a connection failure lands in
                    // the catch like a procedure error.
                    cn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Any connection or SQL error becomes a 500 status. On success the DTO is returned
                // as constructed.
                info.InternalServerError(ex);
            }
            return info;
        }
    }
}
