/*
 * Exposes HTTP endpoints for offline company data sync. The five POST actions each hand
 * PostMasterSync_V3 their own sAc_IO_CD action code and the posted body, so they differ only in
 * route and code. The GET action asks TOffline_BLL for company sync data by sCompanyCode and sMac,
 * keeping the result in the shared _oResp field before returning SendHTTPResp().
 */
namespace GarnoVio.Project.BLL
{
	using Microsoft.AspNetCore.Mvc;
	using System;
	using System.Threading.Tasks;
	using GarnoVio.Package.DTO;
	using GarnoVio.Project.Model;

	public partial class TOffline_Controller : TBaseGeneric_Controller
	{
		#region Master

		/// <summary>
		/// The route's sCompanyCode is not bound to a parameter here; only the action code and the
		/// body reach PostMasterSync_V3.
		/// </summary>
		[HttpPost("PostCustomerSync/{sCompanyCode}")]
		public async Task<IActionResult> Offline_PostCustomerSync_AC(TMasterSP_Json_Model MasterGeneric_SP_Json_Model)
		{
			return await PostMasterSync_V3(sAc_IO_CD.Offline_PostCustomerSync_AC, MasterGeneric_SP_Json_Model);
		}

		[HttpPost("PostSupplierSync/{sCompanyCode}")]
		public async Task<IActionResult> Offline_PostSupplierSync_AC(TMasterSP_Json_Model MasterGeneric_SP_Json_Model)
		{
			return await PostMasterSync_V3(sAc_IO_CD.Offline_PostSupplierSync_AC, MasterGeneric_SP_Json_Model);
		}

		[HttpPost("PostProductSync/{sCompanyCode}")]
		public async Task<IActionResult> Offline_PostProductSync_AC(TMasterSP_Json_Model MasterGeneric_SP_Json_Model)
		{
			return await PostMasterSync_V3(sAc_IO_CD.Offline_PostProductSync_AC, MasterGeneric_SP_Json_Model);
		}

		[HttpPost("PostIngredientSync/{sCompanyCode}")]
		public async Task<IActionResult> Offline_PostIngredientSync_AC(TMasterSP_Json_Model MasterGeneric_SP_Json_Model)
		{
			return await PostMasterSync_V3(sAc_IO_CD.Offline_PostIngredientSync_AC, MasterGeneric_SP_Json_Model);
		}

		[HttpPost("PostProductGSync/{sCompanyCode}")]
		public async Task<IActionResult> Offline_PostProductGSync_AC(TMasterSP_Json_Model MasterGeneric_SP_Json_Model)
		{
			return await PostMasterSync_V3(sAc_IO_CD.Offline_PostProductGSync_AC, MasterGeneric_SP_Json_Model);
		}

		#endregion

		[HttpGet("GetCompanySync/{sCompanyCode}/{sMac}")]
		public async Task<IActionResult> Offline_GetCompanySync_AC(string sCompanyCode, string sMac)
		{
			// Reset before the try so the catch has a fresh object to mark even when GetAuthKey or
			// the TOffline_BLL constructor throws.
			_oResp = new TInfo_Anonymous_DTO();

			try
			{
				// The using block disposes the BLL however the block exits, including when
				// PostCompanySync throws.
				using (TOffline_BLL o_Offline_BLL = new TOffline_BLL(GetAuthKey()))
				{
					_oResp = await o_Offline_BLL.PostCompanySync(GetAuthKey(), sCompanyCode, sMac);
				}
			}
			catch (Exception oEx)
			{
				// The exception ends here as an error status holding only its message.
				_oResp.InternalServerError_EN(oEx.Message);
			}

			return SendHTTPResp();
		}
	}
}
