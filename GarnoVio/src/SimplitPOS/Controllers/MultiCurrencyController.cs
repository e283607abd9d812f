/*
 * Exposes HTTP endpoints under api/MultiCurrency, each handing one currency operation to
 * MultiCurrencyDAL and wrapping the outcome for the client. Every action follows the same path:
 * get a key from GetAuthKey, open a DAL built from that key inside a using block, run one DAL
 * method, and pass the resulting DTO to TReturnHttpAnonymous. Any exception becomes an
 * internal-server-error DTO whose message is chosen by the lang query value, which defaults to ES.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;


using Microsoft.AspNetCore.Mvc.Formatters;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Authorization;
using GarnoVio.SimplitPOS.Util;
using Microsoft.AspNetCore.Cors;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.DAL;
using Microsoft.AspNetCore.Http;


namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// All actions require basic authorization, accept cross-origin calls under the AllowAllHeaders
    /// policy and produce JSON.
    /// </summary>
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/MultiCurrency")]
    [BasicAuthorize("")]
    public class MultiCurrencyController : BaseGeneric_Controller
    {
        public MultiCurrencyController()
        {

        }

        [HttpPost]
        [Route("")]
        public async Task<IActionResult> PostCurrency([FromBody]GetMultiCurrency obody, string lang = "ES")
        {
            // The DTO is built before the try so the catch block has an object to mark as failed
            // even when the DAL call throws before returning one.
            Package.DTO.TInfo_Anonymous_DTO dtoInfo = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string authKey = GetAuthKey();

                // The using block disposes the DAL once the call finishes or throws, before
                // control reaches the catch.
                using (MultiCurrencyDAL dal = new MultiCurrencyDAL(authKey))
                {
                    dtoInfo = await dal.PostFactor(lang, obody);
                }


            }
            catch (Exception)
            {

                // Failures in create-style actions report the ErrorInCreate text for lang, while
                // the read actions below use ErrorMessage.
                dtoInfo.InternalServerError_EN(L.failconG, Message.ErrorInCreate(lang));
            }


            return TReturnHttpAnonymous(dtoInfo);

        }

        [Route("")]
        [HttpGet]
        public async Task<IActionResult> GetCurrency(string idPais, string lang = "ES")
        {
            Package.DTO.TInfo_Anonymous_DTO dtoInfo = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string authKey = GetAuthKey();

                using (MultiCurrencyDAL dal = new MultiCurrencyDAL(authKey))
                {
                    dtoInfo = await dal.GetDenom(lang);
                }


            }
            catch (Exception)
            {

                dtoInfo.InternalServerError_EN(L.failconG, Message.ErrorMessage(lang));
            }


            return TReturnHttpAnonymous(dtoInfo);

        }

        [HttpPut]
        [Route("Factor/{id}")]
        public async Task<IActionResult> PostFactor([FromBody]PostCurrencyFactor obody, int id, string lang = "ES")
        {
            Package.DTO.TInfo_Anonymous_DTO dtoInfo = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string authKey = GetAuthKey();

                using (MultiCurrencyDAL dal = new MultiCurrencyDAL(authKey))
                {
                    dtoInfo = await dal.PutFactor(lang, id, obody);
                }


            }
            catch (Exception)
            {

                dtoInfo.InternalServerError_EN(L.failconG, Message.ErrorInCreate(lang));
            }


            return TReturnHttpAnonymous(dtoInfo);

        }

        [Route("DolarToday")]
        [HttpGet]
        public async Task<IActionResult> GetDolarToday(string lang = "ES")
        {
            Package.DTO.TInfo_Anonymous_DTO dtoInfo = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string authKey = GetAuthKey();

                using (MultiCurrencyDAL dal = new MultiCurrencyDAL(authKey))
                {
                    // GetDolar is called without await, so this action runs synchronously even
                    // though it is declared async.
                    dtoInfo = dal.GetDolar(lang);
                }


            }
            catch (Exception)
            {

                dtoInfo.InternalServerError_EN(L.failconG, Message.ErrorMessage(lang));
            }


            return TReturnHttpAnonymous(dtoInfo);

        }

        [Route("migrateipavta")]
        [HttpGet]
        public async Task<IActionResult> migratesaipvta(string idPais, string lang = "ES")
        {
            Package.DTO.TInfo_Anonymous_DTO dtoInfo = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string authKey = GetAuthKey();

                using (MultiCurrencyDAL dal = new MultiCurrencyDAL(authKey))
                {
                    // Nothing from MigrateIpaVta is stored, so a successful call returns the
                    // freshly created DTO, and only an exception changes it.
                    dal.MigrateIpaVta();
                }


            }
            catch (Exception)
            {

                dtoInfo.InternalServerError_EN(L.failconG, Message.ErrorMessage(lang));
            }


            return TReturnHttpAnonymous(dtoInfo);

        }

    }
}
