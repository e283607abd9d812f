/*
 * Exposes purchase operations under api/Purchase behind basic authorization and the
 * AllowAllHeaders CORS policy. Each request goes to a TPurchase_BLL built from the caller's auth
 * key, which is disposed when done. Each action resets _oResp, replaces it with the BLL result,
 * and records any exception message in it; TReturnHttpAnonymous then turns it into the HTTP
 * response.
 */
using System;
using static GarnoVio.Project.Model.TPurchase_DTO;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using Microsoft.AspNetCore.Mvc;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Project.Model;
using System.Threading.Tasks;

namespace GarnoVio.Project.BLL
{
    [EnableCors("AllowAllHeaders")]
    [Route("api/Purchase")]
    [BasicAuthorize("")]
    public class TPurchase_Controller : TBaseGeneric_Controller
    {
        public TPurchase_Controller() { }

        [HttpPost]
        [Route("")]
        public async Task<IActionResult> PostPurchase([FromBody] PostPurchase oBody)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (var pBD = new TPurchase_BLL(GetAuthKey()))
                {
                    _oResp = await pBD.PostPurchase(oBody);
                }
            }
            catch (Exception ex)
            {
                // If the BLL constructor or call throws, the error is written to the fresh
                // response created above.
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// documentId is bound from the last route segment.
        /// </summary>
        [HttpGet]
        [Route("order/documentId/{documentId}")]
        public async Task<IActionResult> GetPurchaseOrder(string documentId)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (var pBD = new TPurchase_BLL(GetAuthKey()))
                {
                    _oResp = await pBD.GetPurchaseOrder(documentId);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous();
        }
    }
}
