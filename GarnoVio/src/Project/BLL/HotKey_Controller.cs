/*
 * Exposes the hotkey business logic over HTTP at api/HotKey. GET returns hotkeys grouped by
 * module, and PUT takes a JSON list of grouped hotkeys plus an optional lang query value. Each
 * action creates a HotKey_BLL with the caller's auth key, awaits it and disposes it. It then
 * returns the result held in the inherited _oResp field through TReturnHttpAnonymous.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using GarnoVio.Project.BLL;
using static GarnoVio.Project.Model.HotKey;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Every action here goes through the AllowAllHeaders CORS policy and the BasicAuthorize
    /// filter.
    /// </summary>
    [EnableCors("AllowAllHeaders")]
    [Route("api/HotKey")]
    [BasicAuthorize("")]
    public class HotKey_Controller : TBaseGeneric_Controller
    {
        #region Constructors
        /// <summary>
        /// HotKeys Controller
        /// </summary>
        public HotKey_Controller() : base() { }

        ~HotKey_Controller() { }
        #endregion

        #region Metodos Http
        /// <summary>
        /// *****************************************************************
        /// - Get the full list of released hotkeys
        /// *****************************************************************
        /// </summary>
        /// <remarks> 
        /// {
        ///   "session_key": "",
        /// }
        ///  </remarks>
        /// <returns>List of hotkeys grouped by module</returns>
        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetName()
        {
            // A fresh response is set before the try, so an exception thrown before the await
            // still has an object to mark as an error.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                    string AuthKey = GetAuthKey();
                    // The using block disposes the BLL only after the awaited task has finished.
                    using (HotKey_BLL tBLL = new HotKey_BLL(AuthKey))
                    {
                        _oResp = await tBLL.GetHotKey();
                    }
                
            }
            catch (Exception ex)
            {
                // The exception text itself becomes the error message.
                _oResp.InternalServerError_EN(ex.Message);
            }
            // Retornar
            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// *****************************************************************
        /// - Update hotkeys
        /// *****************************************************************
        /// </summary>
        /// <remarks> 
        /// {
        ///   "session_key": "",
        ///   "message": "HotKeys updates"
        /// }
        ///  </remarks>
        /// <returns>Result of the update</returns>
        [Route("")]
        [HttpPut]
        public async Task<IActionResult> PostName([FromBody] List<HotKeyGroup> listHotKeys, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                    string AuthKey = GetAuthKey();
                    using (HotKey_BLL tBLL = new HotKey_BLL(AuthKey))
                    {
                        // lang defaults to ES and selects the language of the messages PutHoKeys
                        // returns.
                        _oResp = await tBLL.PutHoKeys(listHotKeys, lang);
                    }

            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            // Reached on success and error alike, so the outcome comes from whatever _oResp holds.
            return TReturnHttpAnonymous();
        }

        #endregion
    }
}
