/*
 * Cash-box data access for recording audited cash counts, looking up external system values and
 * building per-cashier reconciliation figures; all calls go through the inherited ExecCRUD_Script,
 * which returns a status Info plus, for reads, typed Data. PostCashBoxV3 writes a header row and
 * then its child detail and denomination rows one call at a time, stopping on the first failure.
 * GetCashierV3 decrypts a posted cash box, totals its audited amounts and compares them with the
 * external system's sum. The three internal classes are flat summary shapes with audit columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Query;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        #region CRUD V3
        /// <summary>
        /// Sends the whole encrypted model, serialized by ToJsonEncrypDefault, as a single
        /// parameter to the shared GeneralUpdate script, tagged as a Delete transaction, and
        /// returns the typed result unchanged.
        /// </summary>
        public TListGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetCashierEncrypt> DeleteCashierV3(
            GarnoVio.PelvavexPOS.Model.CashBoxModel.CashBoxEncrypt post)
        {
            var result = ExecCRUD_Script<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetCashierEncrypt>(Package.DAL.EnumTypeTran.Delete,
                QueryB2B2C.GeneralUpdate, post.ToJsonEncrypDefault());
            return result;
        }
        public TInfoEstatus_DTO PostCashBoxV3(GarnoVio.PelvavexPOS.Model.CashBoxModel.PostCashBox post)
        {
            // The header insert must succeed before any child row is written, because the details
            // and denominations refer to it through post.id as idCashBox.
            var result = ExecCRUD_Script<INFO>(Package.DAL.EnumTypeTran.Add, CashBoxQuery.TranPostCashBox,
                new { id = post.id, user = post.user,cashAudited = post.cashAudited, idBranch = post.idBranch });
            if (result.Info.IsOK)
            {
                // PostCashBoxDetail is iterated with no null check, so it must be non-null; if it
                // is empty, the header result flows through to the denomination step and the final
                // return.
                foreach (var item in post.PostCashBoxDetail)
                {
                    // Each row passes both its separate columns and its own encrypted JSON as p;
                    // result is overwritten each time, so on success only the last call's Info
                    // survives.
                    result = ExecCRUD_Script<INFO>(Package.DAL.EnumTypeTran.Add, CashBoxQuery.TranPostCashBoxDet,
                        new
                        {
                            idCashBox = post.id,
                            idPayment = item.idPayment,
                            auditedAmount = item.auditedAmount,
                            factor = item.factor,
                            currencyId = item.currencyId,
                            p = item.ToJsonEncrypDefault()
                        });
                    // Returns the first failing row's status at once, leaving later rows
                    // unwritten; rows written earlier are not undone here.
                    if (!result.Info.IsOK) return result.Info;
                }

                // Denominations are optional: a null or empty list skips this block and returns
                // the detail outcome.
                if (result.Info.IsOK && post.PostCashBoxDenom.IsNotNullOrNotEmpty())
                {
                    foreach (var item in post.PostCashBoxDenom)
                    {
                        result = ExecCRUD_Script<INFO>(Package.DAL.EnumTypeTran.Add,
                            CashBoxQuery.TranPostCashBoxDenom,
                            new
                            {
                                idCashBox = post.id,
                                idDenom = item.idDenom,
                                idPayment = item.idPayment,
                                auditedAmount = item.auditedAmount,
                                p = item.ToJsonEncrypDefault()
                            });

                        if (result.Info.IsOK == false)
                            return result.Info;
                    }
                }
            }

            return result.Info;
        }

        
        /// <summary>
        /// Runs the GetSaintValues query with the filters as named parameters, mapping user to
        /// userId, and returns the typed list and status as they come back.
        /// </summary>
        public TListGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues> GetSaintValuesV2(string refSaint,
            string code, string barcode, string coin, string bankOffice, string user, string cashBoxId)
        {
            var result = ExecCRUD_Script<GarnoVio.PelvavexPOS.Model.CashBoxModel.GetSaintValues>(EnumTypeTran.Get, CashBoxQuery.GetSaintValues,
                new
                {
                    refSaint = refSaint, code = code, barcode = barcode, coin = coin, bankOffice = bankOffice,
                    userId = user, cashBoxId = cashBoxId
                });
            return result;
        }

        public TListGeneric_DTO<TInfoEstatus_DTO, GarnoVio.PelvavexPOS.Model.CashBoxModel.GetCashierEncrypt> GetCashierV3(
            GarnoVio.PelvavexPOS.Model.CashBoxModel.CashBoxEncrypt cashBoxEncrypt)
        {
            List<GarnoVio.PelvavexPOS.Model.CashBoxModel.Cashier> cashierList = new List<GarnoVio.PelvavexPOS.Model.CashBoxModel.Cashier>();
            // With an empty key nothing is decrypted and the cashier list stays empty.
            if (!cashBoxEncrypt.key.TIsNullOrEmpty())
            {
                GarnoVio.PelvavexPOS.Model.CashBoxModel.PostCashBox post =
                    THelperJson.TDeserializeObjectOrDefault<GarnoVio.PelvavexPOS.Model.CashBoxModel.PostCashBox>(
                        THelper_Encrypt_Compress.TDecrypting(cashBoxEncrypt.key));
                GarnoVio.PelvavexPOS.Model.CashBoxModel.Cashier cashier = new GarnoVio.PelvavexPOS.Model.CashBoxModel.Cashier();

                // A zero id in the decrypted payload falls back to cashBoxEncrypt.id, which must
                // convert to an int.
                if (post.id==0)
                {
                    post.id = Convert.ToInt32(cashBoxEncrypt.id);
                }
                // Sums auditedAmount times factor over every detail except the one payment id
                // excluded by the literal; e.g. 100×2 and 50×1 give 250.
                post.PostCashBoxDetail.TForEach((b => {
                    if (b.idPayment != "2952f3a3-82e3-4f1d-bbad-80b57f1cc313")
                    {
                        var value = b.auditedAmount * b.factor;
                        cashier.auditedAmount += value;
                    }
                }));
                // Adds the header cashAudited: with 250 from the details and cashAudited 30,
                // auditedAmount becomes 280.
                cashier.auditedAmount = post.cashAudited + cashier.auditedAmount;
                cashier.isValid = GetStatusFromCasher(cashBoxEncrypt.refSaint, cashBoxEncrypt.user,post.id);
                var saintResponse = GetSaintValues(cashBoxEncrypt.refSaint, cashBoxEncrypt.code, cashBoxEncrypt.barcode, cashBoxEncrypt.coin, cashBoxEncrypt.bankOffice, cashBoxEncrypt.user, post.id.ToString());
                // saintAmount stays at its default unless the lookup succeeds and returns rows;
                // their value fields are summed.
                if (saintResponse.Info.IsOK)
                {
                    if (!saintResponse.Data.TIsNullOrEmpty())
                        cashier.saintAmount = saintResponse.Data.Sum(x => x.value);
                }
                cashier.userId = cashBoxEncrypt.user;
                cashier.cashierName = cashBoxEncrypt.cashierName;
                // Positive when the counted total exceeds the external figure: 280 audited against
                // 250 gives a difference of 30.
                cashier.difference = cashier.auditedAmount - cashier.saintAmount;
                cashier.idCashBox = Convert.ToInt32(cashBoxEncrypt.id);
                cashierList.Add(cashier);
            }
            var agroupado = cashierList.GroupBy(c => c.userId);
            return null;
        }
        #endregion
    }

    #region Classes
/// <summary>
/// Per-denomination summary row holding a quantity and the owning idCashBox as a string, plus
/// created/updated audit columns.
/// </summary>
class CashBoxDenomSummaryV2Entity
    {
        public int id { get; set; }
        public string idDenom { get; set; }
        public string type { get; set; }
        public int qty { get; set; }
        public string idCashBox { get; set; }
        public string createdBy { get; set; }
        public DateTime? createdAt { get; set; }
        public string updatedBy { get; set; }
        public DateTime? updatedAt { get; set; }
    }
    /// <summary>
    /// Per-payment summary row carrying the audited amount for one payment type within a cash box.
    /// </summary>
    class CashBoxDetSummaryV2Entity
    {
        public int id { get; set; }
        public string idPayment { get; set; }
        public string type { get; set; }
        public decimal auditedAmount { get; set; }
        public string idCashBox { get; set; }
        public string createdBy { get; set; }
        public DateTime? createdAt { get; set; }
        public string updatedBy { get; set; }
        public DateTime? updatedAt { get; set; }
    }
    /// <summary>
    /// Cash-box summary row pairing auditedAmount, saintAmount and difference, the same trio
    /// GetCashierV3 computes, with branch office and register code.
    /// </summary>
    class CashBoxSummaryV2Entity
    {
        public int id { get; set; }
        public string type { get; set; }
        public decimal auditedAmount { get; set; }
        public decimal saintAmount { get; set; }
        public decimal difference { get; set; }
        public decimal cashAuditedFromSaint { get; set; }
        public decimal cashAudited { get; set; }
        public string bOffice { get; set; }
        public string cashRegisterCode { get; set; }
        public string createdBy { get; set; }
        public DateTime? createdAt { get; set; }
        public string updatedBy { get; set; }
        public DateTime? updatedAt { get; set; }
    }
    #endregion

}
