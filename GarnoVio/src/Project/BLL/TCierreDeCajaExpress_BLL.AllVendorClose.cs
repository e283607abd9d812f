/*
 * Builds and prints a non-fiscal express cash closing for one day's stored sales. The method
 * fetches the history rows for the given parameter and decrypts and deserializes each row into a
 * Sales object. It then splits the sales into successful, voided and refund groups using two
 * flags. Each group gets its count, tax totals, synced count and payment-method totals, and a
 * combined total adds the successful and refund figures and subtracts the voided ones. The figures
 * are laid out as printer text and sent to the non-fiscal printer, and every outcome is stored in
 * the shared _oResp field, which the method returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Project;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.Spooler;

namespace GarnoVio.Project.BLL {
    public partial class TCierreDeCajaExpress_BLL : TBase_GarnoVioProject {
        /// <summary>
        /// oParam goes unchanged to the history lookup and is later parsed with Convert.ToDateTime
        /// for the report's issue date, so it must be a value both steps accept. If the date
        /// conversion rejects it, the caller gets the "could not execute print command" error
        /// instead of an exception. Exceptions raised inside the body are caught and turned into
        /// error responses.
        /// </summary>
        public TInfo_Anonymous_DTO TMain_CierreDeCaja_AllVendor(string? oParam)
        {
#pragma warning disable CS0436
            // Each call replaces the instance's response object, and the method fills in and
            // returns this new object.
            this._oResp = new TInfo_Anonymous_DTO();
#pragma warning restore CS0436
            // Starts empty so that the later count check sees zero when no row has been read.
            List<Sales>? aOSales = new List<Sales>();
            try
            {
                // Work only proceeds when the freshly created response reports IsOK; otherwise it
                // is returned unchanged.
                if (this._oResp.IsOK)
                {

                    // Any exception from fetching, grouping or printing that the inner handlers do
                    // not absorb ends up in the catch below, which sets a generic build error.
                    try
                    {
                        // The result carries a status code in intReg, a message, and the stored
                        // sale rows in ltObj; only code 200 goes on.
                        var oSaleFill = THelperApp.TGetHistorySale(oParam);
                        // Any other status code is passed straight into the error response at the
                        // matching else branch.
                        if (oSaleFill.intReg == 200)
                        {
                            // A 200 result with a null or empty list means nothing matched the
                            // input, and the response becomes the NotFound message that asks the
                            // user to check the vendor code and sale date.
                            if (THelperValidate.TIsNullOrEmpty(oSaleFill.ltObj) == false)
                            {
                                // The list is recreated here, so each run starts from this fetch's
                                // rows only.
                                aOSales = new List<Sales>();
                                // Each row holds the sale as encrypted JSON in JsonSale, plus an
                                // IsSync flag stored outside that payload.
                                foreach (TSale_Model? oSale in oSaleFill.ltObj)
                                {
                                    try
                                    {
                                        // The row is decrypted first and then deserialized. A
                                        // failure in either step lands in the catch below. If the
                                        // result were null, the next line would throw and land
                                        // there as well.
                                        var oSales = THelperJson.TDeserializeObjectOrDefault<Sales>(THelper_Encrypt_Compress.TDecrypting(oSale.JsonSale));
                                        // Copies the row's IsSync into the sale, so the TotalSync
                                        // counts below can be taken from the Sales objects alone.
                                        oSales._ValidateIsSync = oSale.IsSync;
                                        aOSales.Add(oSales);
                                    }
                                    catch (Exception)
                                    {
                                        {
                                            // One unreadable row throws away every sale already
                                            // read. The empty list then skips the whole report, so
                                            // no closing is built from part of the day, and the
                                            // response keeps this error.
                                            aOSales = new List<Sales>();
                                            this._oResp.InternalServerError_EN(1, TResources._3001_);
                                        }
                                        // Stops reading the remaining rows once one has failed.
                                        break;
                                    }
                                }

                                // After the loop the list is empty only if the catch above cleared
                                // it, because every successful pass adds exactly one sale to a
                                // non-empty row list.
                                if (aOSales.Count > 0)
                                {
                                    // _statusemitdocument true marks a successful sale. False with
                                    // _withvoucherreprint false is a void, and false with
                                    // _withvoucherreprint true is a refund request. These match
                                    // the printed headings for sales, voids and refund requests.
                                    List<Sales>? AOSales_Success = aOSales.Where(x => x._statusemitdocument == true).ToList();
                                    List<Sales>? AOSales_Voids = aOSales.Where(x => x._statusemitdocument == false && x._withvoucherreprint == false).ToList();
                                    List<Sales>? AOSales_Refunds = aOSales.Where(x => x._statusemitdocument == false && x._withvoucherreprint == true).ToList();

                                    // Summary for the successful group. The same steps are
                                    // repeated for the void and refund groups below.
                                    var lMetPag_Success = new List<TCloseExpress_MetPag_Model>();
                                    var oClose_Success = new TCloseExpress_Model();
                                    // Quantity is set even when it is zero. The amounts, synced
                                    // count and payment list keep the model's defaults when the
                                    // group is empty.
                                    oClose_Success.Quantity = AOSales_Success.Count;
                                    if (oClose_Success.Quantity > 0)
                                    {
                                        // These sums over every sale in the group feed both the
                                        // section lines and the combined total.
                                        oClose_Success.Taxable = AOSales_Success.Sum(x => x.taxableamount);
                                        oClose_Success.Exempt = AOSales_Success.Sum(x => x.exemptamount);
                                        oClose_Success.TaxAmount = AOSales_Success.Sum(x => x.taxamount);
                                        oClose_Success.TotalAmount = AOSales_Success.Sum(x => x.totalamount);
                                        // Counts the sales in this group whose stored row was
                                        // marked synced.
                                        oClose_Success.TotalSync = AOSales_Success.Count(x => x._ValidateIsSync == true);
                                        lMetPag_Success = new List<TCloseExpress_MetPag_Model>();
                                        foreach (Sales? oSale in AOSales_Success)
                                        {
                                            // Groups this sale's payment lines by name, code and a
                                            // currency tag, then sums monto within each group. The
                                            // tag is "USD" when tasa is 0 and empty otherwise.
                                            // Example: lines (Cash, A, tasa 0, 5) and (Cash, A,
                                            // tasa 0, 3) become one entry Cash/A/"USD" with Total
                                            // 8. A line (Cash, A, tasa 2, 10) becomes a separate
                                            // entry with an empty tag. A sale with a null detItPag
                                            // would throw here and reach the generic error
                                            // handler.
                                            var lMetPag_Success_Construccion = oSale.detItPag.GroupBy(x => new { NameMetPag = x.nommetpag, CodeMetPag = x.codigo, TypeCurrency = x.tasa == 0 ? "USD" : "" }
                                                                        ).Select(x => new TCloseExpress_MetPag_Model
                                                                        {
                                                                            NameMetPag = x.Key.NameMetPag,
                                                                            CodeMetPag = x.Key.CodeMetPag,
                                                                            TypeCurrency = x.Key.TypeCurrency,
                                                                            Total = x.Sum(c => c.monto)
                                                                        }
                                                                        );
                                            // The Select is deferred, so Count() and AddRange each
                                            // run the grouping over detItPag again. The check only
                                            // skips adding an empty sequence.
                                            if (lMetPag_Success_Construccion.Count() > 0)
                                            {
                                                lMetPag_Success.AddRange(lMetPag_Success_Construccion);
                                            }
                                        }

                                        // The list is empty only when no sale in the group had
                                        // payment lines.
                                        if (lMetPag_Success.Count() > 0)
                                        {
                                            // The same key can repeat across sales, so regrouping
                                            // by the same three fields leaves one entry per key
                                            // with the totals summed. Example: sale 1 gives
                                            // Cash/A/"USD" 8 and sale 2 gives Cash/A/"USD" 12, so
                                            // MetPag gets one Cash/A/"USD" entry of 20.
                                            var lMetPag_Reconstruccion = lMetPag_Success.GroupBy(x => new { NameMetPag = x.NameMetPag, CodeMetPag = x.CodeMetPag, TypeCurrency = x.TypeCurrency }
                                                                        ).Select(x => new TCloseExpress_MetPag_Model
                                                                        {
                                                                            NameMetPag = x.Key.NameMetPag,
                                                                            CodeMetPag = x.Key.CodeMetPag,
                                                                            TypeCurrency = x.Key.TypeCurrency,
                                                                            Total = x.Sum(c => c.Total)
                                                                        }
                                                                        );
                                            if (lMetPag_Reconstruccion.Count() > 0)
                                            {
                                                // MetPag is not created here, so a new model must
                                                // already hold a list. Otherwise AddRange would
                                                // throw and the build would fail with the generic
                                                // error.
                                                oClose_Success.MetPag.AddRange(lMetPag_Reconstruccion);
                                            }
                                        }


                                    }

                                    // Same steps as the successful group, applied to voided sales.
                                    // Their amounts are subtracted in the combined total, but
                                    // their payment entries are still merged into it.
                                    var lMetPag_Void = new List<TCloseExpress_MetPag_Model>();
                                    var oClose_Void = new TCloseExpress_Model();
                                    oClose_Void.Quantity = AOSales_Voids.Count;
                                    if (oClose_Void.Quantity > 0)
                                    {
                                        // Amounts are summed as stored; the subtraction for voids
                                        // happens only in the combined total.
                                        oClose_Void.Taxable = AOSales_Voids.Sum(x => x.taxableamount);
                                        oClose_Void.Exempt = AOSales_Voids.Sum(x => x.exemptamount);
                                        oClose_Void.TaxAmount = AOSales_Voids.Sum(x => x.taxamount);
                                        oClose_Void.TotalAmount = AOSales_Voids.Sum(x => x.totalamount);
                                        // Counts voided sales whose row was synced; this count is
                                        // later added, not subtracted.
                                        oClose_Void.TotalSync = AOSales_Voids.Count(x => x._ValidateIsSync == true);
                                        lMetPag_Void = new List<TCloseExpress_MetPag_Model>();
                                        foreach (Sales? oSale in AOSales_Voids)
                                        {
                                            // Same per-sale payment grouping as for successful
                                            // sales, including the "USD" tag when tasa is 0.
                                            var lMetPag_Void_Construccion = oSale.detItPag.GroupBy(x => new { NameMetPag = x.nommetpag, CodeMetPag = x.codigo, TypeCurrency = x.tasa == 0 ? "USD" : "" }
                                                                        ).Select(x => new TCloseExpress_MetPag_Model
                                                                        {
                                                                            NameMetPag = x.Key.NameMetPag,
                                                                            CodeMetPag = x.Key.CodeMetPag,
                                                                            TypeCurrency = x.Key.TypeCurrency,
                                                                            Total = x.Sum(c => c.monto)
                                                                        }
                                                                        );
                                            if (lMetPag_Void_Construccion.Count() > 0)
                                            {
                                                lMetPag_Void.AddRange(lMetPag_Void_Construccion);
                                            }
                                        }

                                        if (lMetPag_Void.Count() > 0)
                                        {
                                            // Merges the void entries across sales by the same
                                            // three-field key.
                                            var lMetPag_Reconstruccion = lMetPag_Void.GroupBy(x => new { NameMetPag = x.NameMetPag, CodeMetPag = x.CodeMetPag, TypeCurrency = x.TypeCurrency }
                                                                        ).Select(x => new TCloseExpress_MetPag_Model
                                                                        {
                                                                            NameMetPag = x.Key.NameMetPag,
                                                                            CodeMetPag = x.Key.CodeMetPag,
                                                                            TypeCurrency = x.Key.TypeCurrency,
                                                                            Total = x.Sum(c => c.Total)
                                                                        }
                                                                        );
                                            if (lMetPag_Reconstruccion.Count() > 0)
                                            {
                                                oClose_Void.MetPag.AddRange(lMetPag_Reconstruccion);
                                            }
                                        }

                                    }

                                    // Same steps again for refund requests, whose amounts are
                                    // added to the combined total like successful sales.
                                    var lMetPag_Refund = new List<TCloseExpress_MetPag_Model>();
                                    var oClose_Refund = new TCloseExpress_Model();
                                    oClose_Refund.Quantity = AOSales_Refunds.Count;
                                    if (oClose_Refund.Quantity > 0)
                                    {
                                        oClose_Refund.Taxable = AOSales_Refunds.Sum(x => x.taxableamount);
                                        oClose_Refund.Exempt = AOSales_Refunds.Sum(x => x.exemptamount);
                                        oClose_Refund.TaxAmount = AOSales_Refunds.Sum(x => x.taxamount);
                                        oClose_Refund.TotalAmount = AOSales_Refunds.Sum(x => x.totalamount);
                                        // Counts synced refund sales for this section and the
                                        // combined synced total.
                                        oClose_Refund.TotalSync = AOSales_Refunds.Count(x => x._ValidateIsSync == true);
                                        lMetPag_Refund = new List<TCloseExpress_MetPag_Model>();
                                        foreach (Sales? oSale in AOSales_Refunds)
                                        {
                                            // Same per-sale payment grouping, applied to refund
                                            // sales.
                                            var lMetPag_Refund_Construccion = oSale.detItPag.GroupBy(x => new { NameMetPag = x.nommetpag, CodeMetPag = x.codigo, TypeCurrency = x.tasa == 0 ? "USD" : "" }
                                                                        ).Select(x => new TCloseExpress_MetPag_Model
                                                                        {
                                                                            NameMetPag = x.Key.NameMetPag,
                                                                            CodeMetPag = x.Key.CodeMetPag,
                                                                            TypeCurrency = x.Key.TypeCurrency,
                                                                            Total = x.Sum(c => c.monto)
                                                                        }
                                                                        );
                                            if (lMetPag_Refund_Construccion.Count() > 0)
                                            {
                                                lMetPag_Refund.AddRange(lMetPag_Refund_Construccion);
                                            }
                                        }

                                        if (lMetPag_Refund.Count() > 0)
                                        {
                                            // Merges the refund entries across sales so each key
                                            // appears once in this group.
                                            var lMetPag_Reconstruccion = lMetPag_Refund.GroupBy(x => new { NameMetPag = x.NameMetPag, CodeMetPag = x.CodeMetPag, TypeCurrency = x.TypeCurrency }
                                                                        ).Select(x => new TCloseExpress_MetPag_Model
                                                                        {
                                                                            NameMetPag = x.Key.NameMetPag,
                                                                            CodeMetPag = x.Key.CodeMetPag,
                                                                            TypeCurrency = x.Key.TypeCurrency,
                                                                            Total = x.Sum(c => c.Total)
                                                                        }
                                                                        );
                                            if (lMetPag_Reconstruccion.Count() > 0)
                                            {
                                                oClose_Refund.MetPag.AddRange(lMetPag_Reconstruccion);
                                            }
                                        }

                                    }

                                    /*Construyendo el reporte*/
                                    var oCierreTotal = new TCloseExpress_Model();
                                    // The combined count adds all three groups, voids included.
                                    // Example: 10 successful, 2 voids and 1 refund give 13.
                                    oCierreTotal.Quantity = oClose_Success.Quantity + oClose_Refund.Quantity + oClose_Void.Quantity;
                                    if (oCierreTotal.Quantity > 0)
                                    {
                                        // Successful and refund amounts are added and voided
                                        // amounts subtracted. Example: Taxable 100 from successful
                                        // sales, 20 from refunds and 30 from voids gives 100 + 20
                                        // - 30 = 90. The three lines below follow the same rule.
                                        oCierreTotal.Taxable = oClose_Success.Taxable + oClose_Refund.Taxable - oClose_Void.Taxable;
                                        oCierreTotal.Exempt = oClose_Success.Exempt + oClose_Refund.Exempt - oClose_Void.Exempt;
                                        oCierreTotal.TaxAmount = oClose_Success.TaxAmount + oClose_Refund.TaxAmount - oClose_Void.TaxAmount;
                                        oCierreTotal.TotalAmount = oClose_Success.TotalAmount + oClose_Refund.TotalAmount - oClose_Void.TotalAmount;
                                        // Synced counts from all three groups are simply added;
                                        // voids are not subtracted here.
                                        oCierreTotal.TotalSync = oClose_Success.TotalSync + oClose_Refund.TotalSync + oClose_Void.TotalSync;
                                        // The payment entries of all three groups are joined in
                                        // the order successful, void, refund. The same key can now
                                        // appear up to three times, and these copies are merged
                                        // when the payment lines are printed.
                                        if (oClose_Success.MetPag.Count > 0)
                                        {
                                            oCierreTotal.MetPag.AddRange(oClose_Success.MetPag);
                                        }

                                        if (oClose_Void.MetPag.Count > 0)
                                        {
                                            oCierreTotal.MetPag.AddRange(oClose_Void.MetPag);
                                        }

                                        if (oClose_Refund.MetPag.Count > 0)
                                        {
                                            oCierreTotal.MetPag.AddRange(oClose_Refund.MetPag);
                                        }

                                    }

                                    /*Fin*/

                                    if (oCierreTotal.Quantity > 0)
                                    {
                                        // Reached only when at least one sale fell into one of the
                                        // three groups. The builder collects header and body lines
                                        // that become one printer message.
                                        var oPrintX = new TCierreDeCajaExpress_Print(true);
                                        {
                                            // The business name is left empty and the header
                                            // starts as a new list, so the header holds only the
                                            // lines added below.
                                            oPrintX.Business = "";
                                            oPrintX.Header = new List<string>();
                                            // The oPrinter calls return formatting text
                                            // (alignment, size, bold, italic, line feed, cut) that
                                            // is added to the report as lines alongside the
                                            // labels.
                                            var oPrinter = TPrinter.TInit();
                                            // Stays empty unless the builder produces the final
                                            // text. An empty message sends every build failure to
                                            // the print-command error below.
                                            var sMessage = "";
                                            try
                                            {
                                                // The header is a centered large title, followed by
                                                // the issue date taken from oParam and shown as
                                                // day-month-year.
                                                oPrintX.TAddHeaderLine(oPrinter.AlignCenter());
                                                oPrintX.TAddHeaderLine(oPrinter.TextSizeBig("CIERRE EXPRESS"));
                                                // Convert.ToDateTime parses oParam using the current
                                                // culture. If it throws, the outer catch leaves
                                                // sMessage empty and nothing is printed.
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Emision: " + Convert.ToDateTime(oParam).ToString("dd-MM-yyyy")));
                                                // A bold, large empty string works as a spacer line,
                                                // and this pattern repeats between the entries
                                                // below.
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.AlignLeft());
                                                // Each of the three group sections prints the
                                                // taxable base, exempt amount, tax, invoice count,
                                                // total amount and synced count, in that order.
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Ventas Exitosas"));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Base Imponible:"), oClose_Success.Taxable);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Monto Exento:"), oClose_Success.Exempt);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Monto IVA:"), oClose_Success.TaxAmount);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                // Counts go through Convert.ToDecimal so they use
                                                // the same two-argument TAddHeaderLine call as the
                                                // money amounts.
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("N. Facturas:"), Convert.ToDecimal(oClose_Success.Quantity));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total Monto$:"), oClose_Success.TotalAmount);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("NºSinc.:"), Convert.ToDecimal(oClose_Success.TotalSync));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.AlignLeft());
                                                // The void section prints the void group's own
                                                // figures, before any subtraction.
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Anulacion de Ventas"));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Base Imponible:"), oClose_Void.Taxable);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Monto Exento:"), oClose_Void.Exempt);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Monto IVA:"), oClose_Void.TaxAmount);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("N. Facturas:"), Convert.ToDecimal(oClose_Void.Quantity));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total Monto$:"), oClose_Void.TotalAmount);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("NºSinc.:"), Convert.ToDecimal(oClose_Void.TotalSync));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.AlignLeft());
                                                // The refund request section uses the refund group's
                                                // figures.
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Solicitud de Devolución"));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Base Imponible:"), oClose_Refund.Taxable);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Monto Exento:"), oClose_Refund.Exempt);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Monto IVA:"), oClose_Refund.TaxAmount);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("N. Facturas:"), Convert.ToDecimal(oClose_Refund.Quantity));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total Monto$:"), oClose_Refund.TotalAmount);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("NºSinc.:"), Convert.ToDecimal(oClose_Refund.TotalSync));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.AlignLeft());

                                                // Only this heading is added to the header; the
                                                // payment lines themselves go into the body in the
                                                // grouping below.
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Referencia Pagos"));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));

                                                // The summary section prints the combined figures
                                                // from oCierreTotal. Its total amount line sits
                                                // under the caption for the cash state without
                                                // deductions.
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Resumen del Total"));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total Base Imponible:"), oCierreTotal.Taxable);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total Monto Exento:"), oCierreTotal.Exempt);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total IVA:"), oCierreTotal.TaxAmount);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total N. Facturas:"), Convert.ToDecimal(oCierreTotal.Quantity));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Estado de Caja Sin Deducciones"));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total Monto$:"), oCierreTotal.TotalAmount);
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                oPrintX.TAddHeaderLine(oPrinter.TextBold("Total NºSinc.:"), Convert.ToDecimal(oCierreTotal.TotalSync));

                                                // Merges the combined payment entries by key once
                                                // more, because the same key can come from the
                                                // successful, void and refund groups. Each key gets
                                                // a blank line and one bold line. Example:
                                                // Cash/A/"USD" 20 from successes and 5 from voids
                                                // print as one line "Cash (25.00$)". N2 gives two
                                                // decimals, with separators taken from the current
                                                // culture.
                                                if (oCierreTotal.MetPag.Count > 0)
                                                {
                                                    oCierreTotal.MetPag.GroupBy(x => new { NameMetPag = x.NameMetPag, CodeMetPag = x.CodeMetPag, TypeCurrency = x.TypeCurrency }
                                                                                ).Select(x => new TCloseExpress_MetPag_Model
                                                                                {
                                                                                    NameMetPag = x.Key.NameMetPag,
                                                                                    CodeMetPag = x.Key.CodeMetPag,
                                                                                    TypeCurrency = x.Key.TypeCurrency,
                                                                                    Total = x.Sum(c => c.Total)
                                                                                }
                                                                                ).ToList().ForEach(item =>
                                                                                {
                                                                                    {
                                                                                        oPrintX.TAddBodyLine(oPrinter.TextBold(""));
                                                                                        // Only entries tagged "USD", which come from payment
                                                                                        // lines with tasa 0, get the "$" suffix.
                                                                                        if (item.TypeCurrency == "USD")
                                                                                        {
                                                                                            oPrintX.TAddBodyLine(oPrinter.TextBold(item.NameMetPag + " (" + item.Total.ToString("N2") + "$)"));
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Entries with an empty tag show only the name and
                                                                                            // the amount.
                                                                                            oPrintX.TAddBodyLine(oPrinter.TextBold(item.NameMetPag + " (" + item.Total.ToString("N2") + ")"));
                                                                                        }
                                                                                    }
                                                                                }
                                                                                );
                                                }

                                                // The footer is an italic closing title, then a
                                                // centered block with a report caption, the print
                                                // time, a non-fiscal notice and a cut command.
                                                try
                                                {
                                                    oPrintX.TAddBodyLine(oPrinter.TextBold(oPrinter.TextSizeBig("")));
                                                    oPrintX.TAddBodyLine(oPrinter.TextItalic("CIERRE EXPRESS"));
                                                    oPrintX.TAddBodyLine(oPrinter.TextItalic(oPrinter.FeedLine(1)));

                                                    oPrintX.TAddBodyLine(oPrinter.AlignCenter());
                                                    oPrintX.TAddBodyLine(oPrinter.TextItalic("Reporte:"));
                                                    // Uses the machine clock at print time in 12-hour
                                                    // form with AM/PM, not the date from oParam, so the
                                                    // header date and footer date can differ.
                                                    oPrintX.TAddBodyLine(oPrinter.TextItalic("Emisión: " + DateTime.Now.ToString("dd-MM-yyyy hh:mm tt")));
                                                    oPrintX.TAddBodyLine(oPrinter.TextItalic("Este documento no posee validez fiscal."));
                                                    oPrintX.TAddBodyLine(oPrinter.FormatCut());
#pragma warning disable CS0168                        
                                                    // The builder's text is read only after the footer
                                                    // is added. If the footer or this call throws, the
                                                    // empty catch below leaves sMessage empty and the
                                                    // error branch reports it.
                                                    sMessage = oPrintX.TGetMessagePrinter();
#pragma warning restore CS0168                        
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // A failure while building the header, sections or
                                                // payment lines also ends with an empty message.
                                                sMessage = "";
                                            }


                                            // Only non-empty text is sent to the printer. Empty
                                            // text from either catch gives the generic
                                            // print-command error with code 1.
                                            if (THelperValidate.TIsNullOrEmpty(sMessage) == false)
                                            {
                                                var oPrint = new TPublic();
                                                // Printing goes through the non-fiscal path, and the
                                                // result carries an error code and a message.
                                                var oResultP = oPrint.PrintNoFiscal(sMessage);
                                                // Any code other than TError.ErrorCero counts as a
                                                // failed print.
                                                if (oResultP.Error != TError.ErrorCero)
                                                {
                                                    // The printer's own Mensaje becomes the error
                                                    // response.
                                                    this._oResp.InternalServerError_EN(oResultP.Mensaje);
                                                }
                                                else
                                                {
                                                    // On success the response is set to OK with a fixed
                                                    // short message.
                                                    this._oResp.OK("así fue.");
                                                }
                                            }
                                            else
                                            {
                                                // Reached when building the printer text failed or
                                                // produced nothing.
                                                this._oResp.InternalServerError_EN(1, "No se pudo ejecutar comando de impresión.");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reached when none of the sales fell into any of the
                                        // three groups.
                                        this._oResp.NotFound_EN("No hay ventas registradas en el día.");
                                    }

                                }
                            }
                            else
                            {
                                // Status 200 with no rows for the given input.
                                this._oResp.NotFound_EN("¡Valide el código de vendedor y la fecha de venta.!");
                            }
                        }
                        else
                        {
                            // The lookup's own status code and message are passed through
                            // unchanged.
                            this._oResp.InternalServerError_EN(oSaleFill.intReg, oSaleFill.Mensaje);
                        }

                    }
                    catch (Exception)
                    {
                        // Sets a generic build error for anything thrown while fetching, grouping
                        // or printing that no inner handler caught.
                        this._oResp.InternalServerError_EN(1, "Error: No se pudo construir el cierre.");
                    }
                }
            }
            catch (Exception)
            {
#pragma warning disable CS0168
                // Last-resort handler with the same message, for anything raised outside the inner
                // try.
                this._oResp.InternalServerError_EN(1, "Error: No se pudo construir el cierre.");
#pragma warning restore CS0168
            }
            finally
            {

            }
            // Returns the instance field, which the next call on this instance replaces with a new
            // response object.
            return this._oResp;
        }

    }
}
