/*
 * Exposes GET api/Plantilla/GetPlantilla, which opens a TPlantilla_BLL with the request's auth
 * key, awaits its result and returns it through the base controller.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Package.DTO;
using API.BasicAuth.Attributes;

namespace GarnoVio.Project.BLL
{
    [Route("api/Plantilla")]
    [EnableCors("AllowAllHeaders")]
	[BasicAuthorize("")]
	public class TPlantilla_Controller : TBaseGeneric_Controller
	{
		public TPlantilla_Controller() : base() {}
		
		[HttpGet]
        [Route("GetPlantilla")]
        public async System.Threading.Tasks.Task<IActionResult> GetPlantilla()
		{
			try
			{
				OnTraza();
				_oResp = new TInfo_Anonymous_DTO();
				try
				{
					string sToken = GetAuthKey();
					using(var oBLL = new TPlantilla_BLL(sToken))
					{
						_oResp = await oBLL.GetPlantilla();
					}
				}
				catch (Exception ex)
				{
					// If GetAuthKey, the BLL constructor or GetPlantilla throws, _oResp keeps the
					// empty DTO and takes the error message, so an HTTP result is still returned.
					_oResp.InternalServerError_EN(ex.Message);
				}
				return TReturnHttpAnonymous();
			}
			catch(Exception ex)
			{
				OnMsgBox( ex.Message );
				throw;
			}
		}
	}
}
