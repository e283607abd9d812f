/*
 * An ASP.NET Core controller under api/Test whose GET endpoints check connectivity and exercise
 * the response helpers inherited from the base controller. Test calls TestDAL.CheckConex unless
 * the caller says it is offline, maps status codes 0, 5 and 6 to messages, and returns the code
 * inside a 200 answer, or a 404 if anything throws. The other actions fill DTOs and pass them to
 * base helpers, or wrap the base64, decryption, image and country data calls. No state is shared
 * between actions.
 */
using System;
using System.Net;
using System.Web;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;

using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.ClientModel;
using TfhkaNet;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.ImageModel;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/Test")]
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    public class TestController : GarnoVio.SimplitPOS.Util.BaseGeneric_Controller
    {
        public TestController()
        {
        }
        [Route("")]
        [HttpGet]
        public async Task <IActionResult> Test(bool isOffline =false)
        {
            
            TInfo_Anonymous_DTO tlog = new TInfo_Anonymous_DTO();  
            string textM = "";
            // CheckConex is the only thing that replaces this starting value, so offline requests
            // report 37 in the code field.
            int status = 37;
            try
            {   
                TestDAL dAL = new TestDAL();

                // When isOffline is true the database is never touched; textM becomes "Sin
                // conexión" and status keeps its starting value.
                if (!isOffline)
                {
                    // Codes other than 0, 5 and 6 leave textM empty, so a normal check returns an
                    // empty developerMessage.
                    status = dAL.CheckConex();
                    if (status ==0)
                    {
                        textM = "Error conectando a la base de datos, vuelva a intentar nuevamente";
                    }
                        else  if (status == 5)
                    { textM = "Su Licencia expiro!!!"; }
                    else if (status == 6)
                    {
                        textM = "Usuario BLOQUEADO, Contacte a su administrador";
                    }
                }
                else
                {
                    textM = "Sin conexión";
                }
               
                // userMessage is fixed whatever the status is, so callers must read code and
                // developerMessage to tell license or lock failures from success.
                tlog.Response(HttpStatusCode.OK, new { userMessage = "Conexión Exitosa", errorCodeStatus = 200, developerMessage = textM, code = status });

            }
            catch (Exception)
            {
                // An exception from building TestDAL or from CheckConex lands here and answers
                // NotFound with developerMessage "Sin conexión".
                tlog.Response(HttpStatusCode.NotFound, new { userMessage = 0, errorCodeStatus = 0, developerMessage = "Sin conexión" , code = 200 });
            }
       
            return TReturnHttpAnonymous(tlog);
        }
        [Route("ReturnHttpnf")]
        [HttpGet]
        public async Task<IActionResult> tnotfound()
        {
            TClassGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> response = new TClassGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();

            // These assignments write straight into response.Data, so they need the wrapper's
            // constructor to have created it.
            response.Data.id = "id";
            response.Data.name = "name";
            response.StatusCode = HttpStatusCode.NotFound;

            // ReturnHttpI receives the generic wrapper with id and name filled and a 404 status.
            return ReturnHttpI(response);
        }
        [Route("ReturnHttp")]
        [HttpGet]
        public async Task<IActionResult> notfound()
        {
            TInfoEstatus_DTO response = new TInfoEstatus_DTO();
            response.Mensaje = "Peticion No encontrada 1";
            response.StatusCode = HttpStatusCode.NotFound;

            return ReturnHttp(response);
        }
        [HttpGet]
        [Route("ReturnHttpok")]
        public async Task<IActionResult> found()
        {
            TInfoEstatus_DTO response = new TInfoEstatus_DTO();
            response.Mensaje = "Peticion No encontrada 1";
            // This action matches notfound except for the OK status; the message text is the same.
            response.StatusCode = HttpStatusCode.OK;

            return ReturnHttp(response);
        }
        [HttpGet]
        [Route("base64")]
        public async Task<IActionResult> base64(string data)
        {
            string codificarString = THelperBase64.TBase64EncodeOrDefault(data);

            // The encoded text is returned as the body of a 200 response.
            return Ok(codificarString);
        }
        [HttpGet]
        [Route("base64Decode")]
        public async Task<IActionResult> base64Decode(string data)
        {
            data = "ENCRYPTED_VALUE_PLACEHOLDER";
            // The decrypted text is returned as the body of a 200 response.
            return Ok(THelper_Encrypt_Compress.TDecrypting(data));
        }

        [Route("ImagenSplit")]
        [HttpGet]
        public async Task<IActionResult> ImagenSplit()
        {
            TListGeneric_DTO<TInfoEstatus_DTO, BotImage> lstGeneric = new TListGeneric_DTO<TInfoEstatus_DTO, BotImage>();
            // The auth key from the base controller is passed to GetBotImage; if the data call
            // throws, the empty list created above is returned unchanged.
            string key= base.GetAuthKey();


            try
            {
                using (ImageDAL dAL = new ImageDAL())
                    lstGeneric = await dAL.GetBotImage(key);
            }
            catch (Exception ex)
            {
            }

            return base.TReturnHttpI(lstGeneric);
        }

        [Route("AddDenom")]
        [HttpGet]
        public async Task<IActionResult> AddDenom(int idcountry,string name, decimal value)
        {
            TInfoEstatus_DTO lstGeneric = new TInfoEstatus_DTO();
            try
            {
                // The using statement disposes the DAL after the awaited call completes; on an
                // exception the fresh TInfoEstatus_DTO goes to TGenericResp as it is.
                using (CountryDAL dAL = new CountryDAL())
                    lstGeneric = await dAL.addDenomination(idcountry, name, value);
            }
            catch (Exception ex)
            {
            }

            return base.TGenericResp(lstGeneric);
        }

        /******** Funciones BackEnd - FrontEnd *********************/
        [Route("dec")]
        [HttpGet]
        public async Task<IActionResult> dec(string data)
        {
            // An OfferAvailables with a fixed codOffer is passed along with the query value to
            // TestDAL.functionName, and its result is returned through Ok.
            var h = new Model.ClientModel.OfferAvailables();
            var TestDAL = new GarnoVio.SimplitPOS.DAL.TestDAL();
            h.codOffer = "10000013";            
            return Ok(TestDAL.functionName(h, data));
        }
    }
}
