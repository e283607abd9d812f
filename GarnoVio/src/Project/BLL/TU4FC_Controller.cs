/*
 * Serves two GET endpoints under api/U4FC that each create a fresh response, read the auth key,
 * open a TU4FC_BLL with it in a using block, await its result and return it via
 * TReturnHttpAnonymous. Business-layer exceptions are written into the response as internal
 * errors; only failures outside that inner try reach OnMsgBox and are rethrown with their original
 * stack.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using API.BasicAuth.Attributes;
namespace GarnoVio.Project.BLL
{
    [Route("api/U4FC")]
    [EnableCors("AllowAllHeaders")]
	[BasicAuthorize("")]
	public class TU4FC_Controller : TBaseGeneric_Controller
	{
		public TU4FC_Controller() {}

		[HttpGet]
		[Route("")]
        public async Task<IActionResult> GetU4FC(DateTime FechaE, string codSucu, string codUbic)
		{
			try
			{
				OnTraza();
				_oResp = new TInfo_Anonymous_DTO();
				try
				{
					string sToken = GetAuthKey();
					using(var oBLL = new TU4FC_BLL(sToken))
					{
						_oResp = await oBLL.GetU4FC(FechaE, codSucu, codUbic);
					}
				}
				catch (Exception ex)
				{
					// If the BLL threw, _oResp still holds the fresh DTO made above, so the error
					// is recorded on that object.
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
		#region GetU4FC_SaveFact
		[HttpGet]
		[Route("SaveFact")]
		public async Task<IActionResult> GetU4FC_SaveFact()
		{
			try
			{
				OnTraza();
				_oResp = new TInfo_Anonymous_DTO();
				try
				{
					string sToken = GetAuthKey();
					using(var oBLL = new TU4FC_BLL(sToken))
					{
						_oResp = await oBLL.GetU4FC_SaveFact();
					}
				}
				catch (Exception ex)
				{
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
		#endregion
    }
}
