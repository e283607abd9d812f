/*
 * Serves POST api/DenominationVE behind basic authorization and the "AllowAllHeaders" CORS policy,
 * handing the work to TDenominationVE_BLL, which is built with the caller's auth key. The business
 * object is disposed as soon as its result has been awaited. Any exception becomes an internal
 * server error carrying the exception message.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;

using GarnoVio.Project.BLL;
using GarnoVio.Package.DTO;

using API.BasicAuth.Attributes;


namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// API: /api/DenominationVE
    /// </summary>
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/DenominationVE")]
    public class TDenominationVE_Controller : TBaseGeneric_Controller
    {
        public TDenominationVE_Controller()
        {

        }

        ~TDenominationVE_Controller()
        {

        }

        [Route("")]
        [HttpPost]
        public async Task<IActionResult> Post_Exec()
        {
            // Created before the try so the catch block always has a response object to mark as
            // failed.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                string sAuthKey = GetAuthKey();
                using (TDenominationVE_BLL bll = new TDenominationVE_BLL(sAuthKey))
                {
                    _oResp = await bll.Post_ExecAsync();
                }
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }
            return TReturnHttpAnonymous();
        }
    }
}
