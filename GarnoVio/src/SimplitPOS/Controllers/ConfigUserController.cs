/*
 * Exposes HTTP endpoints to update and read one user's configuration and to list languages. Every
 * action follows the same pattern: it creates an empty result DTO, gets the auth key from the base
 * controller, and makes a single awaited call on a ConfigUserDAL built from that key. Any
 * exception is caught and recorded on the DTO as an internal server error with a numeric code. The
 * DTO, success or error, is then passed to TReturnHttpAnonymous to build the response.
 */
using System;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// All actions answer JSON, carry the BasicAuthorize filter and use the CORS policy named
    /// AllowAllHeaders.
    /// </summary>
    [Produces("application/json")]
    [Route("api/configuser")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class ConfigUserController : BaseGeneric_Controller
    {

        /// <summary>
        /// constructor del controller
        /// </summary>
        public ConfigUserController()
        {
        }

        /// <summary>
        /// Actualiza la configuración actual del usuario seleccionado
        /// </summary>
        [Route("user/{userId}")]
        [HttpPut]
        public async Task<IActionResult> ConfigUser([FromBody] ConfigUserModel obody, string userId, string lang = "ES")
        {

            // The result is created before the try so the catch can mark it even when GetAuthKey
            // or the DAL constructor throws before any assignment.
            var lcreateconfigResult = new TInfo_Anonymous_DTO();

            try
            {
                var laut = GetAuthKey();

                // The using block disposes the DAL after the awaited call finishes or throws.
                using (var loConfigUserDAL = new ConfigUserDAL(laut))
                {
                    lcreateconfigResult = await loConfigUserDAL.PutConfigUser(obody, userId, lang);
                }
            }
            catch (Exception)
            {
                // Code 910 marks failures of the update; the message is chosen by the lang route
                // value.
                lcreateconfigResult.InternalServerError_EN(910, CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
            }
            return TReturnHttpAnonymous(lcreateconfigResult);
        }

        /// <summary>
        /// Obtiene la configuración del usuario seleccionado
        /// </summary>
        [Route("user/{userId}")]
        [HttpGet]
        public async Task<IActionResult> GetConfigUser(string userId, string lang = "ES")
        {

            var laGetConfigResult = new TInfo_Anonymous_DTO();

            try
            {
                var laut = GetAuthKey();

                using (var loConfigUserDAL = new ConfigUserDAL(laut))
                {
                    laGetConfigResult = await loConfigUserDAL.GetConfigUser(userId, 1, lang);
                }
            }
            catch (Exception)
            {
                // Code 920 is also used by GetLanguages, so the code alone does not tell which
                // read failed.
                laGetConfigResult.InternalServerError_EN(920, CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInRequest(lang));
            }
            return TReturnHttpAnonymous(laGetConfigResult);
        }

        [HttpGet]
        [Route("Languages")]
        public async Task<IActionResult> GetLanguages()
        {

            var laGetConfigResult = new TInfo_Anonymous_DTO();

            try
            {
                var laut = GetAuthKey();

                using (var loConfigUserDAL = new ConfigUserDAL(laut))
                {
                    // This endpoint takes no lang parameter: the DAL call always uses "ES", and
                    // the error text at the catch is a fixed Spanish string.
                    laGetConfigResult = await loConfigUserDAL.GetLanguages("ES");
                }
            }
            catch (Exception)
            {
                laGetConfigResult.InternalServerError_EN(920, "ERROR EN LA PETICION");
            }
            return TReturnHttpAnonymous(laGetConfigResult);
        }
    }
}
