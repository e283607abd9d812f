/*
 * Serves the api/Formula HTTP endpoints: formula detail and list, creating and updating a formula,
 * reading and saving custom descriptions, and cost monitoring. Each action runs the same sequence.
 * It resets the inherited response field _oResp, reads the caller's auth key, opens a disposable
 * Formula_BLL bound to that key, and awaits one BLL call whose result replaces _oResp. It then
 * hands _oResp to TReturnHttpAnonymous to build the HTTP result. Exceptions are caught and written
 * onto _oResp instead of escaping the action.
 */
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using API.BasicAuth;

using GarnoVio.SimplitPOS.Util;

using static GarnoVio.Project.Model.Formula_DTO;
using GarnoVio.Project.BLL;

using System.Collections.Generic;


namespace GarnoVio.SimplitPOS.Controllers
{
    [BasicAuthorize("")]
    [Route("api/Formula")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    public class Formula_Controller : BaseGeneric_Controller
    {
        public Formula_Controller()
        { }

        #region GET
        /// <summary>
        /// sCodItem comes from the route. nType is bound from the query string and is 0 when the
        /// caller omits it.
        /// </summary>
        [HttpGet]
        [Route("CodItem/{sCodItem}")]
        public async Task<IActionResult> GetFormulaDetail(string sCodItem, byte nType = 0)
        {
            // A fresh response object is assigned before the try, so the catch block always has an
            // object to record the error on. This holds even when the BLL call throws before its
            // result replaces _oResp.
            _oResp = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                // The key is read per request and passed to the BLL, so each call works under the
                // caller's credentials.
                string _AuthKey = GetAuthKey();
                // The using block disposes the BLL once the awaited call finishes, including when
                // it throws.
                using (Formula_BLL oSvc = new Formula_BLL(_AuthKey))
                {
                    _oResp = await oSvc.GetFormulaDetail(sCodItem, nType);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept. The response object's own error method
                // decides how that becomes the HTTP result.
                _oResp.InternalServerError_EN(ex.Message);
            }

            // This returns whatever _oResp holds at this point, either the BLL result or the error
            // recorded above.
            return TReturnHttpAnonymous();
        }


        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetListOfFormula()
        {
            _oResp = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string _AuthKey = GetAuthKey();
                using (Formula_BLL oSvc = new Formula_BLL(_AuthKey))
                {
                    _oResp = await oSvc.GetListOfFormula();
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        #endregion GET
        #region POST
        [HttpPost]
        [Route("")]
        public async Task<IActionResult> PostFormula([FromBody] Formula oFormula)
        {
            _oResp = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string _AuthKey = GetAuthKey();
                using (Formula_BLL oSvc = new Formula_BLL(_AuthKey))
                {
                    // An Id of 0 is passed here, while the PUT action passes its route Id to the
                    // same CreateFormula method. For example, POST sends 0 and PUT to Id/7 sends
                    // 7.
                    _oResp = await oSvc.CreateFormula(oFormula, 0);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        #endregion POST
        #region PUT
        [HttpPut]
        [Route("Id/{Id}")]
        public async Task<IActionResult> PutFormula([FromBody] Formula oFormula, int Id = 0)
        {
            _oResp = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string _AuthKey = GetAuthKey();
                using (Formula_BLL oSvc = new Formula_BLL(_AuthKey))
                {
                    // The route value is forwarded unchanged, so the BLL receives the formula to
                    // update by this Id.
                    _oResp = await oSvc.CreateFormula(oFormula, Id);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }
        #endregion PUT
        #region Custom 
        [HttpGet]
        [Route("CustomDescrip")]

        public async Task<IActionResult> GetCustomDescrip()
        {
            _oResp = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string _AuthKey = GetAuthKey();
                using (Formula_BLL oSvc = new Formula_BLL(_AuthKey))
                {
                    _oResp = await oSvc.GetCustom();
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("CustomDescrip")]
        public async Task<IActionResult> PostCustomDescrip([FromBody] List<CustomFormula_Model> oList)
        {
            _oResp = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string _AuthKey = GetAuthKey();
                using (Formula_BLL oSvc = new Formula_BLL(_AuthKey))
                {
                    _oResp = await oSvc.CreateCustom(oList);
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        #endregion Custom
        #region COst Monitoring

        [HttpGet]
        [Route("CostMonitoring")]
        public async Task<IActionResult> CostMonitoring()
        {
            _oResp = new Package.DTO.TInfo_Anonymous_DTO();
            try
            {
                string _AuthKey = GetAuthKey();
                using (Formula_BLL oSvc = new Formula_BLL(_AuthKey))
                {
                    _oResp = await oSvc.CostMonitoring();
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous();
        }

        #endregion

    }
}
