/*
 * Serves two GET endpoints under api/Serial that fetch serial records through SerialDAL, passing
 * the caller's key from GetAuthKey with route and query values. Both wrap results in a list DTO
 * with status info; any exception is caught and recorded in its Info field, so a response still
 * goes out through TReturnHttpI.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.SerialModel;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/Serial")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    public class SerialController : BaseGeneric_Controller
    {
        public SerialController()
        {
        }

        /// <summary>
        /// storage comes from the route; boffice and idItem come from the query, and boffice
        /// defaults to "00000" when omitted.
        /// </summary>
        [Route("{storage}")]
        [HttpGet]
        public async Task<IActionResult> GetSerial(string storage = "", string boffice = "00000", string idItem = "")
        {
            var interfaceReturn = new TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>();

            try
            {
                // The using block disposes the DAL once the awaited call finishes, even when it
                // throws.
                using (var db = new SerialDAL())
                {
                    interfaceReturn = await db.GetSerial(GetAuthKey(), storage, boffice, idItem);
                }
            }
            catch (Exception e)
            {
                interfaceReturn.Info = THelperInfoEstatus.TException(e);
            }

            return TReturnHttpI(interfaceReturn);
        }

        [Route("Devolucion/{storage}/{clientId}/{idItem}")]
        [HttpGet]
        public async Task<IActionResult> GetSerialDev(string storage = "", string clientId = "", string idItem = "", string numeroD = "", string salesType = "", string boffice = "00000")
        {
            var interfaceReturn = new TListGeneric_DTO<TInfoEstatus_DTO, GetSerial>();

            try
            {
                var authKey = GetAuthKey();

                using (var db = new SerialDAL())
                {
                    // numeroD and salesType are query values; the other three come from the route.
                    interfaceReturn = await db.GetSerialDevo(authKey, storage, clientId, idItem, numeroD, salesType, boffice);
                }
            }
            catch (Exception e)
            {
                interfaceReturn.Info = THelperInfoEstatus.TException(e);
            }

            return TReturnHttpI(interfaceReturn);
        }
    }
}
