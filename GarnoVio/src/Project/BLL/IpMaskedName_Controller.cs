/*
 * Serves GET and POST on api/conection behind basic authorization. Each action resets the shared
 * _oResp, reads the caller's auth key and hands it to a new IpMaskedName_BLL. The awaited result
 * replaces _oResp, any exception is recorded on _oResp as a server error, and TReturnHttpAnonymous
 * turns _oResp into the HTTP result.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;

using GarnoVio.Package.DTO;
using static GarnoVio.Project.Model.EstationIpName;

namespace GarnoVio.Project.BLL {
    [Route("api/conection")]
    [EnableCors("AllowAllHeaders")]
    [API.BasicAuth.Attributes.BasicAuthorize]
    public class IpMaskedName_Controller : TBaseGeneric_Controller {
        public IpMaskedName_Controller() {}


        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetName() { try {

            // Assigned before the auth key is read, so the catch block has a fresh response object
            // to mark as a server error.
            _oResp = new TInfo_Anonymous_DTO();
            string sAuthKey = this.GetAuthKey();

            // The business object is disposed when the using block exits, even if the await
            // throws.
            using( var oBiz = new IpMaskedName_BLL( sAuthKey ) ) {
                _oResp = await oBiz.GetName();
            }

        } catch( Exception e ) {
            _oResp.InternalServerError_EN( e.Message );
        }
            // Reached on both success and failure, so the reply reflects whatever _oResp holds at
            // that point.
            return this.TReturnHttpAnonymous();
        }


        [Route("")] [HttpPost]
        public async Task<IActionResult> PostName( [FromBody] List<GetStationIpName> oIpName, string lang = "ES" ) { try {

            _oResp = new TInfo_Anonymous_DTO();
            string sAuthKey = this.GetAuthKey();

            using( var oBiz = new IpMaskedName_BLL( sAuthKey ) ) {
                // lang is "ES" when the request does not supply it, and it is passed to the
                // business layer unchanged.
                _oResp = await oBiz.CreateName( oIpName, lang );
            }

        } catch( Exception e ) {
            _oResp.InternalServerError_EN( e.Message );
        }
            return this.TReturnHttpAnonymous();
        }


        #region ========================================================= Destructor

        ~IpMaskedName_Controller() {}

        #endregion
    }
}
