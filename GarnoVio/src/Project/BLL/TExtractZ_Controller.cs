/*
 * Handles POST requests to api/ExtractZ by passing the JSON body to TExtractZ_BLL.Post_ExtractZ,
 * which is built with the caller's auth key. The response object it returns is then sent back
 * through TReturnHttpAnonymous, and any exception becomes an internal-server-error response that
 * carries the exception message.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Package;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    [Route("api/ExtractZ")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class TExtractZ_Controller : TBaseGeneric_Controller
    {
        public TExtractZ_Controller(): base() { }
     
        [HttpPost] [Route("")]
        public async Task<IActionResult> Post([FromBody]TPostExtractZ_Model obj)
        {
            try
            {
                // Created before the call so the catch block still has an object to mark if the
                // BLL constructor or Post_ExtractZ throws.
                this._oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
                
                using (TExtractZ_BLL oDataLayer = new TExtractZ_BLL(this.GetAuthKey()))
                {
                    this._oResp = await oDataLayer.Post_ExtractZ(obj);
                }
            }
            catch (Exception ex)
            {
                this._oResp.InternalServerError_EN(ex.Message);
            }

            return this.TReturnHttpAnonymous();
        }

        ~TExtractZ_Controller()
        {
        }

    }
}
