/*
 * Exposes HTTP endpoints that each hand one request to a TSolvaTia_BLL call and wrap its result
 * for the response. Every action follows the same sequence: create an empty TInfo_Anonymous_DTO,
 * open a BLL built from the caller's auth key, await one BLL method, and let the using block
 * dispose the BLL. Any exception becomes an error on the DTO instead of escaping, and
 * TReturnHttpAnonymous turns whatever DTO is held into the IActionResult. The actions share no
 * state, since each builds and disposes its own BLL.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package.BLL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.Mis_UIResources;
using GarnoVio.Project.BLL.Marketing;
using GarnoVio.Project.BLL.Procesos.InstaLite;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Every action is routed under api/solvatia and needs basic authentication; the cross-origin
    /// policy is named here and defined elsewhere.
    /// </summary>
    [Microsoft.AspNetCore.Cors.EnableCors("AllowAllHeaders")]
    [Route("api/solvatia")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    public class TSolvaTia_Controller : TBaseGeneric_Controller
    {
        /// <summary>
        /// The constructor adds nothing to the base controller's setup.
        /// </summary>
        public TSolvaTia_Controller() : base()
        {

        }

        /// <summary>
        /// Prueba de conexión de solvatia
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("type")]
        public async Task<IActionResult> GetType(string lang = "ES")
        {

            // Created before the try so the catch always has an instance to mark, even when the
            // BLL call throws before returning a value.
            TInfo_Anonymous_DTO oReturn = new TInfo_Anonymous_DTO();


            try
            {

                 // GetAuthKey supplies the key the BLL is built with, and the using block disposes
                 // the BLL whether the awaited call succeeds or throws.
                 using (TSolvaTia_BLL Cbll = new TSolvaTia_BLL(this.GetAuthKey()))
                {
                     // This action is an overload of object.GetType. In C# code, a call to
                     // GetType() with no argument binds to object.GetType because that candidate
                     // needs no default filled in, so this method runs only when a string is
                     // passed, as routing does.
                     oReturn = await Cbll.GetType(lang);
                }

 

            }
            catch (Exception ex)
            {

                // If the BLL call threw, oReturn is still the empty DTO from above. If Dispose
                // threw after the assignment, the message lands on the DTO the BLL returned.
                oReturn.InternalServerError_EN(ex.Message);

            }
            // Reached on both success and failure, so every request gets a response built from the
            // DTO.
            return TReturnHttpAnonymous(oReturn);
        }

        /// <summary>
        /// Obtiene del flujo de tipificacion de documentos
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("Menu")]
        public async Task<IActionResult> GetMenu(string lang = "ES")
        {

            TInfo_Anonymous_DTO oReturn = new TInfo_Anonymous_DTO();


            try
            {

                using (TSolvaTia_BLL Cbll = new TSolvaTia_BLL(this.GetAuthKey()))
                {
                    oReturn = await Cbll.GetMenu(lang);
                }



            }
            catch (Exception ex)
            {

                oReturn.InternalServerError_EN(ex.Message);

            }
            return TReturnHttpAnonymous(oReturn);
        }




        /// <summary>
        /// Obtiene del flujo de  documentos
        /// </summary>
        /// <param name="stationId"></param>    
        /// <param name="defaultDate"></param> 
        /// <returns></returns>
        [HttpGet]
        [Route("documents")]
        public async Task<IActionResult> Getfacts(string stationId,  bool defaultDate = true,    string lang = "ES",bool isOffline=false)
        {

            TInfo_Anonymous_DTO oReturn = new TInfo_Anonymous_DTO();


            try
            {

                using (TSolvaTia_BLL Cbll = new TSolvaTia_BLL(this.GetAuthKey()))
                {
                    // stationId has no default, so a request without it passes null down.
                    // defaultDate and isOffline default to true and false, and all four values go
                    // to the BLL in declaration order.
                    oReturn = await Cbll.GetFactsNew20220210(stationId, defaultDate, lang, isOffline);
                }



            }
            catch (Exception ex)
            {

                oReturn.InternalServerError_EN(ex.Message);

            }
            return TReturnHttpAnonymous(oReturn);
        }


        /// <summary>
        /// Autorizar una transaccion
        /// </summary>
        /// <param name="oBody"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Transact")]
        public async Task<IActionResult> Post_Transact([FromBody] TParamTransIstaP oBody)
        {
            TInfo_Anonymous_DTO oReturn = new TInfo_Anonymous_DTO();


            try
            {
 

                using (TSolvaTia_BLL Cbll = new TSolvaTia_BLL(this.GetAuthKey()))
                {
                    // The posted body is handed to the BLL as bound, and the controller does no
                    // checking of its own.
                    oReturn = await Cbll.Post_Transact(oBody);
                }



            }
            catch (Exception ex)
            {

                oReturn.InternalServerError_EN(ex.Message);

            }
            return TReturnHttpAnonymous(oReturn);

        }



        /// <summary>
        /// Anular la transaccion
        /// </summary>
        /// <param name="oBody"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Annullment")]
        public async Task<IActionResult> Post_Annullment([FromBody] TParamTransIstaP oBody)
        {

            TInfo_Anonymous_DTO oReturn = new TInfo_Anonymous_DTO();


            try
            {

               
                using (TSolvaTia_BLL Cbll = new TSolvaTia_BLL(this.GetAuthKey()))
                {
                    oReturn = await Cbll.Post_Annullment(oBody);
                }



            }
            catch (Exception ex)
            {

                oReturn.InternalServerError_EN(ex.Message);

            }
            return TReturnHttpAnonymous(oReturn);

        }



        /// <summary>
        /// Limpiar cache
        /// </summary>
        /// <param name="lang">ES</param>
        /// <returns></returns>
        [HttpGet]
        [Route("reset")]
        public async Task<IActionResult> GetReset(string lang = "ES")
        {
           

            TInfo_Anonymous_DTO oReturn = new TInfo_Anonymous_DTO();
            try
            {

                using (TSolvaTia_BLL Cbll = new TSolvaTia_BLL(this.GetAuthKey()))
                {
                    // Reset and clear both take only lang but call separate BLL methods, GetReset
                    // and GetClear.
                    oReturn = await Cbll.GetReset(lang);
                }



            }
            catch (Exception ex)
            {

                oReturn.InternalServerError_EN(ex.Message);

            }
            return TReturnHttpAnonymous(oReturn);

        }




        /// <summary>
        /// Limpiar cache
        /// </summary>
        /// <param name="lang">ES</param>
        /// <returns></returns>
        [HttpGet]
        [Route("clear")]
        public async Task<IActionResult> GetClear(string lang = "ES")
        {


            TInfo_Anonymous_DTO oReturn = new TInfo_Anonymous_DTO();
            try
            {

                using (TSolvaTia_BLL Cbll = new TSolvaTia_BLL(this.GetAuthKey()))
                {
                    oReturn = await Cbll.GetClear(lang);
                }



            }
            catch (Exception ex)
            {

                oReturn.InternalServerError_EN(ex.Message);

            }
            return TReturnHttpAnonymous(oReturn);
        }

        /// <summary>
        /// The finalizer has an empty body, so it does no cleanup; each BLL is released by its
        /// using block instead.
        /// </summary>
        ~TSolvaTia_Controller()
        {
        }

    }
}
