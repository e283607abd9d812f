/*
 * Builds SQL text and running totals for cash-box turn reports. Query templates from CashBoxQuery
 * have their named placeholders filled with values from the current turn, the user and records
 * that are decrypted with THelper_Encrypt_Compress.TDecrypting and then deserialized with
 * THelperJson.TDeserializeObjectOrDefault. Each nested scope holds the state one loop needs and
 * exposes one method that is called once per item. That method appends a finished statement to a
 * shared script string, adds to a list, or bumps a counter. CashDetailScope runs its statement at
 * once through the owner's Tran_Exec_SqlServer.
 */
#define TRACE

using System;
using System.Collections.Generic;

using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;

using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.SimplitPOS.Query;

using Newtonsoft.Json;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using static GarnoVio.SimplitPOS.Model.CashBoxModelMigrate;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        // Long date of the turn in the report rows.
        private const string _fechaLarga = CashBoxQueryKeys.DateFormat;

        private sealed partial class PaymentSummaryScope
        {
            /// <summary>
            /// Appends one income insert to owner.incomeScript. Text values have single quotes
            /// doubled so they stay inside SQL string literals, and amounts have commas turned into
            /// dots, so an amount printed as 12,5 goes in as 12.5.
            /// </summary>
            internal void AppendIncomeQuery(ExtractsV2 extract)
            {
                string qu = CashBoxQuery.Insert_RptSpIncomeUser;
                qu = qu.Replace("@id", extract.id.ToString());
                qu = qu.Replace("@name", extract.name.ToString().Replace("'", "''"));
                qu = qu.Replace("@amount", extract.amount.ToString().Replace(",", "."));
                qu = qu.Replace("@json", owner.c256666f7bdf2c6cb6f8fde494820ee79);
                // If the user is null, the null-conditional yields null, and string.Replace with a
                // null replacement drops "@user" from the text.
                qu = qu.Replace("@user", cashBoxUser.user?.Replace("'", "''"));
                qu = qu.Replace("@idTurn", turn.Data.idturn?.Replace("'", "''"));
                qu = qu.Replace("@dateInit", turn.Data.dateInit.ToString(_fechaLarga));
                qu = qu.Replace("@dateEnd", turn.Data.dateEnd.ToString(_fechaLarga));

                // Statements pile up in call order. Nothing is placed between them here, so each
                // template must end its own statement.
                owner.incomeScript += qu;
            }
        }

        /// <summary>
        /// Builds one denomination report statement per posted denomination for a single user and
        /// turn. It reads the device and the target script from the shared state object.
        /// </summary>
        private sealed class DenominationQueryScope
        {
            public CashBoxDetEncryptUser users;
            public TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> response;
            public DenominationReportScope state;

            internal void AppendDenominationQuery(PostCashBoxDenom denomination)
            {
                string q = CashBoxQuery.GetReportDenominationDetUser;
                    // The user name is uppercased before its quotes are doubled. Counts and
                    // amounts get the same comma-to-dot change as the income query.
                    q = q.Replace("@user", users.user.ToUpper().Replace("'", "''"))
                    .Replace("@denomination", denomination.idDenom.ToString())
                    .Replace("@auditedQuantity", denomination.auditedQuantity.ToString().Replace(",", "."))
                    .Replace("@quantityDeclared", denomination.quantityDeclared.ToString().Replace(",", "."))
                    .Replace("@totalAmount", denomination.totalAmount.ToString().Replace(",", "."))
                    .Replace("@auditedAmount", denomination.auditedAmount.ToString().Replace(",", "."))
                    .Replace("@device", state.c256666f7bdf2c6cb6f8fde494820ee79)
                    .Replace("@idTurn", response.Data.idturn?.Replace("'", "''"))
                    .Replace("@dateInit", response.Data.dateInit.ToString(_fechaLarga))
                    .Replace("@dateEnd", response.Data.dateEnd.ToString(_fechaLarga));

                    // Appended to the state object rather than to a local, so every call adds to
                    // the one script that the shared report state holds.
                    state.userDenominationScript += q;
            }
        }

        /// <summary>
        /// Sums Z reports across many stored templates. zReportCount and zReportTotal keep growing
        /// over every call until the caller reads them.
        /// </summary>
        private sealed class ZReportTotalsScope
        {
            public int zReportCount;
            public decimal zReportTotal;

            internal void AddZReport(GetGenericKey genericKey)
            {
                // Each key is decrypted first, and the result is deserialized as a consolidated
                // template.
                TemplateConsolidated template = THelperJson.TDeserializeObjectOrDefault<TemplateConsolidated>(THelper_Encrypt_Compress.TDecrypting(genericKey.key));

                // A template adds nothing unless its zReport count is greater than the value
                // returned here.
                if (template.zReport.Count > A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(49938))
                {
                    zReportCount += template.zReport.Count;
                    // The count grows by the number of reports, and the total grows by the sum of
                    // the selected decimal over those reports.
                    zReportTotal += THelperLinq.TSumOrDefault<ZReport>(template.zReport, new Func<ZReport, decimal>(l.c6ef79dca09b30f7a170677c2fcaffab0.cda56f46d809b1f9206e2c21a9eb1aef9));
                }
            }
        }

        /// <summary>
        /// Gathers the extracts of every cash-box record into cashBoxList. The caller must create
        /// the list before use, since items are added to it directly.
        /// </summary>
        private sealed class ExtractsScope
        {
            public List<ExtractsV2> cashBoxList;

            internal void AddExtracts(GetGenericKey genericKey)
            {
                PostCashBox cashBox = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(genericKey.key));

                // Records whose extracts the helper reports as null or empty are skipped, so the
                // list only grows by real entries.
                if (!THelperValidate.TIsNullOrEmpty<ExtractsV2>(cashBox.extracts))
                {
                    cashBox.extracts.ForEach(extract =>
                    {
                        cashBoxList.Add(extract);
                    });
                }
            }
        }

        /// <summary>
        /// Same gathering as ExtractsScope, but it reads each record's income list.
        /// </summary>
        private sealed class IncomeScope
        {
            public List<ExtractsV2> cashBoxList;

            internal void AddIncome(GetGenericKey genericKey)
            {
                PostCashBox cashBox = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(genericKey.key));

                if (!THelperValidate.TIsNullOrEmpty<ExtractsV2>(cashBox.income))
                {
                    cashBox.income.ForEach(extract =>
                    {
                        cashBoxList.Add(extract);
                    });
                }
            }
        }

        /// <summary>
        /// Counts cash-box records whose status is 0. Each match adds the value returned by the
        /// call rather than a literal 1.
        /// </summary>
        private sealed class PendingCountScope
        {
            public int pendingCount;

            internal void CountPending(GetGenericKey genericKey)
            {
                PostCashBox cashBox = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(genericKey.key));

                if (cashBox.status == 0)
                {
                    pendingCount += A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(49942);
                }
            }
        }

        /// <summary>
        /// Inserts one cash detail row per stored key, running each insert at once against source
        /// through the owner DAL.
        /// </summary>
        private sealed class CashDetailScope
        {
            public CashBoxDAL owner;
            public string source;

            internal void InsertCashDetail(GetGenericKey genericKey)
            {
                TaspCashBox taspCashBox = THelperJson.TDeserializeObjectOrDefault<TaspCashBox>(THelper_Encrypt_Compress.TDecrypting(genericKey.key));
                // The cash, audited and difference figures of the decrypted record are copied into
                // a detail object, and its payment id is set from the call.
                Postcashboxdetail detail = new Postcashboxdetail();
                string query = CashBoxQuery.Insert_TaSpCashBoxdet;

                detail.idPayment = A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3620305);
                detail.saintAmount = taspCashBox.cashSaint;
                detail.amount = taspCashBox.cash;
                detail.auditedAmount = taspCashBox.cashAudited;
                detail.difference = taspCashBox.cashDifference;

                // genericKey.id goes into the query as it is, with no quote doubling.
                query = query.Replace("@idCoin", genericKey.id);
                query = query.Replace(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(3620687), detail.idPayment);
                // The detail is serialized with the long date format, then encrypted, and the
                // encrypted text fills its placeholder.
                query = query.Replace(A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf(64516), THelper_Encrypt_Compress.TEncrypt(THelperJson.TSerializeObjectOrDefault(detail, _fechaLarga)));

                // The boolean argument is true when the returned value is not zero.
                owner.Tran_Exec_SqlServer(source, query, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(49946) != 0);
            }
        }

        private sealed partial class DenominationDetailScope
        {
            public string user;
            public string device;
            public bool withAuditedAmounts;
            public string denominationScript;
            public CashBoxDAL c65984993ab059dc951c710c1e54e057b;
            public string c10223674b1b6296e8ef2a01e70aafa83;
            public string ce3293618feed650ae347873394a2b1d5;
            public string c2d27da37ef1abe26baf1c03431f45d7e;
            public Template template;
            public TClassGeneric_DTO<TInfoEstatus_DTO, TurnModel> turn;

            /// <summary>
            /// Appends one denomination detail row to denominationScript. It uses the user, device,
            /// template id and turn that the caller set beforehand.
            /// </summary>
            internal void AppendDenominationDetailQuery(GetDenominationDetail detail)
            {
                string query = CashBoxQuery.GetReportDenominationDetUserU;

                query = query.Replace("@user", user.ToUpper().Replace("'", "''"))
                        .Replace("@denomination", detail.id.ToString())
                        .Replace("@denominationAlias", detail.name?.Replace("'", "''"))
                        .Replace("@denominationValue", detail.value.ToString().Replace(",", "."))
                        .Replace("@idCoin", template.id.ToString())
                        .Replace("@currencyId", detail.currencyId.ToString())
                        .Replace("@factor", detail.factor.ToString().Replace(",", "."))
                        .Replace("@device", device)
                        .Replace("@idTurn", turn.Data.idturn?.Replace("'", "''"))
                        .Replace("@dateInit", turn.Data.dateInit.ToString(_fechaLarga))
                        .Replace("@dateEnd", turn.Data.dateEnd.ToString(_fechaLarga))
                        .Replace("@totalAmount", detail.amount.ToString().Replace(",", "."))
                        .Replace("@quantityDeclared", detail.quantityDeclared.ToString().Replace(",", "."));

                // With audited amounts, the audited fields come from the detail. Without them, the
                // declared quantity and amount are written into the audited placeholders as well,
                // so a declared 3 worth 30 records audited 3 and 30.
                if (withAuditedAmounts)
                {
                    query = query.Replace("@auditedQuantity", detail.auditedQuantity.ToString().Replace(",", "."))
                                .Replace("@auditedAmount", detail.auditedAmount.ToString().Replace(",", "."));
                }
                else
                {
                    query = query.Replace("@auditedQuantity", detail.quantityDeclared.ToString().Replace(",", "."))
                                .Replace("@auditedAmount", detail.amount.ToString().Replace(",", "."));
                }

                // Rows build up in call order in this scope's own script string.
                denominationScript += query;
            }
        }
    }
}
