/*
 * Exposes a POST endpoint at api/FacPend/DeletePend that passes the request body and the caller's
 * auth key to TFacPend_BLL.PostDeleteIF, then turns the shared _oResp field into the HTTP reply.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Mvc;
using SQLite;
using GarnoVio.Package.DTO;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.Project.BLL
{
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    [Route("api/FacPend")]
    public class TFacPend_Controller : TBaseGeneric_Controller
    {
        #region CONSTRUCTOR
        public TFacPend_Controller() : base() { }

        [HttpPost]
        [Route("DeletePend")]
        public async Task<IActionResult> PostDeleteIF([FromBody] DeleteFact_Model obj)
        {
            // Created before the try so the catch block always has an object to record the error
            // on.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // The using block disposes the BLL object once the call finishes or throws.
                using (var oDatos = new TFacPend_BLL(GetAuthKey()))
                {
                    _oResp = await oDatos.PostDeleteIF(obj);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            // Runs after both success and failure, building the reply from whatever _oResp now
            // holds.
            return TReturnHttpAnonymous();
        }
        #endregion

        #region DESTRUCTOR
        ~TFacPend_Controller()
        {
        }
        #endregion  DESTRUCTOR
    }
}
