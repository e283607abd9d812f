/*
 * Exposes configuration read and save endpoints under api/ConfigRest, guarded by basic
 * authorization and a named CORS policy. Each action follows one pattern: it resets the inherited
 * _oResp, creates a ConfigSPRest_BLL with the key from GetAuthKey, awaits a single BLL call, and
 * returns TReturnHttpAnonymous. BLL exceptions are recorded on _oResp as an internal server error
 * instead of propagating.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Project.Model;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.SimplitPOS.Util;
using API.BasicAuth.Attributes;
using GarnoVio.Package.DTO;
using GarnoVio.Project.BLL;
using static GarnoVio.Project.Model.ConfigSPRest;
using Microsoft.AspNetCore.Cors;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/ConfigRest")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class ConfigSpRest_Controller : BaseGeneric_Controller
    {
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetConfigSp()
        {
            try
            {
                // Assigned before the inner try so the catch always has a response object to mark,
                // even when the BLL constructor or call throws.
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    // The using block disposes the BLL when the awaited call finishes, including
                    // when it throws.
                    using (ConfigSPRest_BLL newBLL = new ConfigSPRest_BLL(GetAuthKey()))
                    {
                        _oResp = await newBLL.GetConfigSPRest();
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is kept, and the flow continues to the normal
                    // return, so the client gets a built response rather than an unhandled error.
                    _oResp.InternalServerError_EN(ex.Message);
                }
                return TReturnHttpAnonymous();
            }
            catch (Exception)
            {
                throw;
            }
        }

        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostConfigSp([FromBody]ConfigPoliticsRest oConf)
        {
            try
            {
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    // The key is read before the BLL is created because the BLL is built with it.
                    var sCode = GetAuthKey();
                    using (ConfigSPRest_BLL newBLL = new ConfigSPRest_BLL(sCode))
                    {
                        _oResp = await newBLL.PostConfigSPRest(oConf);
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                }
                return TReturnHttpAnonymous();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Serves POST api/ConfigRest/General, separate from the POST on the base route.
        /// </summary>
        [Route("General")]
        [HttpPost]
        public async Task<IActionResult> PostConfigGeneralRest([FromBody]PostConfigSPGRest obj)//POST de la configuracion general
        {
            try
            {
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    var sCode = GetAuthKey();
                    using (ConfigSPRest_BLL newbll = new ConfigSPRest_BLL(sCode))
                    {
                        _oResp = await newbll.PostConfigGRest(obj);
                    }
                }
                catch (Exception ex)
                {
                    // Same error handling as the other actions.
                    _oResp.InternalServerError_EN(ex.Message);
                }
                return TReturnHttpAnonymous();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
