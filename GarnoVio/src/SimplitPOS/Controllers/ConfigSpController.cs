/*
 * Exposes the api/config HTTP endpoints, behind basic authorization, that read and write
 * configuration through ConfigSpDAL. Each action follows the same path: it takes the key from
 * GetAuthKey, opens a ConfigSpDAL with that key in a using block so the DAL is disposed right
 * after its single call, awaits one DAL method, and passes the resulting TInfo_Anonymous_DTO to
 * TReturnHttpAnonymous to build the reply. Any exception becomes an internal-server-error payload
 * whose message language follows the lang query value, which defaults to "ES".
 */
using System;

using GarnoVio.Package.DTO;

using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using GarnoVio.SimplitPOS.Util;
using Constantes = GarnoVio.Project.Constantes;

using API.BasicAuth.Attributes;

using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;

using System.Threading.Tasks;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/config")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]

    public class ConfigSpController : BaseGeneric_Controller
    {
        #region Controlador
        public ConfigSpController() : base() { }

        #endregion Controlador

        #region METODOS post

        /// <response code="200">Operación satisfactoria</response>
        /// <response code="500">Oops! No se puede en este momento.</response>
        [HttpPost]
        [Route("")]
        public async Task<IActionResult> ConfigSp([FromBody]Conf obody, string lang = "ES")
        {
            // Created before the try so the catch block has an object to fill when the DAL call
            // throws before a result is assigned.
            TInfo_Anonymous_DTO lrespuesta = new TInfo_Anonymous_DTO();

            try
            {
                string lcToken = GetAuthKey();

                using (ConfigSpDAL leConfigSpDAL = new ConfigSpDAL(lcToken))
                {
                    // The third argument is false here, while both GET actions pass
                    // Constantes.IsNationalConfig in that position.
                    lrespuesta = await leConfigSpDAL.PostConfigSP(obody, lang, false);
                }

            }
            catch (Exception)
            {
                // nameof records the DAL method that failed, and the message is the
                // language-specific create-error text for lang.
                lrespuesta.InternalServerError_EN(nameof(ConfigSpDAL.PostConfigSP), CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInCreate(lang));
            }


            // Reached on both the success and the error path, so the HTTP reply is built from
            // whichever DTO the DAL or the catch block produced.
            return TReturnHttpAnonymous(lrespuesta);
        }

        #endregion METODOS post


        #region METODOS get

        /// <remarks>
        /// Consulta
        /// </remarks> 
        /// <response code="200">Operación satisfactoria</response>
        /// <response code="400">Se encontro un problema procesando la solicitud.</response>
        /// <response code="500">Oops! No se puede en este momento.</response>
        
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetConfigSp(string lang = "ES")
        {

            TInfo_Anonymous_DTO lrespuesta = new TInfo_Anonymous_DTO();

            try
            {
                string lcToken = GetAuthKey();

                using (ConfigSpDAL leConfigSpDAL = new ConfigSpDAL(lcToken))
                {
                    // Id 0 and the project constant IsNationalConfig are passed unchanged, so the
                    // reply varies only with lang.
                    lrespuesta = await leConfigSpDAL.GetConfigSP(0, lang, Constantes.IsNationalConfig);
                }

            }
            catch (Exception)
            {
                // Uses the generic ErrorMessage text, unlike the create-specific text in the POST
                // action.
                lrespuesta.InternalServerError_EN(nameof(ConfigSpDAL.GetConfigSP), CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
            }


            return TReturnHttpAnonymous(lrespuesta);
        }
        #endregion METODOS get
        
        #region METODOS get

        /// <remarks>
        /// Consulta
        /// </remarks> 
        /// <response code="200">Operación satisfactoria</response>
        /// <response code="400">Se encontro un problema procesando la solicitud.</response>
        /// <response code="500">Oops! No se puede en este momento.</response>
        
        [Route("Country")]
        [HttpGet]
        public async Task<IActionResult> GetCountry(string lang = "ES")
        {

            TInfo_Anonymous_DTO lrespuesta = new TInfo_Anonymous_DTO();

            try
            {
                string lcToken = GetAuthKey();

                using (ConfigSpDAL leConfigSpDAL = new ConfigSpDAL(lcToken))
                {
                    // Same call with the same arguments as GetConfigSp, so api/config/Country
                    // returns the same data as api/config for a given lang.
                    lrespuesta = await leConfigSpDAL.GetConfigSP(0, lang, Constantes.IsNationalConfig);
                }

            }
            catch (Exception)
            {
                // Failures are reported under the GetConfigSP name, the same as in the plain GET
                // action.
                lrespuesta.InternalServerError_EN(nameof(ConfigSpDAL.GetConfigSP), CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
            }


            return TReturnHttpAnonymous(lrespuesta);
        }
        #endregion METODOS get

    }
}
