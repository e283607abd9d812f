/*
 * Builds a daily cash-register close for one date: it queries the day's sales and payments, splits
 * the sales into tickets, issued invoices and cancelled invoices, totals each group with its
 * payment methods, and prints the summary as a non-fiscal document. Data flows in order: SQL text,
 * then a DataSet with "Cuerpo" and "Pagos" tables, then Sales and DetItPag lists. Payments are
 * attached to sales, the sales are filtered into three groups, the groups are totalled into
 * TCloseExpress_Model objects, those are merged into a consolidated model, and the models are
 * rendered into printable lines. The result comes back as a TInfo_Anonymous_DTO: OK when printing
 * succeeds, NotFound when there is nothing to close, or InternalServerError on a query, print or
 * unexpected failure. TEscapeSql doubles single quotes in the values placed into the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.Project.Sql;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.Spooler;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Cierre de caja expres
    /// </summary>
    public partial class TCierreDeCajaExpress_BLL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Genera el cierre de caja en base a la fecha
        /// </summary>
        /// <returns>Respuesta con el resultado del cierre de caja</returns>
        public TInfo_Anonymous_DTO TGenerarCierreDeCaja(string Fecha)
        {
            // A new response replaces whatever an earlier call left in _oResp, so each call starts
            // from a fresh result.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // Checks the response created just above, and all the work below runs only when it
                // reports OK.
                if (_oResp.IsOK)
                {
                    // The office and date are placed into the SQL template by plain text
                    // replacement, so both pass through TEscapeSql first to double any single
                    // quote they contain.
                    string _sQuery = CierreDeCajaExpress_SQL.GetFactByDate.Replace("#office#", TEscapeSql(BOffice)).Replace("#date#", TEscapeSql(Fecha));

                    // Both flag arguments compare two different string literals, so each of them
                    // is false.
                    var ds = TBD(BD,_sQuery, "NA" == "true", "DB" == "true");

                    // When this check fails, no table is read and the response carries the error
                    // from TGetError.
                    if (TIsDataOK())
                    {
                        // The "Cuerpo" table holds the sales. If it has no rows, the method stops
                        // with a NotFound response.
                        if (ds.Tables["Cuerpo"].Rows.Count > 0)
                        {
                            List<Sales> _oLstSales = new List<Sales>();    
                            // The list created on the line above is replaced right away by the
                            // converted "Cuerpo" rows.
                            _oLstSales = THelperConvert.TDataTableToListOrDefault<Sales>(ds.Tables["Cuerpo"]);

                            List<DetItPag> _oLstDetItPag = new List<DetItPag>();    
                            // The payment rows come from the "Pagos" table of the same DataSet.
                            // The code assumes that table is present, and if it is not, the outer
                            // catch handles the failure.
                            _oLstDetItPag = THelperConvert.TDataTableToListOrDefault<DetItPag>(ds.Tables["Pagos"]);

                            // If the conversion yields no items, none of the branches below sets a
                            // result, and the response is returned as it was created on entry.
                            if (_oLstSales.Count > 0)
                            {
                                #region Preparo el Arreglo de Pagos

                                foreach (var item in _oLstSales)
                                {
                                    // Payments are linked to sales by rif alone. If two sales
                                    // share a rif, both receive the same full set of payments, and
                                    // those payments are counted once for each sale.
                                    item.detItPag = _oLstDetItPag.Where(c => c.rif == item.rif).ToList();
                                }
                                #endregion
                                #region Obtener los Metodos de pagos Fiscales

                                // The three filters are independent, so one sale can count as a
                                // ticket and also as an issued or cancelled invoice. For example,
                                // a sale whose deviceSerial differs from BIp and whose numSap is
                                // set appears in both the tickets list and the issued-invoices
                                // list.
                                List<Sales> _oLstSalesTicketsFiscales = _oLstSales.Where(c => c.deviceSerial !=  BIp).ToList();
                                // A sale counts as issued when numSap is neither null nor empty.
                                List<Sales> _oLstSalesFacturasFiscalesEmitidas = _oLstSales.Where(c => c.numSap != null && c.numSap !="").ToList();
                                // A sale counts as cancelled when docCan is neither null nor
                                // empty.
                                List<Sales> _oLstSalesFacturasFiscalesAnuladas = _oLstSales.Where(c => c.docCan != null && c.docCan != "").ToList();


                                // This one list variable collects payment rows for all three
                                // sections in turn. Each section assigns a new list before filling
                                // it, so rows from one section never carry into the next.
                                List<TCloseExpress_MetPag_Model> _oLstTCloseExpress_MetPag_ModelTickets = new List<TCloseExpress_MetPag_Model>();

                                #region Logica de Tickets
                                TCloseExpress_Model _oTCloseExpress_ModelTickets = new TCloseExpress_Model();
                                // Quantity is the number of ticket sales, and the consolidated
                                // count and the printout both read it.
                                _oTCloseExpress_ModelTickets.Quantity = _oLstSalesTicketsFiscales.Count;

                                // With zero tickets, the amounts stay at the model's defaults and
                                // MetPag gets no entries.
                                if (_oTCloseExpress_ModelTickets.Quantity > 0)
                                {
                                    // The four totals are plain sums over the ticket sales.
                                    // TaxAmount comes from imptotal and TotalAmount from
                                    // grandtotal.
                                    _oTCloseExpress_ModelTickets.Taxable = _oLstSalesTicketsFiscales.Sum(c => c.impTaxBase);
                                    _oTCloseExpress_ModelTickets.Exempt = _oLstSalesTicketsFiscales.Sum(c => c.impExe);
                                    _oTCloseExpress_ModelTickets.TaxAmount = _oLstSalesTicketsFiscales.Sum(c => c.imptotal);
                                    _oTCloseExpress_ModelTickets.TotalAmount = _oLstSalesTicketsFiscales.Sum(c => c.grandtotal);

                                    _oLstTCloseExpress_MetPag_ModelTickets = new List<TCloseExpress_MetPag_Model>();
                                    foreach (var item in _oLstSalesTicketsFiscales)
                                    {
                                        // Each sale's payments are grouped by code, name and
                                        // currency. For a "USD" group, BaseAmount sums amountDlr
                                        // and GrandTotal sums amountBs; for any other currency the
                                        // two fields are swapped. For example, two USD payments
                                        // with amountDlr 10 and 5 and amountBs 360 and 180 give
                                        // BaseAmount 15 and GrandTotal 540.
                                        var _oMet = item.detItPag.GroupBy(c => new
                                        {
                                            c.fcTipPag,
                                            c.fnTipPag,
                                            c.divisa
                                        }).Select(grp => new TCloseExpress_MetPag_Model
                                        {
                                            MethodCode = grp.Key.fcTipPag,
                                            MethodPayment = grp.Key.fnTipPag,
                                            BaseAmount = grp.Key.divisa == "USD" ? grp.Sum(c => c.amountDlr) : grp.Sum(c => c.amountBs),
                                            GrandTotal = grp.Key.divisa == "USD" ? grp.Sum(c => c.amountBs) : grp.Sum(c => c.amountDlr)
                                        });
                                        // _oMet is a lazy query. Count() runs it once, and
                                        // AddRange runs it again to build the objects that are
                                        // actually stored.
                                        if (_oMet.Count() > 0)
                                        {
                                            _oLstTCloseExpress_MetPag_ModelTickets.AddRange(_oMet);
                                        }
                                    }

                                    //  Metodos de pagos

                                    if (_oLstTCloseExpress_MetPag_ModelTickets.Count() > 0)
                                    {
                                        // The per-sale rows are merged by MethodPayment alone, so
                                        // groups with the same name but different codes or
                                        // currencies combine. MethodCode is taken from the first
                                        // row in each group, and BaseAmount sums values from all
                                        // the currencies in the group.
                                        var _oLstGroup = _oLstTCloseExpress_MetPag_ModelTickets.GroupBy(x => new { x.MethodPayment })
                                            .Select(grp => new TCloseExpress_MetPag_Model
                                            {
                                                MethodPayment = grp.Key.MethodPayment,
                                                MethodCode = grp.FirstOrDefault().MethodCode,
                                                BaseAmount = grp.Sum(x => x.BaseAmount),
                                                GrandTotal = grp.Sum(x => x.GrandTotal),
                                            });
                                        if (_oLstGroup.Count() > 0)
                                        {
                                            // AddRange runs the lazy grouping here, before the
                                            // list variable is reassigned in the next section.
                                            // This order keeps the stored totals tied to the
                                            // ticket rows. AddRange is called directly on MetPag,
                                            // which this method never assigns.
                                            _oTCloseExpress_ModelTickets.MetPag.AddRange(_oLstGroup);
                                        }
                                    }
                                }
                                #endregion

                                #region Facturas Emitidas
                                ////Logica de Facturas emitidas

                                TCloseExpress_Model _oTCloseExpress_ModelFacturas = new TCloseExpress_Model();
                                // The issued-invoice section repeats the ticket logic on the sales
                                // that have numSap set, and it stores its results in its own
                                // model.
                                _oTCloseExpress_ModelFacturas.Quantity = _oLstSalesFacturasFiscalesEmitidas.Count;
                                if (_oTCloseExpress_ModelFacturas.Quantity > 0)
                                {
                                    _oTCloseExpress_ModelFacturas.Taxable = _oLstSalesFacturasFiscalesEmitidas.Sum(c => c.impTaxBase);
                                    _oTCloseExpress_ModelFacturas.Exempt = _oLstSalesFacturasFiscalesEmitidas.Sum(c => c.impExe);
                                    _oTCloseExpress_ModelFacturas.TaxAmount = _oLstSalesFacturasFiscalesEmitidas.Sum(c => c.imptotal);
                                    _oTCloseExpress_ModelFacturas.TotalAmount = _oLstSalesFacturasFiscalesEmitidas.Sum(c => c.grandtotal);

                                    // A new list is assigned here, and the ticket rows were
                                    // already copied into the tickets model above.
                                    _oLstTCloseExpress_MetPag_ModelTickets = new List<TCloseExpress_MetPag_Model>();
                                    foreach (var item in _oLstSalesFacturasFiscalesEmitidas)
                                    {
                                        var _oMet = item.detItPag.GroupBy(c => new
                                        {
                                            c.fcTipPag,
                                            c.fnTipPag,
                                            c.divisa
                                        }).Select(grp => new TCloseExpress_MetPag_Model
                                        {
                                            MethodCode = grp.Key.fcTipPag,
                                            MethodPayment = grp.Key.fnTipPag,
                                            BaseAmount = grp.Key.divisa == "USD" ? grp.Sum(c => c.amountDlr) : grp.Sum(c => c.amountBs),
                                            GrandTotal = grp.Key.divisa == "USD" ? grp.Sum(c => c.amountBs) : grp.Sum(c => c.amountDlr)
                                        });
                                        if (_oMet.Count() > 0)
                                        {
                                            _oLstTCloseExpress_MetPag_ModelTickets.AddRange(_oMet);
                                        }
                                    }

                                    //  Metodos de pagos

                                    if (_oLstTCloseExpress_MetPag_ModelTickets.Count() > 0)
                                    {
                                        var _oLstGroup = _oLstTCloseExpress_MetPag_ModelTickets.GroupBy(x => new { x.MethodPayment })
                                            .Select(grp => new TCloseExpress_MetPag_Model
                                            {
                                                MethodPayment = grp.Key.MethodPayment,
                                                MethodCode = grp.FirstOrDefault().MethodCode,
                                                BaseAmount = grp.Sum(x => x.BaseAmount),
                                                GrandTotal = grp.Sum(x => x.GrandTotal),
                                            });
                                        if (_oLstGroup.Count() > 0)
                                        {
                                            _oTCloseExpress_ModelFacturas.MetPag.AddRange(_oLstGroup);
                                        }
                                    }
                                }
                                #endregion

                                #region Facturas Anuladas
                                ////Logica de Facturas Anuladas


                                TCloseExpress_Model _oTCloseExpress_ModelAnuladas= new TCloseExpress_Model();
                                // The cancelled-invoice section repeats the same steps on the
                                // sales that have docCan set.
                                _oTCloseExpress_ModelAnuladas.Quantity = _oLstSalesFacturasFiscalesAnuladas.Count;
                                if (_oTCloseExpress_ModelAnuladas.Quantity > 0)
                                {
                                    _oTCloseExpress_ModelAnuladas.Taxable = _oLstSalesFacturasFiscalesAnuladas.Sum(c => c.impTaxBase);
                                    _oTCloseExpress_ModelAnuladas.Exempt = _oLstSalesFacturasFiscalesAnuladas.Sum(c => c.impExe);
                                    // For cancelled invoices taxable, exempt, tax and total amounts
                                    // are summed here. TotalAmount feeds the consolidated total
                                    // below.
                                    _oTCloseExpress_ModelAnuladas.TaxAmount = _oLstSalesFacturasFiscalesAnuladas.Sum(c => c.imptotal);
                                    _oTCloseExpress_ModelAnuladas.TotalAmount = _oLstSalesFacturasFiscalesAnuladas.Sum(c => c.grandtotal);

                                    // A new list is assigned again, so only payments from
                                    // cancelled invoices are grouped in this section.
                                    _oLstTCloseExpress_MetPag_ModelTickets = new List<TCloseExpress_MetPag_Model>();
                                    foreach (var item in _oLstSalesFacturasFiscalesAnuladas)
                                    {
                                        var _oMet = item.detItPag.GroupBy(c => new
                                        {
                                            c.fcTipPag,
                                            c.fnTipPag,
                                            c.divisa
                                        }).Select(grp => new TCloseExpress_MetPag_Model
                                        {
                                            MethodCode = grp.Key.fcTipPag,
                                            MethodPayment = grp.Key.fnTipPag,
                                            BaseAmount = grp.Key.divisa == "USD" ? grp.Sum(c => c.amountDlr) : grp.Sum(c => c.amountBs),
                                            GrandTotal = grp.Key.divisa == "USD" ? grp.Sum(c => c.amountBs) : grp.Sum(c => c.amountDlr)
                                        });
                                        if (_oMet.Count() > 0)
                                        {
                                            _oLstTCloseExpress_MetPag_ModelTickets.AddRange(_oMet);
                                        }
                                    }

                                    //  Metodos de pagos

                                    if (_oLstTCloseExpress_MetPag_ModelTickets.Count() > 0)
                                    {
                                        var _oLstGroup = _oLstTCloseExpress_MetPag_ModelTickets.GroupBy(x => new { x.MethodPayment })
                                            .Select(grp => new TCloseExpress_MetPag_Model
                                            {
                                                MethodPayment = grp.Key.MethodPayment,
                                                MethodCode = grp.FirstOrDefault().MethodCode,
                                                BaseAmount = grp.Sum(x => x.BaseAmount),
                                                GrandTotal = grp.Sum(x => x.GrandTotal),
                                            });
                                        if (_oLstGroup.Count() > 0)
                                        {
                                            _oTCloseExpress_ModelAnuladas.MetPag.AddRange(_oLstGroup);
                                        }
                                    }
                                }
                                #endregion

                                ////Logica consolidada del cierre

                                TCloseExpress_Model _oTCloseExpress_ModelFacturasConsolidado = new TCloseExpress_Model();

                                // The consolidated count adds all three counts. A sale found by
                                // more than one filter is therefore counted more than once.
                                _oTCloseExpress_ModelFacturasConsolidado.Quantity = _oTCloseExpress_ModelTickets.Quantity + _oTCloseExpress_ModelFacturas.Quantity + _oTCloseExpress_ModelAnuladas.Quantity;

                                if (_oTCloseExpress_ModelFacturasConsolidado.Quantity > 0)
                                {
                                    // Each consolidated amount is tickets plus cancelled minus
                                    // issued. For example, tickets Taxable 1000, cancelled 100 and
                                    // issued 300 give 800.
                                    _oTCloseExpress_ModelFacturasConsolidado.Taxable = (_oTCloseExpress_ModelTickets.Taxable + _oTCloseExpress_ModelAnuladas.Taxable)- _oTCloseExpress_ModelFacturas.Taxable;
                                    _oTCloseExpress_ModelFacturasConsolidado.Exempt = (_oTCloseExpress_ModelTickets.Exempt + _oTCloseExpress_ModelAnuladas.Exempt)- _oTCloseExpress_ModelFacturas.Exempt;
                                    _oTCloseExpress_ModelFacturasConsolidado.TaxAmount = (_oTCloseExpress_ModelTickets.TaxAmount + _oTCloseExpress_ModelAnuladas.TaxAmount)- _oTCloseExpress_ModelFacturas.TaxAmount;
                                    _oTCloseExpress_ModelFacturasConsolidado.TotalAmount = (_oTCloseExpress_ModelTickets.TotalAmount + _oTCloseExpress_ModelAnuladas.TotalAmount)- _oTCloseExpress_ModelFacturas.TotalAmount;

                                    // The three MetPag lists are appended one after another
                                    // without merging, so the same payment method can appear up to
                                    // three times here. The print step regroups these entries.
                                    if (_oTCloseExpress_ModelTickets.MetPag.Count > 0)
                                    {
                                        _oTCloseExpress_ModelFacturasConsolidado.MetPag.AddRange(_oTCloseExpress_ModelTickets.MetPag);
                                    }
                                    if (_oTCloseExpress_ModelFacturas.MetPag.Count > 0)
                                    {
                                        _oTCloseExpress_ModelFacturasConsolidado.MetPag.AddRange(_oTCloseExpress_ModelFacturas.MetPag);
                                    }
                                    if (_oTCloseExpress_ModelAnuladas.MetPag.Count > 0)
                                    {
                                        _oTCloseExpress_ModelFacturasConsolidado.MetPag.AddRange(_oTCloseExpress_ModelAnuladas.MetPag);
                                    }
                                }


                                // This repeats the earlier count check. A count above zero leads
                                // to printing even when every amount is zero.
                                if (_oTCloseExpress_ModelFacturasConsolidado.Quantity > 0)
                                {

                                    #region Generar Documento No Fiscal
                                    // Every line below is added to _sFormat in order, and that
                                    // order is the order in which the sections appear on the
                                    // printed document.
                                    var _sFormat = new TPublic_FormatClosingDay();
                                    string _sPrint = "";
                                    try
                                    {
                                        _sFormat.TFormat_DocCommonHeader("   *****CIERRE DIARIO*****  ");
                                        _sFormat.TFormat_DoAddLineBreak();
                                        // Convert.ToDateTime throws on a date string it cannot
                                        // parse. The inner catch then clears _sPrint, and the
                                        // method reports the no-fiscal print error.
                                        _sFormat.TFormat_DocCommonHeader(" Fecha: " + Convert.ToDateTime(Fecha).ToString("yyyy-MM-dd"));
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DoAddSeparator();

                                        _sFormat.TFormat_DocCommonHeader("   *****Tickets*****   ");
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Base imponible", _oTCloseExpress_ModelTickets.Taxable);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Exento", _oTCloseExpress_ModelTickets.Exempt);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        // The "IVA (16.00)" label is fixed text. It is not derived
                                        // from the amounts it labels.
                                        _sFormat.TFormat_DocSummary("IVA (16.00)", _oTCloseExpress_ModelTickets.TaxAmount);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Documentos", _oTCloseExpress_ModelTickets.Quantity);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Total Venta", _oTCloseExpress_ModelTickets.TotalAmount);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DoAddSeparator();

                                        _sFormat.TFormat_DocCommonHeader("   *****Facturas Emitidas*****   ");
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Base imponible", _oTCloseExpress_ModelFacturas.Taxable);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Exento", _oTCloseExpress_ModelFacturas.Exempt);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("IVA (16.00)", _oTCloseExpress_ModelFacturas.TaxAmount);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Documentos", _oTCloseExpress_ModelFacturas.Quantity);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Total Venta", _oTCloseExpress_ModelFacturas.TotalAmount);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DoAddSeparator();

                                        _sFormat.TFormat_DocCommonHeader("   *****Facturas Anuladas*****   ");
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Base imponible", _oTCloseExpress_ModelAnuladas.Taxable);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Exento", _oTCloseExpress_ModelAnuladas.Exempt);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("IVA (16.00)", _oTCloseExpress_ModelAnuladas.TaxAmount);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Documentos", _oTCloseExpress_ModelAnuladas.Quantity);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Total Venta", _oTCloseExpress_ModelAnuladas.TotalAmount);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DoAddLineBreak();

                                        _sFormat.TFormat_DocCommonHeader("   *****Ventas y Anulaciones*****   ");
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Base imponible", _oTCloseExpress_ModelFacturasConsolidado.Taxable);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Exento", _oTCloseExpress_ModelFacturasConsolidado.Exempt);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("IVA (16.00)", _oTCloseExpress_ModelFacturasConsolidado.TaxAmount);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Documentos", _oTCloseExpress_ModelFacturasConsolidado.Quantity);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DocSummary("Total Venta", _oTCloseExpress_ModelFacturasConsolidado.TotalAmount);
                                        _sFormat.TFormat_DoAddLineBreak();
                                        _sFormat.TFormat_DoAddLineBreak();

                                        // This header is added even when there are no payment
                                        // entries, in which case no method lines follow it.
                                        _sFormat.TFormat_DocCommonHeader("   *****Metodos de Pago*****   ");
                                        if (_oTCloseExpress_ModelFacturasConsolidado.MetPag.Count > 0)
                                        {
                                            #region Imprimir metodo de pago emitidas
                                            // The consolidated entries are regrouped by
                                            // MethodPayment, so a method that appears in several
                                            // sections prints once. The printed value is the
                                            // summed GrandTotal, and BaseAmount is not printed.
                                            _oTCloseExpress_ModelFacturasConsolidado.MetPag.GroupBy(c => new
                                            {
                                                c.MethodPayment
                                            }).Select(grp => new TCloseExpress_MetPag_Model
                                            {
                                                MethodPayment = grp.Key.MethodPayment,
                                                MethodCode = grp.FirstOrDefault().MethodCode,
                                                BaseAmount = grp.Sum(x => x.BaseAmount),
                                                GrandTotal = grp.Sum(x => x.GrandTotal),
                                            }).ToList().ForEach(c =>
                                            {
                                                _sFormat.TFormat_DocSummary(c.MethodPayment, c.GrandTotal);
                                                _sFormat.TFormat_DoAddLineBreak();
                                            });
                                            #endregion
                                        }

                                        // Each line is preceded by "\n", so the built text begins
                                        // with a newline and has no trailing one.
                                        foreach (var _sLine in _sFormat.Lines)
                                        {
                                            _sPrint = _sPrint + "\n" + _sLine;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // Any failure while formatting discards the partial text,
                                        // so the check below treats it as a failed close.
                                        _sPrint = "";
                                    }
                                    #endregion

                                    // Text is sent to the printer only when formatting produced
                                    // something. An empty result leads to the OnPrintNoFiscal
                                    // error instead.
                                    if (THelperValidate.TIsNullOrEmpty(_sPrint) == false)
                                    {
                                        TPublic _oPublic = new TPublic();
                                        // The printer's reply decides the final response. Only
                                        // TError.NoError counts as success.
                                        var _oRespPrinter = _oPublic.PrintNoFiscal(_sPrint);
                                        switch (_oRespPrinter.Error)
                                        {
                                            case Enumeracion.TError.NoError:
                                                _oResp.OK("Cierre de caja generado con éxito");
                                                break;
                                            default:
                                                // Any other printer error is passed on with the
                                                // printer's own message.
                                                _oResp.InternalServerError_EN(_oRespPrinter.Mensaje);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // This branch is reached when formatting threw an
                                        // exception or produced no text.
                                        _oResp.InternalServerError_EN(Enumeracion.TError.OnPrintNoFiscal, "No se generó correctamente el cierre de caja");
                                    }
                                }
                                else
                                {
                                    //EN TODO los casos donde el monto del Cierre es 0 entonces significa que no se hizo venta, por lo tanto no hace falta generar un cierre
                                    _oResp.NotFound_EN("No hay datos para generar el cierre");
                                }
                                #endregion
                            }
                        }
                        else
                        {
                            // Reached when the query succeeded but returned no sale rows for the
                            // date.
                            _oResp.NotFound_EN("No se guardaron documento fiscales en la hora local comprendidas en la fecha");
                        }
                    }
                    else
                    {
                        // Reached when the query step reports a data error, and the error text
                        // comes from TGetError.
                        _oResp.InternalServerError_EN(Enumeracion.TError.OnSaveInEndpoint_DrFiscal, TGetError());
                    }
                }
            }
            catch (Exception)
            {
                // Any exception outside the inner formatting try, such as a missing table or a
                // failed conversion, ends here with a generic message. The exception itself is not
                // kept.
                _oResp.InternalServerError_EN(Enumeracion.TError.Catch, "Intente mas tarde");
            }
            finally
            {
            }
            return _oResp;
        }

        /// <summary>
        /// Escapa las comillas simples de un valor que se inserta en la consulta
        /// </summary>
        private static string TEscapeSql(string value)
        {
            // Doubles each single quote, so "a'b" becomes "a''b". A null input returns null rather
            // than throwing.
            return value?.Replace("'", "''");
        }
    }
}
