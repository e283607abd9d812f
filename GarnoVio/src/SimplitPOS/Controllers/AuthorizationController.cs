#region Library

using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.AuthorizationModel;
using GarnoVio.SimplitPOS.Util;
using API.BasicAuth.Attributes;

#endregion

/// <summary>
/// Espacio de controlador de autorización
/// </summary>
namespace GarnoVio.SimplitPOS.Controllers
{
    /// Librería principal de tipo API
    [Route("api/Authorization"), Produces("application/json"), EnableCors("AllowAllHeaders"), BasicAuthorize("")]
    public class AuthorizationController : BaseGeneric_Controller
    {
        /// <summary>
        /// Constructor clase
        /// </summary>
        public AuthorizationController() { }

        /// <summary>
        /// Método HttpGET - GARNOVIO que devuelve un JSON con los datos de la autorización
        /// </summary>
        /// <param name="id">Id del cliente</param>
        /// <param name="type">Tipo del cliente</param>
        /// <returns>Respuesta HTTPActionResult con los datos de la respuesta</returns>
        [HttpGet, Route("{id}/type/{type}")]
        public async Task<IActionResult> GetAuthorization(string id, string type)
        {
            var sKey = GetAuthKey(); //llave de encriptación

            // Created before the try so the catch block has an object to attach the exception
            // status to; if the lookup throws, the response carries no data, only that status.
            var oTClassUserResult_DTO = new TClassGeneric_DTO<TInfoEstatus_DTO, GetAuth>();
            try
            {
                // The using declaration disposes the DAL at the end of the try block, after the
                // awaited call finishes, including when it throws.
                using var oAuthorizationDAL = new AuthorizationDAL();
                oTClassUserResult_DTO = await oAuthorizationDAL.GetAuth(sKey, id, type);
            }
            catch (Exception ex)
            {
                // Only Info is replaced, so any data already on the DTO is kept, and the caller
                // still gets a JSON status instead of an unhandled error.
                oTClassUserResult_DTO.Info = THelperInfoEstatus.TException(ex);
            }

            // Both the success and failure paths go through ReturnHttpI, so the response shape is
            // the same either way.
            return ReturnHttpI(oTClassUserResult_DTO);
        }

        /// <summary>
        /// Método HttpPOST - GARNOVIO que crea una nueva autorización en la base de datos
        /// </summary>
        /// <param name="oBody">Parámetro Body</param>
        /// <returns>Respuesta HTTPActionResult con los datos de la respuesta</returns>
        [HttpPost, Route("")]
        public async Task<IActionResult> PostAuthorization([FromBody] Authorization oBody)
        {
            var sKey = GetAuthKey(); //llave de encriptación

            var oTInfoEstatusDTO = new TInfoEstatus_DTO();
            try
            {
                using var oAuthorizationDAL = new AuthorizationDAL();
                oTInfoEstatusDTO = await oAuthorizationDAL.PostClient(sKey, oBody);
            }
            catch (Exception ex)
            {
                // The exception status replaces the whole DTO, since this endpoint returns no data
                // beyond the status.
                oTInfoEstatusDTO = THelperInfoEstatus.TException(ex);
            }

            return ReturnHttpI(oTInfoEstatusDTO);
        }
    }
}
