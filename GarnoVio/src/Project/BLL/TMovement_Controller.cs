/*
 * Exposes HTTP endpoints for reading, posting and confirming movements. Each action reads the
 * caller's auth key and opens a TMovement_BLL with it, awaits one BLL call and stores the result
 * in the inherited _oResp field. Exceptions are caught and written into _oResp, and every action
 * returns through TReturnHttpAnonymous.
 */
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using Microsoft.AspNetCore.Mvc;
using static GarnoVio.SimplitPOS.Model.Movement;
using API.BasicAuth.Attributes;
using System.Collections.Generic;
using Microsoft.AspNetCore.Cors;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Every action here is under api/Movement, goes through BasicAuthorize and uses the
    /// AllowAllHeaders CORS policy.
    /// </summary>
    [BasicAuthorize("")]
    [Route("api/Movement")]
    [EnableCors("AllowAllHeaders")]
    public class TMovement_Controller : TBaseGeneric_Controller
    {
        public TMovement_Controller() : base() { }

        /// <summary>
        /// GET api/Movement: the user query value goes to the BLL unchanged, while the auth key
        /// only sets up the BLL instance.
        /// </summary>
        [HttpGet, Route("")]
        public async Task<IActionResult> GetMovement(string user)
        {
            // A fresh response object is assigned first, so the catch block has something to write
            // into if GetAuthKey or the BLL throws.
            _oResp = new TInfo_Anonymous_DTO() { };

            try
            {
                string oUser = GetAuthKey();

                // The using block disposes the BLL once the awaited call has finished.
                using (TMovement_BLL oItemBLL = new TMovement_BLL(oUser))
                {
                    _oResp = await oItemBLL.GetMovement(user);
                }
            }
            catch (System.Exception ex)
            {
                // The exception message goes into the response object, so the action still returns
                // normally rather than letting the exception escape.
                _oResp.InternalServerError_EN(ex.Message);
            }


            return base.TReturnHttpAnonymous();
        }

        /// <summary>
        /// GET api/Movement/User follows the same flow but calls GetUserMovement.
        /// </summary>
        [HttpGet, Route("User")]
        public async Task<IActionResult> GetUser(string user)
        {
            _oResp = new TInfo_Anonymous_DTO() { };

            try
            {
                string oUser = GetAuthKey();

                using (TMovement_BLL oItemBLL = new TMovement_BLL(oUser))
                {
                    _oResp = await oItemBLL.GetUserMovement(user);
                }
            }
            catch (System.Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }


            return base.TReturnHttpAnonymous();
        }

        /// <summary>
        /// POST api/Movement sends the whole list to the BLL in one call, and lang is "ES" when the
        /// query omits it.
        /// </summary>
        [HttpPost, Route("")]
        public async Task<IActionResult> PostName([FromBody] List<PostMovement> oBody, string lang = "ES")
        {
            try
            {
                string oUser = GetAuthKey();

                using (TMovement_BLL oItemBLL = new TMovement_BLL(oUser))
                {
                    _oResp = await oItemBLL.PostMovement(oBody, lang);
                }
            }
            catch (System.Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }


            return base.TReturnHttpAnonymous();
        }

        /// <summary>
        /// POST api/Movement/Confirm takes the same body and lang as PostName.
        /// </summary>
        [Route("Confirm")]
        [HttpPost]
        public async Task<IActionResult> ConffirmMovement([FromBody] List<PostMovement> oBody, string lang = "ES")
        {
            try
            {
                string oUser = GetAuthKey();

                using (TMovement_BLL oItemBLL = new TMovement_BLL(oUser))
                {
                    _oResp = await oItemBLL.ConffirmMovement(oBody,lang);
                }
            }
            catch (System.Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }


            return base.TReturnHttpAnonymous();
        }

        ~TMovement_Controller()
        {
        }
    }
}
