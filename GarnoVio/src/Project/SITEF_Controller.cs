/*
 * Exposes three HTTP endpoints under api/Sitef. Each one builds a SITEF_BLL from the caller's auth
 * key, calls one of its methods and returns the result through TReturnHttpAnonymous. Every action
 * follows the same steps: reset _oResp, call the business layer, and on any exception record the
 * message as an internal server error.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;

namespace GarnoVio.Project
{
    [Route("api/Sitef")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class SITEF_Controller : TBaseGeneric_Controller
    {
        public SITEF_Controller() { }

        [Route("Bank")]
        [HttpGet]
        public async Task<IActionResult> GetBank(bool isOffline)
        {
            // _oResp is reset first so that, if the business call throws, the catch block writes
            // the error into a fresh response instead of one left from an earlier use.
            _oResp = new TInfo_Anonymous_DTO();
            try 
            {
                SITEF_BLL nSitef = new SITEF_BLL(GetAuthKey());
                // On success, the response built by SITEF_BLL replaces the placeholder created
                // above.
                _oResp = nSitef.GetBanks(isOffline).Result;
            }
            catch(Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous(_oResp);
        }

        [Route("Cashback")]
        [HttpPost]
        public async Task<IActionResult> CashbackSitef([FromBody] CashBack_Model model)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                SITEF_BLL nSitef = new SITEF_BLL(GetAuthKey());
                _oResp = nSitef.SitefCashback(model).Result;
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous(_oResp);
        }

        [Route("CheckPayment")]
        [HttpPost]
        public async Task<IActionResult> CheckPaymentSitef([FromBody] CheckPayment_Model model)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                SITEF_BLL nSitef = new SITEF_BLL(GetAuthKey());
                _oResp = nSitef.SitefCheckPayment(model).Result;
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }
            return TReturnHttpAnonymous(_oResp);
        }
    }
}
