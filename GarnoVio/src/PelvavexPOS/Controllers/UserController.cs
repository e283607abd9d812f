/*
 * Exposes the user endpoints under api/Web/User: reading and saving users, checking a PIN, looking
 * up restaurant users by code or PIN, the current user's data and the waiter list. Each action
 * starts a new response in the shared _oResp field, gets the caller's auth key from GetAuthKey and
 * opens a UserDAL bound to that key in a using block. It then awaits a single DAL call and stores
 * the result in _oResp. Any exception becomes an internal server error on _oResp, and the action
 * returns the value of the base TReturnHttpAnonymous.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using static GarnoVio.SimplitPOS.Model.User;
using API.BasicAuth.Attributes;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Model.UserRest;
using DAL = GarnoVio.SimplitPOS.DAL;
using GarnoVio.Package.DTO;

namespace GarnoVio.PelvavexPOS.Controllers
{
    /// <summary>
    /// Every action inherits these settings from the class: JSON output, the route prefix, the
    /// "AllowAllHeaders" CORS policy and the BasicAuthorize filter.
    /// </summary>
    [Produces("application/json")]
    [Route("api/Web/User")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class UserController : BaseGeneric_Controller
    {
        public UserController()
        {
        }
    
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetUser(string lang = "ES", string codUser = "")
        {
            // The response is created before the try block, so the catch can still record an error
            // if GetAuthKey or the UserDAL constructor throws.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                string _sAuthKey = GetAuthKey();

                // The using block disposes the DAL after the awaited call finishes, and also when
                // that call throws.
                using (DAL.UserDAL oDAL = new DAL.UserDAL(_sAuthKey))
                {
                    // If the caller omits the query values, lang is "ES" and codUser is empty, and
                    // both are passed on unchanged.
                    _oResp = await oDAL.GetUser(lang, codUser);
                }
            }
            catch(Exception ex)
            {
                // If Dispose throws after the assignment, the error is written onto the object the
                // DAL returned rather than onto a fresh one.
                _oResp.InternalServerError_EN(ex.Message);
            }

            return base.TReturnHttpAnonymous();
        }

        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostUser([FromBody]PostUser postUser, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                string _sAuthKey = GetAuthKey();

                using (DAL.UserDAL oDAL = new DAL.UserDAL(_sAuthKey))
                {
                    // postUser comes from the JSON request body, while lang still comes from the
                    // query string.
                    _oResp = await oDAL.PostUser(postUser, lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return base.TReturnHttpAnonymous();
        }

        [Route("Authorize")]
        [HttpPost]
        public async Task<IActionResult> AuthPIN([FromBody]RestPIN obj, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                string _sAuthKey = GetAuthKey();

                using (DAL.UserDAL oDAL = new DAL.UserDAL(_sAuthKey))
                {
                    // A missing body leaves obj null, and reading obj.PIN then throws. That
                    // exception is caught below and reported as a server error.
                    _oResp = await oDAL.AuthPIN(obj.PIN, obj.Id, lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return base.TReturnHttpAnonymous();
        }

        [Route("Restaurant/Pin")]
        [HttpPost]
        public async Task<IActionResult> GetUserRestByPIN([FromBody]LoginPIN obj, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (DAL.UserDAL oDAL = new DAL.UserDAL(GetAuthKey()))
                {
                    // This is the same DAL method that GetUserRest calls, but here the code is
                    // empty and the PIN is filled in, so the lookup is by PIN.
                    _oResp = await oDAL.GetUserRest(lang, "", obj.PIN);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return base.TReturnHttpAnonymous();
        }

        [Route("Restaurant")]
        [HttpGet]
        public async Task<IActionResult> GetUserRest(string lang = "ES", string sCodUser = "")
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                string _sAuthKey = GetAuthKey();

                using (DAL.UserDAL oDAL = new DAL.UserDAL(_sAuthKey))
                {
                    // This is the reverse of the PIN lookup: the code is sent and the PIN is left
                    // empty.
                    _oResp = await oDAL.GetUserRest(lang, sCodUser, "");
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return base.TReturnHttpAnonymous();
        }

        [Route("UserData")]
        [HttpGet]
        public async Task<IActionResult>GetUserData(string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                string _sAuthKey = GetAuthKey();

                using (DAL.UserDAL oDAL = new DAL.UserDAL(_sAuthKey))
                {
                    // No user identifier is passed here; the DAL gets only the auth key and lang.
                    _oResp = await oDAL.GetUserData(lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return base.TReturnHttpAnonymous();
        }

        [Route("Waiter")]
        [HttpGet]
        public async Task<IActionResult> GetUserWaiter(string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                string _sAuthKey = GetAuthKey();

                using (DAL.UserDAL oDAL = new DAL.UserDAL(_sAuthKey))
                {
                    // No filter is passed; the waiter list depends only on the auth key and lang.
                    _oResp = await oDAL.GetWaiters(lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return base.TReturnHttpAnonymous();
        }
    }
}
