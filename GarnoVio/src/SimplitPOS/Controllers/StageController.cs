/*
 * Takes a JSON stage posted to api/Stage, passes it with the caller's auth key to
 * StageDAL.PostStage, and returns the resulting status, mapping any exception into a status.
 */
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
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/Stage")]
    [Produces("application/json")]
    public class StageController : BaseGeneric_Controller
    {
        public StageController(){

        }

        [HttpPost]
        [Route("")]
        public async Task<IActionResult> PostClient([FromBody] StageModel.PostStage oBody){
            TInfoEstatus_DTO oMensaje = new TInfoEstatus_DTO();
            string Barear = GetAuthKey();

            try
            {
                // The using block disposes the DAL whether the awaited call completes or throws.
                using (StageDAL oDal = new StageDAL())
                {
                    oMensaje = await oDal.PostStage(Barear, oBody);
                }
            }
            catch (Exception ex)
            {
                // Exceptions become a status object tagged "G_CUPON_025".
                oMensaje = THelperInfoEstatus.TException(ex, "G_CUPON_025");
            }

            // Success and failure statuses both go through TCreated.
            return TCreated(oMensaje);
        }
    }
}
