/*
 * Exposes the virtual POS endpoints under api/vpos as thin HTTP wrappers: each action builds a
 * TInfo_Anonymous_DTO, hands the request values to a disposable TVPOS or DAL object, and returns
 * the result through the base controller's TReturnHttpAnonymous. Every TVPOS call receives
 * TFuncSP._sBD as its first argument. Most also pass the caller's key from GetAuthKey, either as
 * an argument or through the TVPOS constructor. Each action catches its own exceptions and marks
 * the DTO as an internal server error, so no exception leaves the action. Two actions keep their
 * response in the inherited _oResp field instead of a local.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using API.BasicAuth.Attributes;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.Package.DTO;
using Microsoft.AspNetCore.Cors;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.SimplitPOS.BLL;
using System.Threading.Tasks;
using GarnoVio.Spooler;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// These attributes apply to every action: BasicAuthorize guards all routes, each route is
    /// appended to api/vpos, and the AllowAllHeaders CORS policy is enabled for the whole
    /// controller.
    /// </summary>
    [BasicAuthorize()]
    [Route("api/vpos")]
    [EnableCors("AllowAllHeaders")]
    public class VposController : Util.BaseGeneric_Controller
    {
        public VposController() { }

        /// <summary>
        /// GET api/vpos/Config reads the stored virtual POS URL, and the POST on the same route
        /// writes it.
        /// </summary>
        [Route("Config")]
        [HttpGet]
        public async Task<IActionResult> Get_Url()
        {
            
                // This is created before the try so the catch always has an object to mark. If
                // Get_VPOS_Url throws, the response is this fresh instance flagged as a server
                // error.
                TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (TVPOS o_TVPOS = new TVPOS())
                {
                    // The using block disposes the TVPOS instance once the await completes, before
                    // the response is built.
                    oResp = await o_TVPOS.Get_VPOS_Url(TFuncSP._sBD);
                }
                }
                catch (Exception)
                {
                // The exception is discarded here, unlike the documents and menu actions, which
                // forward its message.
                oResp.InternalServerError_EN();
                }
                
                return TReturnHttpAnonymous(oResp);

        }
        [Route("documents")]
        [HttpGet]
        public async Task<IActionResult> Getfacts(string stationId, bool defaultDate=true, string lang = "ES")
        {
            
                // This assigns the inherited _oResp field rather than a local, and the
                // TReturnHttpAnonymous call below is made without an argument.
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (VposDAL poDAL = new VposDAL())
                {
                    _oResp = await poDAL.GetFacts(GetAuthKey(), stationId, defaultDate, lang);
                }
                }
                catch (Exception ex)
                {
                // Passing ex.Message puts the exception text into the error response sent to the
                // client.
                _oResp.InternalServerError_EN(ex.Message);
                }

                return TReturnHttpAnonymous();

        }
        [HttpGet]
        [Route("Menu")]
        public async Task<IActionResult> GetMenu(string lang = "ES")
        {
            
                // This follows the same pattern as Getfacts: the result is held in _oResp, and the
                // menu is requested for the given language, which defaults to "ES".
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (VposDAL poDAL = new VposDAL())
                {
                    _oResp = await poDAL.GetMenu(lang);
                }
                }
                catch (Exception ex)
                {
                _oResp.InternalServerError_EN(ex.Message);
                }

                return TReturnHttpAnonymous();

        }

        [Route("Comp")]
        [HttpGet]
        public async Task<IActionResult> Comp(string lot, int tipo=0)
        {
            
                TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (SalesDAL poDAL = new SalesDAL())
                {
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                }

                // The response is returned only after a fixed two-second wait, on both the normal
                // and the error path.
                await Task.Delay(2000);

                return TReturnHttpAnonymous(oResp);

        }

        [Route("Config")]
        [HttpPost]
        public async Task<IActionResult> Post_Url([FromBody]TVPOS_Url oBody)
        {

            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (var o_TVPOS = new TVPOS())
                {
                   // oBody is dereferenced inside the try, so a missing body produces a
                   // NullReferenceException that the catch turns into a server-error response.
                   oResp = await o_TVPOS.Post_VPOS_Url(TFuncSP._sBD, oBody.Url);
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                
                }
                
                return TReturnHttpAnonymous(oResp);

        }

        [Route("Transact")]
        [HttpPost]
        public async Task<IActionResult> Post_Transact([FromBody]TVPOS_Transact.Debit oBody)
        {

            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                // Here the auth key goes into the TVPOS constructor rather than being passed as a
                // method argument; Post_Change does the same. The debit body's identify, amount,
                // lot, url and stationId are forwarded unchanged.
                using (var o_TVPOS = new TVPOS(GetAuthKey()))
                {
                    oResp = await o_TVPOS.Post_Tarj(TFuncSP._sBD, oBody.identify, oBody.amount, oBody.lot, oBody.url, oBody.stationId);
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                
                }
                
                return TReturnHttpAnonymous(oResp);

        }

        [HttpPost]
        [Route("Annullment")]
        public async Task<IActionResult> Post_Anulacion([FromBody]TVPOS_Transact.Annulment oBody)
        {

            
            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (var o_TVPOS = new TVPOS())
                {
                    // idTable is converted to a string for the call, and the auth key is passed as
                    // the last argument instead of to the constructor.
                    oResp = await o_TVPOS.Post_Anulacion(TFuncSP._sBD, oBody.numseq, oBody.lot, oBody.url, oBody.idTable.ToString(), oBody.stationId, oBody.userId, GetAuthKey());
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                
                }
                
                return TReturnHttpAnonymous(oResp);

        }

        /// <summary>
        /// The last-approved, last-processed, pre-close, last-close and cash-close actions share
        /// one shape. Each takes a VPOSUrl body and forwards url, stationId and userId, plus the
        /// auth key, to the matching TVPOS method.
        /// </summary>
        [Route("UltTrans_Aprob")]
        [HttpPost]
        public async Task<IActionResult> Post_UltTrans_Aprob([FromBody]TVPOS_Transact.VPOSUrl oBody)
        {

            
            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (var o_TVPOS = new TVPOS())
                {
                    oResp = await o_TVPOS.Post_UltTrans_Aprob(TFuncSP._sBD, oBody.url, oBody.stationId, oBody.userId, GetAuthKey());
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                
                }
                
                return TReturnHttpAnonymous(oResp);

        }

        [Route("UltTrans_Proces")]
        [HttpPost]
        public async Task<IActionResult> Post_UltTrans_Proces([FromBody]TVPOS_Transact.VPOSUrl oBody)
        {

            
            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (var o_TVPOS = new TVPOS())
                {
                    oResp = await o_TVPOS.Post_UltTrans_Proces(TFuncSP._sBD, oBody.url, oBody.stationId, oBody.userId, GetAuthKey());
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                
                }
                
                return TReturnHttpAnonymous(oResp);

        }

        [Route("PostPreClose")]
        [HttpPost]
        public async Task<IActionResult> Post_PreCierre([FromBody]TVPOS_Transact.VPOSUrl oBody)
        {

            
            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (var o_TVPOS = new TVPOS())
                {
                    oResp = await o_TVPOS.Post_PreCierre(TFuncSP._sBD, oBody.url, oBody.stationId, oBody.userId, GetAuthKey());
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                
                }
                
                return TReturnHttpAnonymous(oResp);

        }

        [Route("PostUltClose")]
        [HttpPost]
        public async Task<IActionResult> Post_UltCierre([FromBody]TVPOS_Transact.VPOSUrl oBody)
        {

            
            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (var o_TVPOS = new TVPOS())
                {
                    oResp = await o_TVPOS.Post_UltCierre(TFuncSP._sBD, oBody.url, oBody.stationId, oBody.userId, GetAuthKey());
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                
                }
                
                return TReturnHttpAnonymous(oResp);

        }

        /// <summary>
        /// The PostCloseCash route maps to Post_CierreCaja, which closes the cash register through
        /// the same TVPOS flow as the other close actions.
        /// </summary>
        [Route("PostCloseCash")]
        [HttpPost]
        public async Task<IActionResult> CierreCaja([FromBody]TVPOS_Transact.VPOSUrl oBody)
        {

            
            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                try
                {
                using (var o_TVPOS = new TVPOS())
                {
                    oResp = await o_TVPOS.Post_CierreCaja(TFuncSP._sBD, oBody.url, oBody.stationId, oBody.userId, GetAuthKey());
                }
                }
                catch (Exception)
                {
                oResp.InternalServerError_EN();
                
                }
                
                return TReturnHttpAnonymous(oResp);

        }

        [Route("Change")]
        [HttpPost]
        public async Task<IActionResult> Post_Change([FromBody]TVPOS_Transact.Debit oBody)
        {

            TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

             try
            {
                using (var o_TVPOS = new TVPOS(GetAuthKey()))
                {
                    // Change reuses the Debit body from Transact but also forwards typeCurrency,
                    // which Post_Transact ignores.
                    oResp =await o_TVPOS.Post_Change(TFuncSP._sBD, oBody.identify, oBody.amount, oBody.lot, oBody.url, oBody.stationId, oBody.typeCurrency);
                }
            }
            catch (Exception)
            {
                oResp.InternalServerError_EN();

            }


            return TReturnHttpAnonymous(oResp);

        }
        
    }

}
