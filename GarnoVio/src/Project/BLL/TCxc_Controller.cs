/*
 * Exposes GET and POST on api/Cxc behind basic authorization; each action resets the shared
 * response object, opens a TCxc_BLL with the caller's auth key, awaits its result and converts
 * exceptions into an internal-server-error response before building the HTTP result.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Project.Model;
using GarnoVio.Package.DTO;
using GarnoVio.Package.Common;

namespace GarnoVio.Project.BLL
{
    [EnableCors("AllowAllHeaders")]
    [Route("api/Cxc")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    public class TCxc_Controller : TBaseGeneric_Controller
    {
        #region Constructors

        public TCxc_Controller()
        {
        }

        ~TCxc_Controller()
        {
        }

        #endregion Constructors

        #region Actions

        // GET api/cxc
        [HttpGet]
        [Route("")]
        public async Task<IActionResult> Get(string client, string document = "", string lang = "ES")
        {
            // Set before the try so the catch block has an object to mark even when the BLL throws
            // before assigning one.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                var sAuthKey = GetAuthKey();
                // The BLL is disposed once the awaited query completes.
                using (var bll = new TCxc_BLL(sAuthKey)) _oResp = await bll.GetCxc(client, document, lang);
            }
            catch (Exception e)
            {
                // Only the exception message is kept; the error still flows through the same HTTP
                // conversion below.
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous(_oResp);
        }

        // POST api/cxc
        [HttpPost]
        [Route("")]
        public async Task<IActionResult> Post([FromBody] TCxc_Model.PostDocument obj)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                var sAuthKey = GetAuthKey();
                using (var bll = new TCxc_BLL(sAuthKey))
                    _oResp = await bll.PostCxc(obj, enumTestCase.none, "", "-");
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous(_oResp);
        }

        #endregion Actions
    }
}
