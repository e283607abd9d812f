/*
 * Exposes a GET endpoint that builds a Bcv_BLL from the caller's auth key, awaits its value and
 * returns the result through the base class's anonymous response helper.
 */
using System;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using GarnoVio.Project.BLL;

namespace GarnoVio.Project
{

	[EnableCors("AllowAllHeaders")]
	[BasicAuthorize("")]
	[Route("api/Bcv")] 
	public class Bcv_Controller : TBaseGeneric_Controller
	{
		public Bcv_Controller() : base ()
		{
		}


        [Route("RequestValue")]
        [HttpGet]
		public async Task<IActionResult> CashbackSitef()
		{
			_oResp = new TInfo_Anonymous_DTO();
			Bcv_BLL _oBCV = null;

			try
			{
				_oBCV = new Bcv_BLL(GetAuthKey());
				_oResp = await _oBCV.GetBcvValue();

				_oBCV = null;
			}
			catch (Exception ex)
			{ 

				
				// Constructor or lookup failures become an error result holding the exception
				// message.
				_oResp.InternalServerError_EN(ex.Message);
			}
			return TReturnHttpAnonymous(_oResp);  		}
	}
}
