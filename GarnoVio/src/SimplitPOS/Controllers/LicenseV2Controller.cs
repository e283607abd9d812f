/*
 * Exposes license endpoints under api/LicenseV2, behind basic authorization, to list back offices,
 * verify a back office's license, save a generated code and activate a license. Each action gets
 * the caller's auth key from the base controller's GetAuthKey. It then creates its own
 * LicenseV2DAL in a using block and hands the work to the matching DAL method. A caught exception
 * becomes an error status rather than escaping, and base-class helpers turn the result into the
 * HTTP response.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using System;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using API.BasicAuth.Attributes;
using static GarnoVio.SimplitPOS.Model.LicenseModel;
using System.Threading.Tasks;
using CalvoTia.GarnoVio.SimplitPOS.Message;
namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// API para el manejo de licencias
    /// </summary>
    [Route("api/LicenseV2")] 
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class LicenseV2Controller : Util.BaseGeneric_Controller
    {
        /// <summary>
        /// The constructor holds no state, so actions share nothing between requests.
        /// </summary>
        public LicenseV2Controller()
        {
        }

        /// <summary>
        /// Get de las Boffices disponibles en administrador de licenciamiento
        /// </summary>
        [Route("Boffice")]
        [HttpGet]
        public async Task<IActionResult> GetBoffice(string lang = "ES")
        {
            // This is created before the try so the catch block can still fill in and return it
            // when the DAL call throws.
            TInfo_Anonymous_DTO oT = new TInfo_Anonymous_DTO();
            try
            {
                using (LicenseV2DAL dal = new LicenseV2DAL())
                {
                    // GetAuthKey is called inside the try here, so a failure reading the key is
                    // caught as well, unlike the other actions.
                    oT = await dal.GetBoffice(GetAuthKey());
                }
            }
            catch (Exception ex)
            {
                // The error text comes from Message.ErrorMessage for the requested lang, which
                // defaults to "ES".
                oT.InternalServerError_EN("LicenseController/GetBoffice", CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
            }

            return TReturnHttpAnonymous(oT);
        }

        /// <summary>
        /// Obtiene comparativa entre códigos de licencia obtenidos vs las licencias obtenidas
        /// de la base de datos y la tabla de licencias obtenidas
        /// </summary>
        [Route("Verify/{bOffice}")]
        [HttpGet]
        public IActionResult VerifyLicense(string bOffice, string lang = "ES", bool isOffline = false)
        {
            //Obtenemos el authkey
            string authKey = GetAuthKey();            
            TClassGeneric_DTO<TInfoEstatus_DTO, LicenseRespV2> oLicenseResp = new TClassGeneric_DTO<TInfoEstatus_DTO, LicenseRespV2>();           
            // The trace is named from route data as "controller.action", for example
            // "LicenseV2.VerifyLicense".
            InicializarTraza(this.ControllerContext.RouteData.Values["controller"] + "." + this.ControllerContext.RouteData.Values["action"]);

            try
            {
                using (LicenseV2DAL licenseSvc = new LicenseV2DAL())
                {
                    // The handler is subscribed before the first ImpTraza call so that the start
                    // message reaches OnTraza.
                    licenseSvc.EventTraza += new TInfoEstatus_DTO.OnMensaje(OnTraza);
                    licenseSvc.ImpTraza(TManejadorHilos.strNombreHilo + "Inicio Metodo licenseSvc.VerifyLicense");
                    // This is the only synchronous DAL call in the controller; isOffline comes
                    // from the query string and defaults to false.
                    oLicenseResp = licenseSvc.VerifyLicense(authKey, bOffice, isOffline);
                    licenseSvc.ImpTraza(TManejadorHilos.strNombreHilo + "Fin Metodo licenseSvc.VerifyLicense");
                }

            }
            catch (Exception ex)
            {
                // On failure only Info is replaced, on the response object created before the try.
                oLicenseResp.Info = THelperInfoEstatus.TException(ex, "LicenseController/VerifyLicense");
            }
            
            return ReturnHttpI(oLicenseResp);
        }

        
        /// <summary>
        /// Almacena la información del código generado (no la activa).
        /// </summary>
        /// <param name="oBody"></param>
        /// <param name="bOffice"></param>
        [Route("Save/{bOffice}")]
        [HttpPost]
        public async Task<IActionResult> SaveLicense([FromBody]PostLicenseCode oBody, string bOffice, string lang = "ES")
        {
            //Obtenemos el authkey
            string authKey = GetAuthKey();

            TInfoEstatus_DTO oT = new TInfoEstatus_DTO();
            try
            {
                 using (LicenseV2DAL dal = new LicenseV2DAL())
                {
                    // lang is passed to the DAL here, which ActivateLicense does not do.
                    oT = await dal.SaveLicense(authKey, oBody, bOffice, lang);
                }
            }
            catch (Exception ex)
            {
                // The whole status is replaced by one built from the exception, tagged with its
                // location.
                oT = THelperInfoEstatus.TException(ex, "LicenseController/SaveLicense");
            }

            return TGenericResp(oT);
        }
        
        /// <summary>
        /// Activa una licencia local y almacena el código activado
        /// </summary>
        [HttpPost]
        [Route("Activate/{bOffice}")]
        public async Task<IActionResult> ActivateLicense([FromBody]PostLicense oBody, string bOffice)
        {
            //Obtenemos el authkey
            string authKey = GetAuthKey();

            TInfoEstatus_DTO oT = new TInfoEstatus_DTO();
            try
            {
                using (LicenseV2DAL dal = new LicenseV2DAL())
                {
                    oT = await dal.ActivateLicense(authKey, oBody, bOffice);
                }
            }
            catch (Exception ex)
            {
                // As in SaveLicense, the status is built from the exception and returned through
                // TGenericResp.
                oT = THelperInfoEstatus.TException(ex, "LicenseController/ActivateLicense");
            }

            return TGenericResp(oT);
        }

       
    }
}
