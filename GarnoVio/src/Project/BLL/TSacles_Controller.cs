/*
 * Serves two authorized GET endpoints under api/Scales, one returning a default configuration and
 * one a weight reading. Each action resets the shared _oResp field, builds a disposable
 * TSacles_BLL from the request's auth key, awaits its result, and on any exception records the
 * message as an internal server error before the base class builds the reply.
 */
namespace GarnoVio.Project.BLL
{
    using GarnoVio.Package.DTO;
    using Microsoft.AspNetCore.Cors;
    using Microsoft.AspNetCore.Mvc;
    using System;
    using System.Drawing.Imaging;
    using System.Threading.Tasks;
    using API.BasicAuth.Attributes;

    [Route("api/Scales")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class TSacles_Controller : TBaseGeneric_Controller
    {
        public TSacles_Controller() : base() { }

        [Route("ConfigDefault")]
        [HttpGet]
        public async Task<IActionResult> GetConfigDefault()
        {
            // Set before the try so the catch always has an object to mark, even when GetAuthKey
            // or the constructor throws.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                string sToken = GetAuthKey();
                using TSacles_BLL TBLL = new TSacles_BLL(sToken);

                _oResp = await TBLL.GetConfigDefault();    
            }
            catch (Exception x)
            {
                _oResp.InternalServerError_EN(x.Message);
            }
            return TReturnHttpAnonymous();
        }

        [Route("Weight")]
        [HttpGet]
        public async Task<IActionResult> GetWeight()
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                string sToken = GetAuthKey();
                using TSacles_BLL TBLL = new TSacles_BLL(sToken);

                _oResp = await TBLL.GetWeight();
            }
            catch (Exception x)
            {
                _oResp.InternalServerError_EN(x.Message);
            }
            return TReturnHttpAnonymous();
        }

        ~TSacles_Controller()
        {
        }
    }
}
