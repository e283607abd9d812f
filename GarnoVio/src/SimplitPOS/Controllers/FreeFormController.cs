/*
 * Serves the print setup of the caller, found by its auth key, over HTTP under api/FreeForm: two
 * GET actions list the stored print formats and printers through FreeFormDAL, and a POST sends a
 * copy of a document to the spooler. Each action creates an empty result first and then replaces
 * it with what the data layer or spooler returns. The FreeFormDAL or spooler lives in a using
 * block, so it is disposed after the call. If the call throws, the empty result is marked as an
 * internal server error, and a base-class helper turns the result into the HTTP response.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using TConstants = GarnoVio.Project.TConstants;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/FreeForm")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [API.BasicAuth.Attributes.BasicAuthorize()]
    public class FreeFormController : BaseGeneric_Controller
    {
        public FreeFormController()
        {

        }
       /// <summary>
       /// Con este endpoint de obtiene un objeto con todos los formatos impresos registrados al comercio
       /// </summary>
        [HttpGet]
        [Route("Formats")]
        public async Task<IActionResult> FavItem(string lang = "ES")
        {
            // Created before the try, so the catch always has an object to mark; if GetFormats
            // throws, the assignment never happens and this empty instance is returned.
            TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> oData = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
            try
            {
                using (FreeFormDAL oDb = new FreeFormDAL())
                {
                    // Besides the auth key, this passes the text that TExtra.GetWordSpace gives
                    // for TConstants.contWordError; GetPrint takes no such text.
                    oData = await oDb.GetFormats(GetAuthKey(), TExtra.GetWordSpace(TConstants.contWordError));
                }
            }
            catch (Exception)
            {
                // lang only picks the error message text, and defaults to "ES".
                oData.Info.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang), TTypeError.InternalError);
            }

            return TReturnHttpI(oData);
        }

        /// <summary>
        /// Con este endpoint se obtiene un objeto con todas las impresoras registradas al comercio
        /// </summary>
        [Route("Printers")]
        [HttpGet]
        public async Task<IActionResult> GetPrint(string lang = "ES")
        {
            TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> oData = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
            try
            {
                using (FreeFormDAL oDb = new FreeFormDAL())
                {
                    oData = await oDb.GetPrint(GetAuthKey());
                }
            }
            catch (Exception)
            {
                oData.Info.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang), TTypeError.InternalError);
            }

            return TReturnHttpI(oData);
        }


        /// <summary>
        /// Con este endpoint se puede realizar la impresión de un documento.
        /// </summary>

        [Route("PrintDoc")]
        [HttpPost]
        public async Task<IActionResult> PrintDoc([FromBody] ReprintDoc oBody)
        {
            TInfo_Anonymous_DTO oData = new TInfo_Anonymous_DTO();

            try
            {
                using (Spooler.TPublic oSpooler = new Spooler.TPublic())
                {
                    oData = oSpooler.PrintDocCopy(GetAuthKey(),oBody);
                } 
            }
            catch (Exception ex)
            {
                // The error text is the raw exception message, not a localized one, because this
                // action takes no lang parameter.
                oData.InternalServerError_EN(ex.Message);
            }
            // This uses the anonymous-result helper, which matches TInfo_Anonymous_DTO, rather
            // than TReturnHttpI.
            return TReturnHttpAnonymous(oData);
        }

        ~FreeFormController()
        {
        }

    }
}
