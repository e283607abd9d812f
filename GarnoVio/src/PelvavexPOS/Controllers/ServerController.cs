/*
 * Serves GET endpoints under api/Server that read server records through ServerDAL, passing the
 * caller's auth key, a boffice code and a filter or id, and turn the DAL result into an HTTP
 * response through the base controller's helpers.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.ServerModel;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.PelvavexPOS.Controllers
{
    [Produces("application/json")]
    [Route("api/Server"), EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class ServerController : BaseGeneric_Controller
    {
        public ServerController()
        {            
        }

        /// <summary>
        /// Obtiene la lista de Server.
        /// </summary>
        /// // GET api/Server
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetServer(string boffice = "00000", string name = "")
        {
            try
            {
                using (ServerDAL obj = new ServerDAL())
                {
                    // The return sits inside the using, so the DAL is disposed only after the
                    // awaited query has finished.
                    return TReturnHttpI(await obj.GetServer(GetAuthKey(), boffice, name));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the query or from disposal becomes an internal server error
                // response.
                return TInternalServerError(ex);
            }
        }

        /// <summary>
        /// The id comes from the route, while boffice is read from the query string and falls back
        /// to "00000".
        /// </summary>
        [Route("Detail/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetServerDetail(string boffice = "00000", string id = "")
        {
            // The result is created before the try so that the catch has an object to attach error
            // status to.
            var L_TResult = new TClassGeneric_DTO<TInfoEstatus_DTO, ServerDetail>();
            try
            {
                using (ServerDAL obj = new ServerDAL())
                {
                    L_TResult = await obj.GetServerDetail(GetAuthKey(), boffice, id);
                }
            }
            catch (Exception ex)
            {
                // Here, unlike in GetServer, a failure is stored in Info and still goes through
                // TReturnHttpI below.
                L_TResult.Info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttpI(L_TResult);
        }
    }
}
