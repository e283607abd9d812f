/*
 * Serves GET and POST requests at one route by handing each to a new HashLoginDAL, awaiting its
 * result and passing that result, or a status built from any exception thrown, to the base class's
 * TReturnHttp.
 */
using System;
using System.Security.Cryptography; // SHA512
using System.Text; // Encoding
using System.Data.SqlClient;

using System.Collections.Generic; // IEnumerator
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

using GarnoVio.Package.DTO;


namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Both actions use an empty route, so GET and POST share the api/HashLogin address and differ
    /// only by HTTP verb.
    /// </summary>
    [Route("api/HashLogin"), API.BasicAuth.Attributes.BasicAuthorize(""), EnableCors("AllowAllHeaders")]

    [Microsoft.AspNetCore.Mvc.Produces("application/json")]
    public class HashLoginController : GarnoVio.SimplitPOS.Util.BaseGeneric_Controller
    {
        public HashLoginController()
        {
        }

        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetHashLogin(long nId)
        {
            // Created before the try so the catch block has an object on which to set Info; on
            // success it is replaced by the DAL's result.
            TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.SimplitPOS.Model.HashLoginModel> oRequestResult
                = new TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.SimplitPOS.Model.HashLoginModel>();

            try
            {
                // The using block disposes the DAL once the awaited call finishes or throws.
                using (GarnoVio.SimplitPOS.DAL.HashLoginDAL oDAL = new GarnoVio.SimplitPOS.DAL.HashLoginDAL())
                {
                    oRequestResult = await oDAL.GetHL(nId);
                }
            }
            catch (Exception oException)
            {
                // The exception becomes status info instead of propagating, so TReturnHttp still
                // builds the response.
                oRequestResult.Info = GarnoVio.Package.THelperInfoEstatus.TException(oException, "HashLoginController_GetHashLogin_Exception");
            }

            return TReturnHttp(oRequestResult);
        }

        [HttpPost]
        [Route("")]
        public async Task<IActionResult> PostHashLogin([FromBody] GarnoVio.SimplitPOS.Model.HashLoginModel obody)
        {
            TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.SimplitPOS.Model.HashModel> oRequestResult
                = new TClassGeneric_DTO<GarnoVio.Package.DTO.TInfoEstatus_DTO, GarnoVio.SimplitPOS.Model.HashModel>();

            try
            {
                using (GarnoVio.SimplitPOS.DAL.HashLoginDAL oDAL = new GarnoVio.SimplitPOS.DAL.HashLoginDAL())
                {
                    // The request body goes to PostHL, which yields a HashModel payload rather
                    // than the HashLoginModel that GET returns.
                    oRequestResult = await oDAL.PostHL(obody);
                }
            }
            catch (Exception oException)
            {
                oRequestResult.Info = GarnoVio.Package.THelperInfoEstatus.TException(oException, "HashLoginController_PostHashLogin_Exception");
            }

            return TReturnHttp(oRequestResult);
        }

        ~HashLoginController()
        {
        }

    }
}
