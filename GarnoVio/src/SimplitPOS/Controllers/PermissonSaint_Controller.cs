/*
 * Takes a PUT request to api/Permisson under basic authorization, with a JSON list of permission
 * records in the body. It passes them to PermissonSaint_BLL, created with the caller's auth key
 * and language, and returns that layer's response as the HTTP result.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using static GarnoVio.SimplitPOS.Model.User;
using static GarnoVio.SimplitPOS.Model.UserPermissionModel;
using GarnoVio.Project.BLL;
using static GarnoVio.Package.THelper;
using API.BasicAuth.Attributes;
using BAS = API.BasicAuth;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/Permisson")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class PermissonSaint_Controller : TBaseGeneric_Controller
    {
        //------------------------------------------------------------------------------------
        // Contructor
        //------------------------------------------------------------------------------------
        public PermissonSaint_Controller() { }

        //------------------------------------------------------------------------------------
        // Destructor
        //------------------------------------------------------------------------------------
        ~PermissonSaint_Controller() { }

        //------------------------------------------------------------------------------------
        // Put permission
        //------------------------------------------------------------------------------------
        [HttpPut]
        [Route("")]
        public async Task<IActionResult> PutPermissonSaint([FromBody] List<TGetPermissionV3> oBody)
        {
            // A new response object is made for each request, so nothing from an earlier call
            // carries over.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                string sAuthKey = GetAuthKey();
                // The using block disposes the business object only after the awaited update has
                // finished.
                using (PermissonSaint_BLL theBLL = new PermissonSaint_BLL(sAuthKey))
                {
                    _oResp = await theBLL.PutPermisson(oBody, GetLang()).ConfigureAwait(false);
                }
            }
            catch (System.Exception error)
            {
                // Anything thrown before or during the call becomes a server error that carries
                // the exception's message.
                _oResp.InternalServerError_EN(error.Message);
            }

            // Converts the filled response into the HTTP result, whether it came from the update
            // or from the catch.
            return TReturnHttpAnonymous(_oResp);
        }
    }
}
