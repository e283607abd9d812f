namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Payment codes of the two cash rows of the cash box report by user (PelvavexPOS/DAL/CashBoxDAL.DenominationReportScopes):
    /// the counted cash ("CASH", the id CashBoxDAL.ReportV2Rows gives the cash instrument) and the cash fund
    /// (base), named after its row's label CB_CashBase.
    /// </summary>
    public static class TPaymentType
    {
        public const string CodeCash = "CASH";
        public const string CodeBase = "BASE";
    }
}
