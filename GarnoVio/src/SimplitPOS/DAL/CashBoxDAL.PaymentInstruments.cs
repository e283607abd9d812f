/*
 * Turns encrypted cash-box audit rows into SQL insert scripts for report tables. Each public
 * method decrypts per-row keys with THelper_Encrypt_Compress, reads them as JSON and totals them:
 * denominations by id, and payment instruments by id, currency and factor. The totals then fill a
 * CashBoxQuery template by plain text replacement. Denomination scripts are joined and passed to
 * ExecSql in one call, while payment-instrument and consolidated extract and income scripts are
 * appended to pData.Info.Adicional. PaymentInstrument_ProcIncome also advances
 * pConf.countOrdenPayment, so calls that share a Conf share that counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using GarnoVio.Package.DTO;
using GarnoVio.Package.DAL;
using GarnoVio.Package;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using static GarnoVio.SimplitPOS.Model.ConfigModel;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Clase que realiza operaciones en la tabla CashBoxDetail
    /// </summary>
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        public void BreakdownPaymentInstrument(TListGeneric_DTO<TInfoEstatus_DTO, CashBoxDenomEncrypt> pData)
        {
            List<GetDenominationDetailC> ListGetDenominationDetailC = new List<GetDenominationDetailC>();
            // Rows are grouped by id, and each group yields one GetDenominationDetailC. Audited
            // quantity and amount are summed over the group's rows that carry a cbdkey. Name and
            // value come from the cdkey of the group's last row.
            pData.Data.GroupBy(x => x.id)
                .ToList()
                .ForEach(denomencript =>
                {
                    GetDenominationDetailC denomC = new GetDenominationDetailC();
                    denomencript.TForEach(denom =>
                    {
                        GetDenominationDetailC cdkeyRes = THelperJson.TDeserializeObjectOrDefault<GetDenominationDetailC>(THelper_Encrypt_Compress.TDecrypting(denom.cdkey));
                        // A row without a cbdkey adds nothing to the audited totals but still sets
                        // the identity fields below.
                        if (!THelperValidate.TIsNullOrEmpty(denom.cbdkey))
                        {
                            PostCashBoxDenom cdkeyReq = THelperJson.TDeserializeObjectOrDefault<PostCashBoxDenom>(THelper_Encrypt_Compress.TDecrypting(denom.cbdkey));
                            denomC.auditedQuantity += cdkeyReq.auditedQuantity;
                            denomC.auditedAmount += cdkeyReq.auditedAmount; ;
                        }
                        denomC.id = denom.id;
                        denomC.name = cdkeyRes.name;
                        denomC.value = cdkeyRes.value;
                        denomC.currencyId = denom.currencyId;
                        denomC.factor = denom.factor;
                    });
                    ListGetDenominationDetailC.Add(denomC);
                });
            // The per-denomination scripts are joined into this one string in list order.
            string query = "";
            ListGetDenominationDetailC.ForEach(item =>
            {
                string queryInsert = CashBoxQuery.GetReportDenominationDet;
                // String.Replace is ordinal and case-sensitive, so replacing "@id" first leaves
                // "@pId" and "@currencyId" untouched.
                queryInsert = queryInsert.Replace("@id", item.id.ToString());
                // Single quotes are doubled for a SQL string literal. A null name gives a null
                // replacement, which String.Replace treats as empty, so the placeholder is
                // removed.
                queryInsert = queryInsert.Replace("@name", item.name?.Replace("'", "''"));
                // Decimal text follows the current culture, so a comma separator is turned into a
                // dot for SQL, for example "12,5" becomes "12.5".
                queryInsert = queryInsert.Replace("@value", item.value.ToString().Replace(",", "."));
                queryInsert = queryInsert.Replace("@auditedQuantity", item.auditedQuantity.ToString().Replace(",", "."));
                queryInsert = queryInsert.Replace("@auditedAmount", item.auditedAmount.ToString().Replace(",", "."));
                // The system-side quantity is always written as 0 for denominations.
                queryInsert = queryInsert.Replace("@saintQuantity", "0");
                queryInsert = queryInsert.Replace("@currencyId", item.currencyId.ToString());
                queryInsert = queryInsert.Replace("@factor", item.factor.ToString().Replace(",", "."));
                queryInsert = queryInsert.Replace("@auditedAmount", item.auditedAmount.ToString());
                queryInsert = queryInsert.Replace("@pId", pData.Info.Procedence.IdPage?.Replace("'", "''"));
                query += queryInsert;
            });
            // The whole joined script goes to ExecSql in a single call.
            this.ExecSql(query, null, out string message);
        }

        public void PaymentInstrument_ProcIncome(TListGeneric_DTO<TInfoEstatus_DTO, CashBoxDetEncryptV2> pData, Conf pConf)
        {
            // Only extracts and income entries marked both show and quantityArticle count toward
            // the credit-card consolidated notes further down.
            List<ExtractsV2> sumExtracts = pConf.extracts.Where(x => x.show == true && x.quantityArticle == true).ToList();
            List<ExtractsV2> sumIncome = pConf.income.Where(x => x.show == true && x.quantityArticle == true).ToList();
            List<GetPaymentInstrumentC> ListGetPaymentInstrumentC = new List<GetPaymentInstrumentC>();
            // Grouping on the (id, currencyId, factor) tuple keeps the same instrument in two
            // currencies or at two factors as separate report rows.
            pData.Data.GroupBy(x => (x.id, x.currencyId, x.factor))
            .ToList()
            .ForEach(group =>
            {
                GetPaymentInstrumentC paymentC = new GetPaymentInstrumentC();
                group.TForEach(detail =>
                {
                    // Only rows with a cbdkey add to the audited and system amounts and set the
                    // display order. Other rows just supply the identity fields.
                    if (!THelperValidate.TIsNullOrEmpty(detail.cbdkey))
                    {
                        PostCashBoxDetail cdkeyReq = THelperJson.TDeserializeObjectOrDefault<PostCashBoxDetail>(THelper_Encrypt_Compress.TDecrypting(detail.cbdkey));
                        paymentC.auditedAmount += cdkeyReq.auditedAmount;
                        if (pConf.cashBoxMistakeAffectsTurn.cashBoxIncomeByPaymentAffects)
                        {
                            paymentC.saintAmount += cdkeyReq.saintAmount;
                        }
                        else
                        {
                            paymentC.saintAmount += cdkeyReq.saintAmount;
                        }
                        // The two card codes get fixed order constants, and any other instrument
                        // takes the running counter from pConf.
                        if (detail.id == TConstant.CodeCard.DEBITCARDNAPAS)
                        {
                            paymentC.order = TConstant.SaintPaymentInstrument.DebitCardSaint;
                        }
                        else if (detail.id == TConstant.CodeCard.CREDITCARDNAPAS)
                        {
                            paymentC.order = TConstant.SaintPaymentInstrument.CreditCardSaint;
                        }
                        else
                        {
                            paymentC.order = pConf.countOrdenPayment;
                        }
                    }
                    paymentC.idPayment = detail.id;
                    paymentC.name = detail.name;
                    paymentC.factor = detail.factor;
                    paymentC.currencyId = detail.currencyId;

                    // When the preaccount server answered OK, its amount for this instrument id
                    // replaces the summed system amount. For example, summed 120 with a server
                    // amount of 100 leaves 100. The first match is used.
                    if (pConf.preaccountServer.Info.IsOK)
                    {
                        var result = pConf.preaccountServer.Data.TWhereIf(x => x.id == detail.id).ToList();
        
                        if (!THelperValidate.TIsNullOrEmpty(result))
                        {
                            paymentC.saintAmount = result[TConstant.NumeroCero].amount;
                        }
                    }

                    // The counter grows once per detail row, even for rows without a cbdkey, so
                    // order values for later groups reflect every earlier row.
                    pConf.countOrdenPayment++;
                });
                // For example, audited 150 and system 120 give a difference of 30, and a shortfall
                // gives a negative value.
                paymentC.difference = paymentC.auditedAmount - paymentC.saintAmount;
                ListGetPaymentInstrumentC.Add(paymentC);
            });
          
            ListGetPaymentInstrumentC.ForEach(item =>
            {
                string queryInsert = CashBoxQuery.GetReportPayment;
                queryInsert = queryInsert.Replace("@idPayment", item.idPayment.ToUpper().Replace("'", "''"));
                queryInsert = queryInsert.Replace("@auditedAmount", item.auditedAmount.ToString().Replace(",", "."));
                queryInsert = queryInsert.Replace("@saintAmount", item.saintAmount.ToString().Replace(",", "."));
                queryInsert = queryInsert.Replace("@difference", item.difference.ToString().Replace(",", "."));
                queryInsert = queryInsert.Replace("@amount", item.amount.ToString().Replace(",", "."));
                queryInsert = queryInsert.Replace("@pId", pConf.pagId?.Replace("'", "''"));
                // The date placeholder is always emptied.
                queryInsert = queryInsert.Replace("@fecha", "");
                queryInsert = queryInsert.Replace("@name", item.name?.Replace("'", "''"));
                queryInsert = queryInsert.Replace("@currencyId", item.currencyId.ToString());
                queryInsert = queryInsert.Replace("@factor", item.factor.ToString().Replace(",", "."));
                // Only the credit-card row gets consolidated notes: credit from the filtered
                // extracts and debit from the filtered income, each summed for this row's
                // currency. For example, extracts of 10 and 5 in currency 1 give 15.
                if(item.idPayment.ToUpper()==TConstant.CodeCard.CREDITCARDNAPAS)
                {
                    queryInsert = queryInsert.Replace("@consolidateCreditNote", this.GetAmountByCurrency(sumExtracts, item.currencyId).ToString().Replace(",", "."));
                    queryInsert = queryInsert.Replace("@consolidateDebitNote", this.GetAmountByCurrency(sumIncome, item.currencyId).ToString().Replace(",", "."));
                }
                else
                {
                    queryInsert = queryInsert.Replace("@consolidateCreditNote", "0");
                    queryInsert = queryInsert.Replace("@consolidateDebitNote", "0");
                }
                // Scripts are accumulated on pData.Info.Adicional in list order and are not run
                // here.
                pData.Info.Adicional = pData.Info.Adicional +queryInsert;
            });
        }

        public void PaymentInstrument_ProcConsolExtracts(TListGeneric_DTO<TInfoEstatus_DTO, CashBoxDetEncryptUser> pData, string user)
        {
            TurnDAL turnDAL = new TurnDAL();
            pData.Data.TForEach(userData =>
            {
                // Rows without a key are skipped entirely.
                if (!THelperValidate.TIsNullOrEmpty(userData.key))
                {
                    PostCashBox pDataSave = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(userData.key));
                    // asignar el id de turnao si no existe el valor entra aqui
                    if (pDataSave.id == TConstant.NumeroCero)
                    {
                        pDataSave.id = Convert.ToInt32(userData.id);
                    }
                    // The turn for this user and id is loaded. Start or end dates left at
                    // DateTime.MinValue become the current time, and a null turn id becomes the
                    // record id.
                    var turno = turnDAL.GetDataTurnMult(userData.user, pDataSave.id.ToString());
                    if (turno.Data.dateInit == DateTime.MinValue)
                    {
                        turno.Data.dateInit = DateTime.Now;
                    }
                    if (turno.Data.dateEnd == DateTime.MinValue)
                    {
                        turno.Data.dateEnd = DateTime.Now;
                    }
                    if (THelperValidate.TIsNull(turno.Data.idturn))
                    {
                        turno.Data.idturn = pDataSave.id.ToString();
                    }

                    pDataSave.PostCashBoxDetail.TForEach(item =>
                    {
                        // Null observations on the detail rows become empty strings.
                        item.observation = THelperValidate.TIsNull(item.observation) ? "" : item.observation;
                    });
                    // Each extract produces one consolidated-extract insert appended to
                    // pData.Info.Adicional. Income below does the same with its own template.
                    if (!THelperValidate.TIsNullOrEmpty(pDataSave.extracts))
                    {
                        pDataSave.extracts.TForEach(item =>
                        {
                            string query = CashBoxQuery.Insert_RptSpConsolExtracts;
                            query = query.Replace("@idConceptHeadPayment", item.id.ToString());
                            query = query.Replace("@name", item.name?.Replace("'", "''"));
                            query = query.Replace("@amount", item.amount.ToString().Replace(",", "."));
                            query = query.Replace("@pId", pData.Info.Procedence.IdPage?.Replace("'", "''"));
                            query = query.Replace("@currencyId", item.currencyId.ToString());
                            pData.Info.Adicional = pData.Info.Adicional +query;
                        });
                    }
                    if (!THelperValidate.TIsNullOrEmpty(pDataSave.income))
                    {
                        pDataSave.income.TForEach(item =>
                        {
                            string query = CashBoxQuery.Insert_RptSpConsolIncome;
                            query = query.Replace("@idConceptHeadPayment", item.id.ToString());
                            query = query.Replace("@name", item.name?.Replace("'", "''"));
                            query = query.Replace("@amount", item.amount.ToString());
                            query = query.Replace("@pId", pData.Info.Procedence.IdPage?.Replace("'", "''"));
                            query = query.Replace("@currencyId", item.currencyId.ToString());
                            pData.Info.Adicional = pData.Info.Adicional +query;
                        });
                    }
                }
            });
        }

        /// <summary>Sum of the amounts of the movements in one currency; none gives 0.</summary>
        private decimal GetAmountByCurrency(List<ExtractsV2> movements, int currencyId)
        {
            // A null list is treated as empty, so the sum is 0.
            return (movements ?? new List<ExtractsV2>()).Where(x => x.currencyId == currencyId).Sum(x => x.amount);
        }

        /// <summary>
        /// Runs a script on the given connection. An empty script runs nothing; a missing connection
        /// or a failed run is answered false with its message.
        /// </summary>
        private bool ExecSql(string sql, string cnx, out string message)
        {
            message = "";
            // An empty script counts as success without touching the database.
            if (string.IsNullOrEmpty(sql)) return true;
            if (string.IsNullOrEmpty(cnx))
            {
                message = "Sin conexion";
                return false;
            }
            // The result and message are then read from the base class's IsOK and Mensaje after
            // the transactional run.
            Tran_Exec_SqlServer(cnx, sql);
            message = Mensaje;
            return IsOK;
        }
    }
}
