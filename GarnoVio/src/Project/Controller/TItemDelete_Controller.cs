/*
 * Exposes POST api/ItemDelete, guarded by basic authorization and the AllowAllHeaders CORS policy,
 * which passes the request body to TItemDelete_BLL and returns the response that business layer
 * fills.
 */
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Project.BLL;
using static GarnoVio.Project.Model.TItemDelete_DTO;

namespace GarnoVio.Project.Controllers
{
    [EnableCors("AllowAllHeaders")]
    [Route("api/ItemDelete")]
    [BasicAuthorize("")]
    public class TItemDelete_Controller : TBaseGeneric_Controller
    {
        #region constructor
        public TItemDelete_Controller() : base() { }

        ~TItemDelete_Controller() { }
        #endregion

        #region POST ****************************************************************
        [HttpPost, Route("")]
        public async Task<IActionResult> PostItemDelete([FromBody]TITemDelete_Model obj)
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // The business object is built with the caller's auth key and is disposed by the
                // using block once the awaited save finishes.
                using (TItemDelete_BLL _oBLL = new TItemDelete_BLL(GetAuthKey()))
                {
                    _oResp = await _oBLL.PostItemDelete(obj);
                }
            }
            catch (Exception ex)
            {
                // If the call throws before the await returns, the fresh response created above
                // carries the exception message instead.
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }
        #endregion
    }
}
