/*
 * Exposes three HTTP endpoints under api/ConfigCorrelative that hand the work to
 * ConfigCorrelative_BLL. The three actions follow the same pattern. Each resets the shared _oResp
 * field and creates a disposable ConfigCorrelative_BLL with the caller's auth key. It awaits one
 * BLL call, stores that result in _oResp, and returns it through TReturnHttpAnonymous. Any
 * exception is turned into an internal-server-error response carrying the exception message.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    [Route("api/ConfigCorrelative")]
    [EnableCors("AllowAllHeaders")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    public class ConfigCorrelative_Controller : TBaseGeneric_Controller
    {
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetAsync()
        {
            // _oResp is created before the try so that, if constructing or calling the BLL throws,
            // the catch still has an object to mark as failed.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (ConfigCorrelative_BLL _BLL = new ConfigCorrelative_BLL(GetAuthKey()))
                {
                    _oResp = await _BLL.GetAsync();
                }
            }
            catch (System.Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous();
        }

        [Route("station")]
        [HttpGet]
        public async Task<IActionResult> GetCorrByStation(string stationId = "")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (ConfigCorrelative_BLL _BLL = new ConfigCorrelative_BLL(GetAuthKey()))
                {
                    _oResp = await _BLL.GetCorrByStation(stationId);
                }
            }
            catch (System.Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous();
        }

        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostAsync([FromBody] TConfigCorrelative_Model obj)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (ConfigCorrelative_BLL _BLL = new ConfigCorrelative_BLL(GetAuthKey()))
                {
                    _oResp = await _BLL.PostAsync(obj);
                }
            }
            catch (System.Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous();
        }
    }
}
