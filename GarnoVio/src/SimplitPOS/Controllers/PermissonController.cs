using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// The route and class keep the spelling "Permisson", so clients must call api/Permisson.
    /// </summary>
    [EnableCors("AllowAllHeaders"), Produces("application/json"), Route("api/Permisson")]
    [BasicAuthorize("model.token")]
    public class PermissonController : BaseGeneric_Controller
    {
        public PermissonController()
        {
        }
        /// <summary>
        /// Obtener la coleccion permisos que tiene el usuario actual
        /// </summary>
        /// <param name="lang">Forzar el aculture ingles=EN</param>
        /// <returns>La lista de modulos con el grado de educion</returns>
        // GET: Permisson
        [HttpGet, Route("")]
        public async Task<IActionResult> GetPermisson(string lang = "ES")
        {
            try
            {
                // GetPermisology is called without await, so this action runs synchronously
                // despite being async.
                using (var oPermissonDAL = new PermissonDAL())
                {
                    // lang is passed through unchanged, and "ES" is the default when the caller
                    // gives none.
                    var oData = oPermissonDAL.GetPermisology(GetAuthKey(), lang);
                    // Only the Data part is returned on success, without the status info the other
                    // actions send.
                    return Ok(oData.Data);
                }

            }
            catch (Exception ex)
            {
                // Errors in the query become an internal server error rather than a status object.
                return TInternalServerError(ex);
            }
        }

        /// <summary>
        /// Actualizar o colocar el grado de educion
        /// </summary>
        /// <param name="module">El nombre del modulo reservado al sistema
        ///     usar ? por query sting
        /// </param>
        /// <param name="oBody">Grado del 0 al 9
        ///     0 odin tiene acceso a todo
        ///     1 tsupervisor-Supervisor.local
        ///     2 tadmin-Administrador general de los punto de ventas
        /// </param>
        /// <param name="lang">Forzar el aculture ingles=EN</param>
        // PUT: Permisson/?
        [HttpPut, Route("{module}")]
        public async Task<IActionResult> PostPermisson(string module, [FromBody] PutPermissonSp oBody, string lang = "ES")
        {
            // Created before the try so the catch can replace it with the exception's status.
            var oReturn = new TInfoEstatus_DTO();

            try
            {
                // The module comes from the route and the access level from the JSON body, and
                // both go to the data layer as given.
                using (var oPermissonDAL = new PermissonDAL(GetAuthKey()))
                    oReturn = await oPermissonDAL.PutPermisson(GetAuthKey(), module, oBody, lang);
            }
            catch (Exception ex)
            {
                oReturn = THelperInfoEstatus.TException(ex);
            }

            // Unlike the list actions, this uses ReturnHttpI rather than TReturnHttpI, since the
            // result is a bare status object.
            return ReturnHttpI(oReturn);
        }
    }
}
