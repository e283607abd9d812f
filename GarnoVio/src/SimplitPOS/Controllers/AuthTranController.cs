/*
 * Serves three JSON endpoints under api/AuthTran: post authentication data, validate a login, and
 * list permissions. Each action opens an AuthTranDAL with the key from GetAuthKey, awaits one DAL
 * call, and passes the result to TReturnHttp. Any exception is turned into a status DTO by
 * THelperInfoEstatus.TException, so errors come back as a response body instead of leaving the
 * action.
 */
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Autenticaciones
    /// </summary>
    [Route("api/AuthTran")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize]
    public class AuthTranController : BaseGeneric_Controller
    {
         public AuthTranController() { }

         /// <summary>
         /// Enviar datos de autenticación
         /// </summary>
         /// <param name="oBody">Datos de login</param>
        /// <param name="lang">idioma ES, EN, PT</param>
         [HttpPost, Route("")]
         public async Task<IActionResult> PostAuth([FromBody]AuthTranModel oBody, string lang="ES")
         {
             TInfoEstatus_DTO oHttpReturn = new TInfoEstatus_DTO();
             try
             {
                // The await is inside the using block, so the DAL is disposed only after the call
                // finishes.
                using (AuthTranDAL oWDAL = new AuthTranDAL(GetAuthKey()))
                {
                    // lang is "ES" when the request leaves it out, and it is passed on unchanged.
                    oHttpReturn = await oWDAL.AuthTranPost(oBody, lang);
                }
             }
             catch (System.Exception ex)
             {
                 // The exception's status replaces the whole return object.
                 oHttpReturn = THelperInfoEstatus.TException(ex);
             }
             return TReturnHttp(oHttpReturn);
         }

         /// <summary>
         /// Validar datos de autenticación
         /// </summary>
         /// <param name="oBody">Datos de login</param>
        /// <param name="lang">idioma ES, EN, PT</param>
         [HttpPost, Route("Validate")]
         public async Task<IActionResult> Validate([FromBody]AuthTranModelLogin oBody, string lang="ES")
         {
             TInfoEstatus_DTO oHttpReturn = new TInfoEstatus_DTO();

             try
             {
                 string _Auth = GetAuthKey();
                 using (AuthTranDAL oWDAL = new AuthTranDAL(_Auth))
                 {
                     oHttpReturn = await oWDAL.AuthValidate(oBody, lang);
                 }
             }
             catch (System.Exception ex)
             {
                 oHttpReturn = THelperInfoEstatus.TException(ex);
             }
             return TReturnHttp(oHttpReturn);
         }

         /// <summary>
         /// Lista de Permisos de autenticación
         /// </summary>
         [HttpGet, Route("")]
         public async Task<IActionResult> GetAuth()
         {
             // This wrapper is created before the try block so the catch branch always has an
             // object whose Info it can set.
             TListGeneric_DTO<TInfoEstatus_DTO, AuthTranModel> oHttpReturn = new TListGeneric_DTO<TInfoEstatus_DTO, AuthTranModel>();
             try
             {
                using (AuthTranDAL oWDAL = new AuthTranDAL(GetAuthKey()))
                {
                    oHttpReturn = await oWDAL.GetPermissonsAuth();
                }
             }
             catch (System.Exception ex)
             {
                 // If the DAL call throws, the assignment never runs, so the wrapper created above
                 // is returned with only its status replaced.
                 oHttpReturn.Info = THelperInfoEstatus.TException(ex);
             }

             // List results use the two-type form of TReturnHttp, which matches the DTO's status
             // and item types.
             return TReturnHttp<TInfoEstatus_DTO, AuthTranModel>(oHttpReturn);
         }

     }
 }
