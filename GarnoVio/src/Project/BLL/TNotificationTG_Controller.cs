/*
 * Exposes HTTP endpoints under api/NotificationTG. They post and verify tokens, list users and a
 * user's policies, replace a user's permission levels, validate a transaction, and read policy
 * audits and goal types. Every action follows one pattern. It replaces the inherited _oResp with a
 * new anonymous response and builds a TNotificationTG_BLL from GetAuthKey. It awaits one BLL
 * method, stores the result in _oResp, and disposes the BLL. Any exception is written into _oResp
 * as an internal server error, and TReturnHttpAnonymous builds the HTTP result from _oResp on both
 * paths.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Project.Model;
using GarnoVio.Project.BLL;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// The route prefix, the basic authorization attribute and the AllowAllHeaders CORS policy
    /// declared here apply to every action in the class.
    /// </summary>
    [Route("api/NotificationTG")]
    [BasicAuthorizeAttribute("")]
    [EnableCors("AllowAllHeaders")]
    public class TNotificationTG_Controller : TBaseGeneric_Controller
    {
        public TNotificationTG_Controller()
        {
        }
        
        [Route("Token")]
        [HttpPost]
        public async Task<IActionResult> PostToken([FromBody] TNotificationTG_Model.PostToken oBody)
        {
            try
            {
                // Resetting _oResp before anything else gives the catch block a fresh object to
                // write into, even when the BLL constructor or its call throws before a result is
                // assigned.
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                // The using block disposes the BLL when the awaited call finishes or throws, so
                // each request works with its own instance built from the current auth key.
                using (var oTNoti_BLL = new TNotificationTG_BLL(GetAuthKey()))
                {
                    _oResp = await oTNoti_BLL.PostToken(oBody);
                }
            }
            catch (System.Exception e)
            {
                // Only the exception message is kept and the exception is not rethrown, so
                // failures leave through the same TReturnHttpAnonymous call as successes.
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("VerifyToken")]
        public async Task<IActionResult> VerifyToken([FromBody] TNotificationTG_Model.VerificateToken oBody)
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                using (var oTNoti_BLL = new TNotificationTG_BLL(GetAuthKey()))
                {
                    _oResp = await oTNoti_BLL.VerifyToken(oBody);
                }
            }
            catch (System.Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpGet]
        [Route("Users")]
        public async Task<IActionResult> GetUsers(string lang = "ES")
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                using (var oTNoti_BLL = new TNotificationTG_BLL(GetAuthKey()))
                {
                    _oResp = await oTNoti_BLL.GetUsers(lang);
                }
            }
            catch (System.Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpGet]
        [Route("UsersPolitics/{user}")]
        public async Task<IActionResult> GetUsersPolitic(int user, string lang = "ES")
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                using (var oTNoti_BLL = new TNotificationTG_BLL(GetAuthKey()))
                {
                    // The int route value is turned into text before reaching the BLL, whereas
                    // GetAuditPolitics passes its id on as an int.
                    _oResp = await oTNoti_BLL.GetUsersPolitc(user.ToString(), lang);
                }
            }
            catch (System.Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPut]
        [Route("permissions/{user}")]
        public async Task<IActionResult> PutPermissions(int user, [FromBody]List<TNotificationTG_Model.Level> oBody)
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                using (var oTNoti_BLL = new TNotificationTG_BLL(GetAuthKey()))
                {
                    _oResp = await oTNoti_BLL.PutPermissions(user.ToString(), oBody);
                }
            }
            catch (System.Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// The route ValidateTransaction is served by the SendNotification action, which forwards
        /// the body to the BLL method of the same name.
        /// </summary>
        [Route("ValidateTransaction")]
        [HttpPost]
        public async Task<IActionResult> SendNotification([FromBody] TNotificationTG_Model.SendNotification oBody)
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                using (var oTNoti_BLL = new TNotificationTG_BLL(GetAuthKey()))
                {
                    _oResp = await oTNoti_BLL.SendNotification(oBody);
                }
            }
            catch (System.Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpGet]
        [Route("AuditPolitics/{userId}")]
        public async Task<IActionResult> GetAuditPolitics(int userId)
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                using (var oTNoti_BLL = new TNotificationTG_BLL(GetAuthKey()))
                {
                    _oResp = await oTNoti_BLL.GetPoliticsAuditByUser(userId);
                }
            }
            catch (System.Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// Takes no input and returns whatever GetTypeGoals produces, wrapped through the shared
        /// _oResp like the other actions.
        /// </summary>
        [HttpGet]
        [Route("TypeGoals")]
        public async Task<IActionResult> GetGoals()
        {
            try
            {
                _oResp = new Package.DTO.TInfo_Anonymous_DTO();
                using (var oTNoti_BLL = new TNotificationTG_BLL(GetAuthKey()))
                {
                    _oResp = await oTNoti_BLL.GetTypeGoals();
                }
            }
            catch (System.Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }

        ~TNotificationTG_Controller()
        {
        }
    }
}
