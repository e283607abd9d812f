/*
 * Exposes a GET endpoint at api/Lot/Check, behind basic authorization, that has the database layer
 * check the database using the caller's auth key and two protected values. The resulting status
 * object is returned through the base controller's response helper.
 */
using System;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.SimplitPOS.Util;
// ReSharper disable InconsistentNaming

namespace GarnoVio.PelvavexPOS.Controllers
{
    [Route("api/Lot")]
    [Produces("application/json")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class InitDBController : BaseGeneric_Controller
    {
        public InitDBController()
        { }

        [HttpGet]
        [Route("Check")]
        public async Task<IActionResult> GetLot()
        {
            TInfoEstatus_DTO TInfo = new TInfoEstatus_DTO();
            var authKey = GetAuthKey();
            try
            {
                // The DAL is disposed once the awaited check completes, including when it throws.
                using (var DAL = new InitDBDAL())
                    TInfo = await DAL.CheckDataBase(authKey,LADatabase.Protected.GetA(),LADatabase.Protected.GetB());
            }
            catch (Exception ex)
            {
                // A failure becomes a status object, so the client gets the same DTO shape as on
                // success.
                TInfo = THelperInfoEstatus.TException(ex);
            }

            return ReturnHttpI(TInfo);
        }

    }
}
