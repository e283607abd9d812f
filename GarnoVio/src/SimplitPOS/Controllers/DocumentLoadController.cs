/*
 * Exposes two authenticated GET endpoints under api/LoadDocument that read documents through
 * DocumentLoadDAL and return them wrapped in a status-carrying DTO. Each action creates an empty
 * DTO first and opens the DAL inside a using block. It passes the caller's auth key plus the query
 * or route values to the DAL. On any exception it stores the exception info in the DTO instead of
 * rethrowing. TReturnHttpI then turns the DTO into the HTTP response.
 */
using System;
using System.Threading.Tasks;
using API.BasicAuth;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    [Route("api/LoadDocument")]
    public class DocumentLoadController : BaseGeneric_Controller
    {
        public DocumentLoadController()
        {

        }

        /// <summary>
        /// With an empty route this action answers GET api/LoadDocument itself; every filter comes
        /// from the query string and falls back to the defaults shown.
        /// </summary>
        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetDocument(string boffice = "00000", string docType = "A", string sinceDate = "", string untilDate = "", string client = "", bool filterProcess =false, string lang = "ES")
        {
            // The DTO is created before the try so that the catch still has an object to hold the
            // exception info when the DAL call fails.
            TListGeneric_DTO<TInfoEstatus_DTO, DocumentLoadModel.GetDocument> DTO_ = new TListGeneric_DTO<TInfoEstatus_DTO, DocumentLoadModel.GetDocument>();

            try
            {
                using (DocumentLoadDAL DAL_ = new DocumentLoadDAL())
                {
                    DTO_ = await DAL_.GetDocument(GetAuthKey(), boffice, docType, sinceDate, untilDate, client, filterProcess, lang);
                }
            }
            catch (Exception ex)
            {
                DTO_.Info = THelperInfoEstatus.TException(ex);
            }

            return TReturnHttpI(DTO_);
        }
        /// <summary>
        /// The template requires docType, id and originDoc, so their parameter defaults never
        /// apply; only boffice and lang are read from the query string.
        /// </summary>
        [Route("Detail/DocType/{docType}/Id/{id}/originDoc/{originDoc}")]
        [HttpGet]
        public async Task<IActionResult> GetDocumentDetail(string boffice = "00000", string docType = "", string id = "000001", string originDoc = "", string lang = "ES")
        {
            TClassGeneric_DTO<TInfoEstatus_DTO, DocumentDetail.Sales> DTO_ = new TClassGeneric_DTO<TInfoEstatus_DTO, DocumentDetail.Sales>();

            try
            {
                using (DocumentLoadDAL DAL_ = new DocumentLoadDAL())
                {
                    DTO_ = await DAL_.GetDocumentDetail(GetAuthKey(), boffice, docType, id, originDoc, lang);
                }
            }
            catch (Exception ex)
            {
                DTO_.Info = THelperInfoEstatus.TException(ex);
            }

            return TReturnHttpI(DTO_);
        }
    }
}
