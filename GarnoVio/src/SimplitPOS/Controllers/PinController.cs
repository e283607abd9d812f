/*
 * Checks an access PIN posted as JSON and answers through the base controller's anonymous response
 * helper. The body goes to PinDAL only when it is present. A missing body or any exception is
 * written as an internal server error into the same TInfo_Anonymous_DTO, so every outcome leaves
 * through the single return at the end.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.LoginModel;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    #region Using
    using Model;
    using MODEL = Model.LoginModel;
    #endregion

    [BasicAuthorize("")]
    [Route("api/Pin")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    public class PinController : BaseGeneric_Controller
    {
        public PinController() { }

        /// <summary>
        /// Verifica el Pin de acceso
        /// </summary>
        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostPin([FromBody]MODEL.PinModel oBody)
        {
            // Created before the try so that the error branches and the final return always have
            // an object to fill and send.
            TInfo_Anonymous_DTO oTInfo = new TInfo_Anonymous_DTO();

            try
            {
                using (PinDAL DAL = new PinDAL())
                {
                    if (!THelperValidate.TIsNull(oBody))
                    {
                        oTInfo = await DAL.PinValidate(oBody.Pin);
                    }
                    else
                    {
                        // A null body means nothing usable was bound from the request. The message
                        // text comes from the app settings, and the error tag names the layer,
                        // controller, action and verb.
                        oTInfo.InternalServerError_EN(THelperAppSetting.GetValue("InternalServerError"), THelperErrorController.TError("CTRL", "Pin", "PostPin", "post"));                        
                    }
                }
            }
            catch (Exception ex)                
            {
                // Any exception from PinDAL or the check above ends here. It is reported with a
                // fixed message instead of the configured one, and the exception detail is not
                // included in the response.
                oTInfo.InternalServerError_EN("Error Interno del Servidor");
            }

            return TReturnHttpAnonymous(oTInfo);
        }
    }
}
