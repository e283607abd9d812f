/*
 * Exposes a POST endpoint that passes the request-body DTO to a business-layer object built with
 * the caller's auth key, stores its result in the shared response field and returns it through the
 * base controller.
 */
using API.BasicAuth.Attributes;
using System;

namespace GarnoVio.Project.BLL
{
    [BasicAuthorize("")]
    [Microsoft.AspNetCore.Mvc.Route("api/FingerPrintAuth")]
    [Microsoft.AspNetCore.Cors.EnableCors("AllowAllHeaders")]
    public class FingerPrintAuth_Controller
        : TBaseGeneric_Controller
    {
        public FingerPrintAuth_Controller()
        {
        }

        [Microsoft.AspNetCore.Mvc.HttpPost]
        [Microsoft.AspNetCore.Mvc.Route("")]
        public async System.Threading.Tasks.Task<Microsoft.AspNetCore.Mvc.IActionResult> VerificatePIN([Microsoft.AspNetCore.Mvc.FromBody] GarnoVio.Project.Model.FirngerPritnAuth_DTO oDto)
        {
            // Set before the try so the catch always has a response to mark, even if creating the
            // business object fails.
            this._oResp = new GarnoVio.Package.DTO.TInfo_Anonymous_DTO();

            try
            {
                using (FingerPrintAuth_BLL oBll = new FingerPrintAuth_BLL(this.GetAuthKey()))
                {
                    this._oResp = await oBll.VerificatePIN(oDto);
                }
            }
            catch (Exception exSonInner)
            {
                // Records only the exception message and still returns normally below.
                this._oResp.InternalServerError_EN(exSonInner.Message);
            }


            return base.TReturnHttpAnonymous();

        }

        ~FingerPrintAuth_Controller()
        {
        }

    }
}
