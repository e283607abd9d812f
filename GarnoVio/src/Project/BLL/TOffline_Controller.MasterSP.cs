/*
 * Serves the MasterSP route in two forms that end in the same call: GET reads the JSON text from
 * the query string, and POST reads it from the json property of a body model. Both pass pspName
 * and that text to TOffline_BLL.Post_MasterSP, built with the caller's auth key. The result goes
 * into the shared _oResp field, which TReturnHttpAnonymous then writes out. Failures inside the
 * work are recorded on _oResp instead of being thrown.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    public partial class TOffline_Controller : TBaseGeneric_Controller
    {
        /// <summary>
        /// 001+++
        /// Get select object data model by procedure.
        /// </summary>
        /// <param name="pspName"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        [Route("MasterSP")]
        [HttpGet]
        public async Task<IActionResult> Get_MasterSP(string pspName, string json)
        {
            // The outer catch only sees failures outside the inner try, such as one raised while
            // recording an error, and answers with a direct server-error result.
            try
            {
                // _oResp is replaced first so the inner catch always has this request's object to
                // record an error on.
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    // A null json throws here, so the request ends as an internal server error
                    // recorded on _oResp.
                    THelperValidate.TIsNullEx(json, "json");

                    // The BLL object is disposed only after the awaited call has finished.
                    using (TOffline_BLL oPj = new TOffline_BLL(GetAuthKey()))
                    {
                        _oResp = await oPj.Post_MasterSP(pspName, json);
                    }
                }
                catch (Exception ex) { _oResp.InternalServerError_EN(ex.Message); }
            }
            catch (Exception ex) { return TReturnHttpInternalServerErrorEN(ex.Message); }

            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// 002+++
        /// Post select object data model by procedure.
        /// </summary>
        /// <param name="pspName"></param>
        /// <param name="oJson"></param>
        /// <returns></returns>
        [Route("MasterSP")]
        [HttpPost]
        public async Task<IActionResult> Post_MasterSP(string pspName, [FromBody] TMasterSP_Json_Model oJson)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // A missing body throws here, so that case also ends as a recorded internal server
                // error.
                THelperValidate.TIsNullEx(oJson, "oModel");

                using (TOffline_BLL oPj = new TOffline_BLL(GetAuthKey()))
                {
                    // oJson is non-null here, and its json text is passed on unchecked.
                    _oResp = await oPj.Post_MasterSP(pspName, oJson?.json);
                }
            }
            catch (Exception ex) { _oResp.InternalServerError_EN(ex.Message); }

            return TReturnHttpAnonymous();
        }
    }

}
