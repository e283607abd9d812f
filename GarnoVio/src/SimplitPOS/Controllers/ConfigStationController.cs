/*
 * Serves the api/Station HTTP endpoints that read and change station configuration: station lists
 * and detail, peripherals, item and category visibility, tiles per page, station types,
 * categories, unassigning and migration. Most actions follow one pattern. Each reads the auth key
 * with GetAuthKey, opens a ConfigStationDAL in a using block so it is disposed when the call
 * returns, awaits one DAL method, and hands the resulting DTO to an inherited response helper.
 * Exceptions are caught inside each action, so errors reach the response helper as status data
 * instead of escaping the action.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Model.ConfigStationModel;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;

namespace GarnoVio.SimplitPOS.Controllers
{
	/// <summary>
	/// Every action is reached under api/Station, produces JSON, and carries the "AllowAllHeaders"
	/// CORS policy and the BasicAuthorize filter.
	/// </summary>
	[EnableCors("AllowAllHeaders")]
	[Route("api/Station")]
	[Produces("application/json")]
	[BasicAuthorize("")]
	public class ConfigStationController : BaseGeneric_Controller
	{
		#region Constructor


		/// <summary>
		/// Holds no state, because each action builds and disposes its own ConfigStationDAL.
		/// </summary>
		public ConfigStationController()
        {

        }
		[HttpGet]
		[Route("Config")]

		public async Task<IActionResult> GetConfigStation(string boffice = "00000", string name = "", string lang = "ES")
		{
			// The DTO is created before the try block so the catch can still set Info on it when
			// the DAL constructor or call throws; the response then carries an empty list plus the
			// exception status.
			var _oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericStatus>();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					// boffice, name and lang come from the query string; when they are omitted,
					// the DAL receives "00000", "" and "ES".
					_oDTO = await _oDAL.GetStationEncrypt(strAuth, boffice, name, lang);
				}
			}
			catch (Exception e)
			{
				// For list and class DTOs, only Info is overwritten, so the DTO shape the client
				// expects is kept on failure.
				_oDTO.Info = THelperInfoEstatus.TException(e);
			}
			return TReturnHttpI(_oDTO);
		}

		/// <summary>
		/// The id comes from the route segment, while boffice and lang are read from the query
		/// string.
		/// </summary>
		[HttpGet]
		[Route("Config/Detail/{id}")]
		public async Task<IActionResult> GetConfigStationDetail(
			string boffice = "00000", string id = "", string lang = "ES")
		{
			var _oDTO = new TClassGeneric_DTO<TInfoEstatus_DTO, StationDetailV2>();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					// Passes true as the final argument to the V2 detail lookup.
					_oDTO = await _oDAL.GetConfigStationDetailEncryptV2(strAuth, boffice, id, lang, true);
				}
			}
			catch (Exception e)
			{
				_oDTO.Info = THelperInfoEstatus.TException(e);
			}
			return TReturnHttpI(_oDTO);
		}

		/// <summary>
		/// id has no default, so it is the one query value without a fallback; bOffice binds
		/// regardless of letter case.
		/// </summary>
		[HttpGet]
		[Route("")]
		public async Task<IActionResult> GetStation(
			string id, string bOffice = "00000", string lang = "ES")
		{
			var _oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					// The DAL receives bOffice before id, which is the reverse of this action's
					// parameter order.
					_oDTO = await _oDAL.GetStationEncryptNo(strAuth, bOffice, id, lang);
				}
			}
			catch (Exception e)
			{
				_oDTO.Info = THelperInfoEstatus.TException(e);
			}
			return TReturnHttpI(_oDTO);
		}
		[HttpPost]
		[Route("Config")]

		public async Task<IActionResult> PostConfigStation([FromBody] ConfigStationModel.PostStation obody, string bOffice = "00000", string lang = "ES")
		{
			
				var _oDTO = new TInfoEstatus_DTO();
			string strAuth = GetAuthKey();
			try
				{
					using (var _oDAL = new ConfigStationDAL())
					{
						// Only the auth key, the body and lang reach the DAL.
						_oDTO = await _oDAL.PostConfigStation(strAuth,obody, lang);
					}
				
			}
			catch (Exception e)
			{
				// Here the DTO is only a status object, so the exception status replaces it whole
				// instead of filling Info.
				_oDTO = THelperInfoEstatus.TException(e);
			}
			return TCreated(_oDTO);
		}
		/// <summary>
		/// This overload shares the name PostConfigStation but has its own route and takes a
		/// PostPeripheric body, so MVC tells the two apart by route.
		/// </summary>
		[HttpPost]
		[Route("Config/Peripheric")]
		public async Task<IActionResult> PostConfigStation(
			[FromBody] ConfigStationModel.PostPeripheric obody, string lang = "ES")
		{
			var _oDTO = new TInfoEstatus_DTO();
			var strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
                    _oDTO = await _oDAL.PostConfigPeripheric(strAuth, obody, lang);
				}
			}
			catch (Exception e)
			{
				_oDTO = THelperInfoEstatus.TException(e);
			}
			return TCreated(_oDTO);
		}

		[HttpPost]
        [Route("ConfigItems")]
		public async Task<IActionResult> ConfigItem(
			[FromBody] ConfigStationModel.CofigHideItem obody, string lang = "ES")
		{
			var dto = new TInfo_Anonymous_DTO();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					// Uses the anonymous DTO type, whose errors are set through helper methods
					// rather than by assigning THelperInfoEstatus output.
					dto = await _oDAL.PostConfigItem(GetAuthKey(), obody, lang);
				}
			}
			catch (Exception)
			{
				// The exception detail is dropped; the client gets a fixed code and the localized
				// text from Message.ErrorMessage for lang.
				dto.InternalServerError_EN("INTERNAL_SERVER_ERROR", Message.ErrorMessage(lang));
			}
			return TReturnHttpAnonymous(dto);
		}
		
		/// <summary>
		/// Takes the same CofigHideItem body as ConfigItem and differs from it only in calling
		/// PostConfigCategory.
		/// </summary>
		[HttpPost]
		[Route("ConfigCategory")]
        public async Task<IActionResult> ConfigCategory(
	        [FromBody] ConfigStationModel.CofigHideItem obody, string lang = "ES")
        {
	        var dto = new TInfo_Anonymous_DTO();
	        try
	        {
		        using (var _oDAL = new ConfigStationDAL())
		        {
			        dto = await _oDAL.PostConfigCategory(GetAuthKey(), obody, lang);
		        }
	        }
	        catch (Exception)
	        {
		        dto.InternalServerError_EN("INTERNAL_SERVER_ERROR", Message.ErrorMessage(lang));
	        }
	        return TReturnHttpAnonymous(dto);
        }

		[HttpPut]
		[Route("Config/{id}")]

		public async Task<IActionResult> PutConfigStation(
			[FromBody] ConfigStationModel.PutStation obody, string id = "", string lang = "ES")
		{
			var _oDTO = new TInfoEstatus_DTO();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					// Unlike the other DAL calls, this one takes the route id ahead of the auth
					// key.
					_oDTO = await _oDAL.PutConfigStation(id, strAuth, obody, lang);
				}
			}
			catch (Exception e)
			{
				_oDTO = THelperInfoEstatus.TException(e);
			}
			return TCreated(_oDTO);
		}

		[HttpPut]
		[Route("Unassign/{id}")]
		public async Task<IActionResult> UnassignStation(
			 string id = "")
		{
			var _oDTO = new TInfoEstatus_DTO();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					// Receives only the auth key and the route id; no language is passed, so any
					// message comes from the DAL's own default.
					_oDTO = await _oDAL.UnassignStat(strAuth,id);
				}
			}
			catch (Exception e)
			{
				_oDTO = THelperInfoEstatus.TException(e);
			}
			return TGenericResp(_oDTO);
		}
		[HttpGet]
		[Route("Types")]

		public async Task<IActionResult> GetStationType()
		{
			var _oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, StationType>();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					// Needs nothing but the auth key, so the types returned depend only on the
					// caller's credentials.
					_oDTO = await _oDAL.GetStationType(strAuth);
				}
			}
			catch (Exception e)
			{
				_oDTO.Info = THelperInfoEstatus.TException(e);
			}
			return TReturnHttpI(_oDTO);
		}

		[HttpGet]
		[Route("Category")]

		public async Task<IActionResult> GetCategoryConf()
		{
			var _oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					_oDTO = await _oDAL.GetCategoryConf(strAuth);
				}
			}
			catch (Exception e)
			{
				_oDTO.Info = THelperInfoEstatus.TException(e);
			}
			return TReturnHttpI(_oDTO);
		}
		/// <summary>
		/// This overload of GetCategoryConf reads category from the route, so a segment that does
		/// not parse as int fails to bind; stationId is read from the query string.
		/// </summary>
		[HttpGet]
		[Route("Item/{category}")]

		public async Task<IActionResult> GetCategoryConf(string stationId, int category)
		{
			var _oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, GetItemByCat>();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{
					_oDTO = await _oDAL.GetItemsByCat(strAuth, stationId, category);
				}
			}
			catch (Exception e)
			{
				_oDTO.Info = THelperInfoEstatus.TException(e);
			}
			return TReturnHttpI(_oDTO);
		}

		[HttpPut]
		[Route("TilesPerPage/{id}")]
		public async Task<IActionResult> TitlesPerPage(
			string id, [FromBody] ConfigStationModel.PutTitles oBody, string lang = "ES")
		{
		
				var _oDTO = new TInfoEstatus_DTO();
			string strAuth = GetAuthKey();
			try
				{
					using (var _oDAL = new ConfigStationDAL())
					{
						// The route id, the tile body and lang are all forwarded to PutTtitles,
						// and the result goes out through TGenericResp, as with Unassign.
						_oDTO = await _oDAL.PutTtitles(strAuth,id,oBody,lang);
					}
				
			}
			catch (Exception e)
			{
				_oDTO = THelperInfoEstatus.TException(e);
			}
			return TGenericResp(_oDTO);
		}
		


        [HttpGet]
		[Route("Printer")]

		public async Task<IActionResult> GetStationPrinter(string lang)
		{
			var _oDTO = new TListGeneric_DTO<TInfoEstatus_DTO, StationPrinterV2>();
			string strAuth = GetAuthKey();
			try
			{
				using (var _oDAL = new ConfigStationDAL())
				{

                }
			}
			catch (Exception e)
			{
				_oDTO.Info = THelperInfoEstatus.TException(e);
			}
			return TReturnHttpI(_oDTO);
		}

		[HttpGet]
		[Route("MigrateAll")]

		public async Task<IActionResult> Migrate()
		{
			string strAuth = GetAuthKey();
			var d = new TInfo_Anonymous_DTO();

			try
			{
				using (ConfigStationDAL _oDAL=new ConfigStationDAL())
				{
					_oDAL.MigrateStationDigital(strAuth);
				}
			}
			catch (Exception e)
			{
				// On failure, the response carries the fixed text "migration in progress" along
				// with the exception message.
				d.InternalServerError_EN("migration in progress", e.Message);
			}

			return TReturnHttpAnonymous(d);
		}
        #endregion


    }
}
