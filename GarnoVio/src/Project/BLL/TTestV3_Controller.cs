/*
 * Exposes GET api/TestV3, which awaits TTestV3_BLL.GetSync and returns the resulting DTO through
 * TReturnHttpAnonymous.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

namespace GarnoVio.Project.BLL
{
    [EnableCors("AllowAllHeaders")]
    [Route("api/TestV3")]
    public class TTestV3_Controller : TBaseGeneric_Controller
    {
        public TTestV3_Controller() { }

		[Route("")]
		[HttpGet]
        public async Task<IActionResult> GeTTestV3Offline()
        {
			// Created before the try so the catch below always has a DTO to mark.
			_oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                // The using block disposes the BLL once the await finishes or throws.
                using(TTestV3_BLL oTTestV3_BLL = new TTestV3_BLL())
                {
                    _oResp = await oTTestV3_BLL.GetSync();
                }
            }
			catch(Exception e)
			{
				// The exception's own message goes into the response, so a failure still produces
				// a reply.
				_oResp.InternalServerError_EN(e.Message);
			}
			return TReturnHttpAnonymous();
        }
        
        ~TTestV3_Controller() { }
    }
}
