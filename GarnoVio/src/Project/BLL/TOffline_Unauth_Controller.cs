/*
 * Serves the unauthenticated api/Offline/Company route, open to callers under the AllowAllHeaders
 * CORS policy. It reads company configuration through ConfigEmpre.GetConfigEmpreOffline, stores it
 * in the shared _oResp field and returns it through the same anonymous response helper that the
 * authenticated offline routes use.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;

namespace GarnoVio.Project.BLL
{
    [Route("api/Offline")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    public class TOffline_Unauth_Controller : TBaseGeneric_Controller
    {
        /// <summary>
        /// Get Datos de solo lectura
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        [Route("Company")]
        [HttpGet]
        public async Task<IActionResult> GetCompany(string lang = "ES")
        {
            // _oResp is set first so the catch below has an object to record an error on.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // No auth key is passed here, unlike the TOffline_BLL calls.
                using (ConfigEmpre oPj = new ConfigEmpre())
                {
                    _oResp = oPj.GetConfigEmpreOffline();
                }
            }
            catch (Exception ex) { _oResp.InternalServerError_EN(ex.Message); }

            return TReturnHttpAnonymous();
        }
    }

}
