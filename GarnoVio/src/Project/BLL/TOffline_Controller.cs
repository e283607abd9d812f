/*
 * Exposes the api/Offline HTTP endpoints, which require basic authorization and return JSON, and
 * turns each request into a call on the shared Dispatcher.Instance. No action does work of its
 * own. Each passes a fixed numeric id, the runtime controller type name, the name reported by
 * MethodBase.GetCurrentMethod() and an object array of its bound parameters, then awaits the
 * dispatcher and returns its IActionResult unchanged. The date-keyed actions take the date from
 * the route and an optional isFull flag, and most of them also take NextLot. The other actions
 * carry a language, branch office, station or a JSON body.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Reflection;
using System.Threading.Tasks;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Project.Model;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Net;
using GarnoVio.Project.BLL;
#pragma warning disable 1591

namespace GarnoVio.Project.BLL
{
	[Route("api/Offline")]
    [BasicAuthorize("")]
    [Microsoft.AspNetCore.Mvc.Produces("application/json")]
	[EnableCors("AllowAllHeaders")]
	public partial class TOffline_Controller : TBaseGeneric_Controller
	{
		/// <summary>
		/// Only chains to the base constructor. The controller declares no fields, so each action
		/// depends only on its bound parameters and the dispatcher.
		/// </summary>
		public TOffline_Controller() : base()
		{
		}


		/// <summary>
		/// MVC binds the DateTime from the route segment, and isFull is false when the query string
		/// omits it. Ids rise in steps of four, from 23800 here to 23884 in the last action, so
		/// each action reaches the dispatcher under its own number.
		/// </summary>
		[HttpGet]
        [Route("Light/{dateTran}")]
        public async Task<IActionResult> GetOfflineLight(DateTime dateTran,bool isFull = false )
		{
			// The array is built in parameter order, so reordering it changes which value the
			// dispatcher receives at each position.
			return await Dispatcher.Instance.InvokeAsync(23800, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ dateTran,isFull});
		}


		[HttpGet]
        [Route("Medium/{dateTran}")]
        public async Task<IActionResult> GetOfflineMedium(DateTime dateTran,bool isFull = false )
		{
			return await Dispatcher.Instance.InvokeAsync(23804, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ dateTran,isFull});
		}

     
		/// <summary>
		/// Besides the date and paging values, this takes a branch office that defaults to "00000"
		/// and a seller id that defaults to empty. All five values go to the dispatcher in their
		/// declared order.
		/// </summary>
		[HttpGet]
        [Route("Client/{dateTran}")]
        public async Task<IActionResult> GetClientOffline(DateTime dateTran, string bOffice = "00000", bool isFull = false, int NextLot = 0, string sellerId = "")
		{
			return await Dispatcher.Instance.InvokeAsync(23808, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ dateTran,bOffice,isFull,NextLot,sellerId});
		}

        
		/// <summary>
		/// NextLot defaults to 0 when absent. The Item through Formula actions all send this same
		/// three-value array of date, isFull and NextLot.
		/// </summary>
		[HttpGet]
        [Route("Item/{dateTran}")]
        public async Task<IActionResult> GetItemtOffline(DateTime dateTran,bool isFull = false , int NextLot = 0)
		{
			return await Dispatcher.Instance.InvokeAsync(23812,this.GetType().Name, MethodBase.GetCurrentMethod().Name,new object[] { dateTran,isFull,NextLot });
		}



		[HttpGet]
        [Route("CodBar/{dateTran}")]
        public async Task<IActionResult> GetCodBarOffline(DateTime dateTran,bool isFull = false , int NextLot = 0)
		{
			return await Dispatcher.Instance.InvokeAsync(23816,this.GetType().Name, MethodBase.GetCurrentMethod().Name,new object[] { dateTran,isFull,NextLot });
		}

		[HttpGet]
        [Route("Part/{dateTran}")]
        public async Task<IActionResult> GetPartOffline(DateTime dateTran,bool isFull = false , int NextLot = 0)
		{
			return await Dispatcher.Instance.InvokeAsync(23820,this.GetType().Name, MethodBase.GetCurrentMethod().Name,new object[] { dateTran,isFull,NextLot });
		}

		[HttpGet]
        [Route("Exist/{dateTran}")]
        public async Task<IActionResult> GetExistXDepoOffline(DateTime dateTran,bool isFull = false , int NextLot = 0)
		{
			return await Dispatcher.Instance.InvokeAsync(23824,this.GetType().Name, MethodBase.GetCurrentMethod().Name,new object[] { dateTran,isFull,NextLot });
		}

		[HttpGet]
        [Route("Lot/{dateTran}")]
        public async Task<IActionResult> GetLotOffline(DateTime dateTran,bool isFull = false , int NextLot = 0)
		{
			return await Dispatcher.Instance.InvokeAsync(23828,this.GetType().Name, MethodBase.GetCurrentMethod().Name,new object[] { dateTran,isFull,NextLot });
		}

		[HttpGet]
		[Route("Tax/{dateTran}")]
		public async Task<IActionResult> GetTaxOffline(DateTime dateTran, bool isFull = false, int NextLot = 0)
		{
			return await Dispatcher.Instance.InvokeAsync(23832, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[] { dateTran, isFull, NextLot });
		}

		[HttpGet]
        [Route("Serial/{dateTran}")]
        public async Task<IActionResult> GetSerialOffline(DateTime dateTran,bool isFull = false , int NextLot = 0 )
		{
			return await Dispatcher.Instance.InvokeAsync(23836, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ dateTran,isFull,NextLot});
		}

		[HttpGet]
        [Route("Formula/{dateTran}")]
        public async Task<IActionResult> GetFormulaOffline(DateTime dateTran,bool isFull = false , int NextLot = 0 )
		{
			return await Dispatcher.Instance.InvokeAsync(23840, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ dateTran,isFull,NextLot});
		}

		/// <summary>
		/// This POST has no body model. The lang value binds from non-body values such as the query
		/// string and defaults to "ES".
		/// </summary>
		[HttpPost]
        [Route("User")]
        public async Task<IActionResult>  GetUserSync(string lang ="ES")
		{
          return await Dispatcher.Instance.InvokeAsync(23844, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ lang});
		}

        /// <summary>
        /// Because of NonAction, the HttpPost and Route attributes here register no route. If code
        /// calls the method directly, it still builds a three-value dispatch.
        /// </summary>
        [HttpPost]
        [Route("Login")]
        [NonAction] // POST api/Offline/login is served by Login in TOffline_Controller.LoginSync.cs
		public async Task<IActionResult> PostLogin([FromBody] LoginModel.GetLogin oBody, string bOffice = "00000", string lang ="ES")
		{
            return await Dispatcher.Instance.InvokeAsync(23848, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[] { oBody, bOffice, lang });
		}

        /// <summary>
        /// Answers GET requests. The module value defaults to "ALL" and stationId defaults to
        /// empty.
        /// </summary>
        [HttpGet]
        [Route("LoginSync")]
        public async Task<IActionResult> PostLoginSync(string module = "ALL", string stationId = "", string bOffice = "00000", string lang = "ES")
        {
			return await Dispatcher.Instance.InvokeAsync(23852, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ module, stationId, bOffice, lang });
        }

        [HttpPost]
        [Route("Authorization")]
        public async Task<IActionResult> PostSyncAuth( string bOffice= "00000", string lang ="ES" )
		{
			return await Dispatcher.Instance.InvokeAsync(23856, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ bOffice,lang});
		}

		/// <summary>
		/// The whole AuthTranModelLoginOffline is bound from the JSON body and passed as the only
		/// array element.
		/// </summary>
		[HttpPost]
		[Route("Authorization/Validate")]
        public async Task<IActionResult> PostSyncAuthValidate([FromBody]AuthTranModelLoginOffline body)
		{
			return await Dispatcher.Instance.InvokeAsync(23860, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ body});
		}

		/// <summary>
		/// Shares the Permission path with the GET action below. The HTTP verb picks the action,
		/// and so picks the dispatcher id, 23864 or 23868.
		/// </summary>
		[HttpPost]
		[Route("Permission")]
		public async Task<IActionResult> PostPermissionSync(string lang = "ES")
		{
			return await Dispatcher.Instance.InvokeAsync(23864, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ lang});
		}

		[HttpGet]
		[Route("Permission")]
		public async Task<IActionResult> GetPermissionSync(string lang = "ES")
		{
			return await Dispatcher.Instance.InvokeAsync(23868, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ lang});
		}
        /// <summary>
        /// The stationId value comes from the route segment, not from the query string.
        /// </summary>
        [HttpGet]
		[Route("Station/{stationId}")]
		public async Task<IActionResult> GetStationSync(string stationId,string lang = "ES")
		{
			return await Dispatcher.Instance.InvokeAsync(23872, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ stationId,lang});
        }
        [HttpGet]
		[Route("Boffice")]
		public async Task<IActionResult> GetBoffice(string lang = "ES")
		{
			return await Dispatcher.Instance.InvokeAsync(23876, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ lang});
		}

		[HttpGet]
		[Route("Connection")]
		public async Task<IActionResult> Connection(string lang = "ES")
		{
			return await Dispatcher.Instance.InvokeAsync(23880, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ lang});
		}

        /// <summary>
        /// The JSON body is bound to TMasterSP_Json_Model and forwarded as the only argument under
        /// id 23884.
        /// </summary>
        [HttpPost]
        [Route("MasterSP_Storage")]
        public async Task<IActionResult> Post_MasterSP_Storage([FromBody] TMasterSP_Json_Model obj)
        {
			return await Dispatcher.Instance.InvokeAsync(23884, this.GetType().Name, MethodBase.GetCurrentMethod().Name, new object[]{ obj});
        }
	}
}
#pragma warning restore 1591
