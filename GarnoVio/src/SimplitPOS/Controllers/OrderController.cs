/*
 * Exposes order endpoints for a drug store over ASP.NET Core: a product template per user, a drug
 * store query, order posting and invoice generation. Each action opens an OrderDAL or Order_BLL in
 * a using block, awaits one call with the auth key from the base controller, and turns the result
 * into an HTTP response through base helpers. Exceptions become status info on the result DTO or
 * an internal server error. Only PostOrder wires tracing through OnTraza and SaveT.
 */
using System;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.BLL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Produces("application/json")]
    [BasicAuthorize("")]
    [Route("api/DrugStore")]
    [EnableCors("AllowAllHeaders")]
    public class OrderController : BaseGeneric_Controller
    {

        public OrderController():base()
        {
        }

        /// <summary>
        /// A template starting with "/" ignores the controller prefix, so this action answers at
        /// both /user/{user} and api/DrugStore/user/{user}.
        /// </summary>
        [HttpGet]
        [Route("/user/{user}")]
        [Route("user/{user}")]
        public async Task<IActionResult> GetProdTemplate(string user, string boffice = "00000", string lang = "ES")
        {
            // Created before the try so the catch has an object to attach Info to; on failure this
            // empty DTO is returned.
            var dresult = new TListGeneric_DTO<TInfoEstatus_DTO, OrderModel.GetProdTemplate>();
            // Read outside the try, so an exception here is not turned into status info by this
            // action.
            var authKey = GetAuthKey();
            try
            {
                using (OrderDAL oDrugStoreDAL = new OrderDAL())
                {
                    dresult = await oDrugStoreDAL.GetProdTemplate(authKey, user, boffice, lang);
                }
            }
            catch (Exception dex)
            {
                dresult.Info = THelperInfoEstatus.TException(dex, "" );
            }

            return TReturnHttpI<TInfoEstatus_DTO,OrderModel.GetProdTemplate>(dresult);
        }

        [HttpGet]
        [Route("order")]
        public async Task<IActionResult> GetDrugStore(int salesDays = 1, int invDays = 1, int dispDays = 0, string lang = "ES")
        {
            try
            {
                using (Order_BLL oBLLDrugStore = new Order_BLL())
                {
                    TInfo_Anonymous_DTO dResult = await oBLLDrugStore.GetDrugStore(GetAuthKey(), salesDays, invDays, dispDays, lang);
                    return TReturnHttpAnonymous(dResult);
                }
            }
            catch (Exception dex)
            {
                // Unlike the other actions, a failure here skips the result DTO and goes straight
                // to an internal server error response.
                return TInternalServerError(dex);
            }
        }

        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostOrder([FromBody]OrderModel.PostOrder obody, string lang = "ES")
        {
            var dresult = new TClassGeneric_DTO<TInfoEstatus_DTO, OrderModel.PostOrder>();
            try
            {
                // A null body throws here, so the catch reports it through Info before any data
                // call.
                THelperValidate.TIsNullEx(obody, "bodies");
                using (OrderDAL oDrugStoreDAL = new OrderDAL())
                {
                    // Subscribed before the call so trace messages raised during PostOrder reach
                    // this controller's trace.
                    oDrugStoreDAL.EventTraza += OnTraza;
                    dresult = await oDrugStoreDAL.PostOrder(GetAuthKey(), obody, lang);
                }
            }
            catch (Exception dex)
            {
                dresult.Info = THelperInfoEstatus.TException(dex, "" );
                OnTraza("Exception--->:" + dex.Message);
            }
            finally
            {
                // The finally block runs on success and failure, so the finish message is written
                // and SaveT runs either way, after the exception message when one occurred.
                OnTraza("Mensaje--->: Finished PostDrugStore  ");
                SaveT();
            }
            return TReturnHttpI<TInfoEstatus_DTO, OrderModel.PostOrder>(dresult);
        }

        /// <summary>
        /// Method that generate invoice drugStore.
        /// </summary>
        [Route("invoice")]
        [HttpPost]
        public async Task<IActionResult> PostInvoiceDrugStore( string lang = "ES")
        {
            TInfo_Anonymous_DTO dresult = new TInfo_Anonymous_DTO();
            try
            {
                var authKey = GetAuthKey();
                // Here the auth key goes to the OrderDAL constructor rather than to each call.
                using (OrderDAL oOrderDAL = new OrderDAL(authKey))
                {
                    dresult = await oOrderDAL.PostInvoiceDrugStore(lang);
                }
            }
            catch(Exception)
            {
                // The exception itself is discarded; the response carries only a creation error
                // message chosen by lang.
                dresult.InternalServerError_EN("" ,CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInCreate(lang));
            }
            return TReturnHttpAnonymous(dresult);
        }
    }
}
