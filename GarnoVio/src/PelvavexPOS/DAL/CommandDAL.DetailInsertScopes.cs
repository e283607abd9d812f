/*
 * Turns one sale line into history insert statements for a command and appends them to the shared
 * Scope.CommandQS buffer. insTaspCommandDet picks a path by command type: type 0 checks catalog
 * and item membership, repeats and command status before writing a quantity change, while
 * ORDER_PRINTER writes only lines from the command's storage whose qty exceeds qtyBo. Both paths
 * fill the TranInsertTaspCommandDet_Hist template by text replacement, passing text values through
 * EscapeSqlText. A SaleDetailScope carries the line and its computed quantity into FormulaScope
 * and ClearHistoryCommand, and Scope.LineNumber is shared across calls.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GarnoVio.Package.LINQ;
using GarnoVio.Package.DAL;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CommandDAL : TBaseProyectDAL
    {

        private sealed partial class CommandDetailScope
        {
            internal void insTaspCommandDet(SalesModel.SalesDetail entity2)
            {
                SaleDetailScope detail = new SaleDetailScope();
                detail.Owner = this;
                detail.entity2 = entity2;
                // The counter advances on every call, even when no statement is queued, so {line}
                // values written on the type 0 path can skip numbers.
                Scope.LineNumber = Scope.LineNumber + 1;
                if (command.command.commandType == 0)
                {

                    // The type 0 path queues a row only when the command knows the line's codInst
                    // and item, the item differs from Scope.LastItemIdUse, and the line is not an
                    // extra line.
                    if (Scope.Evento.SalesModel.existInCat(command.command.id, entity2.codInst))
                    {
                        if (Scope.Evento.SalesModel.existInItem(command.command.id, entity2.itemId, entity2.isServ))
                        {
                            if (Scope.LastItemIdUse == "" || Scope.LastItemIdUse != entity2.itemId)
                            {
                                // extraLine is compared as the exact text "false", so any other
                                // text, including "False", skips the line.
                                if (entity2.extraLine == "false")
                                {
                                    // This reduces to: a Cancelada or Anulada command always
                                    // qualifies; otherwise the line qualifies only when qty
                                    // differs from qtyBo.
                                    if (entity2.qty != entity2.qtyBo && (Scope.CommandStatus != "Cancelada" && Scope.CommandStatus != "Anulada") || (Scope.CommandStatus == "Cancelada" || Scope.CommandStatus == "Anulada"))
                                    {
                                        // _isVoid is set whenever a history statement is about to
                                        // be queued, on either path.
                                        _isVoid = true;
                                        detail.QtyExc = 0;
                                        if (Scope.CommandStatus == "Cancelada" || Scope.CommandStatus == "Anulada")
                                        {
                                            // Cancelled or voided commands write the whole
                                            // quantity negated, e.g. qty 5 gives -5.
                                            detail.QtyExc = entity2.qty * -1;
                                        }
                                        else
                                        {
                                            // Otherwise the difference is written: qty 5 with
                                            // qtyBo 3 gives 2, and qty 2 with qtyBo 3 gives -1.
                                            detail.QtyExc = entity2.qty - entity2.qtyBo;
                                        }

                                        Scope.QSQL = CommandQuery.TranInsertTaspCommandDet_Hist;
                                        Scope.QSQL = Scope.QSQL.Replace("[isVoidOrReturn]", "false");
                                        Scope.QSQL = Scope.QSQL.Replace("{Observation}", EscapeSqlText(entity2.commandDetObservation));
                                        Scope.QSQL = Scope.QSQL.Replace("{itemId}", EscapeSqlText(entity2.itemId));
                                        Scope.QSQL = Scope.QSQL.Replace("{storageId}", EscapeSqlText(entity2.storageId));
                                        Scope.QSQL = Scope.QSQL.Replace("{itemName}", EscapeSqlText(entity2.itemName));
                                        // Invariant culture keeps the decimal separator a dot
                                        // whatever the machine's culture, so the number reads the
                                        // same in the SQL text.
                                        Scope.QSQL = Scope.QSQL.Replace("{qty}", detail.QtyExc.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                        Scope.QSQL = Scope.QSQL.Replace("{void}", "false");
                                        Scope.QSQL = Scope.QSQL.Replace("{unity}", EscapeSqlText(entity2.unity));
                                        // This path numbers rows with the shared counter, while
                                        // the ORDER_PRINTER path uses entity2.line.
                                        Scope.QSQL = Scope.QSQL.Replace("{line}", Scope.LineNumber.ToString());
                                        Scope.QSQL = Scope.QSQL.Replace("{lineC}", entity2.lineC.ToString());
                                        Scope.QSQL = Scope.QSQL.Replace("{extraLine}", EscapeSqlText(entity2.extraLine));
                                        Scope.QSQL = Scope.QSQL.Replace("{without}", entity2.without.ToString());
                                        try
                                        {
                                            FormulaScope formula = new FormulaScope();
                                            // FormulaScope gets this detail so InsertFormulaItem
                                            // can reach the sale line and its QtyExc.
                                            formula.Detail = detail;
                                            if (formula.Detail.entity2.itemFormula.Count == 0)
                                            {
                                                Scope.QSQL = Scope.QSQL.Replace("{without}", "false");
                                            }
                                            Scope.CommandQS += Scope.QSQL;
                                            // FormulaLine restarts at 0 for each sale line, and
                                            // the formula items run in list order after the detail
                                            // statement is appended, so their statements follow it
                                            // in CommandQS.
                                            formula.FormulaLine = 0;
                                            formula.Detail.entity2.itemFormula.ForEach(formula.InsertFormulaItem);
                                        }
                                        catch (Exception)
                                        {
                                            // If reading itemFormula throws before the append, the
                                            // detail statement is still queued here so the line is
                                            // not dropped.
                                            Scope.QSQL = Scope.QSQL.Replace("{without}", "false");
                                            Scope.CommandQS += Scope.QSQL;
                                        }

                                        try
                                        {
                                            // Runs ClearHistoryCommand on this detail for every
                                            // sale detail that passes Scope.FilterSaleDetail;
                                            // exceptions are swallowed, so statements already
                                            // queued stay in CommandQS.
                                            THelperLinq.TForEach<SalesModel.SalesDetail>(
                                                THelperLinq.TWhereIf<SalesModel.SalesDetail>(Scope.Evento.SalesData.saleDetail, new Func<SalesModel.SalesDetail, bool>(Scope.FilterSaleDetail)),
                                                new Action<SalesModel.SalesDetail>(detail.ClearHistoryCommand));
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                else if (command.command.commandType == (int)commandType.ORDER_PRINTER)
                {
                    // The ORDER_PRINTER path keeps only lines from the command's own storage.
                    if (command.command.storageId == entity2.storageId)
                    {
                        // Requiring qty above qtyBo keeps the written quantity positive, e.g. qty
                        // 4 with qtyBo 1 gives 3.
                        if (entity2.qty > entity2.qtyBo)
                        {
                            _isVoid = true;
                            decimal QtyExc = entity2.qty - entity2.qtyBo;
                            Scope.QSQL = CommandQuery.TranInsertTaspCommandDet_Hist;
                            Scope.QSQL = Scope.QSQL.Replace("[isVoidOrReturn]", "false");
                            Scope.QSQL = Scope.QSQL.Replace("{Observation}", EscapeSqlText(entity2.commandDetObservation));
                            Scope.QSQL = Scope.QSQL.Replace("{itemId}", EscapeSqlText(entity2.itemId));
                            Scope.QSQL = Scope.QSQL.Replace("{storageId}", EscapeSqlText(entity2.storageId));
                            Scope.QSQL = Scope.QSQL.Replace("{itemName}", EscapeSqlText(entity2.itemName));
                            Scope.QSQL = Scope.QSQL.Replace("{qty}", QtyExc.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            Scope.QSQL = Scope.QSQL.Replace("{void}", "false");
                            Scope.QSQL = Scope.QSQL.Replace("{unity}", EscapeSqlText(entity2.unity));
                            Scope.QSQL = Scope.QSQL.Replace("{line}", entity2.line.ToString());
                            Scope.QSQL = Scope.QSQL.Replace("{lineC}", entity2.lineC.ToString());
                            Scope.QSQL = Scope.QSQL.Replace("{extraLine}", EscapeSqlText(entity2.extraLine));
                            Scope.QSQL = Scope.QSQL.Replace("{without}", entity2.without.ToString());
                            // Queued with no formula rows and no ClearHistoryCommand pass, unlike
                            // the type 0 path.
                            Scope.CommandQS += Scope.QSQL;
                        }
                    }
                }
            }
        }

        private sealed partial class SaleDetailScope
        {
            /// <summary>
            /// The sale line being processed, set by insTaspCommandDet right after construction.
            /// </summary>
            public SalesModel.SalesDetail entity2;
            /// <summary>
            /// Quantity written into {qty} on the type 0 path; the ORDER_PRINTER path uses a local
            /// variable and leaves this at 0.
            /// </summary>
            public decimal QtyExc;
            /// <summary>
            /// Set to the CommandDetailScope whose insTaspCommandDet created this scope.
            /// </summary>
            public CommandDetailScope Owner;
        }
    }
}
