/*
 * Exposes client lookups and client creation under api/Client, behind the BasicAuthorize filter.
 * Each action opens a ClientDAL in a using block so it is disposed after the one call. It passes
 * the key from GetAuthKey plus the route and query values, then turns the DAL result into an HTTP
 * response through the base helpers. GetClient alone answers a failure with TInternalServerError.
 * The other actions write the exception into their response object and return it through their
 * normal helper.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    [Route("api/Client")]
    [BasicAuthorize("")]
    public class ClientController : BaseGeneric_Controller
    {
        private DataSet dataSet;

        // GET: api/Client
        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetClient(string name = "", string lang = "ES")
        {
            try
            {
                // The third argument is passed as an empty string, while name comes from the query
                // string.
                using (ClientDAL oDAL = new ClientDAL())
                {
                    return base.TReturnHttpI(await oDAL.GetClient(this.GetAuthKey(), name, ""));
                }
            }
            catch (Exception ex)
            {
                return base.TInternalServerError(ex);
            }
        }

        /// <summary>
        /// With one segment after Detail this route matches, and with two, Detail/{id}/{country}
        /// matches instead.
        /// </summary>
        [Route("Detail/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetClientDetail(string id = "", string lang = "ES")
        {
            // The DTO is created before the try so the catch has an object to set Info on even if
            // the DAL throws before assigning oTem.
            TClassGeneric_DTO<TInfoEstatus_DTO, ClientModel.ClientDetail> oTem = new TClassGeneric_DTO<TInfoEstatus_DTO, ClientModel.ClientDetail>();
            try
            {
                using (ClientDAL oDAL = new ClientDAL())
                {
                    // The DAL result replaces the whole object, so its Info comes from the DAL,
                    // not from this constructor.
                    oTem = await oDAL.GetClientDetailV2(this.GetAuthKey(), id, lang);
                }
            }
            catch (Exception ex)
            {
                oTem.Info = THelperInfoEstatus.TException(ex);
            }
            return base.TReturnHttpI(oTem);
        }

        [Route("DetailOffline/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetClientDetailOff(string bOffice, string id = "", string lang = "ES")
        {
            var oTem = new TInfo_Anonymous_DTO();
            try
            {
                using (ClientDAL oDAL = new ClientDAL())
                {
                    oTem = await oDAL.GetClientOffline(this.GetAuthKey(), bOffice, id, lang);
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is written into the response.
                oTem.InternalServerError_EN(ex.Message);
            }
            return base.TReturnHttpAnonymous(oTem);
        }
        /// <summary>
        /// Consultar detalle del cliente en la api del SimplitPOS
        /// </summary>
        /// <param name="id">Identificador del cliente</param>
        /// <param name="lang">En qué lenguaje estará la respuesta</param>
        /// <returns> </returns>
        [HttpGet]
        [Route("Detail/{id}/{country}")]
        public async Task<IActionResult> GetClientDetailApi(string country = "", string id = "", string lang = "ES")
        {
            TClassGeneric_DTO<TInfoEstatus_DTO, ClientModel.ClientDetailApi> oTem = new TClassGeneric_DTO<TInfoEstatus_DTO, ClientModel.ClientDetailApi>();
            try
            {
                using (ClientDAL oDAL = new ClientDAL())
                {
                    oTem = await oDAL.GetClientDetailApi(this.GetAuthKey(), country, id, lang);
                }
 
            }
            catch (Exception ex)
            {
                oTem.Info = THelperInfoEstatus.TException(ex);
            }
            return base.TReturnHttpI(oTem);
        }
        /// <summary>
        /// Añade un cliente
        /// </summary>
        /// <param name="oBody">cuerpo del mensaje</param>
        /// <param name="lang">En que lenguaje mostrar la respuesta</param>
        /// <returns></returns>
        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostClient([FromBody] ClientModel.PostClient oBody, string lang = "ES")
        {
            TInfoEstatus_DTO oTem = new TInfoEstatus_DTO();
            try
            {
                using (ClientDAL oDAL = new ClientDAL())
                {
                    oTem = await oDAL.PostClient(this.GetAuthKey(), oBody, lang);
                }
            }
            catch (Exception ex)
            {
                // On failure the whole status object is replaced by the exception details, and it
                // still returns through ReturnHttpI, not the T-prefixed helper the other actions
                // use.
                oTem = THelperInfoEstatus.TException(ex);
            }
            return base.ReturnHttpI(oTem);
        }
    }
}
