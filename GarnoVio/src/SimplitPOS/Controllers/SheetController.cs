/*
 * Exposes four sheet endpoints under api/Sheet. Every action follows the same path: it reads the
 * request's auth key, opens a SheetDAL with it, awaits one DAL call, disposes the DAL, and wraps
 * the result with TReturnHttpAnonymous. Any exception is turned into TInternalServerError. The two
 * route-based actions also pass the back-office value that TFuncSP.GetBoffice derives from the
 * auth key.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// These attributes apply to every action: the named CORS policy, JSON output, the api/Sheet
    /// route prefix and the BasicAuthorize filter.
    /// </summary>
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    [Route("api/Sheet")]
    [BasicAuthorize("")]
    public class SheetController : BaseGeneric_Controller
    {
        public SheetController() : base()
        {
        }

        /// <summary>
        /// Obtener información de un documento por Mesa
        /// </summary>
        /// <returns>Regresa información sobre un documento por Mesa</returns>
        [HttpGet]
        [Route("{sheet}/{stationId}")]
        public async Task<IActionResult> GetSheetByDoc(string sheet, string stationId, string lang = "ES")
        {
            // This initial value is only returned if the DAL call is skipped; the catch path never
            // uses it.
            TInfo_Anonymous_DTO oRetval = new TInfo_Anonymous_DTO();
            try
            {
                string sAuthKey = GetAuthKey();
                // The using block disposes the DAL before the response is built, even when the
                // awaited call throws.
                using (SheetDAL ocDAL = new SheetDAL(sAuthKey))
                {
                    // GetAuthKey is called a second time here, for GetBoffice, while the DAL got
                    // the key from sAuthKey.
                    oRetval = await ocDAL.GetDocBySheet(TFuncSP.GetBoffice(this.GetAuthKey()), sheet, stationId, lang);
                }
                return TReturnHttpAnonymous(oRetval);
            }
            catch (Exception oEx)
            {
                // Exceptions from the DAL call or its Dispose end up here.
                return TInternalServerError(oEx);
            }
        }

        /// <summary>
        /// Eliminar todos los magne en mesas por usuario
        /// </summary>
        /// <returns>Regresa información</returns>
        [HttpPut]
        [Route("Clear/{sheet}")]
        public async Task<IActionResult> ClearSheetByDoc(string sheet, string lang = "ES")
        {
            TInfo_Anonymous_DTO oRetval = new TInfo_Anonymous_DTO();
            try
            {
                string sAuthKey = GetAuthKey();
                using (SheetDAL ocDAL = new SheetDAL(sAuthKey))
                {
                    // Unlike GetSheetByDoc, no station id is passed, so the clear is scoped only
                    // by back office and sheet.
                    oRetval = await ocDAL.CleanSheets(TFuncSP.GetBoffice(this.GetAuthKey()), sheet, lang);
                }
                return TReturnHttpAnonymous(oRetval);
            }
            catch (Exception oEx)
            {
                return TInternalServerError(oEx);
            }
        }

        /// <summary>
        /// Only oBody.sheetPwd reaches the DAL, with no back-office value; a null oBody throws
        /// inside the try and becomes a server error.
        /// </summary>
        [HttpPost]
        [Route("ValidatePass")]
        public async Task<IActionResult> ValidatePwd([FromBody]SheetPwd oBody, string lang = "ES")
        {
            TInfo_Anonymous_DTO oRetval = new TInfo_Anonymous_DTO();
            try
            {
                string sAuthKey = GetAuthKey();
                using (SheetDAL ocDAL = new SheetDAL(sAuthKey))
                {
                    oRetval = await ocDAL.ValidatePWD(oBody.sheetPwd, lang);
                }
                return TReturnHttpAnonymous(oRetval);
            }
            catch (Exception oEx)
            {
                return TInternalServerError(oEx);
            }
        }

        /// <summary>
        /// The whole SheetId body goes to the DAL unchanged, and no back-office value is sent with
        /// it.
        /// </summary>
        [Route("DeleteSheet")]
        [HttpPost]
        public async Task<IActionResult> DeleteSheet([FromBody] SheetId oBody, string lang = "ES")
        {
            TInfo_Anonymous_DTO oRetval = new TInfo_Anonymous_DTO();
            try
            {
                string sAuthKey = GetAuthKey();
                using (SheetDAL ocDAL = new SheetDAL(sAuthKey))
                {
                    oRetval = await ocDAL.DeleteSheet(oBody, lang);
                }
                return TReturnHttpAnonymous(oRetval);
            }
            catch (Exception oEx)
            {
                return TInternalServerError(oEx);
            }
        }
    }
}
