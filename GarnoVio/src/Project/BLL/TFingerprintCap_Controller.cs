/*
 * Exposes fingerprint capture operations over HTTP under api/FingerprintCap, marked with
 * BasicAuthorize and the AllowAllHeaders CORS policy. Each action resets the shared _oResp, opens
 * a TFingerprintCap_BLL keyed by GetAuthKey, awaits one BLL call, and disposes the BLL. Exceptions
 * become an internal-server-error response instead of propagating, and every action finishes
 * through the base TReturnHttpAnonymous helper.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    [Route("api/FingerprintCap")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class TFingerprintCap_Controller : TBaseGeneric_Controller
    {
        public TFingerprintCap_Controller()
        {
        }

        ~TFingerprintCap_Controller()
        {
        }

        #region Metodos públicos.
        /// <summary>
        /// Recurso para Consultar TFingerprintCap.
        /// </summary>
        [HttpGet]
        [Route("")]
        public async Task<IActionResult> Get(string sCodClie)
        {
            // Reset first so the catch below always has an object to write into, even when the BLL
            // constructor throws.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // The using block disposes the BLL once the awaited call completes or throws.
                using (var oBLL = new TFingerprintCap_BLL(GetAuthKey()))
                {
                    _oResp = await oBLL.Get(sCodClie);
                }
            }
            catch (Exception ex)
            {
                // The raw exception message becomes the error text of the reply.
                _oResp.InternalServerError_EN(ex.Message);
            }
            // TReturnHttpAnonymous takes no arguments, so the reply travels through _oResp, which
            // must be assigned before this call.
            return base.TReturnHttpAnonymous();
        }

        [HttpGet]
        [Route("Validate")]
        public async Task<IActionResult> GetValidateTFingerprintCap(string customerId, bool isOffline = false)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (var oBLL = new TFingerprintCap_BLL(GetAuthKey()))
                {
                    _oResp = await oBLL.GetValidate(customerId, isOffline);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return base.TReturnHttpAnonymous();
        }

        /// <summary>
        /// Recurso para Guardar TFingerprintCap.
        /// </summary>
        [HttpPost]
        [Route("")]
        public async Task<IActionResult> Post([FromBody]TFingerprintCap_Model obj)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (var oBLL = new TFingerprintCap_BLL(GetAuthKey()))
                {
                    _oResp = await oBLL.Post(obj);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return base.TReturnHttpAnonymous();
        }
        #endregion
    }
}
