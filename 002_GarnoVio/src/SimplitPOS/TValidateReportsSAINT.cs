using GarnoVio.Package.DTO;

using GarnoVio.SimplitPOS.BLL;

namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Static entry points that open a TReportsSAINT_BLL for one key and run the layout check
    /// synchronously.
    /// </summary>
    public static class TValidateReportsSAINT
    {
        #region Properties
        public static string GetValidateFormat
        {
            get
            {
                return GarnoVio.SimplitPOS.TReportsSAINTQuery.GetValidateFormat;
            }
        }
        #endregion //Properties

        #region General Methods
        #region TF
        /// <summary>
        /// Blocks on the task's Result, so the caller waits for the whole check; TApp.IsRelease is
        /// passed as the UpdateAll flag.
        /// </summary>
        public static TInfoEstatus_DTO TFValidateFormat(string sKey, string sApp, string sFormatName, string sExt = ".rtm")
        {
            TInfoEstatus_DTO oResp = new TInfoEstatus_DTO();
            using (TReportsSAINT_BLL dBLL = new TReportsSAINT_BLL(sKey))
            {
                oResp = dBLL.ValidateFormat(sApp, sFormatName, sExt, TApp.IsRelease).Result;
            }
            return oResp;
        }
        #endregion //TF

        #region TM
        /// <summary>
        /// Same check as TFValidateFormat but discards the status, so failures are not reported to
        /// the caller.
        /// </summary>
        public static void TMValidateFormat(string sKey, string sApp, string sFormatName, bool updateAll = false, string sExt = ".rtm")
        {
            using (TReportsSAINT_BLL dBLL = new TReportsSAINT_BLL(sKey))
            {
                var oResp = dBLL.ValidateFormat(sApp, sFormatName, sExt, updateAll).Result;
            }
        }
        #endregion //TM
        #endregion // General Methods
    }
}
