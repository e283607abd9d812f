/*
 * Records a sale in the database by building one large SQL script from query templates, running it
 * in a single call, and turning the row it returns into the API response. PostSalesV2 first looks
 * up whether the sale's uniqueSpId already has a work-order (ODT) number. If it does, the script
 * is still assembled but never executed, and that number is returned instead. Otherwise it
 * collects helper fragments (previous correlative, fund lines, deductions), appends the main
 * billing templates, fills every bracketed token from the Sales DTO and sends the result through
 * validateConceptUtility. Success or failure is read from the inherited IsOK, Error and MensajeDev
 * state after the data calls.
 */
using System;
using System.Data;
using System.Globalization;
using System.Net;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Project;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Query;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.Controllers
{
    public partial class SalesSAINTDAL : TBaseProyectDAL
    {
        #region Sales


        /// <summary>
        /// Genera una venta en Saint Administrativo
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="oDto"></param>
        /// <param name="verifySqlite"></param>
        /// <returns></returns>
        public TClassGeneric_DTO<TInfoEstatus_DTO, FactModel> PostSalesV2(string sKey, Sales oDto, bool verifySqlite = true)
        {
            // Holds the status row returned by the billing script; it is read only when the sale
            // runs as a service and IsOK is true.
            DataSet dsMsg = new DataSet();
            AuxSPDAL AuxDal = new AuxSPDAL();
            // Stays 0 unless the script's first column says otherwise. The success branch below is
            // keyed on 0, so the ODT path, which never reads dsMsg, reaches the success branch
            // when IsOK holds.
            int Correlativo = 0;
            // Applies to the current thread. Amounts below are formatted with InvariantCulture, so
            // they keep a dot as decimal separator. Values converted with plain ToString(), such
            // as expDate and dateE, follow this culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-VE");
            OK();
            // res is the single value returned on every path; each branch fills its Info status
            // and Data fields. Exceptions are caught below and turned into an error status on it
            // instead of propagating.
            TClassGeneric_DTO<TInfoEstatus_DTO, FactModel> res = new TClassGeneric_DTO<TInfoEstatus_DTO, FactModel>() { };

            Traza("Iniciando en función PostSalesV2", true);

            try
            {
                // True means the billing script will be executed; it turns false when a work-order
                // number is found for the sale's unique id.
                Boolean EsServicio = true;
                string Number_Odt = "";

                // strCne is resolved from sKey and used by every SQL call in the method; on
                // success it is also passed through TBase64EncodeOrDefault into res.Data.conex.
                string strCne = TFuncSP.GetCnx(sKey);
                    // Deshabilita el trigger que deja en pendiente siempre una venta creada desde pda, para ser insertada en caja 
                    var resTran = Tran_Exec_SqlServer(strCne, (Query.AdvacementQuery.DisableTriggerInsertCXC), false);
                /* Obtiene el numero de ODT en caso de que la venta tenga creada un ODT */
                    Traza("Conexión obtenida", true);
                // The lookup key is substituted as text into the ValidateExist template; a
                // returned row means the sale's id already has a work-order number.
                var validateExist = Query.SalesQuery.ValidateExist.Replace("[NUEVO_ID]", oDto.uniqueSpId);
                    DataSet Ds = Get_DataSet_SqlServer(strCne, validateExist, true, true);
                // IsOK here reflects the validation select. When it is false, the whole sale is
                // skipped and the object-null message is reported at the bottom of the method.
                if (IsOK)
                {
                    Traza($"afhuehueh pte1: {oDto.uniqueSpId}", true);
                    if (!Ds.TIsNull())
                    {
                        // Only the first cell of the first row is taken as the work-order number.
                        // A null or empty result leaves Number_Odt empty, and the sale proceeds as
                        // a service.
                        if (Ds.Tables[0].Rows.Count > 0)
                        {
                            Traza("Se obtuvo el número de ODT", true);
                            Number_Odt = Ds.Tables[0].Rows[0].ItemArray[0].ToString();
                        }
                    }
                    if (!Number_Odt.TIsNullOrEmpty())
                    {
                        Traza("La venta tiene ODT", true);

                        // With a work-order number the billing script is still built below but
                        // never run; the number itself becomes numeroD in the response.
                        EsServicio = false;

                        var PreRes = THelperApp.TGetUniqueSpId(oDto.uniqueSpId, oDto);
                    }

                    Traza($"ODT: {Number_Odt}", true);
                    Traza($"EsServicio: {EsServicio.ToString()}", true);
                    // When a sheet number is present, the ResetSheetOrder query for this bOffice
                    // and sheet runs as a separate call before the sale script is built, and its
                    // result is not checked.
                    if (!oDto.sheetNumber.TIsNullOrEmpty())
                    {
                        var resetOrder = Query.SalesQuery.ResetSheetOrder;
                        resetOrder = resetOrder.Replace("[BILLER]", oDto.bOffice);
                        resetOrder = resetOrder.Replace("[SHEET]", oDto.sheetNumber);
                        Tran_Exec_SqlServer(strCne, resetOrder, false);
                    }
                    // A null saleDetail skips building and running the script; the method then
                    // answers with code 1 and the no-detail message.
                    if (!oDto.saleDetail.TIsNull())
                    {
                        OnTraza("Insertando deducciones detalles");
                        OnTraza("Preparando consulta de la venta");

                        var tran_billing = string.Empty;
                        var tran_billing_WS = string.Empty;
                        var tran_billing_prints = string.Empty;
                        var Detail_TaSpFac = string.Empty;
                        var queryAux = "";
                        // Each helper returns a tuple whose Item1 is 0 on success and whose Item3
                        // is a SQL fragment. Fragments are appended only when Item1 is 0, so a
                        // helper reporting a nonzero code contributes nothing to the script.
                        var Res = GetCorrelAnterior(sKey, oDto);
                        if (Res.Item1 == 0)
                        {
                            // This assignment starts tran_billing_prints and the later helpers
                            // append with +=, so the correlative fragment comes first, then the
                            // fund fragment, then the deductions.
                            tran_billing_prints = Res.Item3;
                        }

                        // Only invoice types F, H, L, I, R and N get the GetInsertTaSpFon
                        // fragment; any other type, D included, skips it.
                        if ((oDto.salesType == TaWebServiceError.InvoiceType.F) || (oDto.salesType == TaWebServiceError.InvoiceType.H) || (oDto.salesType == TaWebServiceError.InvoiceType.L) || (oDto.salesType == TaWebServiceError.InvoiceType.I) || (oDto.salesType == TaWebServiceError.InvoiceType.R) || (oDto.salesType == TaWebServiceError.InvoiceType.N))
                        {
                            Res = GetInsertTaSpFon(sKey, oDto);
                            if (Res.Item1 == 0)
                            {
                                tran_billing_prints += Res.Item3;
                            }
                        }
                        // detItPag.Count is read directly, so the list must be non-null; an empty
                        // list adds no deduction fragment.
                        if (oDto.detItPag.Count > 0)
                        {
                            Res = InsertDeduc(sKey, oDto);
                            if (Res.Item1 == 0)
                            {
                                tran_billing_prints += Res.Item3;
                            }
                        }

                        Traza("Antes de query", false);
                        tran_billing = SalesQuery.TranBilling;
                        // The QueryRD block is spliced in only when nomenCountry is exactly "RD".
                        // For every other value the token is removed, so it leaves no text in the
                        // script.
                        if (oDto.nomenCountry == "RD")
                        {
                            tran_billing = tran_billing.Replace("[QUERYRD]", SalesQuery.QueryRD);
                        }
                        else
                        {
                            tran_billing = tran_billing.Replace("[QUERYRD]", "");
                        }

                        // The detail fragment is added for every type except D; its client tokens
                        // are filled with the same fixed literal in both spellings, [cliente] and
                        // [client].
                        if (oDto.salesType != TaWebServiceError.InvoiceType.D)
                        {
                            Detail_TaSpFac = Query.SalesQuery.Detail_TaSpFac;
                            Detail_TaSpFac = Detail_TaSpFac.Replace("[cliente]", "'000866'");
                            Detail_TaSpFac = Detail_TaSpFac.Replace("[client]", "'000866'");
                        }

                        tran_billing_WS = Query.SalesQuery.TranBillingEnd;

                        // Final script order: main billing template, helper fragments, detail
                        // fragment, optional table fragment, then TranBillingEnd, appended below.
                        // Tokens are replaced only after all segments are joined, so each Replace
                        // reaches every segment.
                        tran_billing = tran_billing + tran_billing_prints + Detail_TaSpFac;

                        // Type R with a nonzero idTable appends PostSalesRest, with nameTable put
                        // in its [NOMBRE] token. Types F and L with a nonzero idTable append
                        // PostCloseSalesRest. An idTable of 0 adds neither.
                        if (oDto.salesType == TaWebServiceError.InvoiceType.R && oDto.idTable != 0)
                        {
                            var PostSalesRestIdNot0 = Query.Restaurant_SQL.PostSalesRest;
                            PostSalesRestIdNot0 = PostSalesRestIdNot0.Replace("[NOMBRE]", oDto.nameTable);

                            tran_billing = tran_billing + PostSalesRestIdNot0;
                        }
                        else if (oDto.salesType == TaWebServiceError.InvoiceType.F || oDto.salesType == TaWebServiceError.InvoiceType.L)
                        {
                            if (oDto.idTable != 0)
                            {
                                tran_billing = tran_billing + Query.Restaurant_SQL.PostCloseSalesRest;
                            }
                        }

                        tran_billing = tran_billing + tran_billing_WS;

                        // Replace swaps every occurrence of a token in the whole script, and the
                        // match is case-sensitive, so [CLIENTE] and [CLIENT] are separate tokens.
                        // Numbers use InvariantCulture, so 1234.5 is written as 1234.5 and not
                        // 1234,5 under the es-VE thread culture. Free-text fields such as the
                        // client name, addresses and notes pass through TStringQuery before
                        // insertion.
                        tran_billing = tran_billing.Replace("[typefact]", oDto.salesType);
                        tran_billing = tran_billing.Replace("[BOFFICE]", oDto.bOffice);
                        tran_billing = tran_billing.Replace("[AGRICULTOR]", oDto.storageId);
                        tran_billing = tran_billing.Replace("[CREDIT]", oDto.credit.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[CLIENTYPE]", TStringQuery(oDto.clientTypeDR.ToString()));
                        tran_billing = tran_billing.Replace("[COUNTRY]", oDto.nomenCountry);
                        tran_billing = tran_billing.Replace("[COUNTED]", oDto.counted.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[OPERATION]", oDto.operationId);
                        tran_billing = tran_billing.Replace("[USERID]", oDto.userId);
                        tran_billing = tran_billing.Replace("[STAGE]", oDto.stageId);
                        tran_billing = tran_billing.Replace("[CLIENTE]", oDto.clientId);
                        tran_billing = tran_billing.Replace("[CLIENT]", TStringQuery(oDto.clientName));
                        tran_billing = tran_billing.Replace("[ID3]", oDto.id3);
                        tran_billing = tran_billing.Replace("[SERIAL]", oDto.sellerId);
                        tran_billing = tran_billing.Replace("[MAMOUNT]", oDto.amount.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[EXEMPT]", oDto.exempt.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[TAXABLE]", oDto.taxable.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[TAXAMOUNT]", oDto.taxAmount.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[TOTALAMOUNT]", oDto.totalAmount.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[DISCOUNT1]", oDto.discount1.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[DISCOUNT2]", oDto.discount2.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[DISCOUNTP]", oDto.discountP.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[CANCELE]", oDto.cancelE.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[CANCELT]", oDto.cancelT.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[CANCELA]", oDto.cancelA.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[COSTPRODUCTS]", oDto.costPrd.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[COSTSERVICES]", oDto.costSrv.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[TOTPRDAMOUNT]", oDto.totalPrd.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[TOTSRVAMOUNT]", oDto.totalSrv.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[INVOICENUMBER]", oDto.invoiceNumber.ToString());
                        tran_billing = tran_billing.Replace("[EXPDATE]", oDto.expDate.ToString());
                        tran_billing = tran_billing.Replace("[CASHBACK]", oDto.cashBack.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[ISCORRELSER]", oDto.isCorrelSer.ToString());
                        tran_billing = tran_billing.Replace("[NUMBERD]", oDto.numberD);
                        tran_billing = tran_billing.Replace("[NUEVO_ID]", oDto.uniqueSpId);
                        tran_billing = tran_billing.Replace("[CLIENTPHONE]", oDto.clientPhone);
                        tran_billing = tran_billing.Replace("[CLIENTADDRESS1]", TStringQuery(oDto.clientAddress1));
                        tran_billing = tran_billing.Replace("[CLIENTADDRESS2]", TStringQuery(oDto.clientAddress2));
                        tran_billing = tran_billing.Replace("[CLIENTADDRESS3]", TStringQuery(oDto.clientAddress3));
                        tran_billing = tran_billing.Replace("[SHEET]", oDto.sheetNumber);
                        tran_billing = tran_billing.Replace("[TurnID]", oDto.turnId.ToString());
                        tran_billing = tran_billing.Replace("[PRUEBA]", oDto.correlCountry.ToString());
                        tran_billing = tran_billing.Replace("[COUNTRYFAC]", oDto.nomenCountry.ToString());
                        tran_billing = tran_billing.Replace("[CLIENTYPE]", oDto.clientType.ToString().TIsNullOrEmpty() ? "011" : oDto.clientType.ToString());
                        tran_billing = tran_billing.Replace("[CLIENTEMAIL]", oDto.clientEmail.TIsNullOrEmpty() ? "" : oDto.clientEmail.ToString());
                        // A dateE equal to DateTime.MinValue is replaced by today's date in
                        // dd/MM/yyyy form; any other value is written with ToString() under the
                        // thread culture.
                        tran_billing = tran_billing.Replace("[DATECORRELATIVE]", oDto.dateE == DateTime.MinValue ? DateTime.Now.ToString("dd/MM/yyyy") : oDto.dateE.ToString());
                        tran_billing = tran_billing.Replace("[FREIGHT]", oDto.freight.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[FACTOR]", oDto.factor.ToString(CultureInfo.InvariantCulture));
                        // The boolean isCorrPV is written as 1 or 0.
                        tran_billing = tran_billing.Replace("[ISCORRPV]", (oDto.isCorrPV ? 1 : 0).ToString());
                        tran_billing = tran_billing.Replace("[FACTORPV]", oDto.factor.ToString(CultureInfo.InvariantCulture));
                        tran_billing = tran_billing.Replace("[CONTROLNUMBER]", oDto.controlNumber);
                        tran_billing = tran_billing.Replace("[NOTE1]", TStringQuery(oDto.note1));
                        tran_billing = tran_billing.Replace("[NOTE2]", TStringQuery(oDto.note2));
                        tran_billing = tran_billing.Replace("[NOTE3]", TStringQuery(oDto.note3));
                        tran_billing = tran_billing.Replace("[NOTE4]", TStringQuery(oDto.note4));
                        tran_billing = tran_billing.Replace("[NOTE5]", TStringQuery(oDto.note5));
                        tran_billing = tran_billing.Replace("[NOTE6]", TStringQuery(oDto.note6));
                        tran_billing = tran_billing.Replace("[NOTE7]", TStringQuery(oDto.note7));
                        tran_billing = tran_billing.Replace("[NOTE8]", TStringQuery(oDto.note8));
                        tran_billing = tran_billing.Replace("[NOTE9]", TStringQuery(oDto.note9));
                        tran_billing = tran_billing.Replace("[NOTE10]", TStringQuery(oDto.note10));

                        // The Z, P and F numbers are written only when isCheckDocs is true;
                        // otherwise TStringQuery receives null for each of them.
                        tran_billing = tran_billing.Replace("[numz]", TStringQuery(oDto.isCheckDocs ? oDto.numZ : null));
                        tran_billing = tran_billing.Replace("[nump]", TStringQuery(oDto.isCheckDocs ? oDto.numP : null));
                        tran_billing = tran_billing.Replace("[numf]", TStringQuery(oDto.isCheckDocs ? oDto.numF : null));
                        tran_billing = tran_billing.Replace("[TABLEWAIT]", oDto.idTable.ToString());
                        tran_billing = tran_billing.Replace("[NAMETABLEWAIT]", oDto.codTable);
                        tran_billing = tran_billing.Replace("[UserName]", oDto.userName);
                        // Choosing the [SalesTypE] value: correlCountry 0 uses salesType itself.
                        // VE with 2 or 3 uses SaleTypeCorrCountry2 or SaleTypeCorrCountry3. DR
                        // with 1 uses 'FDR' for F and 'HDR' for H. For example, DR, 1 and H gives
                        // 'HDR'. Any other combination, such as VE with 1, leaves the token in the
                        // script as it is.
                        if (oDto.correlCountry == 0)
                        {
                            tran_billing = tran_billing.Replace("[SalesTypE]", oDto.salesType);
                        }
                        else
                        {
                            if (oDto.nomenCountry == "VE")
                            {
                                if (oDto.correlCountry == 2)
                                {
                                    tran_billing = tran_billing.Replace("[SalesTypE]", SalesQuery.SaleTypeCorrCountry2);
                                }
                                else if (oDto.correlCountry == 3)
                                {
                                    tran_billing = tran_billing.Replace("[SalesTypE]", SalesQuery.SaleTypeCorrCountry3);
                                }
                            }

                            if (oDto.nomenCountry == "DR")
                            {
                                if (oDto.correlCountry == 1)
                                {
                                    if (oDto.salesType == TaWebServiceError.InvoiceType.F)
                                    {
                                        tran_billing = tran_billing.Replace("[SalesTypE]", "'FDR'");
                                    }
                                    else if (oDto.salesType == TaWebServiceError.InvoiceType.H)
                                    {
                                        tran_billing = tran_billing.Replace("[SalesTypE]", "'HDR'");
                                    }
                                }
                            }
                        }

                        // The receivable-balance token gets content only when cancelA is positive.
                        // With advance payments, there is one DiscountSaldoCxc_Gen block per
                        // payment; without them, the single Discount_SaldoCxc_Gen template is
                        // used.
                        if (oDto.cancelA > 0)
                        {
                            if (!oDto.advancePaymentList.TIsNullOrEmpty())
                            {
                                var advanceDiscountQuery = "";
                                // Each pass appends a fresh copy of the template, then runs the
                                // replacements over the whole accumulated text. Earlier copies no
                                // longer contain the tokens, so only the new copy is filled. For
                                // example, receipts A for 10 and B for 5 give two blocks, the
                                // first with A and 10 and the second with B and 5.
                                oDto.advancePaymentList.TForEach(x =>
                                {
                                    advanceDiscountQuery = advanceDiscountQuery + SalesQuery.DiscountSaldoCxc_Gen;
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[NUM_RECIBO]", x.idRec);
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[AMOUNT]", x.amount.ToString(CultureInfo.InvariantCulture));
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[COUNTRY]", oDto.nomenCountry);
                                    // In these blocks [COUNTED] is always 1, whereas the main
                                    // script uses oDto.counted.
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[COUNTED]", "1");
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[CLIENTCODE]", oDto.clientId);
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[OPERATION]", oDto.operationId);
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[Fcliente]", oDto.clientId);
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[Rcliente]", oDto.clientId);
                                    advanceDiscountQuery = advanceDiscountQuery.Replace("[TurnID]", oDto.turnId.ToString());
                                });
                                tran_billing = tran_billing.Replace("[DISCOUNTSALDOCXC]", advanceDiscountQuery);
                            }
                            else
                            {
                                tran_billing = tran_billing.Replace("[DISCOUNTSALDOCXC]", SalesQuery.Discount_SaldoCxc_Gen);
                            }
                        }
                        else
                        {
                            tran_billing = tran_billing.Replace("[DISCOUNTSALDOCXC]", "");
                        }

                        // The CXC_Document fragment is added only when isCxcOnNe is set and credit
                        // is above zero; a credit of 0 or less removes the token.
                        if (oDto.isCxcOnNe && oDto.credit > 0)
                        {
                            tran_billing = tran_billing.Replace("[CREDITDOCUMENT]", SalesQuery.CXC_Document);
                        }
                        else
                        {
                            tran_billing = tran_billing.Replace("[CREDITDOCUMENT]", "");
                        }

                        Traza("query 1412", true);
                        res.Traza("Consulta de la venta generada", true);
                        // Only a service sale runs the script; with a work-order number,
                        // everything built above goes unused.
                        if (EsServicio)
                        {
                            // The full script goes to the trace only in the form returned by
                            // TEncrypt.
                            Traza($"{tran_billing.TEncrypt()}", true);

                            Traza("Intentando conectar a BD", true);
                            try
                            {
                                if (!strCne.TIsNull())
                                {
                                    // validateConceptUtility receives the fully substituted
                                    // script, and its output is the text that runs. The same
                                    // queryAux is later handed to the trace update.
                                    queryAux = validateConceptUtility(tran_billing);
                                    dsMsg = Get_DataSet_SqlServer(strCne, queryAux, true, true);
                                    Traza("se conecto", true);
                                    // With verifySqlite, the trace record keyed by NewKey and the
                                    // sale record keyed by uniqueSpId are updated with the script
                                    // and IsOK right after it runs, before its result is
                                    // inspected.
                                    if (verifySqlite)
                                    {
                                        var resUpdTraceF = THelperApp.TUpdateSaleTraceSQL(oDto.NewKey, strCne, queryAux, IsOK, Error.ToString(), MensajeDev);
                                        var resUpdTraceO = THelperApp.TUpdateSaleSQL(oDto.uniqueSpId, strCne, queryAux, IsOK);
                                    }
                                    /* lanza el querys para colocar en pendiente el odt para que vuelva a estar disponible la próxima vez que sea llamado*/
                                    if (oDto.salesType != TaWebServiceError.InvoiceType.D)
                                    {
                                        // Type D skips DeleteWaitDocs, as it also skipped the
                                        // detail fragment above.
                                        DeleteWaitDocs(sKey, oDto);
                                    }
                                }
                                else
                                {
                                    // The status set here can still be replaced by the branches
                                    // below, which decide on IsOK.
                                    res.Info.InfoEstatus(2, "Hubo un error", HttpStatusCode.InternalServerError, TTypeError.tPos, "");
                                }
                            }
                            catch (Exception ex)
                            {
                                res.Info.InfoEstatus(3, "", HttpStatusCode.InternalServerError, TTypeError.tPos, "");
                            }
                        }
                        string msg = string.Empty;
                        string numeroD = string.Empty;
                        Traza("Obteniendo mensaje y numero de la factura", true);
                        // From here the outcome depends on IsOK. False builds an internal-error
                        // response carrying Error and MensajeDev.
                        if (!IsOK)
                        {
                            Traza($"Error= Estado falso es invalido en datos: verificar", true);
                            Traza($"Error= Estado falso es invalido en datos: verificar {Error}--{base.Mensaje}--##--{MensajeDev}", true);
                            res.Info.InfoEstatus(Error, $"{CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_ErrorInternal()}:  {MensajeDev}", HttpStatusCode.InternalServerError, TTypeError.tPos, "");
                        }
                        else
                        {
                            if (EsServicio)
                            {
                                Traza("Guardando datos globales.", true);
                                // The status row is read by position: column 0 is the correlative
                                // code, column 2 the message and column 3 the document number;
                                // column 1 is not read. A missing table or row throws and ends in
                                // the general catch.
                                Correlativo = Convert.ToInt32(dsMsg.Tables[0].Rows[0].ItemArray[0]);
                                msg = dsMsg.Tables[0].Rows[0].ItemArray[2].ToString();
                                numeroD = dsMsg.Tables[0].Rows[0].ItemArray[3].ToString();
                                // Runs EnableTriggerInsertCXC, the counterpart of the
                                // DisableTriggerInsertCXC call made right after the connection
                                // string was resolved, once the status row has been read.
                                var result = Tran_Exec_SqlServer(strCne, (Query.AdvacementQuery.EnableTriggerInsertCXC), true);
                            }
                            else
                            {
                                // A work-order sale returns the marker BAP_GLOBAL_TEMP in Aux and
                                // the existing number as numeroD, with a message built from that
                                // number and the sale type.
                                res.Aux = "BAP_GLOBAL_TEMP";
                                msg = GetMessageSuccessPerson(Number_Odt, oDto.salesType);
                                numeroD = Number_Odt;
                            }

                            // A correlative of 0 is the success case: the response gets the
                            // encoded connection, the message, the number and status OK. Any
                            // nonzero value is treated as an error, and the row's message is
                            // returned as an internal server error. For example, a row with 0 in
                            // column 0 and "100" in column 3 yields numeroD "100".
                            if (Correlativo == 0)
                            {
                                Traza("Se obtuvo un resultado y el correativo es 0", true);
                                Traza("Error en la inserción de datos globales en la base de datos.", true);
                                if (IsOK)
                                {

                                    Traza("Error verdadero en insert", true);
                                    res.Data.conex = strCne.TBase64EncodeOrDefault();
                                    res.Data.message = msg;
                                    res.Data.numeroD = numeroD;
                                    res.Info.StatusCode = HttpStatusCode.OK;
                                    // With verifySqlite, the document number is written back to
                                    // the trace and sale records, using the same NewKey and
                                    // uniqueSpId keys as the earlier update.
                                    if (verifySqlite)
                                    {
                                        //  ACTUALIZAR NUMERO DE FACTURA EN API
                                        // EDITAR EL NUMERO DE FACTURA 
                                        var resUpdTraceNumber = THelperApp.TUpdateSaleTraceNumberDSql(oDto.NewKey, numeroD);
                                        var resUpdNumber = THelperApp.TUpdateSaleNumberDSql(oDto.uniqueSpId, numeroD);
                                    }
                                }
                                else
                                {
                                    var resDelete = THelperApp.TDeleteSale(oDto.uniqueSpId, true);
                                    Traza("No hay conección",true);
                                    res.Info.InfoEstatus(Error, base.Mensaje, StatusCode, TTypeError.tPos, "");
                                }

                            }
                            else
                            {
                                res.Info.InternalServerError(msg, TTypeError.tPos, "");
                            }
                        }
                        // CxC documents are inserted after the response is decided, whatever its
                        // status, and linked to numeroD, which stays empty when no status row was
                        // read.
                        if (!oDto.cxcDocs.TIsNullOrEmpty())
                        {
                            InsertCxCDoc(sKey, oDto, numeroD);
                        }

                    }
                    else
                    {
                        res.Info.InternalServerError(1, "La venta no tiene detalle", TTypeError.tPos, "");
                    }
                }
                else
                {
                    Traza("No se obtuvo un resultado del Select en la validación." + oDto.uniqueSpId, true);
                    /* si el objeto resultado es null quiere decir que el Id único de la factura ya fue insertada anteriormente */
                    res.Info.InternalServerError(1, CalvoTia.GarnoVio.SimplitPOS.Message.Message.ERR_MSG_OBJECT_NULL, TTypeError.tPos, "");
                }

            }
            catch (NullReferenceException e1)
            {
                // NullReferenceException is caught ahead of the general handler so it gets its own
                // trace line; both map the exception to an internal server error on res.
                Traza($"Ocurrio un error NullReferenceException:: {e1.Message}", true);
                res.Info.InternalServerError(e1, TTypeError.tPos, "");
            }
            catch (Exception e)
            {
                Traza($"Ocurrio un error Exception:: {e.Message}", true);
                res.Info.InternalServerError(e, TTypeError.tPos, "");
            }
            finally
            {
                // Runs on every path, including after a caught exception.
                Traza("Fin del Método PostPreFacturaV3", true);
            }

            return res;
        }
        #endregion
    }
}
