/*
 * Builds one SQL batch of history inserts for sale detail lines that are being cancelled or marked
 * prepare/no-prepare, then runs the batch in a transaction. Each qualifying line adds an insert
 * from CommandQuery.InsertTaSpCommandDetHistV2, then one insert per formula component, then
 * inserts for the detail lines whose extraLine equals the running line counter. After each parent
 * and extra line, QueryPrinter adds more SQL to the batch and supplies ints for the result. The
 * collected ints are returned when the batch commits and cleared when it is rolled back.
 */
using System;
using System.Collections.Generic;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.LINQ;
using static GarnoVio.Package.THelper;
using GarnoVio.SimplitPOS.BLL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CommandDAL : TBaseProyectDAL
    {
        /// <summary>
        /// lineC is a running line number, raised once per qualifying detail line and once per
        /// extra line written. Because it is passed by value, the caller's variable keeps its old
        /// value.
        /// </summary>
        public List<int> AddOrUpdateSalesDetail(string type, SalesModel newSaleDetail, int lineC, bool? entry, bool? isPrinterEnabled, CommandBLL ciclingCommand)
        {
            var print = string.Empty;
            var lista = new List<int>();
            var withoutUpdatePrepare = false;

            newSaleDetail.saleDetail.ForEach(po =>
            {
                lineC++;
                // A line counts as a cancel only when its quantity differs from qtyBo and the type
                // is not a prepare kind. With qty 5 and qtyBo 3, a cancel is recorded.
                var isCancel = po.qty != po.qtyBo && type != Constant.CancelationType.Prepare && type != Constant.CancelationType.NoPrepare;
                var isUpdatePrepare = type == Constant.CancelationType.Prepare || type == Constant.CancelationType.NoPrepare;

                if (isCancel || isUpdatePrepare)
                {
                    withoutUpdatePrepare = false;
                    // Prepare types negate the whole quantity, so qty 4 gives -4. A cancel records
                    // the difference, so qty 5 and qtyBo 3 gives 2.
                    var qty = (type == Constant.CancelationType.Prepare || type == Constant.CancelationType.NoPrepare) ? po.qty * -1 : po.qty - po.qtyBo;
                    var query = CommandQuery.InsertTaSpCommandDetHistV2;
                    query = query.Replace(UiMessage.Prepare.Item_ID, po.itemId);
                    // Single quotes are doubled so that the name fits inside a SQL string literal.
                    query = query.Replace(UiMessage.Prepare.Item_Name, po.itemName?.Replace("'", "''"));
                    query = query.Replace(UiMessage.Prepare.Observation, po.commandDetObservation?.Replace("'", "''"));
                    query = query.Replace(UiMessage.Prepare.Storage_ID, po.storageId);
                    query = query.Replace(UiMessage.Prepare.Cost, po.cost.ToString());
                    query = query.Replace(UiMessage.Prepare.Price, po.price.ToString());
                    query = query.Replace(UiMessage.Prepare.Quantity, qty.ToString());
                    query = query.Replace(UiMessage.Prepare.Unity, po.unity);
                    query = query.Replace(UiMessage.Prepare.IsUnit, po.isUnit.ToString());
                    // Line_Formula takes the running counter, while Line_C keeps the item's own
                    // lineC.
                    query = query.Replace(UiMessage.Prepare.Line_Formula, lineC.ToString());
                    query = query.Replace(UiMessage.Prepare.Line_C, po.lineC.ToString());
                    query = query.Replace(UiMessage.Prepare.Extra_Line, po.extraLine);
                    // Items without formula components get Without_Zero instead of their own
                    // without value.
                    query = query.Replace(UiMessage.Prepare.Without, THelperValidate.TIsNullOrEmpty(po.itemFormula) ? UiMessage.Prepare.Without_Zero : po.without.ToString());

                    try
                    {
                        // If QueryPrinter throws, this line's insert and its component inserts
                        // never reach print, and the loop moves on to the next detail line.
                        var (local, list) = ciclingCommand.QueryPrinter(newSaleDetail.command, po.codInst, po.itemId, po.isServ, po.storageId);

                        print += query + local;
                        list.ForEach(h =>
                         {
                             lista.Add(h);
                         });

                        if (!THelperValidate.TIsNullOrEmpty(po.itemFormula))
                        {
                            // Each component reuses the parent's already-filled query, so its
                            // insert carries the parent's item, price and quantity. Only the
                            // formula placeholders are filled per component.
                            po.itemFormula.ForEach(t =>
                            {
                                string quantity;
                                string formulaWithout;

                                if (type == Constant.CancelationType.Prepare || type == Constant.CancelationType.NoPrepare)
                                {
                                    quantity = t.qty.ToString();
                                    formulaWithout = "0";
                                }
                                else
                                {
                                    quantity = t.qty.ToString();
                                    // For a cancel, the component's own without value is used, or
                                    // "0" when it is empty.
                                    formulaWithout = !withoutUpdatePrepare ? THelper.THelpers.TValidate.TIsNullOrEmpty(t.without) ? "0" : t.without.ToString() : UiMessage.Prepare.According_Parent;
                                }

                                var queryFormula = query.Replace("@COMMANDDETOBSERVATION", t.commandDetObservation?.Replace("'", "''"))
                                .Replace("@INDEXFATHER", po.index.ToString())
                                .Replace("@ITEMIDFORMULA", t.itemId)
                                .Replace("@QUANTITYFORMULA", quantity)
                                 .Replace("@WITHOUTFORMULA", formulaWithout)
                                     .Replace("@LINEFORMULA", (lineC + t.lineC).ToString())
                                .Replace(UiMessage.Prepare.Prepare_Line, THelpers.TValidate.TIsNullOrEmpty(po.prepareLine) ? new int().ToString() : po.prepareLine);

                                print += queryFormula;
                            });
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // This selects detail lines whose extraLine, read as an int, equals the
                        // counter after this parent line. A null extraLine converts to 0, and
                        // non-numeric text throws, which the surrounding catch discards.
                        THelperLinq.TForEach(THelperLinq.TWhereIf(newSaleDetail.saleDetail, lol => Convert.ToInt32(lol.extraLine) == lineC), apv =>
                        {
                            var apvQty = type == Constant.CancelationType.Prepare || type == Constant.CancelationType.NoPrepare ? apv.qty * -1 : apv.qty - apv.qtyBo;
                            // A zero quantity writes nothing and leaves the counter unchanged.
                            if (apvQty != decimal.Zero)
                            {
                                lineC++;
                                var linesShowCommand = CommandQuery.InsertTaSpCommandDetHistV2;

                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Observation, apv.commandDetObservation?.Replace("'", "''"));
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Item_ID, apv.itemId);
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Storage_ID, apv.storageId);
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Item_Name, apv.itemName.Replace(" ", " ").Replace("'", "''"));
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Quantity, apvQty.ToString());
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Unity, apv.unity);
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Cost, apv.cost.ToString());
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Price, apv.price.ToString());
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.IsUnit, apv.isUnit.ToString());
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Without, apv.without.ToString());
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Line_Formula, lineC.ToString());
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Line_C, apv.lineC.ToString());
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Extra_Line, apv.extraLine);
                                linesShowCommand = linesShowCommand.Replace(UiMessage.Prepare.Without, apv.without.ToString());

                                // The printer lookup uses the parent line's codInst, itemId,
                                // isServ and storageId, not those of the extra line.
                                var (local, list) = ciclingCommand.QueryPrinter(newSaleDetail.command, po.codInst, po.itemId, po.isServ, po.storageId);

                                print += linesShowCommand + local;
                                list.ForEach(b =>
                                {
                                    lista.Add(b);
                                });
                            }
                        });
                    }
                    catch (Exception)
                    {
                    }
                }
            });

            // The detail lines and their printers go in one transaction, as CommandExec does.
            if (print != "")
            {
                // The whole batch runs as a single statement inside the transaction, so a failure
                // takes back every history and printer line together.
                BeginTransaction();

                // Any non-zero first tuple element is treated as failure.
                if (DbExecuteSqlTransaction(print).Item1 != 0)
                {
                    ROLLBACK();
                    // The list is emptied on rollback, so callers get no ints for work that was
                    // not saved.
                    lista.Clear();
                }
                else
                {
                    COMMIT();
                }
            }
            // The list is also empty when no line qualified, because then nothing is executed.
            return lista;
        }
    }
}
