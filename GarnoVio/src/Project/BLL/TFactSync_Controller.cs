/*
 * Handles GET requests to api/FactSync/DateSince/{dateSince}/DateUntil/{dateUntil}, where model
 * binding turns both route segments into DateTime values. Those values go to
 * TFactSync_BLL.GetFactSync under the caller's auth key. The awaited result is returned through
 * TReturnHttpAnonymous, and exceptions become an internal-server-error response with the exception
 * message.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Package;
using Newtonsoft.Json;

namespace GarnoVio.Project.BLL
{
    [Route("api/FactSync")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class TFactSync_Controller : TBaseGeneric_Controller
    {
        public TFactSync_Controller(): base() { }


        [HttpGet] [Route("DateSince/{dateSince}/DateUntil/{dateUntil}")]
        public async Task<IActionResult> GetFactSync(DateTime dateSince, DateTime dateUntil)
        {
            try
            {
                this._oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
                
                // The BLL is disposed only after the awaited task has finished, so disposal never
                // interrupts the running report.
                using (TFactSync_BLL oDataLayer = new TFactSync_BLL(this.GetAuthKey()))
                {
                    this._oResp = await oDataLayer.GetFactSync(dateSince, dateUntil);
                }
            }
            catch (Exception ex)
            {
                this._oResp.InternalServerError_EN(ex.Message);
            }

            return this.TReturnHttpAnonymous();
        }

        ~TFactSync_Controller()
        {
        }
    }
}
