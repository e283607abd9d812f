using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// The helpers the other pieces of TOffline_Controller call: the reply of _oResp, the caller's key, and the
    /// master-data handlers that run the ERP procedure of their name through TOffline_BLL.
    /// </summary>
    public partial class TOffline_Controller : TBaseGeneric_Controller
    {
        #region Replies from _oResp
        private IActionResult DefaultReturn() => TReturnHttpAnonymous();
        private IActionResult R_Resp() => TReturnHttpAnonymous();
        private IActionResult GetActionResult() => TReturnHttpAnonymous();
        private IActionResult SendHTTPResp() => TReturnHttpAnonymous();
        private IActionResult ToResJson() => new JsonResult(_oResp.Data) { StatusCode = (int)_oResp.StatusCode };

        private IActionResult TReturnHttpInternalServerErrorEN(string sMessage)
        {
            _oResp = new TInfo_Anonymous_DTO();
            _oResp.InternalServerError_EN(sMessage);
            return TReturnHttpAnonymous();
        }

        private IActionResult TReturnHttpAnonymous(TInfo_Anonymous_DTO obj, int nStatusCode) => StatusCode(nStatusCode, obj.Data);

        private async Task<IActionResult> TReturn_Process(Func<Task<IActionResult>> fProcess)
        {
            try { return await fProcess(); }
            catch (Exception ex) { return TReturnHttpInternalServerErrorEN(ex.Message); }
        }

        private async Task<IActionResult> TReturn_Process(Func<Task<TInfo_Anonymous_DTO>> fProcess)
        {
            try { return TReturnHttpAnonymous(await fProcess()); }
            catch (Exception ex) { return TReturnHttpInternalServerErrorEN(ex.Message); }
        }
        #endregion

        /// <summary>The caller's key (HttpContext.Items["clientId"], set by BasicAuthorize).</summary>
        private string CurrentUserInfo => GetAuthKey();

        private string ActionName(string sName) => sName;

        #region Master-data handlers (ERP procedure of the handler's name; @name is the action name)
        private async Task<IActionResult> MasterSP(string sProcedure, string sName, TMasterSP_Json_Model oModel)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (TOffline_BLL oBLL = new TOffline_BLL(GetAuthKey()))
                {
                    _oResp = await oBLL.Exec(sProcedure, ("@name", sName), ("@json", oModel?.json));
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return ToResJson();
        }

        private Task<IActionResult> Update_MasterSPiOnline(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(Update_MasterSPiOnline), sName, o);
        private Task<IActionResult> Update_MasterSPOffline(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(Update_MasterSPOffline), sName, o);
        private Task<IActionResult> dt_GetMasterPublish(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dt_GetMasterPublish), sName, o);
        private Task<IActionResult> dt_GetMasterUnpublish(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dt_GetMasterUnpublish), sName, o);
        private Task<IActionResult> dtMasterGetOutletsGrouped(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dtMasterGetOutletsGrouped), sName, o);
        private Task<IActionResult> dtStationType(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dtStationType), sName, o);
        private Task<IActionResult> dtCharStation(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dtCharStation), sName, o);
        private Task<IActionResult> dtStationInfo(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dtStationInfo), sName, o);
        private Task<IActionResult> dtStationGrid(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dtStationGrid), sName, o);
        private Task<IActionResult> dt_GetStationGrid(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dt_GetStationGrid), sName, o);
        private Task<IActionResult> dtFirstXXStation(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dtFirstXXStation), sName, o);
        private Task<IActionResult> dt_ConfigStationsAll(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dt_ConfigStationsAll), sName, o);
        private Task<IActionResult> dt_GetStationbyPathName(string sName, TMasterSP_Json_Model o) => MasterSP(nameof(dt_GetStationbyPathName), sName, o);

        /// <summary>Company master upload (.8): the procedure PostMasterSync_V3 with the action code of the master type.</summary>
        private Task<IActionResult> PostMasterSync_V3(string sActionCode, TMasterSP_Json_Model o) => MasterSP(nameof(PostMasterSync_V3), sActionCode, o);
        #endregion

        #region Offline invoicing (.7): ERP procedures called with the JSON text
        private async Task<TInfo_Anonymous_DTO> Json(string sProcedure, TMasterSP_Json_Model oEntity)
        {
            try
            {
                using (TOffline_BLL oBLL = new TOffline_BLL(GetAuthKey()))
                {
                    return await oBLL.Exec(sProcedure, ("@json", oEntity?.json));
                }
            }
            catch (Exception ex)
            {
                TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();
                oResp.InternalServerError_EN(ex.Message);
                return oResp;
            }
        }

        private Task<IActionResult> SimplitPOS(TInfo_Anonymous_DTO oResp)
        {
            _oResp = oResp;
            return Task.FromResult(TReturnHttpAnonymous());
        }
        #endregion
    }

    /// <summary>Action codes of the company master uploads (TOffline_Controller.CompanyMasterSync).</summary>
    public static class sAc_IO_CD
    {
        public const string Offline_PostCustomerSync_AC = nameof(Offline_PostCustomerSync_AC);
        public const string Offline_PostSupplierSync_AC = nameof(Offline_PostSupplierSync_AC);
        public const string Offline_PostProductSync_AC = nameof(Offline_PostProductSync_AC);
        public const string Offline_PostIngredientSync_AC = nameof(Offline_PostIngredientSync_AC);
        public const string Offline_PostProductGSync_AC = nameof(Offline_PostProductGSync_AC);
    }

    /// <summary>Procedure names read from appsettings.json, section AppSettings:StoreProcedures ("" when absent).</summary>
    public static class AppSettings
    {
        public static class StoreProcedures
        {
            public static string CargarGrid => AppSettingsShared.GetKeyValue("StoreProcedures:CargarGrid");
            public static string Insertar => AppSettingsShared.GetKeyValue("StoreProcedures:Insertar");
        }
    }

    public static class TInfo_Constant
    {
        public enum StatusInfoProcess { Successful_Process = 200 }
    }

    public enum TErrorCode { LIC_TFHKA }

    public static class TUtilStatic
    {
        /// <summary>"a, b;c" → "a,b,c": the module list in the form the company sync takes.</summary>
        public static string GetParseArrayToJoin(string sList)
        {
            return string.Join(",", (sList ?? "").Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0));
        }

        /// <summary>The HTTP code of a process status under a licence code.</summary>
        public static (int ReturnValue, TErrorCode Code) StatusCode(TInfo_Constant.StatusInfoProcess eStatus, TErrorCode eCode)
        {
            return ((int)eStatus, eCode);
        }
    }
}
