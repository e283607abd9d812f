/*
 * Turns stored, encrypted cash box payloads into per-user report data. The Sum methods decrypt one
 * row at a time and add its audited figures into a running GetDenominationDetailC or
 * GetPaymentInstrumentC. The Insert methods fill the placeholders of a CashBoxQuery template with
 * values from the decrypted payload, the turn and the shared ReportUserState. Each then appends
 * the finished statement to one of that state's script strings. ReportUserState is the only state
 * shared across calls: the insert methods read its Code and grow its scripts, so the scripts are
 * complete only after every row has been processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {

        /// <summary>
        /// Decrypts t.key into a PostCashBox and appends one denomination statement to
        /// state.DenominationScript for each entry in its PostCashBoxDenom. When the key is null or
        /// empty, nothing is appended. The country argument fills only the Country placeholder.
        /// </summary>
        void InsertDenominations(ReportUserState state, string country, CashBoxDetEncryptUser t)
        {
            if (!t.key.TIsNullOrEmpty())
            {
                var ce = t.key
                    .TDecrypting()
                    .TDeserializeObjectOrDefault<PostCashBox>();

                ce.PostCashBoxDenom
                    .TForEach(denom =>
                        {
                            // The turn is looked up by user and by the cash box id as a string,
                            // once per denomination. Its Data is then patched in place before use.
                            var turn =
                                new TurnDAL().GetDataTurnMult(t.user, t.id.ToString());
                            // Dates still at DateTime.MinValue are replaced with the current time,
                            // so the formatted DateInit and DateEnd never carry the minimum date.
                            if (turn.Data.dateInit == DateTime.MinValue)
                                turn.Data.dateInit = DateTime.Now;
                            if (turn.Data.dateEnd == DateTime.MinValue)
                                turn.Data.dateEnd = DateTime.Now;
                            // A turn without an idturn falls back to the cash box id. The IdTurn
                            // placeholder therefore always gets a value from one source or the
                            // other.
                            if (turn.Data.idturn.TIsNull())
                                turn.Data.idturn = t.id.ToString();

                            // Text values pass through SqlText, and the user is upper-cased.
                            // Numeric values are formatted with ToString, and DecimalSeparator is
                            // then swapped for SqlDecimalSeparator, so a culture-formatted decimal
                            // becomes a SQL literal. DenomValue instead swaps a literal comma for
                            // a dot; for example "0,25" becomes "0.25". StatusFlag receives
                            // DefaultAmount.
                            string sql =
                                CashBoxQuery.GetReportDenominationDetUser
                                .Replace(CashBoxQueryKeys.User, SqlText(t.user.ToUpper()))
                                .Replace(CashBoxQueryKeys.IdDenom, denom.idDenom.ToString())
                                .Replace(CashBoxQueryKeys.AuditedQuantity, denom.auditedQuantity.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                                .Replace(CashBoxQueryKeys.QuantityDeclared, denom.quantityDeclared.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                                .Replace(CashBoxQueryKeys.TotalAmount, denom.totalAmount.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                                .Replace(CashBoxQueryKeys.AuditedAmount, denom.auditedAmount.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                                .Replace(CashBoxQueryKeys.Code, SqlText(state.Code))
                                .Replace(CashBoxQueryKeys.Country, SqlText(country))
                                .Replace(CashBoxQueryKeys.DenomName, SqlText(denom.name))
                                .Replace(CashBoxQueryKeys.StatusFlag, CashBoxQueryKeys.DefaultAmount)
                                .Replace(CashBoxQueryKeys.DenomValue, denom.value.ToString().Replace(",", "."))
                                .Replace(CashBoxQueryKeys.IdTurn, SqlText(turn.Data.idturn))
                                .Replace(CashBoxQueryKeys.DateInit, turn.Data.dateInit.ToString(CashBoxQueryKeys.DateFormat))
                                .Replace(CashBoxQueryKeys.DateEnd, turn.Data.dateEnd.ToString(CashBoxQueryKeys.DateFormat));
                            // Statements are concatenated in the order of the PostCashBoxDenom
                            // entries, with nothing inserted between them.
                            state.DenominationScript += sql;
                        });
            }
        }

        /// <summary>
        /// Folds one encrypted denomination row into detail. cdkey is always decrypted for the name
        /// and value. cbdkey is decrypted only when present, and only it contributes audited
        /// totals.
        /// </summary>
        void SumDenomination(GetDenominationDetailC detail, CashBoxDenomEncrypt d)
        {
            var denom = d.cdkey
                .TDecrypting()
                .TDeserializeObjectOrDefault<GetDenominationDetailC>();

            // A row without cbdkey leaves the totals unchanged but still sets the identity fields
            // below.
            if (!d.cbdkey.TIsNullOrEmpty())
            {
                var ce = d.cbdkey
                    .TDecrypting()
                    .TDeserializeObjectOrDefault<PostCashBoxDenom>();

                // The totals add up across calls on the same detail; for example, rows with
                // auditedQuantity 3 and 2 leave 5.
                detail.auditedQuantity += ce.auditedQuantity;
                detail.auditedAmount += ce.auditedAmount;
            }
            // The identity fields are overwritten on every call, so after several rows they hold
            // the last row's values.
            detail.id = d.idDenom;
            detail.name = denom.name;
            detail.value = denom.value;
            detail.factor = d.factor;
            detail.currencyId = d.currencyId;
        }

        /// <summary>
        /// Folds one encrypted payment row into instrument in the same way as SumDenomination,
        /// adding cbdkey's audited amount, saint amount and difference.
        /// </summary>
        void SumPaymentInst(GetPaymentInstrumentC instrument, TClassGeneric_DTO<TInfoEstatus_DTO, List<GetSaintValues>> saintValues, CashBoxDetEncryptV2 t)
        {
            if (!t.cbdkey.TIsNullOrEmpty())
            {
                var ce = t.cbdkey
                    .TDecrypting()
                    .TDeserializeObjectOrDefault<PostCashBoxDetail>();

                instrument.auditedAmount += ce.auditedAmount;
                instrument.saintAmount += ce.saintAmount;
                instrument.difference += ce.difference;
            }
            // As with denominations, the identity fields come from the last row passed in.
            instrument.idPayment = t.id;
            instrument.name = t.name;
            instrument.factor = t.factor;
            instrument.currencyId = t.currencyId;

            // When saintValues reports success, the first entry whose id matches t.id replaces
            // saintAmount outright, dropping the summed value. For example, rows with saint
            // amounts 40 and 60 sum to 100, and a matching entry with amount 95 leaves 95. With no
            // match, the sum stays.
            if (saintValues.Info.IsOK)
            {
                var celist = saintValues.Data
                    .TWhereIf(c => c.id == t.id)
                    .ToList();

                if (!celist.TIsNullOrEmpty())
                {
                    instrument.saintAmount = celist[0].amount;
                }
            }
        }

        /// <summary>
        /// Builds one payment-instrument statement from detail and appends it to
        /// state.PaymentInstrumentScript. The turn is used as passed, with no MinValue or idturn
        /// patching here.
        /// </summary>
        void InsertPaymentInst(ReportUserState state, TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> turn, CashBoxDetEncryptUser t, PostCashBox ce, PostCashBoxDetail detail)
        {
            string sql =
                CashBoxQuery.GetReportPayInstUser
                .Replace(CashBoxQueryKeys.User, SqlText(t.user.ToUpper()))
                .Replace(CashBoxQueryKeys.IdPayment, SqlText(detail.idPayment.ToUpper()))
                .Replace(CashBoxQueryKeys.Amount, detail.amount.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                .Replace(CashBoxQueryKeys.AuditedAmount, detail.auditedAmount.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                .Replace(CashBoxQueryKeys.SaintAmount, detail.saintAmount.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                .Replace(CashBoxQueryKeys.Code, SqlText(state.Code))
                .Replace(CashBoxQueryKeys.Difference, detail.difference.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                .Replace(CashBoxQueryKeys.IdTurn, SqlText(turn.Data.idturn))
                .Replace(CashBoxQueryKeys.DateInit, turn.Data.dateInit.ToString(CashBoxQueryKeys.DateFormat))
                .Replace(CashBoxQueryKeys.DateEnd, turn.Data.dateEnd.ToString(CashBoxQueryKeys.DateFormat))
                .Replace(CashBoxQueryKeys.Status, 0.ToString());

            // Only the payment whose upper-cased id equals MainPaymentId gets real Extracts and
            // Income figures. These are totals taken from ce for the detail's currency through
            // GetAmountByCurrency. Every other instrument gets DefaultAmount for both
            // placeholders.
            if (detail.idPayment.ToUpper() == CashBoxQueryKeys.MainPaymentId)
                sql = sql
                    .Replace(CashBoxQueryKeys.Extracts, GetAmountByCurrency(ce.extracts, detail.currencyId).ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                    .Replace(CashBoxQueryKeys.Income, GetAmountByCurrency(ce.income, detail.currencyId).ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator));
            else
                sql = sql
                    .Replace(CashBoxQueryKeys.Income, CashBoxQueryKeys.DefaultAmount)
                    .Replace(CashBoxQueryKeys.Extracts, CashBoxQueryKeys.DefaultAmount);

            // CurrencyId and Factor are filled after the branch. Both paths therefore end with
            // every placeholder replaced.
            sql = sql
                .Replace(CashBoxQueryKeys.CurrencyId, detail.currencyId.ToString())
                .Replace(CashBoxQueryKeys.Factor, detail.factor.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator));

            state.PaymentInstrumentScript += sql;
        }

        /// <summary>
        /// Appends one statement per extract to state.ExtractsScript, using the turn's id and dates
        /// and a fixed Status of 0.
        /// </summary>
        void InsertExtracts(ReportUserState state, TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> turn, CashBoxDetEncryptUser t, ExtractsV2 extract)
        {
            string sql =
                CashBoxQuery.Insert_RptSpExtractsUser
                .Replace(CashBoxQueryKeys.ExtractId, extract.id.ToString())
                .Replace(CashBoxQueryKeys.User, SqlText(t.user.ToUpper()))
                .Replace(CashBoxQueryKeys.ExtractName, SqlText(extract.name.ToString()))
                .Replace(CashBoxQueryKeys.ExtractAmount, extract.amount.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                .Replace(CashBoxQueryKeys.ExtractCode, SqlText(state.Code))
                .Replace(CashBoxQueryKeys.IdTurn, SqlText(turn.Data.idturn))
                .Replace(CashBoxQueryKeys.ExtractDateInit, turn.Data.dateInit.ToString(CashBoxQueryKeys.DateFormat))
                .Replace(CashBoxQueryKeys.ExtractDateEnd, turn.Data.dateEnd.ToString(CashBoxQueryKeys.DateFormat))
                .Replace(CashBoxQueryKeys.Status, 0.ToString())
                .Replace(CashBoxQueryKeys.CurrencyId, extract.currencyId.ToString());
            state.ExtractsScript += sql;
        }

        /// <summary>
        /// Mirrors InsertExtracts and reuses the Extract-prefixed placeholder keys. It uses the
        /// Insert_RptSpIncomeUser template instead and appends to state.IncomeScript.
        /// </summary>
        void InsertIncome(ReportUserState state, TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> turn, CashBoxDetEncryptUser t, ExtractsV2 income)
        {
            string sql =
                CashBoxQuery.Insert_RptSpIncomeUser
                .Replace(CashBoxQueryKeys.ExtractId, income.id.ToString())
                .Replace(CashBoxQueryKeys.User, SqlText(t.user.ToUpper()))
                .Replace(CashBoxQueryKeys.ExtractName, SqlText(income.name.ToString()))
                .Replace(CashBoxQueryKeys.ExtractAmount, income.amount.ToString().Replace(CashBoxQueryKeys.DecimalSeparator, CashBoxQueryKeys.SqlDecimalSeparator))
                .Replace(CashBoxQueryKeys.ExtractCode, SqlText(state.Code))
                .Replace(CashBoxQueryKeys.IdTurn, SqlText(turn.Data.idturn))
                .Replace(CashBoxQueryKeys.ExtractDateInit, turn.Data.dateInit.ToString(CashBoxQueryKeys.DateFormat))
                .Replace(CashBoxQueryKeys.ExtractDateEnd, turn.Data.dateEnd.ToString(CashBoxQueryKeys.DateFormat))
                .Replace(CashBoxQueryKeys.Status, 0.ToString())
                .Replace(CashBoxQueryKeys.CurrencyId, income.currencyId.ToString());
            state.IncomeScript += sql;
        }

        private sealed partial class ReportUserState
        {
            public List<GetDenominationDetailC> Denominations;
            /// <summary>
            /// Report code written into every statement the insert methods build, through either
            /// the Code or the ExtractCode placeholder.
            /// </summary>
            public string Code;
            public string Value1;
            public List<GetPaymentInstrumentC> PaymentInstruments;
            public string Value2;
            public string Value3;
            public string Value4;
            /// <summary>
            /// The script strings grow only by concatenation. Since concatenating a null string in
            /// C# yields just the other operand, the first append works even when the field is
            /// unset.
            /// </summary>
            public string PaymentInstrumentScript;
            public string ExtractsScript;
            public string IncomeScript;
            public string DenominationScript;
        }
    }
}
