/*
 * Serves GET api/PrintIF/TypeOfPrinter/Country/{sCountry} behind basic authorization and the
 * "AllowAllHeaders" CORS policy. It hands the country to `TPrintIF_BLL` under the caller's auth
 * key, stores the awaited response in `_oResp`, and replies through `TReturnHttpAnonymous`.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Project.BLL;
using Microsoft.AspNetCore.Cors;
using API.BasicAuth.Attributes;

namespace GarnoVio.Project.Controllers
{
    [Route("api/PrintIF")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class TPrintIF_Controller: TBaseGeneric_Controller
    {        
        #region Constructor
        public TPrintIF_Controller() : base()
        {

        }
        #endregion
                
        [HttpGet]
        [Route("TypeOfPrinter/Country/{sCountry}")]
        public async Task<IActionResult> GetTypeOfPrinter(string sCountry)
        {
            _oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();
            // An exception from constructing, running or disposing the BLL is recorded on `_oResp`
            // with its message, and the reply is still sent.
            try
            {
                // The BLL is disposed only after its task has been awaited, so it stays alive for
                // the whole lookup.
                using (TPrintIF_BLL oBL = new TPrintIF_BLL(GetAuthKey()))
                {
                    _oResp = await oBL.GetTypeOfPrinter(sCountry);
                }
            }
            catch (Exception ex) { _oResp.InternalServerError_EN(ex.Message); }
            return TReturnHttpAnonymous();
        }
        
        #region Destructor
        ~TPrintIF_Controller()
        {
        }
        #endregion
    }
}
