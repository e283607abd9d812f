/*
 * Serves contingency data for offline use over HTTP under api/Contingency, with basic
 * authorization and a CORS policy applied to every action. Each action follows the same path: it
 * puts a fresh anonymous DTO into the inherited _oResp field, opens a TContingeny_BLL in a using
 * block, awaits one query and stores the returned DTO back into _oResp, then builds the response
 * with TReturnHttpAnonymous. Most GET actions differ only in the TApp_DataAccessEnum value passed
 * to GetContingency_OffLine. MultiCurrency, Master and the two POST actions build the BLL with
 * GetAuthKey(), while Sales passes the key as a method argument. Failures inside the BLL become an
 * error on the DTO instead of an exception.
 */
using System.Threading.Tasks;
using GarnoVio.Project.Model;
using GarnoVio.Project.DataAccess;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// These class-level attributes apply to every action below, so no action declares its own
    /// authorization or CORS policy.
    /// </summary>
    [BasicAuthorize("")]
    [Route("api/Contingency")]
    [EnableCors("AllowAllHeaders")]
    public class TContingeny_Controller : TBaseGeneric_Controller
    {
        public TContingeny_Controller() { }

        ~TContingeny_Controller() { }

        /// <summary>
        /// GET api/Contingency/Light asks for the light contingency version.
        /// </summary>
        [HttpGet, Route("Light")]
        public async Task<IActionResult> GetOfflineLight()
        {
            try
            {
                // _oResp is assigned before the inner try so the catch below always has a DTO from
                // this call to write into. A value left from an earlier assignment is never
                // returned.
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    // The using block disposes the BLL whether the awaited query completes or
                    // throws.
                    using (TContingeny_BLL Datos = new TContingeny_BLL())
                    {
                        // The enum value alone selects which contingency dataset the BLL returns.
                        // Its DTO replaces the one created above.
                        _oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_VERSION_LIGHT);
                    }
                }
                catch (System.Exception ex)
                {
                    // When the query throws, the assignment above never happens, so the message
                    // lands on the fresh DTO and the request still ends through
                    // TReturnHttpAnonymous.
                    _oResp.InternalServerError_EN(ex.Message);
                }
                // No argument is passed, so the result is built from the shared _oResp field set
                // above.
                return TReturnHttpAnonymous();
            }
            catch (System.Exception ex)
            {
                // Only failures outside the inner try reach this catch, that is, DTO construction
                // or building the result, and they propagate to the caller.
                throw ex;
            }
        }

		/// <summary>
		/// GET api/Contingency/Medium follows the same sequence as Light, with the medium version
		/// value.
		/// </summary>
		[HttpGet, Route("Medium")]
		public async Task<IActionResult> GetOfflineMedium()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_VERSION_MEDIUM);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// GET api/Contingency/Client asks for the customer contingency data.
		/// </summary>
		[HttpGet, Route("Client")]
		public async Task<IActionResult> GetClientOffline()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_COSTUMER);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// GET api/Contingency/Item asks for the item contingency data.
		/// </summary>
		[HttpGet, Route("Item")]
		public async Task<IActionResult> GetItemtOffline()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_ITEM);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// GET api/Contingency/CodBar asks for the bar-code contingency data.
		/// </summary>
		[HttpGet, Route("CodBar")]
		public async Task<IActionResult> GetCodBarOffline()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_CODEBAR);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// GET api/Contingency/Part asks for part data.
		/// </summary>
		[HttpGet, Route("Part")]
		public async Task<IActionResult> GetPartOffline()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_PART);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// GET api/Contingency/Exist asks for the exist dataset.
		/// </summary>
		[HttpGet, Route("Exist")]
		public async Task<IActionResult> GetExistOffline()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_EXIST);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// GET api/Contingency/Lot asks for lot data.
		/// </summary>
		[HttpGet, Route("Lot")]
		public async Task<IActionResult> GetLotOffline()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_LOT);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// GET api/Contingency/Tax asks for tax data.
		/// </summary>
		[HttpGet, Route("Tax")]
		public async Task<IActionResult> GetTaxOffline()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_TAX);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// GET api/Contingency/Serial asks for serial data.
		/// </summary>
		[HttpGet, Route("Serial")]
		public async Task<IActionResult> GetSerialffline()
		{
			try
			{
				_oResp = new Package.DTO.TInfo_Anonymous_DTO();
				try
				{
					using (TContingeny_BLL Datos = new TContingeny_BLL())
					{
						_oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_SERIAL);
					}
				}
				catch (System.Exception ex)
				{
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// GET api/Contingency/MultiCurrency uses the same query method as the routes above.
		/// </summary>
		[HttpGet, Route("MultiCurrency")]
        public async Task<IActionResult> GetMultiCurrency()
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    // This is the first action here that hands the caller's auth key to the BLL
                    // constructor, so the BLL holds the key for the whole query.
                    using (TContingeny_BLL Datos = new TContingeny_BLL(GetAuthKey()))
                    {
                        _oResp = await Datos.GetContingency_OffLine(TApp_DataAccessEnum.CONTINGENCY_MULTICURRENCY);
                    }
                }
                catch (System.Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                }
                return TReturnHttpAnonymous();
            }
            catch (System.Exception ex)
            {
                throw ex;                                    
            }
        }

        /// <summary>
        /// The date arrives as the raw URL segment and is passed on as a string. This action does
        /// not parse or validate it.
        /// </summary>
        [HttpGet,Route("Sales/{sDate}")]
        public async Task<IActionResult> GetSales(string sDate)
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    using (TContingeny_BLL Datos = new TContingeny_BLL())
                    {
                        // The auth key goes to the method call here, not to the constructor.
                        _oResp = await Datos.GetSales(GetAuthKey(),sDate);
                    }
                }
                catch (System.Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                }
                return TReturnHttpAnonymous();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This action shares the name GetSales with the action above but has two parameters and
        /// its own route, Master/{sDate}/Country/{sCountry}.
        /// </summary>
        [HttpGet, Route("Master/{sDate}/Country/{sCountry}")]
        public async Task<IActionResult> GetSales(string sDate, string sCountry)
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    using (TContingeny_BLL Datos = new TContingeny_BLL(GetAuthKey()))
                    {
                        // Both route segments are forwarded unchanged to GetMaster.
                        _oResp = await Datos.GetMaster(sDate, sCountry);
                    }
                }
                catch (System.Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                }
                return TReturnHttpAnonymous();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// POST api/Contingency/Load takes the JSON request body, bound into TLoad_Model, and
        /// passes it to the BLL as is.
        /// </summary>
        [HttpPost,Route("Load")]
        public async Task<IActionResult> TPost_Load([FromBody] TLoad_Model obj)
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    using (TContingeny_BLL Datos = new TContingeny_BLL(GetAuthKey()))
                    {
                        // The BLL result replaces the fresh DTO. On failure the fresh DTO carries
                        // the error message instead.
                        _oResp = await Datos.TPost_Load(obj);
                    }
                }
                catch (System.Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                }
                // Unlike the GET actions, the POST actions pass _oResp explicitly to
                // TReturnHttpAnonymous.
                return TReturnHttpAnonymous(_oResp);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// POST api/Contingency/Load/Boffice takes the same model as Load but sends it to
        /// TPost_LoadSucu.
        /// </summary>
        [HttpPost]
        [Route("Load/Boffice")]
        public async Task<IActionResult> TPost_LoadSucu([FromBody] TLoad_Model obj)
        {

            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                try
                {
                    using (TContingeny_BLL Datos = new TContingeny_BLL(GetAuthKey()))
                    {
                        // The same keyed BLL construction as Load is used here, so the two POST
                        // routes differ only in the BLL method they call.
                        _oResp = await Datos.TPost_LoadSucu(obj);
                    }
                }
                catch (System.Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                }
                // The response is built from the DTO passed here, whether it came from the BLL or
                // carries the caught error.
                return TReturnHttpAnonymous(_oResp);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
    }
}
