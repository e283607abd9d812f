/*
 * Exposes HTTP endpoints under api/StationResources that read and submit station resources, each
 * by handing its input to a TStationResources_BLL built from the caller's auth key. Every action
 * follows the same order: reset the inherited _oResp, let the BLL replace it with its answer,
 * record any exception on it as an internal server error, then return TReturnHttpAnonymous().
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using Newtonsoft.Json;

namespace GarnoVio.Project.BLL
{
    [BasicAuthorize("")]
    [Route("api/StationResources")]
    [EnableCors("AllowAllHeaders")]
    public class TStationResources_Controller : TBaseGeneric_Controller
    {
        public TStationResources_Controller()
        {            
        }

        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetStationResources(string stationId, bool isOffline = false, bool isFirstTime = false, bool isReset = false)
        {
            // Created before the try so that, if the BLL throws before its answer is assigned, the
            // error lands on a fresh response and not on one left from an earlier call.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // The using declaration disposes the BLL when the try block ends, also when the
                // awaited call throws.
                using var o = new TStationResources_BLL(GetAuthKey());
                _oResp = await o.GetStationResources(stationId, isOffline, isFirstTime, isReset).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Only the exception message is passed on; the stack trace is dropped.
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostStationResources([FromBody] TStationResources_DTO.TStationResources_Model body)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using var o = new TStationResources_BLL(GetAuthKey());
                _oResp = await o.PostStationResources(body).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("ResourcesInfo")]
        public async Task<IActionResult> PostStationResourcesInfo([FromBody] GarnoVio.Project.Model.systemResourcesJson body)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using var o = new TStationResources_BLL(GetAuthKey());
                _oResp = await o.PostStationResourcesInfo(body).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

    }
}
