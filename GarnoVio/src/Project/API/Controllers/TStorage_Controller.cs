/*
 * Exposes the storage endpoints under api/StorageSp behind basic authorization: GET returns the
 * storage list and POST inserts storage entries. Each action resets the shared _oResp field and
 * builds a TStorage_BLL from the caller's auth key inside a using block, so the BLL is disposed
 * after the awaited call. The inherited TReturnHttpAnonymous then turns _oResp into the HTTP
 * result.
 */
using System;
using GarnoVio.Project.BLL;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using static GarnoVio.Project.Model.TStorage_Model;
using API.BasicAuth.Attributes;

namespace GarnoVio.Project.Controllers
{
    [EnableCors("AllowAllHeaders")]
    [Route("api/StorageSp")]
    [BasicAuthorize("")]
    public class TStorage_Controller : TBaseGeneric_Controller
    {
        public TStorage_Controller()
        {

        }
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetPlantilla()
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                var s = GetAuthKey();

                using (var oRepo = new TStorage_BLL(s))
                {
                    // The GET action delegates to GetStorage, not to the BLL's GetPlantilla.
                    _oResp = await oRepo.GetStorage();
                }
            }
            catch (Exception ex)
            {
                // Failures while reading the key, building the BLL or running the call end up
                // here, and the exception text becomes the error message.
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous();
        }
        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostName([FromBody] PostStorage oBody,string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                var s = GetAuthKey();

                using (var oRepo = new TStorage_BLL(s))
                {
                    _oResp = await oRepo.PostStorage(oBody,lang);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous();
        }
        ~TStorage_Controller()
        {

        }
    }
}
