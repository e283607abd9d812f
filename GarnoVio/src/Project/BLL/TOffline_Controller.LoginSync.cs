/*
 * Exposes offline login, auth transaction and permission sync endpoints that all follow one shape.
 * Each resets the shared _oResp field to a new TInfo_Anonymous_DTO, reads the key with GetAuthKey,
 * and opens a disposable TOffline_BLL, AuthTranDAL or PermissonDAL. It then awaits one call whose
 * result replaces _oResp and returns GetActionResult(). Any exception from the key lookup or that
 * call becomes InternalServerError_EN on _oResp with the exception message, so it does not
 * propagate out of the action.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.Project.BLL
{
    public partial class TOffline_Controller : TBaseGeneric_Controller
    {
        /// <summary>
        /// Reached by a form-urlencoded POST to login, and Consumes keeps requests with other
        /// content types from matching this action. The ProducesResponseType entries only describe
        /// the 200, 404 and 500 shapes for API metadata and do not set the status that is sent.
        /// </summary>
        [HttpPost("login", Name = "OfflineLogin")]
        [Consumes("application/x-www-form-urlencoded")]
        [ProducesResponseType(200, Type = typeof(TInfo_Anonymous_DTO))]
        [ProducesResponseType(404, Type = typeof(TInfo_Anonymous_DTO))]
        [ProducesResponseType(500, Type = typeof(TInfo_Anonymous_DTO))]
        public async Task<IActionResult> Login([FromForm] SimplitPOS.Model.LoginModel.GetLogin _oModel, string _sIs_Background, string _sIs_Ignore_Time)
        {
            #region Begin Operation

            // This must run before the try, because _oResp is a field. If GetAuthKey or PostLogin
            // throws, the assignment below never completes, so the catch writes the error into
            // this fresh DTO rather than into a result left from an earlier request.
            _oResp = new TInfo_Anonymous_DTO();

            #endregion

            try
            {
                #region Operation

                String _sAuth = GetAuthKey();

                // The using block disposes the BLL once the awaited call ends, even when it
                // throws. The key goes both into the constructor and in as the first argument of
                // PostLogin.
                using (TOffline_BLL oPersonBLL = new TOffline_BLL(_sAuth))
                {
                    _oResp = await oPersonBLL.PostLogin(_sAuth, _oModel, _sIs_Background, _sIs_Ignore_Time);
                }

                #endregion Operation
            }
            catch (Exception _eException)
            {
                _oResp.InternalServerError_EN(_eException.Message);
            }

            return GetActionResult();
        }

        /// <summary>
        /// This has the same method name, Login, as the form-model action, and the login/sync route
        /// keeps the two apart. Only sUsername carries [FromForm], and the other three parameters
        /// rely on default binding.
        /// </summary>
        [HttpPost("login/sync", Name = "OfflineLoginSync")]
        [Consumes("application/x-www-form-urlencoded")]
        [ProducesResponseType(200, Type = typeof(TInfo_Anonymous_DTO))]
        [ProducesResponseType(404, Type = typeof(TInfo_Anonymous_DTO))]
        [ProducesResponseType(500, Type = typeof(TInfo_Anonymous_DTO))]
        public async Task<IActionResult> Login([FromForm] string sUsername, string sPassword, string _sIs_Background, string _sIs_Ignore_Time)
        {
            #region Begin Operation

            _oResp = new TInfo_Anonymous_DTO();

            #endregion

            try
            {
                #region Operation

                String _sAuth = GetAuthKey();

                using (TOffline_BLL oPersonBLL = new TOffline_BLL(_sAuth))
                {
                    // Unlike PostLogin, this call gets the raw credentials and the two flags but
                    // not the key, which reaches the BLL only through its constructor.
                    _oResp = await oPersonBLL.PostLoginSync(sUsername, sPassword, _sIs_Background, _sIs_Ignore_Time);
                }

                #endregion Operation
            }
            catch (Exception _eException)
            {
                _oResp.InternalServerError_EN(_eException.Message);
            }

            return GetActionResult();
        }

        [HttpPost("auth",Name ="OfflinePostAuthTran")]
        [Consumes("application/x-www-form-urlencoded")]
        [ProducesResponseType(200, Type = typeof(TInfo_Anonymous_DTO))]
        [ProducesResponseType(404, Type = typeof(TInfo_Anonymous_DTO))]
        [ProducesResponseType(500, Type = typeof(TInfo_Anonymous_DTO))]

        public async Task<IActionResult> sync_authtran([FromForm] string _sData)
        {
            #region Begin Operation

            _oResp = new TInfo_Anonymous_DTO();

            #endregion

            try
            {
                #region Operation

                String _sAuth = GetAuthKey();

                // Here AuthTranDAL is created directly instead of TOffline_BLL, and the posted
                // _sData string is handed on unparsed.
                using (GarnoVio.SimplitPOS.DAL.AuthTranDAL oPersonBLL = new GarnoVio.SimplitPOS.DAL.AuthTranDAL(_sAuth))
                {
                    _oResp = await oPersonBLL.PostSyncAuthTran(_sData);
                }

                #endregion Operation
            }
            catch (Exception _eException)
            {
                _oResp.InternalServerError_EN(_eException.Message);
            }

            return GetActionResult();
        }

        [HttpPost("validate", Name = "OfflinePostAuthValidate")]
        [Consumes("application/x-www-form-urlencoded")]
        [ProducesResponseType(500, Type = typeof(TInfo_Anonymous_DTO))]
        public async Task<IActionResult> sync_authvalidate([FromForm] AuthTranModelLoginOffline _oModel)
        {
            #region Begin Operation

            _oResp = new TInfo_Anonymous_DTO();

            #endregion

            try
            {
                #region Operation

                String _sAuth = GetAuthKey();

                using (GarnoVio.SimplitPOS.DAL.AuthTranDAL oPersonBLL = new GarnoVio.SimplitPOS.DAL.AuthTranDAL(_sAuth))
                {
                    // For this endpoint the second argument is always the literal "0".
                    _oResp = await oPersonBLL.PostSyncAuthValidate(_oModel,"0");
                }

                #endregion Operation
            }
            catch (Exception _eException)
            {
                _oResp.InternalServerError_EN(_eException.Message);
            }

            return GetActionResult();
        }

        /// <summary>
        /// The POST and GET permission sync actions share the permission/sync route and differ only
        /// by HTTP verb. This one binds _sData from the form and calls PostPermissionSync, while
        /// the GET action binds it from the query string and calls GetPermissionSync.
        /// </summary>
        [HttpPost("permission/sync", Name = "OfflinePostPermissionSync")]
        [Consumes("application/x-www-form-urlencoded")]
        [ProducesResponseType(500, Type = typeof(TInfo_Anonymous_DTO))]
        public async Task<IActionResult> OfflinePostPermissionSync([FromForm] string _sData)
        {
            #region Begin Operation

            _oResp = new TInfo_Anonymous_DTO();

            #endregion

            try
            {
                #region Operation

                String _sAuth = GetAuthKey();

                using (GarnoVio.SimplitPOS.DAL.PermissonDAL oPersonBLL = new GarnoVio.SimplitPOS.DAL.PermissonDAL(_sAuth))
                {
                    _oResp = await oPersonBLL.PostPermissionSync(_sData);
                }

                #endregion Operation
            }
            catch (Exception _eException)
            {
                _oResp.InternalServerError_EN(_eException.Message);
            }

            return GetActionResult();
        }

        [HttpGet("permission/sync", Name = "OfflineGetPermissionSync")]
        [ProducesResponseType(500, Type = typeof(TInfo_Anonymous_DTO))]
        public async Task<IActionResult> OfflineGetPermissionSync([FromQuery]string _sData)
        {
            #region Begin Operation

            _oResp = new TInfo_Anonymous_DTO();

            #endregion

            try
            {
                #region Operation

                String _sAuth = GetAuthKey();

                using (GarnoVio.SimplitPOS.DAL.PermissonDAL oPersonBLL = new GarnoVio.SimplitPOS.DAL.PermissonDAL(_sAuth))
                {
                    _oResp = await oPersonBLL.GetPermissionSync(_sData);
                }

                #endregion Operation
            }
            catch (Exception _eException)
            {
                // An empty or missing _sData query value still reaches GetPermissionSync, because
                // this action does no checking of its own.
                _oResp.InternalServerError_EN(_eException.Message);
            }

            return GetActionResult();
        }

    }
}
