/*
 * Serves user, level and permission data as JSON under api/UserPermission, and every action sits
 * behind BasicAuthorize. Each action follows one path: it reads a key from GetAuthKey, opens a
 * UserPermissionDAL in a using block, awaits one DAL call and hands the result to a response
 * helper inherited from BaseGeneric_Controller. The result object is created before the try, so
 * when the DAL throws, the catch can still write an error status into it and the same helper
 * builds the reply. No state is kept between requests, since each action creates and disposes its
 * own DAL.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.PelvavexPOS.Util;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Newtonsoft.Json;
using Newtonsoft;
using static GarnoVio.SimplitPOS.Model.UserPermissionModel;

namespace GarnoVio.PelvavexPOS.Controllers
{
    /// <summary>
    /// Class attributes apply to every action below: the api/UserPermission route prefix, JSON
    /// output, the AllowAllHeaders CORS policy and BasicAuthorize.
    /// </summary>
    [BasicAuthorize()]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/UserPermission")]
    public class UserPermissionController : BaseGeneric_Controller
    {
        public UserPermissionController()
        {
        }

        /// <summary>
        /// Obtiene información del usuario
        /// </summary>
        /// <param name="id">Codigo del Usuario</param>
        /// <param name="lang">Idioma</param>        
        [Route("User")]
        [HttpGet]
        public async Task<IActionResult> GetUser(string id = "", string lang = "ES")
        {
            // The key is read outside the try, so an exception from GetAuthKey here is not turned
            // into a status by the catch below.
            string THashKEy = GetAuthKey();
            // Created up front so the catch has an object whose Info it can set, and a failed call
            // replies with this empty list carrying the error status.
            TListGeneric_DTO<TInfoEstatus_DTO, UserInfoDetail> oResult = new TListGeneric_DTO<TInfoEstatus_DTO, UserInfoDetail>();


            try
            {
                // The using disposes the DAL when the await completes or throws, before control
                // reaches the catch.
                using (UserPermissionDAL oUserPermissionDAL = new UserPermissionDAL())
                {
                    // The route has no placeholder, so id and lang come from the query string.
                    // When absent they arrive as "" and "ES" and are passed on unchanged.
                    oResult = await oUserPermissionDAL.GetUser(THashKEy, id, lang);
                }
            }
            catch (Exception oException)
            {
                // Only Info is set, and the assignment above never completed, so the list part
                // stays as first created.
                oResult.Info = THelperInfoEstatus.TException(oException);
            }
            // TReturnHttpI turns oResult into the IActionResult, both for a DAL result and for the
            // error status set in the catch.
            return TReturnHttpI<TInfoEstatus_DTO, UserInfoDetail>(oResult);
        }

        /// <summary>
        /// Obtiene informacion de permisoligia
        /// </summary>
        /// <param name="id">Codigo de Nivel</param>
        /// <param name="lang">Idioma</param>        
        [HttpGet]
        [Route("Level")]
        public async Task<IActionResult> GetLevel(string id = "", string lang = "ES")
        {
            string THashKEy = GetAuthKey();
            TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> oResult = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();

            try
            {
                using (UserPermissionDAL oUserPermissionDAL = new UserPermissionDAL())
                {
                    // Same shape as GetUser, but the level data comes from GetLevels.
                    oResult = await oUserPermissionDAL.GetLevels(THashKEy, id, lang);
                }
            }
            catch (Exception oException)
            {
                oResult.Info = THelperInfoEstatus.TException(oException);
            }
            return TReturnHttpI<TInfoEstatus_DTO, GetGenericInfo>(oResult);
        }

        /// <summary>
        /// Obtiene Permisologia
        /// </summary>
        /// <param name="id">Codigo de Usuario</param>
        /// <param name="lang">Idioma</param>        
        [Route("Permisson/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetPermisson(string id = "", string lang= "ES")
        {
            // No key is read before the try here; GetAuthKey is called inside it and passed to the
            // DAL constructor, so an exception from it is also caught below.
            TClassGeneric_DTO<TInfoEstatus_DTO, GetLogin> oResult = new TClassGeneric_DTO<TInfoEstatus_DTO, GetLogin>();
            try
            {
                using (UserPermissionDAL oUserPermissionDAL = new UserPermissionDAL(GetAuthKey()))
                {
                
                    // id is bound from the Permisson/{id} route segment, so a matched route always
                    // supplies it. The key already sits in the DAL, so only id and lang are
                    // passed.
                    oResult = await oUserPermissionDAL.GetPermisologyDecryptV2(id,lang);

                }
            }
            catch (Exception oException)
            {
                oResult.Info = THelperInfoEstatus.TException(oException);
            }
            return TReturnHttpI<TInfoEstatus_DTO, GetLogin>(oResult);
        }

        /// <summary>
        /// Metodo encargado de modifcar la permisologia del usuario
        /// </summary>  
        /// <param name="oBody">Datos</param>       
        /// <param name="lang">Idioma</param>        
        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostPermission([FromBody]PostPermision oBody,string lang = "ES")
        {
            string THashKEy = GetAuthKey();
            TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
            try
            {
                using (UserPermissionDAL oUserPermissionDAL = new UserPermissionDAL())
                {
                    // oBody is bound from the JSON request body and passed on together with the
                    // key and lang.
                    oResult = await oUserPermissionDAL.PostPermision(THashKEy, oBody, lang);
                }
            }
            catch (Exception oException)
            {
                // The action returns only a status object, not a wrapper with Info, so the whole
                // result is replaced by the error status.
                oResult = THelperInfoEstatus.TException(oException);
            }
            // TCreated is used whether the DAL succeeded or threw, so an error status leaves
            // through the same helper as a success.
            return TCreated(oResult);
        }

        /// <summary>
        /// Obtiene informacion de permisoligia
        /// </summary>
        /// <param name="id">Codigo de Nivel</param>
        /// <param name="lang">Idioma</param>        
        [Route("UserLevel/Level/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetUserLevel(string id = "",string lang = "ES")
        {
            string THashKEy = GetAuthKey();
            TListGeneric_DTO<TInfoEstatus_DTO, TGetUserLevel> oResult = new TListGeneric_DTO<TInfoEstatus_DTO, TGetUserLevel>();

            try
            {
                using (UserPermissionDAL oUserPermissionDAL = new UserPermissionDAL())
                {
                    // id is taken from the UserLevel/Level/{id} route segment, while lang comes
                    // from the query string.
                    oResult = await oUserPermissionDAL.GetUserLevel(THashKEy, id,lang);
                }
            }
            catch (Exception oException)
            {
                oResult.Info = THelperInfoEstatus.TException(oException);
            }
            return TReturnHttpI<TInfoEstatus_DTO, TGetUserLevel>(oResult);
        }

        /// <summary>
        /// Obtiene la configuracion de la permisologia
        /// </summary>
        /// <param name="name">Nombre de Permisologia</param>
        /// <param name="lang">Idioma</param>
        [HttpGet]
        [Route("PermisologyConf")]
        public async Task<IActionResult> GetPermisologyConf(string name = "",string lang = "ES")
        {
            string THashKEy = GetAuthKey();
            TListGeneric_DTO<TInfoEstatus_DTO, GetPermisologyConfiguredDetail> oResult = new TListGeneric_DTO<TInfoEstatus_DTO, GetPermisologyConfiguredDetail>();

            try
            {
                using (UserPermissionDAL oUserPermissionDAL = new UserPermissionDAL())
                {                   
                                   
                    // name comes from the query string and is passed as "" when the request omits
                    // it.
                    oResult = await oUserPermissionDAL.GetPermisologyConf(THashKEy, name, lang);
                }
            }
            catch (Exception oException)
            {
                oResult.Info = THelperInfoEstatus.TException(oException);
            }

            return TReturnHttpI<TInfoEstatus_DTO, GetPermisologyConfiguredDetail>(oResult);
        }

        /// <summary>
        /// Detalle de la configuracion de la permisologia
        /// </summary>
        /// <param name="id">Nombre de Permisologia</param>
        /// <param name="lang">Idioma</param>
        [Route("PermisologyConfDetail/{id}")]
        [HttpGet]
        public async Task<IActionResult> GetPermisologyConfDetail(string id = "",string lang = "ES")
        {
            string THashKEy = GetAuthKey();
            TClassGeneric_DTO<TInfoEstatus_DTO, GetPermisologyConfigured> oResult = new TClassGeneric_DTO<TInfoEstatus_DTO, GetPermisologyConfigured>();

            try
            {
                using (UserPermissionDAL oUserPermissionDAL = new UserPermissionDAL())
                {
                    
                    // id is taken from the PermisologyConfDetail/{id} route and is passed as the
                    // configuration identifier. The result is a single object rather than a list.
                    oResult = await oUserPermissionDAL.GetPermisologyConfDetail(THashKEy, id, lang);

                }
            }
            catch (Exception oException)
            {
                oResult.Info = THelperInfoEstatus.TException(oException);
            }
            return TReturnHttpI<TInfoEstatus_DTO, GetPermisologyConfigured>(oResult);
        }

        /// <summary>
        /// Obtiene la politica de credito
        /// </summary>
        [Route("PoliticsSp")]
        [HttpGet]
        public async Task<IActionResult> GetPolitics(string lang = "ES")
        {
            // Uses TInfo_Anonymous_DTO with its own error and return helpers instead of the
            // TInfoEstatus_DTO wrapper used by the other actions.
            TInfo_Anonymous_DTO oResult = new TInfo_Anonymous_DTO();

            try
            {
                // The key is read inside the try, so a failure of GetAuthKey also reaches the
                // catch; the DAL call itself takes only lang.
                string THashKEy = GetAuthKey();
                using (UserPermissionDAL oUserPermissionDAL = new UserPermissionDAL())
                {                    
                    oResult = await oUserPermissionDAL.GetPolitics(lang);
                }
            }
            catch (Exception oException)
            {
                // Only the exception message is passed, whereas the other actions hand the whole
                // exception to TException.
                oResult.InternalServerError_EN(oException.Message);
            }

            // TReturnHttpAnonymous builds the response from oResult on both the success and the
            // error path.
            return TReturnHttpAnonymous(oResult);
        }
    }
}
