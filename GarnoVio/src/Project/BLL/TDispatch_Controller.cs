/*
 * Exposes two basic-auth HTTP endpoints under api/Dispatch that fetch or confirm a dispatch for a
 * sale. Each action resets the shared response field, gets the auth key, passes the call to a
 * TDispatch_BLL built with that key, and returns the result through TReturnHttpAnonymous. Any
 * exception becomes an internal-server-error response carrying its message.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using static GarnoVio.SimplitPOS.Model.TDispatch;

namespace GarnoVio.Project.BLL {
    [Route("api/Dispatch")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class TDispatch_Controller : TBaseGeneric_Controller {
        public TDispatch_Controller() {
        }
        [Route("confirm/{typeDoc}/{saleId}")]
        [HttpGet]
        public async Task<IActionResult> GetDispatch(string typeDoc, string saleId) {
            
            // Creating _oResp before the try gives the catch an object to mark, even when
            // GetAuthKey throws.
            _oResp = new TInfo_Anonymous_DTO();
            try {
                string authKey = GetAuthKey();

                // The using block disposes the BLL once the awaited call completes.
                using(var oBLL = new TDispatch_BLL(authKey)) {
                    _oResp = await oBLL.GetDispatch(typeDoc, saleId);
                }
            } catch(Exception ex) {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("confirm")]
        public async Task<IActionResult> PostDispatch([FromBody] PostHeaderDispatchDoc obj) {
            
            _oResp = new TInfo_Anonymous_DTO();
            try {
                string authKey = GetAuthKey();

                using(TDispatch_BLL oBLL = new TDispatch_BLL(authKey)) {
                    _oResp = await oBLL.PostDispatch(obj);
                }
            } catch(Exception ex) {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous(); 
        }

        ~TDispatch_Controller() {
        }
    }
}
