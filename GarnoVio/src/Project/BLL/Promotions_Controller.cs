/*
 * Serves GET and POST on api/Promotions behind basic authorization and a CORS policy. Each action
 * creates a Promotions_BLL with the request's auth key, awaits it, and returns its result through
 * the base class's anonymous-response helper, so exceptions become an internal-server-error
 * response instead of propagating.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using static GarnoVio.Project.Model.Promotions_DTO;

namespace GarnoVio.Project.BLL
{
    [Route("api/Promotions")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class Promotions_Controller : TBaseGeneric_Controller
    {
        public Promotions_Controller() : base()
        {
        }

        [Route(""), HttpGet]
        public async Task<IActionResult> PromotionGet(string sDate = "")
        {
            // Set before the try, so the catch block has a response to mark even when the BLL
            // constructor throws.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (Promotions_BLL oBLL = new Promotions_BLL(GetAuthKey()))
                {
                    _oResp = await oBLL.PromotionGet(sDate);
                }
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return base.TReturnHttpAnonymous(_oResp);
        }

        [Route(""), HttpPost]
        public async Task<IActionResult> PromotionPost([FromBody]PromotionsPost_Model oBody)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (Promotions_BLL oBLL = new Promotions_BLL(GetAuthKey()))
                {
                    // The body is forwarded as bound, and the using block disposes the BLL after
                    // the call.
                    _oResp = await oBLL.PromotionPost(oBody);
                }
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return base.TReturnHttpAnonymous(_oResp);
        }

        ~Promotions_Controller()
        {
        }
    }
}
