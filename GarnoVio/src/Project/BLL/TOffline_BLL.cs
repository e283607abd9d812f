using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Offline synchronisation of TOffline_Controller against the ERP database of the key: every call runs the
    /// ERP stored procedure of the same name (Post_MasterSP: the one named by the caller) with its values as
    /// parameters and answers its result sets; an unreachable server answers 500 with the error text.
    /// </summary>
    public class TOffline_BLL : TBase_GarnoVioProject
    {
        public TOffline_BLL(string sKey) : base(sKey) { }

        public TOffline_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        #region Download (since a date)
        public Task<TInfo_Anonymous_DTO> GetOfflineLight(string sDate) => Exec(nameof(GetOfflineLight), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetOfflineMedium(string sDate) => Exec(nameof(GetOfflineMedium), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetItemOffline(string sDate) => Exec(nameof(GetItemOffline), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetCodBarOffline(string sDate) => Exec(nameof(GetCodBarOffline), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetPartOffline(string sDate) => Exec(nameof(GetPartOffline), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetClientOffline(string sDate, string sFrom, string sTo) => Exec(nameof(GetClientOffline), ("@date", sDate), ("@from", sFrom), ("@to", sTo));
        public Task<TInfo_Anonymous_DTO> GetExistXDepoOffline(string sDate) => Exec(nameof(GetExistXDepoOffline), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetLotOffline(string sDate) => Exec(nameof(GetLotOffline), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetTaxOffline(string sDate) => Exec(nameof(GetTaxOffline), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetSerialOffline(string sDate) => Exec(nameof(GetSerialOffline), ("@date", sDate));
        public Task<TInfo_Anonymous_DTO> GetFormula(string sDate) => Exec(nameof(GetFormula), ("@date", sDate));
        #endregion

        #region Login
        public Task<TInfo_Anonymous_DTO> PostLogin(string sAuth, LoginModel.GetLogin oModel, string sIsBackground, string sIsIgnoreTime)
            => Exec(nameof(PostLogin), ("@userId", oModel?.userId), ("@password", oModel?.password), ("@isBackground", sIsBackground), ("@isIgnoreTime", sIsIgnoreTime));

        public Task<TInfo_Anonymous_DTO> PostLoginSync(string sUsername, string sPassword, string sIsBackground, string sIsIgnoreTime)
            => Exec(nameof(PostLoginSync), ("@userId", sUsername), ("@password", sPassword), ("@isBackground", sIsBackground), ("@isIgnoreTime", sIsIgnoreTime));
        #endregion

        #region Company / master data
        public Task<TInfo_Anonymous_DTO> TUser_CompanySync_ALL(string sModules) => Exec(nameof(TUser_CompanySync_ALL), ("@modules", sModules));

        public Task<TInfo_Anonymous_DTO> PostCompanySync(string sKey, string sCompanyCode, string sMac) => Exec(nameof(PostCompanySync), ("@companyCode", sCompanyCode), ("@mac", sMac));

        public Task<TInfo_Anonymous_DTO> RegisterIO(TMasterSP_Json_Model oModel) => Exec(nameof(RegisterIO), ("@json", oModel?.json));

        /// <summary>Runs the procedure named by the caller with the JSON text (GET/POST api/Offline/MasterSP).</summary>
        public Task<TInfo_Anonymous_DTO> Post_MasterSP(string sSpName, string sJson) => Exec(sSpName, ("@json", sJson));
        #endregion

        /// <summary>Runs the procedure on the ERP connection of the key; its result sets are the answer.</summary>
        public Task<TInfo_Anonymous_DTO> Exec(string sProcedure, params (string sName, object oValue)[] aParams)
        {
            return Task.Run(() =>
            {
                TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();
                try
                {
                    using (SqlConnection oCnx = new SqlConnection(BD))
                    using (SqlCommand oCmd = new SqlCommand(sProcedure, oCnx) { CommandType = CommandType.StoredProcedure })
                    {
                        foreach (var p in aParams)
                            oCmd.Parameters.AddWithValue(p.sName, p.oValue ?? DBNull.Value);
                        DataSet oDs = new DataSet();
                        using (SqlDataAdapter oDa = new SqlDataAdapter(oCmd))
                            oDa.Fill(oDs);
                        if (oDs.Tables.Count == 1)
                            oResp.OK(oDs.Tables[0]);
                        else
                            oResp.OK(oDs);
                    }
                }
                catch (Exception ex)
                {
                    oResp.InternalServerError_EN(sProcedure + ": " + ex.Message);
                }
                _oResp = oResp;
                return oResp;
            });
        }
    }
}
