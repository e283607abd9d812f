/*
 * Builds the SQL text of a consolidated cash box report without running it. Each method takes a
 * query template from CashBoxQuery, fills its {{...}} placeholders with per-currency totals,
 * cashier and turn data, manual movements or denomination counts, and appends the result to a
 * list. Most methods add to lists the caller passes in, while ConsolidatedCashierPaymentPay4 adds
 * to the shared QueueCashBoxConsolidated field. Numbers have any decimal comma turned into a dot,
 * and free text goes through EscapeSqlText before it is spliced in.
 */
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Model;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System;

using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {

        #region Consolidated

        /// <summary>
        /// Queues one total-income row for a single currency, built from the payment instruments of
        /// that currency in data.
        /// </summary>
        private void AddQueueCashBoxConsolidated(TemplateConsolidated data, int currencyId, List<string> queueConsolidated)
        {
            // AmountBs, AmountDs and Value are computed the same way. For each instrument kept by
            // TWhereIf for this currency, its payment lines' quantities are multiplied by the
            // instrument's value and summed, and those sums are added up. An instrument of value 5
            // with quantities 2 and 3 gives 25.
            var AmountBs = THelperLinq.TSelect(
                    THelperLinq.TWhereIf(data.paymentInstrument, x => x.currencyId == currencyId),
                    x => x.paymentInformationList.Sum(p => p.quantity * x.value)).Sum();

            var AmountDs = THelperLinq.TSelect(
                    THelperLinq.TWhereIf(data.paymentInstrument, x => x.currencyId == currencyId),
                    x => x.paymentInformationList.Sum(p => p.quantity * x.value)).Sum();

            var Value = THelperLinq.TSelect(
                    THelperLinq.TWhereIf(data.paymentInstrument, x => x.currencyId == currencyId),
                    x => x.paymentInformationList.Sum(p => p.quantity * x.value)).Sum();

            // PaymentTotal adds each matching instrument's own value once, ignoring quantities, so
            // the instrument above contributes 5.
            var PaymentTotal = THelperLinq.TSelect(
                    THelperLinq.TWhereIf(data.paymentInstrument, x => x.currencyId == currencyId),
                    x => x.value).Sum();

            var query = CashBoxQuery.Insert_RPTV2_TotalIngresoCD;

            // Numbers are written with the current culture and then any comma becomes a dot, so
            // 12,5 is inserted as 12.5.
            query = query.Replace("{{LoopMonedaId}}", currencyId.ToString());
            query = query.Replace("{{LoopAmountBs}}", AmountBs.ToString().Replace(",", "."));
            query = query.Replace("{{LoopAmountDs}}", AmountDs.ToString().Replace(",", "."));
            query = query.Replace("{{LoopValue}}", Value.ToString().Replace(",", "."));
            query = query.Replace("{{LoopPaymentTotal}}", PaymentTotal.ToString().Replace(",", "."));

            queueConsolidated.Add(query);
        }


        /// <summary>
        /// Queues one cashier-detail row into queueCashierData and one row per manual income or
        /// extract into queueMovements.
        /// </summary>
        private void ConsolidatedCashierData(string connection, string directory, string fullPath, Cashier cashierModel, List<string> queueCashierData, List<string> queueMovements)
        {
            TurnDAL turnDAL = new TurnDAL(connection);
            var getDataTurn = turnDAL.GetDataTurnMult(cashierModel.userId, cashierModel.idCashBox.ToString());

            // A turn date left at DateTime.MinValue is replaced with the current time, so the row
            // always carries a real date.
            if (getDataTurn.Data.dateInit == DateTime.MinValue)
            {
                getDataTurn.Data.dateInit = DateTime.Now;
            }

            if (getDataTurn.Data.dateEnd == DateTime.MinValue)
            {
                getDataTurn.Data.dateEnd = DateTime.Now;
            }

            // When TIsNull holds for the turn id, the cash box id is used in its place.
            if (THelperValidate.TIsNull(getDataTurn.Data.idturn))
            {
                getDataTurn.Data.idturn = cashierModel.idCashBox.ToString();
            }

            // The sales totals for this user and cash box supply the transaction count and the Bs
            // and Ds amounts below.
            var totalizerSales = GetTransationByUser(connection, directory, fullPath, cashierModel.userId, cashierModel.idCashBox.ToString()).Data;

            var query = CashBoxQuery.Insert_RPTV2_DetalleCajeroCD;
            query = query.Replace("{{LoopCashier}}", EscapeSqlText(cashierModel.cashierName));
            query = query.Replace("{{LoopCashierId}}", EscapeSqlText(cashierModel.userId));
            query = query.Replace("{{LoopDateInit}}", getDataTurn.Data.dateInit.ToString());
            query = query.Replace("{{LoopDateEnd}}", getDataTurn.Data.dateEnd.ToString());
            query = query.Replace("{{LoopTotalTransaction}}", totalizerSales.tranQty.ToString());
            query = query.Replace("{{LoopTotalBolivarEntered}}", totalizerSales.amountBs.ToString().Replace(",", "."));
            query = query.Replace("{{LoopTotalDollarEntered}}", totalizerSales.amountDs.ToString().Replace(",", "."));
            queueCashierData.Add(query);


            // Income and extracts are read for the cash box and then sorted by currency id, so
            // their rows are queued grouped by currency in ascending order.
            var take4ManualExtracts = GetManualExtractsById(connection, cashierModel.idCashBox, fullPath);
            var take4Income = GetManualIncomeById(connection, cashierModel.idCashBox, fullPath);

            take4ManualExtracts = take4ManualExtracts.OrderBy(x => x.currencyId).ToList();
            take4Income = take4Income.OrderBy(x => x.currencyId).ToList();

            // Each income entry becomes an income movement row tagged with the cashier's name and
            // id.
            take4Income.ForEach(ParamSalidas =>
            {
                var query3 = CashBoxQuery.Insert_RPTV2_MovimientoCajaIngresoCD;     //INGRESO CD

                query3 = query3.Replace("{{LoopMonedaId}}", ParamSalidas.currencyId.ToString());
                query3 = query3.Replace("{{LoopNombre}}", EscapeSqlText(ParamSalidas.name));
                // The amount has its decimal comma swapped for a dot, like the totals above.
                query3 = query3.Replace("{{LoopMonto}}", ParamSalidas.amount.ToString().Replace(",", "."));
               
                query3 = query3.Replace("{{LoopCashier}}", EscapeSqlText(cashierModel.cashierName.ToString()));
                query3 = query3.Replace("{{LoopCashierId}}", EscapeSqlText(cashierModel.userId.ToString()));

                queueMovements.Add(query3);
            });

            // Each manual extract becomes an outflow movement row, filled the same way as the
            // income rows.
            take4ManualExtracts.ForEach(ParamEntradas =>
            {
                var query3 = CashBoxQuery.Insert_RPTV2_MovimientoCajaEgresoCD;      //SALIDA CD

                query3 = query3.Replace("{{LoopMonedaId}}", ParamEntradas.currencyId.ToString());
                query3 = query3.Replace("{{LoopNombre}}", EscapeSqlText(ParamEntradas.name));
                query3 = query3.Replace("{{LoopMonto}}", ParamEntradas.amount.ToString().Replace(",", "."));
               
                query3 = query3.Replace("{{LoopCashier}}", EscapeSqlText(cashierModel.cashierName.ToString()));
                query3 = query3.Replace("{{LoopCashierId}}", EscapeSqlText(cashierModel.userId.ToString()));

                queueMovements.Add(query3);
            });

        }

        /// <summary>
        /// Queues either a delete or an insert of the pay-4 total for one cashier and currency into
        /// QueueCashBoxConsolidated.
        /// </summary>
        private void ConsolidatedCashierPaymentPay4(string connection, string directory, string fullPath, GetPaymentInstrumentC paymentInformation)
        {
            try
            {
                // Only the entries whose currency matches this payment are kept. totalEntradas
                // sums the extracts and totalSalidas sums the income.
                var take4ManualExtracts = GetManualExtractsById(connection, paymentInformation.idCashBox, fullPath).Where(x => x.currencyId == paymentInformation.currencyId).ToList();
                var take4Income = GetManualIncomeById(connection, paymentInformation.idCashBox, fullPath).Where(x => x.currencyId == paymentInformation.currencyId).ToList();

                var totalEntradas = take4ManualExtracts.Select(x => x.amount).Sum();
                var totalSalidas = take4Income.Select(x => x.amount).Sum();

                var totalizerSales = GetTransationByUser(connection, directory, fullPath, paymentInformation.userId, paymentInformation.idCashBox.ToString());

                // A zero balance queues the delete statement and no insert.
                if (totalizerSales.Data.balance == 0)
                {
                    var query = CashBoxQuery.Delete_RPTV2_TotalesReporteSalidaCajaPago4CD;
                    query = query.Replace("{{LoopCashierId}}", EscapeSqlText(paymentInformation.userId));
                    query = query.Replace("{{LoopMonedaId}}", paymentInformation.currencyId.ToString());
                    this.QueueCashBoxConsolidated.Add(query);
                }
                else
                {
                    var query = CashBoxQuery.Insert_RPTV2_TotalesReporteSalidaCajaPago4CD;
                    // A balance above zero is written as is. A negative balance is replaced by
                    // totalEntradas minus totalSalidas, so extracts of 50 and income of 20 write
                    // 30.
                    if (totalizerSales.Data.balance >= 0)
                    {
                        query = query.Replace("{{LoopValor}}", totalizerSales.Data.balance.ToString().Replace(",", "."));
                    }
                    else
                    {
                        var escritoDescripcion = totalEntradas - totalSalidas;

                        query = query.Replace("{{LoopValor}}", escritoDescripcion.ToString().Replace(",", "."));
                    }

                    query = query.Replace("{{LoopMonedaId}}", paymentInformation.currencyId.ToString());
                    
                    query = query.Replace("{{LoopCashierId}}", EscapeSqlText(paymentInformation.userId));


                    this.QueueCashBoxConsolidated.Add(query);
                }


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Queues one denomination-detail row using the audited quantity and audited amount, not
        /// counted values.
        /// </summary>
        private void ConsolidatedCashierLoopDenomination(GetDenominationDetailC posDenomination, List<string> queueDenomination)
        {
            var query = CashBoxQuery.Insert_RPTV2_DetalleDenomCD;

            query = query.Replace("{{LoopDenomName}}", EscapeSqlText(posDenomination.name.ToString()));
            query = query.Replace("{{LoopDenomValue}}", posDenomination.value.ToString().Replace(",", "."));
            query = query.Replace("{{LoopDeomQuantity}}", posDenomination.auditedQuantity.ToString().Replace(",", "."));
            query = query.Replace("{{LoopMonto}}", posDenomination.auditedAmount.ToString().Replace(",", "."));

            queueDenomination.Add(query);
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal, turning
        /// O'Hara into O''Hara. A null input returns null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        #endregion

        /// <summary>Statements of the consolidated report waiting to be run together.</summary>
        private readonly List<string> QueueCashBoxConsolidated = new List<string>();
    }
}
