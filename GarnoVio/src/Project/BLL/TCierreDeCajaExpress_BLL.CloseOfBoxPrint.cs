/*
 * Builds a closing report as a list of text lines, each normally 48 characters wide, from the
 * sales, payment and currency rows reachable through _Context. One method declares local helpers
 * that all append to a shared list. It prints a header from the view model and then repeats one
 * pattern per section: a total over Sales rows of a given salesType, followed by a payment
 * breakdown grouped by method and currency and converted through the currency table. The sections
 * print in a fixed order: income, discounts, tips, voided, reversals, pending change, VAT, ISLR
 * and combined totals. A footer follows, and the caller receives the finished list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Project.Context;
using BraneNix.DTO;
using GarnoVio.Project.Model;
using GarnoVio.Project.ViewModel;
using GarnoVio.SimplitPOS.Context;
using GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.ViewModel.SalesViewModel;
using BraneNix.NetFrameworkExternal;
using GarnoVio.Project.Model.DeliveryModel;
using BraneNix.NetFrameworkModel;
using static BraneNix.NetFrameworkExternal.TException;
using BraneNix.NetHelpers;
using GarnoVio.Project.NetHelpers;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Reads Sales, DetItPag and TCurrencies through the _Context it inherits from
    /// TBase_GarnoVioProject; this method only queries those sets and writes nothing back.
    /// </summary>
    public class TCierreDeCajaExpress_BLL : TBase_GarnoVioProject
    {
        /// <summary>
        /// Each call starts a new list and fills it strictly top to bottom, so the order of the
        /// regions below is the order of the printed lines. A null viewModel or DTitle throws when
        /// the header is built, before any query runs.
        /// </summary>
        public List<string> PrintCloseOfBox(TCloseExpress_ViewModel viewModel, TLoginVendingMachine login)
        {
            // Every helper measures against this width; PrintAmountLine splits it in half, so
            // changing it moves the amount column too.
            int width = 48;
            // Shared accumulator captured by all local helpers; lines are never removed or
            // reordered once added.
            var print = new List<string>();

            // Opens the report with a full-width rule of '=' followed by a line of 48 spaces.
            void PrintHeader()
            {
                print.Add("".PadLeft(width, '=')); // Linea punteada
                print.Add("".PadLeft(width, ' ')); // Salto de linea
            }

            void PrintAddLine()
            {
                print.Add("".PadLeft(width, '-')); // Linea punteada
            }

            void PrintTextLine(string line)
            {
                // Clips to the width, then pads to it: a 60-character line keeps its first 48, a
                // 10-character line gains 38 trailing spaces, and an empty string becomes 48
                // spaces.
                print.Add(line.Substring(0, line.Length > width ? width : line.Length).PadRight(width, ' '));
            }

            void PrintAmountLine(string line, decimal number)
            {
                // Half the width (24) is the label column and the other half the right-aligned
                // amount column.
                int complementCharactersPerLine = width / 2;
                line = line.Substring(0, line.Length > complementCharactersPerLine ? complementCharactersPerLine : line.Length);


                // Example: "Dolares" and 1234.5 give "Dolares" plus 17 spaces, then "1,234.50"
                // right-aligned in 24 characters under a culture with comma grouping. N2 follows
                // the current culture. PadLeft never truncates, so an amount string longer than 24
                // characters makes the line wider than 48.
                line = string.Concat(line.PadRight(complementCharactersPerLine, ' '), number.ToString("N2").PadLeft(complementCharactersPerLine, ' '));

                print.Add(line);
            }

            void PrintCloseExpress_MetPag_Model(TCloseExpress_MetPag_Model metPag)
            {
                // The Contains check is case-sensitive. A row whose name includes "Bolivares"
                // shows OriginalAmount, the unconverted sum. Every other row shows Amount, the sum
                // multiplied by the currency value. A null Name throws here.
                if (metPag.Name.Contains("Bolivares"))
                {
                    PrintAmountLine(metPag.Name, metPag.OriginalAmount);
                }
                else
                {
                    PrintAmountLine(metPag.Name, metPag.Amount);
                }

                // Each payment row is followed by its own dash rule.
                PrintAddLine();
            }

            #region Header

            PrintHeader();

            // Header values are interpolated with their default string forms and clipped to 48
            // characters like any other text line.
            PrintTextLine($"Ticket:{viewModel.DTitle.Ticket}");
            PrintTextLine($"Comensales:{viewModel.DTitle.Comensales}");
            PrintTextLine($"Cajero:{viewModel.DTitle.Cajero}");
            PrintTextLine($"Fecha:{viewModel.DTitle.Date}");

            PrintAddLine();
            PrintTextLine("");

            #endregion

            #region Ingresos

            // Section total: taxable plus exempt plus taxAmount, summed over every Sales row whose
            // salesType is exactly "Ingreso".
            var sales = _Context.Sales.Where(x => x.salesType == "Ingreso")
                .Sum(x => x.taxable + x.exempt + x.taxAmount);

            PrintTextLine("Ingresos: ");

            // Label and number are joined without padding, e.g. "Ingresos :1,234.50", then clipped
            // and padded to 48.
            PrintTextLine(string.Concat("Ingresos :", sales.ToString("N2")));

            // Payment breakdown. The lambda parameter named detitpag holds the sale row, and
            // payments holds its DetItPag rows matched on serialNumber. DefaultIfEmpty turns this
            // into a left outer join. Each payment is projected to its type, amount and currency,
            // grouped by type, currencyId and currency together, and summed per group. ToList runs
            // the query.
            var _metPag = _Context.Sales.Where(x => x.salesType == "Ingreso")
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            // Runs in memory on the listed groups. Each group is matched to TCurrencies by
            // CurrencyId; with a currency Value of 36.5, a summed 100 becomes Amount 3650 while
            // OriginalAmount stays 100. With no matching currency row, Amount is 0 and
            // OriginalAmount still keeps the sum. Several currency rows sharing one Id would each
            // produce a row.
            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();

            // Prints one amount line plus a dash rule per group; an empty list leaves the section
            // with only its heading and total.
            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));



            #endregion

            #region Descuentos

            // Same pattern for "Descuentos"; sales and _metPag are reused and overwritten, so
            // nothing carries over from the previous section.
            sales = _Context.Sales.Where(x => x.salesType == "Descuentos")
                .Sum(x => x.taxable + x.exempt + x.taxAmount);

            // Blank full-width line separating this section from the previous one.
            PrintTextLine("");
            PrintTextLine("Descuentos: ");

            PrintTextLine(string.Concat("Descuentos :", sales.ToString("N2")));

            _metPag = _Context.Sales.Where(x => x.salesType == "Descuentos")
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();


            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));
            #endregion

            #region Propina

            // Tips section uses salesType "Propina" with the same total and breakdown steps.
            sales = _Context.Sales.Where(x => x.salesType == "Propina")
                .Sum(x => x.taxable + x.exempt + x.taxAmount);

            PrintTextLine("");
            PrintTextLine("Propina: ");

            PrintTextLine(string.Concat("Propina :", sales.ToString("N2")));

            _metPag = _Context.Sales.Where(x => x.salesType == "Propina")
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();


            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));
            #endregion

            #region Anulados

            // Voided section: "Ingreso" rows whose _ValidateIsSync is false. The Ingresos section
            // has no such flag filter, so these rows are already counted there as well.
            sales = _Context.Sales.Where(x => x.salesType == "Ingreso" && x._ValidateIsSync == false)
                .Sum(x => x.taxable + x.exempt + x.taxAmount);

            PrintTextLine("");
            PrintTextLine("Anulados: ");

            PrintTextLine(string.Concat("Anulados :", sales.ToString("N2")));

            // Breakdown uses the same two filters as the total above it, so both cover the same
            // sales.
            _metPag = _Context.Sales.Where(x => x.salesType == "Ingreso" && x._ValidateIsSync ==false)
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();


            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));
            #endregion

            #region Reversos

            // The reversals section takes its rows from salesType "Egreso".
            sales = _Context.Sales.Where(x => x.salesType == "Egreso")
                .Sum(x => x.taxable + x.exempt + x.taxAmount);

            PrintTextLine("");
            PrintTextLine("Reversos: ");

            PrintTextLine(string.Concat("Reversos :", sales.ToString("N2")));

            _metPag = _Context.Sales.Where(x => x.salesType == "Egreso")
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();


            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));

            #endregion

            #region VueltoPendiente

            // The pending-change section takes its rows from salesType "Borrador".
            sales = _Context.Sales.Where(x => x.salesType == "Borrador")
                .Sum(x => x.taxable + x.exempt + x.taxAmount);

            PrintTextLine("");
            PrintTextLine("VueltoPendiente: ");

            PrintTextLine(string.Concat("VueltoPendiente :", sales.ToString("N2")));

            _metPag = _Context.Sales.Where(x => x.salesType == "Borrador")
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();


            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));

            #endregion

            #region DescuentoIVAOutSide

            // VAT total sums only taxAmount of "Ingreso" rows. Its breakdown below is the same
            // query as the Ingresos section, so it repeats those payment rows.
            sales = _Context.Sales.Where(x => x.salesType == "Ingreso")
                .Sum(x => x.taxAmount);

            PrintTextLine("");
            PrintTextLine("DIVA: ");

            PrintTextLine(string.Concat("DIVA :", sales.ToString("N2")));

            _metPag = _Context.Sales.Where(x => x.salesType == "Ingreso")
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();


            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));
            #endregion

            #region DescuentoIslr

            // ISLR total sums the irPorc field of "Ingreso" rows directly. The breakdown again
            // repeats the Ingresos payment rows.
            sales = _Context.Sales.Where(x => x.salesType == "Ingreso")
                .Sum(x => x.irPorc);

            PrintTextLine("");
            PrintTextLine("DISLR: ");

            PrintTextLine(string.Concat("DISLR :", sales.ToString("N2")));

            _metPag = _Context.Sales.Where(x => x.salesType == "Ingreso")
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();


            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));
            #endregion

            #region Totales

            // Combined total covers only rows with _ValidateIsSync true and a salesType of
            // "Ingreso", "Descuentos", "Propina" or "Borrador". "Egreso" rows are left out. Equals
            // compares the exact strings.
            sales = _Context.Sales
                .Where(x => x._ValidateIsSync)
                .Where(x => x.salesType.Equals("Ingreso")
                || x.salesType.Equals("Descuentos")
                || x.salesType.Equals("Propina")
                || x.salesType.Equals("Borrador")).Sum(x => x.taxable + x.exempt + x.taxAmount);



            PrintTextLine("");
            PrintTextLine("Totales por tipo de pago: ");

            PrintTextLine("");

            // The combined sum of the four types prints under the label "Ingresos:".
            PrintTextLine(string.Concat("Ingresos:", sales.ToString("N2")));

            // Breakdown with the same sync and type filters as the combined total, then the same
            // grouping and currency conversion as every other section.
            _metPag = _Context.Sales
                 .Where(x => x._ValidateIsSync)
                .Where(x => x.salesType.Equals("Ingreso")
                || x.salesType.Equals("Descuentos")
                || x.salesType.Equals("Propina")
                || x.salesType.Equals("Borrador"))
                .GroupJoin(_Context.DetItPag,
                x => x.serialNumber,
                r => r.serialNumber,
                (detitpag, payments) => new { detitpag, payments })
                .SelectMany(x => x.payments.DefaultIfEmpty(),
                (n, m) => new
                {
                    Name = m.type,
                    Amount = m.amount,
                    CurrencyId = m.currencyId,
                    CurrencyAbbreviation = m.currency
                })
                .GroupBy(r => new { r.Name, r.CurrencyId, r.CurrencyAbbreviation })
                .Select(x => new TCloseExpress_MetPag_Model
                {
                    Name = x.Key.Name,
                    Amount = x.Sum(r => r.Amount),
                    CurrencyId = x.Key.CurrencyId,
                    CurrencyAbbreviation = x.Key.CurrencyAbbreviation
                }).ToList();

            _metPag = _metPag.GroupJoin(_Context.TCurrencies,
                m => m.CurrencyId,
                r => r.Id,
                (detitpag, tcurrency) => new { detitpag, tcurrency })
                .SelectMany(x => x.tcurrency.DefaultIfEmpty(),
                (n, m) => new TCloseExpress_MetPag_Model
                {
                    Name = n.detitpag.Name,
                    Amount = m != null ? m.Value * n.detitpag.Amount : 0,
                    OriginalAmount = n.detitpag.Amount,
                    CurrencyId = n.detitpag.CurrencyId,
                    CurrencyAbbreviation = n.detitpag.CurrencyAbbreviation
                }).ToList();


            // The per-group lines print before the per-currency totals, and _metPag is kept for
            // them.
            _metPag.ForEach(r => PrintCloseExpress_MetPag_Model(r));

            // Rule separating the grouped lines from the fixed per-currency totals.
            PrintAddLine();

            // Each total keeps the _metPag rows whose Name equals the label's string exactly and
            // sums their converted Amount, not OriginalAmount. A name with no rows prints 0.00.
            PrintTextLine($"Total Bolivares:{_metPag.Where(x=>x.Name.Equals("Bolivares")).Sum(x=>x.Amount).ToString("N2")}");
            PrintTextLine($"Total Pesos:{_metPag.Where(x=>x.Name.Equals("Pesos")).Sum(x=>x.Amount).ToString("N2")}");
            PrintTextLine($"Total Peso Colombiano:{_metPag.Where(x=>x.Name.Equals("Peso Colombiano")).Sum(x=>x.Amount).ToString("N2")}");
            PrintTextLine($"Total Reais:{_metPag.Where(x=>x.Name.Equals("Real")).Sum(x=>x.Amount).ToString("N2")}");
            PrintTextLine($"Total Dolares:{_metPag.Where(x=>x.Name.Equals("Dolares")).Sum(x=>x.Amount).ToString("N2")}");
            // This label is 35 characters, so PrintTextLine leaves 13 characters for the amount
            // and clips anything longer.
            PrintTextLine($"Total Pesetas Dolares Australianos:{_metPag.Where(x=>x.Name.Equals("Peso dolar australiano")).Sum(x=>x.Amount).ToString("N2")}");
            PrintTextLine($"Total Dong:{_metPag.Where(x=>x.Name.Equals("Dong")).Sum(x=>x.Amount).ToString("N2")}");
            #endregion


            #region Footer

            // Footer: a closing dash rule followed by four lines of 48 spaces.
            PrintAddLine();
            PrintTextLine("");

            PrintTextLine("");
            PrintTextLine("");
            PrintTextLine("");

            #endregion

            // Returns the list built during this call; no state is kept between calls.
            return print;
        }
    }
}
