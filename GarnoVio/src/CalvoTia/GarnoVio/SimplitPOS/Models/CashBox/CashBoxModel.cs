/*
 * Plain data holders with no logic of their own. Most properties wrap a private backing field in a
 * get/set pair, so values are stored and returned exactly as given, with no validation or derived
 * values. TurnModel nests a list of TurnDetail entries, and PostCashBoxTurn nests detail and
 * denomination lists from the root GarnoVio namespace. Nothing here creates those lists, so they
 * remain null until a caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace CalvoTia.GarnoVio.SimplitPOS.Models.CashBox
{
    /// <summary>
    /// Groups a turn's identifiers, two integer status fields, three dates and its detail entries.
    /// Unset DateTime members hold DateTime.MinValue and unset ints hold 0, so callers cannot tell
    /// a missing value from a real zero.
    /// </summary>
    public class TurnModel
    {
        string idturn_; public string idturn { get { return idturn_; } set { idturn_ = value; } }
        string idUser_; public string idUser { get { return idUser_; } set { idUser_ = value; } }
        int status_; public int status { get { return status_; } set { status_ = value; } }
        int reopen_; public int reopen { get { return reopen_; } set { reopen_ = value; } }
        DateTime dateCB_; public DateTime dateCB { get { return dateCB_; } set { dateCB_ = value; } }
        DateTime dateInit_; public DateTime dateInit { get { return dateInit_; } set { dateInit_ = value; } }
        DateTime dateEnd_; public DateTime dateEnd { get { return dateEnd_; } set { dateEnd_ = value; } }
        /// <summary>
        /// Stays null until assigned, so code that reads it must check for null before iterating or
        /// counting.
        /// </summary>
        List<TurnDetail> detail_; public List<TurnDetail> detail { get { return detail_; } set { detail_ = value; } }
        // Code of the cashier of the turn (audit report).
        public string inrCode { get; set; }
    }
    /// <summary>
    /// The end date is named endDate here but dateEnd in TurnModel, so code that maps between the
    /// two classes must match these members by hand.
    /// </summary>
    public class TurnDetail
    {//dateInit, endDate, statusDetail, cbDate
        DateTime dateInit_; public DateTime dateInit { get { return dateInit_; } set { dateInit_ = value; } }
        DateTime endDate_; public DateTime endDate { get { return endDate_; } set { endDate_ = value; } }
        int statusDetail_; public int statusDetail { get { return statusDetail_; } set { statusDetail_ = value; } }
        DateTime cbDate_; public DateTime cbDate { get { return cbDate_; } set { cbDate_ = value; } }

    }
    /// <summary>
    /// Holds four strings and applies no transformation to them; whatever they contain is set and
    /// read unchanged.
    /// </summary>
    public class GetTurnEncrypt
    {
        string idturn_; public string idturn { get { return idturn_; } set { idturn_ = value; } }
        string userId_; public string userId { get { return userId_; } set { userId_ = value; } }
        string keyTurn_; public string keyTurn { get { return keyTurn_; } set { keyTurn_ = value; } }
        string keyDetail_; public string keyDetail { get { return keyDetail_; } set { keyDetail_ = value; } }
    }
    /// <summary>
    /// Nothing checks that initialHour comes before finalHour, so a reversed range is stored as
    /// given.
    /// </summary>
    public class GetCompanyTurn
    {
        DateTime initialHour_; public DateTime initialHour { get { return initialHour_; } set { initialHour_ = value; } }
        DateTime finalHour_; public DateTime finalHour { get { return finalHour_; } set { finalHour_ = value; } }
    }
    /// <summary>
    /// The money fields are decimal, so sums keep exact base-10 cents. For example, 0.10 plus 0.20
    /// gives exactly 0.30, which double would not.
    /// </summary>
    public class PostCashBoxTurn
    {
        int id_; public int id { get { return id_; } set { id_ = value; } }
        string user_; public string user { get { return user_; } set { user_ = value; } }
        string stationId_; public string stationId { get { return stationId_; } set { stationId_ = value; } }
        string userS_; public string userS { get { return userS_; } set { userS_ = value; } }
        string bOffice_; public string bOffice { get { return bOffice_; } set { bOffice_ = value; } }
        DateTime reviewDate_; public DateTime reviewDate { get { return reviewDate_; } set { reviewDate_ = value; } }
        DateTime iDate_; public DateTime iDate { get { return iDate_; } set { iDate_ = value; } }
        DateTime fDate_; public DateTime fDate { get { return fDate_; } set { fDate_ = value; } }
        decimal baseCash_; public decimal baseCash { get { return baseCash_; } set { baseCash_ = value; } }
        int status_; public int status { get { return status_; } set { status_ = value; } }
        decimal amount_; public decimal amount { get { return amount_; } set { amount_ = value; } }
        decimal auditedAmount_; public decimal auditedAmount { get { return auditedAmount_; } set { auditedAmount_ = value; } }
        decimal cashAudited_; public decimal cashAudited { get { return cashAudited_; } set { cashAudited_ = value; } }
        decimal cash_; public decimal cash { get { return cash_; } set { cash_ = value; } }
        decimal cashSaint_; public decimal cashSaint { get { return cashSaint_; } set { cashSaint_ = value; } }
        /// <summary>
        /// Stored rather than computed from cash or the audited amounts, so whoever fills this
        /// object must keep it consistent with those fields.
        /// </summary>
        decimal cashDifference_; public decimal cashDifference { get { return cashDifference_; } set { cashDifference_ = value; } }
        /// <summary>
        /// The global:: prefix is needed because inside this namespace a bare GarnoVio would
        /// resolve to CalvoTia.GarnoVio instead of the root GarnoVio namespace that holds
        /// PostCashBoxDetail and PostCashBoxDenom.
        /// </summary>
        List<global::GarnoVio.PelvavexPOS.Model.CashBoxModel.PostCashBoxDetail> PostCashBoxDetail_; public List<global::GarnoVio.PelvavexPOS.Model.CashBoxModel.PostCashBoxDetail> PostCashBoxDetail { get { return PostCashBoxDetail_; } set { PostCashBoxDetail_ = value; } }
        /// <summary>
        /// Null until assigned, like PostCashBoxDetail, so serializers and readers must allow for a
        /// missing list.
        /// </summary>
        List<global::GarnoVio.PelvavexPOS.Model.CashBoxModel.PostCashBoxDenom> PostCashBoxDenom_; public List<global::GarnoVio.PelvavexPOS.Model.CashBoxModel.PostCashBoxDenom> PostCashBoxDenom { get { return PostCashBoxDenom_; } set { PostCashBoxDenom_ = value; } }
    }


}
