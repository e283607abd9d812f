/*
 * Serves HTTP endpoints that list, create and annul advances and look up the debt for one. Every
 * action follows the same path: it creates an empty response DTO, reads the auth key through the
 * base controller, opens an AdvacementDAL with that key, awaits a single DAL call and returns the
 * DTO through TReturnHttpAnonymous. Any exception is caught and written into the same DTO as an
 * internal server error. The lang query value defaults to "ES" and is used to localize messages.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using System;
using System.Threading.Tasks;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;
using Microsoft.AspNetCore.Mvc.Controllers;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// These attributes apply the CORS policy, JSON output, route prefix and basic authorization to
    /// every action in the class.
    /// </summary>
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    [Route("api/Advacement")]
    [BasicAuthorize("")]
    public class AdvacementController : BaseGeneric_Controller
    {
        public AdvacementController() : base()
        {

        }

        // GET: api/<AdvacementController>
        /// <summary>
        /// You get all advances
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("")]
        public async Task<IActionResult> GetAdvc(string lang = "ES")
        {
            // The DTO is created before the try so the catch block always has an instance to fill,
            // even if reading the key or building the DAL throws.
            TInfo_Anonymous_DTO TInfo = new TInfo_Anonymous_DTO();

            try
            {
                string authKey = GetAuthKey();

                // The using block disposes the DAL once the awaited call finishes, whether it
                // succeeds or throws.
                using (AdvacementDAL Dal = new AdvacementDAL(authKey))
                {
                    // The DAL's DTO replaces the empty one; if the call throws, TInfo keeps the
                    // instance created above.
                    TInfo = await Dal.Advacement();
                }
            }
            catch (Exception)
            {
                // The numeric code comes from casting the platform enum value, and the message
                // text is chosen by lang.
                TInfo.InternalServerError_EN((int)IGarnoVioCodeError.Plataform.ServerIdentifyCode
                  , Message.ErrorMessage(lang));
            }


            // Both the success and the error DTO go through the base controller's conversion into
            // the HTTP response.
            return TReturnHttpAnonymous(TInfo);
        }

        // POST api/<AdvacementController>
        /// <summary>
        /// Create an advance
        /// </summary>
        /// <param name="obody">objetc create</param>
        /// <returns></returns>
        [HttpPost, Route("")]
        public async Task<IActionResult> PostAdvacement([FromBody] PostAdvac obody, string lang = "ES")
        {
            TInfo_Anonymous_DTO TInfo = new TInfo_Anonymous_DTO();

            try
            {
                string authKey = GetAuthKey();

                using (AdvacementDAL Dal = new AdvacementDAL(authKey))
                {
                    // The body and lang are passed through unchanged, together with false as the
                    // third argument.
                    TInfo = await Dal.PostAdvacement(obody, lang, false);
                }
            }
            catch (Exception)
            {
                TInfo.InternalServerError_EN((int)IGarnoVioCodeError.Plataform.ServerIdentifyCode
                  , Message.ErrorInCreate(lang));
            }
            return TReturnHttpAnonymous(TInfo);
        }
        /// <summary>
        /// Annul an advacement
        /// </summary>
        /// <param name="obody"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Anullment")]
        public async Task<IActionResult> PostAnullAdvacement([FromBody] PostNullAdvacement obody,string lang = "ES")
        {
            TInfo_Anonymous_DTO TInfo = new TInfo_Anonymous_DTO();
            try
            {
                string authKey = GetAuthKey();
                using (AdvacementDAL Dal = new AdvacementDAL(authKey))
                {
                    TInfo = await Dal.PostNullAdvacement(obody,lang);
                }
            }
            catch (Exception)
            {
                // As in creation, ErrorInCreate supplies the localized failure text.
                TInfo.InternalServerError_EN((int)IGarnoVioCodeError.Plataform.ServerIdentifyCode
                  , Message.ErrorInCreate(lang));
            }
            return TReturnHttpAnonymous(TInfo);
        }
        /// <summary>
        /// Validate debt for an advancement
        /// </summary>
        /// <param name="numeroD"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        [Route("Debt/{numeroD}")]
        [HttpGet]
        public async Task<IActionResult> GetDebt(string numeroD,string lang = "ES")
        {
            TInfo_Anonymous_DTO TInfo = new TInfo_Anonymous_DTO();
            try
            {
                using 
                    (AdvacementDAL Dal = new AdvacementDAL(GetAuthKey()))
                {
                    // numeroD is taken from the route segment and passed with lang to the DAL.
                    TInfo = await Dal.GetDebt(numeroD, lang);
                }
            }
            catch (Exception n)
            {
                // This action reports the exception's own message instead of a code and a
                // localized message.
                TInfo.InternalServerError_EN(n.Message);
            }
            return TReturnHttpAnonymous(TInfo);
        }
    }
}
