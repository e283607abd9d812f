/*
 * Builds text SQL scripts for a cash box denomination and payment report by filling placeholder
 * templates from CashBoxQuery with values decrypted and deserialized from stored cash box records.
 * DenominationReportScope is the shared accumulator: its string fields collect appended
 * statements, and its lists collect per-group totals. PaymentSummaryScope and
 * PaymentInstrumentGroup hold an owner reference back to that scope and append into its scripts
 * and lists. The turn lookup, date defaulting and key check must run before any user's payment
 * rows are written, because every row carries the turn id and its date range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using Resources = CalvoTia.GarnoVio.SimplitPOS.Message.Message;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using GarnoVio.SimplitPOS.Query;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
 

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {

        private sealed partial class DenominationReportScope
        {
            /// <summary>
            /// Filled by AddDenominationGroup and by PaymentInstrumentGroup.AddPaymentInstrument,
            /// one entry per group they receive.
            /// </summary>
            public List<GetDenominationDetailC> denominationDetails = new List<GetDenominationDetailC>(); public List<GetPaymentInstrumentC> paymentInstruments = new List<GetPaymentInstrumentC>();
            /// <summary>
            /// The script fields start as null, and each append concatenates a new statement onto
            /// the end. The first field is the value substituted for every {store} placeholder, and
            /// key is passed to TurnDAL for each turn lookup.
            /// </summary>
            public string c256666f7bdf2c6cb6f8fde494820ee79, denominationScript, key, dateCB, lang, paymentScript, extractScript, incomeScript, userDenominationScript;
            /// <summary>
            /// Collapses the records of one denomination into a single detail. Only records with a
            /// non-empty cbdkey add to the audited totals. For example, counted values of 3/30 and
            /// 2/20 give an auditedQuantity of 5 and an auditedAmount of 50.
            /// </summary>
            internal void AddDenominationGroup(IGrouping<int, CashBoxDenomEncrypt> group)
            {
                GetDenominationDetailC detail = new GetDenominationDetailC();
                THelperLinq.TForEach(group, denom =>
                {
                    // The cdkey payload supplies the denomination's name and value. This happens
                    // for every record, even ones that add nothing to the totals.
                    GetDenominationDetailC denomination = THelperJson.TDeserializeObjectOrDefault<GetDenominationDetailC>(THelper_Encrypt_Compress.TDecrypting(denom.cdkey));
                    if (!THelperValidate.TIsNullOrEmpty(denom.cbdkey))
                    {
                        PostCashBoxDenom counted = THelperJson.TDeserializeObjectOrDefault<PostCashBoxDenom>(THelper_Encrypt_Compress.TDecrypting(denom.cbdkey));
                        detail.auditedQuantity += counted.auditedQuantity;
                        detail.auditedAmount += counted.auditedAmount;
                    }
                    // These are overwritten on each pass, so the id, name and value come from the
                    // last record in the group.
                    detail.id = denom.idDenom;
                    detail.name = denomination.name;
                    detail.value = denomination.value;
                });
                // Exactly one detail is added per group call, even when no record in the group had
                // counted data.
                denominationDetails.Add(detail);
            }

            /// <summary>
            /// Builds one report statement per denomination detail. It substitutes the numbers with
            /// ToString, so their text follows the current culture, and passes the name and store
            /// through SqlText.
            /// </summary>
            internal void AppendDenominationReport(GetDenominationDetailC detail)
            {
                string query = CashBoxQuery.GetReportDenominationDet
                    .Replace("{id}", detail.id.ToString())
                    .Replace("{name}", SqlText(detail.name))
                    .Replace("{value}", detail.value.ToString())
                    .Replace("{auditedQuantity}", detail.auditedQuantity.ToString())
                    .Replace("{auditedAmount}", detail.auditedAmount.ToString())
                    .Replace("{store}", SqlText(c256666f7bdf2c6cb6f8fde494820ee79));

                // The statement is appended to the running script and is not executed here.
                denominationScript += query;
            }

            /// <summary>
            /// Writes a user's payment rows: a cash row, a base cash row, then one row per payment
            /// detail, extract and income entry, all tied to the user's latest turn.
            /// </summary>
            internal void AppendPaymentSummary(CashBoxDetEncryptUser cashBoxUser)
            {
                PaymentSummaryScope scope = new PaymentSummaryScope();
                scope.owner = this;
                scope.cashBoxUser = cashBoxUser;

                //se consulta último turno del usuario que hace la petición

                var turn = new TurnDAL(key);
                // The turn is fetched before the key check, so the lookup runs even for users
                // whose key is empty.
                scope.turn = turn.GetDataTurn(scope.cashBoxUser.user, Convert.ToDateTime(dateCB), true);

                // A missing start or end date is replaced with the current time, so the date
                // placeholders never receive DateTime.MinValue.
                if (scope.turn.Data.dateInit == DateTime.MinValue)
                    scope.turn.Data.dateInit = DateTime.Now;

                if (scope.turn.Data.dateEnd == DateTime.MinValue)
                    scope.turn.Data.dateEnd = DateTime.Now;

                // With no stored cash box for this user, nothing is appended to any script.
                if (THelperValidate.TIsNullOrEmpty(scope.cashBoxUser.key))
                    return;

                //Deserializar cashBox

                var datoDesencrypt = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(scope.cashBoxUser.key));

                // The cash row carries the decrypted cash, audited, saint and difference figures.
                // Dates use the "yyyyMMdd HH:mm:ss" pattern.
                string resolutionQueryQuantity = CashBoxQuery.GetReportPayInstUser_Dynamic
                                        .Replace("{user}", SqlText(scope.cashBoxUser.user.ToUpper()))
                                        .Replace("{code}", TPaymentType.CodeCash)
                                        .Replace("{amount}", datoDesencrypt.cash.ToString())
                                        .Replace("{auditedAmount}", datoDesencrypt.cashAudited.ToString())
                                        .Replace("{saintAmount}", datoDesencrypt.cashSaint.ToString())
                                        .Replace("{difference}", datoDesencrypt.cashDifference.ToString())
                                        .Replace("{namePayment}", Resources.CB_Cash(lang))
                                        .Replace("{store}", SqlText(c256666f7bdf2c6cb6f8fde494820ee79))
                                        .Replace("{turn}", SqlText(scope.turn.Data.idturn))
                                        .Replace("{dateInit}", scope.turn.Data.dateInit.ToString("yyyyMMdd HH:mm:ss"))
                                        .Replace("{dateEnd}", scope.turn.Data.dateEnd.ToString("yyyyMMdd HH:mm:ss"));

                paymentScript += resolutionQueryQuantity;

                // The base cash row puts baseCash in the amount, audited and saint columns with a
                // difference fixed at "0", so it never reports a discrepancy.
                string resolutionQueryBase = CashBoxQuery.GetReportPayInstUser_Dynamic
                                        .Replace("{user}", SqlText(scope.cashBoxUser.user.ToUpper()))
                                        .Replace("{code}", TPaymentType.CodeBase)
                                        .Replace("{amount}", datoDesencrypt.baseCash.ToString())
                                        .Replace("{auditedAmount}", datoDesencrypt.baseCash.ToString())
                                        .Replace("{saintAmount}", datoDesencrypt.baseCash.ToString())
                                        .Replace("{difference}", "0")
                                        .Replace("{namePayment}", Resources.CB_CashBase(lang))
                                        .Replace("{store}", SqlText(c256666f7bdf2c6cb6f8fde494820ee79))
                                        .Replace("{turn}", SqlText(scope.turn.Data.idturn))
                                        .Replace("{dateInit}", scope.turn.Data.dateInit.ToString("yyyyMMdd HH:mm:ss"))
                                        .Replace("{dateEnd}", scope.turn.Data.dateEnd.ToString("yyyyMMdd HH:mm:ss"));

                paymentScript += resolutionQueryBase;

                // Each handler reuses this scope's user and turn, so all of these rows share the
                // turn id and date range set above.
                THelperLinq.TForEach(datoDesencrypt.PostCashBoxDetail, scope.AppendPaymentDetail);
                THelperLinq.TForEach(datoDesencrypt.extracts, scope.AppendExtract);
                THelperLinq.TForEach(datoDesencrypt.income, scope.AppendIncomeQuery);
            }

            /// <summary>
            /// Follows the same turn lookup, date defaulting and key check as AppendPaymentSummary,
            /// then hands each stored denomination to DenominationQueryScope.
            /// </summary>
            internal void AppendDenominations(CashBoxDetEncryptUser cashBoxUser)
            {
                DenominationQueryScope scope = new DenominationQueryScope();
                scope.state = this;
                scope.users = cashBoxUser;

                //se consulta último turno del usuario que hace la petición

                var turn = new TurnDAL(key);
                scope.response = turn.GetDataTurn(scope.users.user, Convert.ToDateTime(dateCB), true);

                if (scope.response.Data.dateInit == DateTime.MinValue)
                    scope.response.Data.dateInit = DateTime.Now;

                if (scope.response.Data.dateEnd == DateTime.MinValue)
                    scope.response.Data.dateEnd = DateTime.Now;

                // Returning here leaves the denomination scripts unchanged for this user.
                if (THelperValidate.TIsNullOrEmpty(scope.users.key))
                    return;

                //Deserializar cashBox

                var datoDesencrypt = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(scope.users.key));

                THelperLinq.TForEach(datoDesencrypt.PostCashBoxDenom, scope.AppendDenominationQuery);
            }
        }

        /// <summary>
        /// Collapses the payment records of one group into a GetPaymentInstrumentC and adds it to
        /// the owner's paymentInstruments list.
        /// </summary>
        private sealed class PaymentInstrumentGroup
        {
            /// <summary>
            /// External saint amounts per payment id. They are consulted only when Info.IsOK is
            /// true.
            /// </summary>
            public TListGeneric_DTO<TInfoEstatus_DTO, GetSaintValues> saintValues;
            public DenominationReportScope owner;

            /// <summary>
            /// The audited, saint and difference totals add up only over records that have a
            /// cbdkey. The id and name are taken from the last record.
            /// </summary>
            internal void AddPaymentInstrument(IGrouping<string, CashBoxDetEncryptV2> group)
            {
                GetPaymentInstrumentC detail = new GetPaymentInstrumentC();
                THelperLinq.TForEach(group, payment =>
                {
                    if (!THelperValidate.TIsNullOrEmpty(payment.cbdkey))
                    {
                        PostCashBoxDetail counted = THelperJson.TDeserializeObjectOrDefault<PostCashBoxDetail>(THelper_Encrypt_Compress.TDecrypting(payment.cbdkey));
                        detail.auditedAmount += counted.auditedAmount;
                        detail.saintAmount += counted.saintAmount;
                        detail.difference += counted.difference;
                    }
                    detail.idPayment = payment.id;
                    detail.name = payment.name;

                    // A matching saint entry replaces the running saintAmount on each pass. So
                    // when the last record's id has an entry, the final saintAmount is that
                    // entry's amount rather than the summed one.
                    if (saintValues.Info.IsOK)
                    {
                        List<GetSaintValues> values = THelperLinq.TWhereIf(saintValues.Data, x => x.id == payment.id).ToList();
                        if (!THelperValidate.TIsNullOrEmpty<GetSaintValues>(values))
                            detail.saintAmount = values[0].amount;
                    }
                });
                // One instrument is added per group, whatever the decrypted content.
                owner.paymentInstruments.Add(detail);
            }
        }

        private sealed partial class PaymentSummaryScope
        {
            /// <summary>
            /// These fields are set by AppendPaymentSummary before its ForEach calls use the
            /// handlers below.
            /// </summary>
            public CashBoxDetEncryptUser cashBoxUser;
            public TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> turn;
            public DenominationReportScope owner;

            /// <summary>
            /// Adds one payment row per detail. The payment code is uppercased, like the user.
            /// </summary>
            internal void AppendPaymentDetail(PostCashBoxDetail cashBex)
            {
                string cashBoxDetailInsert = CashBoxQuery.GetReportPayInstUser
                    .Replace("{user}", SqlText(cashBoxUser.user.ToUpper()))
                    .Replace("{code}", SqlText(cashBex.idPayment.ToUpper()))
                    .Replace("{amount}", cashBex.amount.ToString())
                    .Replace("{auditedAmount}", cashBex.auditedAmount.ToString())
                    .Replace("{saintAmount}", cashBex.saintAmount.ToString())
                    .Replace("{difference}", cashBex.difference.ToString())
                    .Replace("{store}", SqlText(owner.c256666f7bdf2c6cb6f8fde494820ee79))
                    .Replace("{turn}", SqlText(turn.Data.idturn))
                    .Replace("{dateInit}", turn.Data.dateInit.ToString("yyyyMMdd HH:mm:ss"))
                    .Replace("{dateEnd}", turn.Data.dateEnd.ToString("yyyyMMdd HH:mm:ss"));

                owner.paymentScript += cashBoxDetailInsert;
            }

            /// <summary>
            /// Unlike the payment rows, the extract row puts the user in as stored, without
            /// uppercasing it.
            /// </summary>
            internal void AppendExtract(ExtractsV2 extract)
            {
                string extractInsert = CashBoxQuery.Insert_RptSpExtractsUser
                    .Replace("{idExtract}", extract.id.ToString())
                    .Replace("{nameExtract}", SqlText(extract.name.ToString()))
                    .Replace("{amountExtract}", extract.amount.ToString())
                    .Replace("{storeExtract}", SqlText(owner.c256666f7bdf2c6cb6f8fde494820ee79))
                    .Replace("{user}", SqlText(cashBoxUser.user))
                    .Replace("{turn}", SqlText(turn.Data.idturn))
                    .Replace("{dateInitExtract}", turn.Data.dateInit.ToString("yyyyMMdd HH:mm:ss"))
                    .Replace("{dateEndExtract}", turn.Data.dateEnd.ToString("yyyyMMdd HH:mm:ss"));

                // Extract statements go to their own script, separate from paymentScript.
                owner.extractScript += extractInsert;
            }
        }
    }
}
