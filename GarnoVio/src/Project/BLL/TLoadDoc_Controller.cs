/*
 * Serves two GET endpoints that read offline-stored documents: a filtered list and the detail of a
 * single document. Each action resets the inherited _oResp, opens a TLoadDoc_BLL keyed with the
 * caller's auth key, awaits its result into _oResp, records any exception on that same object, and
 * then builds the reply with TReturnHttpAnonymous.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;




namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Every action sits under the api/OfflineLoadDocument prefix, and the list action answers at
    /// that prefix itself.
    /// </summary>
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    [Route("api/OfflineLoadDocument")]
    public class TLoadDoc_Controller : TBaseGeneric_Controller
    {
        public TLoadDoc_Controller() : base()
        {
        }



        //  Obtiene un documento almacenado offline
        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetLoadDocOffline(string boffice = "00000",
                                                 string docType = "A",
                                                 string sinceDate = "",
                                                 string untilDate = "",
                                                 string client = "",
                                                 string lang = "ES",
                                                 string docNum = "")
        {
            // This object is created before the try so the catch has something to record the error
            // on. If the BLL call throws, the assignment never happens and this fresh object
            // carries the error.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // The using block disposes the BLL after the awaited call finishes, whether it
                // returns or throws.
                using (TLoadDoc_BLL _oBll = new TLoadDoc_BLL(GetAuthKey()))
                {
                    _oResp = await _oBll.GetLoadDocOffline(GetAuthKey(), boffice, docType, sinceDate, untilDate, client, lang, docNum);
                }
            }
            catch (Exception e)
            {
                // Only the exception message is kept, and a reply is still produced below rather
                // than rethrowing.
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }



        //  Información de un documento en particular
        [HttpGet]
        [Route("Detail/DocType/{docType}/Id/{id}")]
        public async Task<IActionResult> GetLoadDocOfflineDetail(string boffice = "00000",
                                                                  string docType = "",
                                                                  string id = "000001",
                                                                  string originDoc = "",
                                                                  string lang = "ES")
        {
            // docType and id are bound from the route path, while boffice, originDoc and lang take
            // their defaults when the query string omits them.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (TLoadDoc_BLL _oBll = new TLoadDoc_BLL(GetAuthKey()))
                {
                    _oResp = await _oBll.GetLoadDocOfflineDetail(GetAuthKey(), boffice, docType, id, originDoc, lang);
                }
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_EN(e.Message);
            }

            return TReturnHttpAnonymous();
        }



        ~TLoadDoc_Controller()
        {
        }
    }
}
