/*
 * Offers static entry points for syncing report formats. Each creates a TReportsSAINT_BLL for the
 * given key, runs ValidateFormat, blocks on its Result and disposes the BLL through using. The
 * class also lists application names as constants and forwards the validation query text.
 */
using GarnoVio.Package.DTO;

using GarnoVio.SimplitPOS.BLL;

namespace GarnoVio.SimplitPOS
{
    public static class TValidateReportsSAINT
    {
        #region SAINT applications
        // Names of the SAINT report applications (tables) whose formats InitDBDAL checks; each is the name
        // after its _s (or _S) prefix.
        public const string _STASERV = "TASERV";
        public const string _sSaSerie = "SaSerie";
        public const string _sSadPcArt = "SadPcArt";
        public const string _sTAAtdv = "TAAtdv";
        public const string _sTATarj = "TATarj";
        public const string _sTAVendedor = "TAVendedor";
        public const string _sTaAPU = "TaAPU";
        public const string _sTaAnticipo = "TaAnticipo";
        public const string _sTaAsiento = "TaAsiento";
        public const string _sTaAta = "TaAta";
        public const string _sTaAviso = "TaAviso";
        public const string _sTaBanco = "TaBanco";
        public const string _sTaBcoCue = "TaBcoCue";
        public const string _sTaBoffice = "TaBoffice";
        public const string _sTaCARG = "TaCARG";
        /// <summary>
        /// The values of _sTaCARG and _sTaCarg differ only in letter case.
        /// </summary>
        public const string _sTaCarg = "TaCarg";
        public const string _sTaChqmvtos = "TaChqmvtos";
        public const string _sTaClie = "TaClie";
        public const string _sTaCondSit = "TaCondSit";
        public const string _sTaContabDetA = "TaContabDetA";
        public const string _sTaContabde = "TaContabde";
        public const string _sTaContr = "TaContr";
        public const string _sTaCxcn = "TaCxcn";
        public const string _sTaDepo = "TaDepo";
        public const string _sTaDoccaja = "TaDoccaja";
        public const string _sTaEntrcheq = "TaEntrcheq";
        public const string _sTaHtDispacth = "TaHtDispacth";
        public const string _sTaImpu = "TaImpu";
        public const string _sTaInfCliDet = "TaInfCliDet";
        public const string _sTaInfItem = "TaInfItem";
        public const string _sTaInfMat = "TaInfMat";
        public const string _sTaItem = "TaItem";
        public const string _sTaItemLoc = "TaItemLoc";
        public const string _sTaMpago = "TaMpago";
        public const string _sTaOferta = "TaOferta";
        public const string _sTaPart = "TaPart";
        public const string _sTaPrecio = "TaPrecio";
        public const string _sTaRecibos = "TaRecibos";
        public const string _sTaSucursal = "TaSucursal";
        public const string _sTaTbcc = "TaTbcc";
        public const string _sTabConv = "TabConv";
        public const string _sTapago = "Tapago";
        public const string _sTmParamsys = "TmParamsys";
        #endregion //SAINT applications

        #region Properties
        /// <summary>
        /// Returns the same text as TReportsSAINTQuery.GetValidateFormat, with no placeholder
        /// substituted.
        /// </summary>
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
        /// Passes TApp.IsRelease as UpdateAll, so that flag decides whether an existing format is
        /// forced to be rewritten. The call waits on the task and returns its status.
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
        /// The status is discarded, so callers get no result back. With the default empty format
        /// name, ValidateFormat returns its required-parameter error without querying the database.
        /// </summary>
        public static void TMValidateFormat(string sKey, string sApp, string sFormatName = "", bool updateAll = false, string sExt = ".rtm")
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
