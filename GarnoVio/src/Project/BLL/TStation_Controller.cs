/*
 * Exposes station operations under api/stationV2, and every action follows the same pattern. It
 * resets the inherited _oResp to a new TInfo_Anonymous_DTO, reads the caller's key with
 * GetAuthKey, opens a TStation_BLL scoped to that key, awaits one BLL method and stores its result
 * in _oResp. Any exception becomes an internal-server-error on _oResp carrying the exception
 * message. The action then returns TReturnHttpAnonymous, which takes no argument and so must build
 * its reply from the shared _oResp.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using API.BasicAuth.Attributes;
using API.BasicAuth.Model;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    [EnableCors(nameof(CORS.AllowAllHeaders))]
    [BasicAuthorize("")]
    [Route("api/stationV2")]
    public class TStation_Controller : TBaseGeneric_Controller
    {
        public TStation_Controller() : base()
        {

        }

        [Route("localstation")]
        [HttpGet]
        public async Task<IActionResult> Get()
        {
            // Assigned before the try so the catch always has an object to mark as failed, even
            // when GetAuthKey or the BLL constructor throws before any result exists.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                String rifAdmin = GetAuthKey();

                // The using block disposes the BLL whether the awaited call completes or throws,
                // so a failing request still releases it.
                using (TStation_BLL _clsBL = new TStation_BLL(rifAdmin))
                {
                    _oResp = await _clsBL.GetStation();
                }
            }
            catch (Exception ex)
            {
                // On failure _oResp is still the fresh DTO from the top of the method, because the
                // assignment from the BLL never completed.
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }
        
        /// <summary>
        /// The station id comes from the URL segment, so the GET and PUT Corre routes differ only
        /// by HTTP verb.
        /// </summary>
        [Route("Corre/{sStationId}")]
        [HttpGet]
        public async Task<IActionResult> GetCorre(string sStationId)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                String rifAdmin = GetAuthKey();

                using (TStation_BLL _clsBL = new TStation_BLL(rifAdmin))
                {
                    _oResp = await _clsBL.GetCorre(sStationId);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        [Route("localstation")]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] TStation_Model obj)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                String rifAdmin = GetAuthKey();

                using (TStation_BLL _clsBL = new TStation_BLL(rifAdmin))
                {
                    _oResp = await _clsBL.PostStation(obj);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }
        
        [Route("version")]
        [HttpPost]
        public async Task<IActionResult> PostStationVersion([FromBody] TStationVersion_Model obj)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                String rifAdmin = GetAuthKey();

                using (TStation_BLL _clsBL = new TStation_BLL(rifAdmin))
                {
                    // The null-conditional access sends null id and version to the BLL when the
                    // body is missing, instead of throwing here.
                    _oResp = await _clsBL.PostStationVersion(obj?.stationId, obj?.version);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// stationId is not in the route template, so model binding takes it from the query string.
        /// </summary>
        [Route("localstation")]
        [HttpPut]
        public async Task<IActionResult> Put(String stationId, [FromBody] TStationUpdate_Model obj)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                String rifAdmin = GetAuthKey();

                using (TStation_BLL _clsBL = new TStation_BLL(rifAdmin))
                {
                    // A missing body passes null for both key and value, leaving the BLL to decide
                    // how to reject it.
                    _oResp = await _clsBL.PutStation(stationId, obj?.key, obj?.value);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        [Route("Corre/{sStationId}")]
        [HttpPut]
        public async Task<IActionResult> PutCorre(string sStationId)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                String rifAdmin = GetAuthKey();

                using (TStation_BLL _clsBL = new TStation_BLL(rifAdmin))
                {
                    // This update takes no body, so the station id from the route is the only
                    // input.
                    _oResp = await _clsBL.PutCorre(sStationId);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        ~TStation_Controller()
        {
        }
    }
}
