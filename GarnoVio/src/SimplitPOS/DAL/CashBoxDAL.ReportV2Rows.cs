/*
 * Builds the SQL insert text for a version-2 cash box report by filling placeholder templates from
 * CashBoxQuery and appending each filled statement, plus a newline, to one of several script
 * strings held on ReportV2Scope. Callers set the scope's fields (template, both extract lists,
 * withAuditedAmounts) and then call the Append methods once per currency, instrument, extract or
 * denomination; each method grows only its own script field. The withAuditedAmounts flag decides
 * whether audited figures are written or replaced by an empty SQL literal. Numbers are written
 * through ToString with any comma swapped for a dot.
 */
using System.Linq;
using GarnoVio.Package.DAL;
using GarnoVio.Package.LINQ;
using System;
using System.Collections.Generic;
using GarnoVio.SimplitPOS.Model;

using GarnoVio.SimplitPOS.Query;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {

        /// <summary>
        /// Holds one payment instrument so that extracts can be tested against its currency id;
        /// both match methods use the same comparison.
        /// </summary>
        private sealed class PaymentInstrumentCurrencyFilter
        {
            public GetPaymentInstrument paymentInstrument;
            internal bool MatchesOutflowCurrency(ExtractsV2 extract)
            {
                return extract.currencyId == paymentInstrument.currencyId;
            }
            internal bool MatchesInflowCurrency(ExtractsV2 extract)
            {
                return extract.currencyId == paymentInstrument.currencyId;
            }
        }

        private sealed partial class ReportV2Scope
        {
            /// <summary>
            /// Sums three totals for one currency, each over template.GetPaymentInstrument narrowed
            /// by TWhereIf with a currency predicate and then a separate member of l, and writes
            /// them into one total-income insert.
            /// </summary>
            internal void AppendTotalIncome(int currencyId)
            {
                IEnumerable<GetPaymentInstrument> instruments = template.GetPaymentInstrument
                    .TWhereIf(instrument =>
                            instrument.currencyId == currencyId)
                    .TWhereIf(l.c6ef79dca09b30f7a170677c2fcaffab0.c5b8867ef6de7bfb4c690b7251659a4ae);
                // The official-rate total, the net total and the gross total each read a different
                // column and use a different second filter, so the three sums can cover different
                // instruments.
                decimal officialTotal = instruments
                    .TSelect(instrument => instrument.montoTasaOfi).Sum();
                decimal netTotal = template.GetPaymentInstrument
                    .TWhereIf(instrument =>
                            instrument.currencyId == currencyId)
                    .TWhereIf(l.c6ef79dca09b30f7a170677c2fcaffab0.ce5d623953c3b85309584163b3200c288)
                    .TSelect(instrument => instrument.montoNeto).Sum();
                decimal grossTotal =
                    template.GetPaymentInstrument
                    .TWhereIf(instrument =>
                        instrument.currencyId == currencyId)
                    .TWhereIf(l.c6ef79dca09b30f7a170677c2fcaffab0.c4b2898b06490ee47dfa645f73b02bab3)
                    .TSelect(instrument => instrument.montoBruto).Sum();
                string totalIncomeQuery = GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_TotalIngreso;
                // ToString uses the current culture, so a value such as 1234,56 becomes 1234.56
                // before it enters the script.
                totalIncomeQuery = totalIncomeQuery
                    .Replace("$ID_MONEDA$", currencyId.ToString())
                    .Replace("$OFICIAL_TOTAL$", officialTotal.ToString().Replace(",", "."));
                // The net and gross totals are computed on every call but are written only when
                // audited amounts are enabled.
                if (withAuditedAmounts)
                {
                    totalIncomeQuery = totalIncomeQuery
                        .Replace("$DEVOLUCION$", netTotal.ToString().Replace(",", "."))
                        .Replace("$SERVICIO$", grossTotal.ToString().Replace(",", "."));
                }
                else
                {
                    // Without audited amounts both placeholders receive the literal '' rather than
                    // a number.
                    totalIncomeQuery = totalIncomeQuery
                        .Replace("$DEVOLUCION$", "''")
                        .Replace("$SERVICIO$", "''");
                }
                // Each call appends one statement, so calling twice for the same currency produces
                // two total-income rows.
                totalIncomeScript = totalIncomeScript + totalIncomeQuery + "\n";
            }

            /// <summary>
            /// The income and expense builders differ only in the template used; both write into
            /// movementScript, so the order of the calls sets the order of the rows.
            /// </summary>
            internal void AppendIncomeMovement(ExtractsV2 extract)
            {
                string incomeQuery = GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_MovimientoCajaIngreso;
                incomeQuery = incomeQuery
                    .Replace("$ID_MONEDA$", extract.currencyId.ToString())
                    .Replace("$NOMBRE$", EscapeSqlText(extract.name))
                    .Replace("$MONTO$", extract.amount.ToString().Replace(",", "."));
                movementScript = movementScript + incomeQuery + "\n";
            }
            internal void AppendExpenseMovement(ExtractsV2 extract)
            {
                string expenseQuery = GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_MovimientoCajaEgreso;
                expenseQuery = expenseQuery
                    .Replace("$ID_MONEDA$", extract.currencyId.ToString())
                    .Replace("$NOMBRE$", EscapeSqlText(extract.name))
                    .Replace("$MONTO$", extract.amount.ToString().Replace(",", "."));
                movementScript = movementScript + expenseQuery + "\n";
            }
            internal void AppendDenominationDetail(GetDenominationDetail denomination)
            {
                string denominationQuery = GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_DetalleDenom;
                // The denomination name is escaped. The value, declared quantity and amount are
                // written unquoted, with a dot as the decimal separator.
                denominationQuery = denominationQuery
                    .Replace("$NOMBRE$", EscapeSqlText(denomination.name.ToString()))
                    .Replace("$VALOR$", denomination.value.ToString().Replace(",", "."))
                    .Replace("$DECLARADO$", denomination.quantityDeclared.ToString().Replace(",", "."))
                    .Replace("$MONTO$", denomination.amount.ToString().Replace(",", "."));

                // Each denomination adds one line to denominationScript.
                denominationScript = denominationScript + denominationQuery + "\n";
            }
        }

        private sealed partial class ReportV2Scope
        {
            /// <summary>
            /// When true, the audited cashier amount and difference columns, plus the net and gross
            /// totals, are filled; when false those placeholders receive ''.
            /// </summary>
            public bool withAuditedAmounts;
            /// <summary>
            /// Extract lists that AppendFundSummary sums per currency; they must be set before it
            /// is called.
            /// </summary>
            public List<ExtractsV2> outflowExtracts;
            public List<ExtractsV2> inflowExtracts;
            public string fundScript;
            public string systemCountScript;
            public Template template;
            public string totalIncomeScript;
            public string movementScript;
            public string denominationScript;
            /// <summary>
            /// Writes one fund row for an instrument, pairing its own amount with the summed
            /// outflow and inflow extract amounts that share its currency id.
            /// </summary>
            internal void AppendFundSummary(GetPaymentInstrument instrument)
            {
                string fundQuery = GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_FondoEgresoIngresoAC;
                IEnumerable<ExtractsV2> outflows = outflowExtracts
                    .TWhereIf(extract =>
                            extract.currencyId == instrument.currencyId);
                // With no matching extracts the sum is zero, so the row shows 0 instead of being
                // skipped.
                decimal outflowTotal = outflows.Sum(extract => extract.amount);
                decimal inflowTotal = inflowExtracts
                    .TWhereIf(extract =>
                            extract.currencyId == instrument.currencyId)
                    .Sum(extract => extract.amount);
                fundQuery = fundQuery
                    .Replace("$NOMBRE$", EscapeSqlText(instrument.name))
                    .Replace("$MONTO$", instrument.amount.ToString().Replace(",", "."))
                    .Replace("$EGRESO$", outflowTotal.ToString().Replace(",", "."))
                    .Replace("$INGRESO$", inflowTotal.ToString().Replace(",", "."));


                fundScript = fundScript + fundQuery + "\n";
            }
            internal void AppendSystemCount(GetPaymentInstrument instrument)
            {
                // An instrument whose id is "CASH" adds no system-count row; every other
                // instrument adds exactly one.
                if (instrument.id != "CASH")
                {
                    string countQuery = GarnoVio.SimplitPOS.Query.CashBoxQuery.Insert_RPTV2_ConteoSistemaAC;
                    countQuery = countQuery
                        .Replace("$NOMBRE$", EscapeSqlText(instrument.name));
                    // The instrument amount and the system amount are written in both branches;
                    // only the cashier and difference columns depend on the flag.
                    if (withAuditedAmounts)
                    {
                        countQuery = countQuery
                            .Replace("$MONTO$", instrument.amount.ToString().Replace(",", "."))
                            .Replace("$CAJERO$", instrument.auditedAmount.ToString().Replace(",", "."))
                            .Replace("$SISTEMA$", instrument.saintAmount.ToString().Replace(",", "."))
                            .Replace("$DIFERENCIA$", instrument.difference.ToString().Replace(",", "."));

                    }
                    else
                    {
                        countQuery = countQuery
                            .Replace("$MONTO$", instrument.amount.ToString().Replace(",", "."))
                            .Replace("$SISTEMA$", instrument.saintAmount.ToString().Replace(",", "."))
                            .Replace("$CAJERO$", "''")
                            .Replace("$DIFERENCIA$", "''");
                    }
                    // The script is built by plain concatenation, so a field that starts as null
                    // still yields a script that begins with the first statement.
                    systemCountScript = systemCountScript + countQuery + "\n";


                }

            }
        }




    }
}
