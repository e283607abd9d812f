/*
 * Exposes the Sitef endpoints under api/Sitef. Each action builds a response object and hands the
 * request to a SitefDAL (the GET reads) or a TSitef_BLL (the POST operations), then turns the
 * outcome into an HTTP result through helpers from the base controller. The DAL or BLL sits in a
 * using block, so it is disposed as soon as its call returns. Exceptions are caught in each action
 * and written into the response instead of propagating. This happens in one of three ways: the
 * exception mapped by THelperInfoEstatus, a generic message picked by lang, or the raw exception
 * message through the English helper.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Package;
using GarnoVio.PerSimplitPos.Model;
using GarnoVio.PerPelvavexPos.Model;
using GarnoVio.Package.DTO;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// The class route combines with each action route. GetConf answers GET api/Sitef/Config and
    /// PostConfigSitef answers POST api/Sitef/Config, so the two share a path and only the HTTP
    /// verb tells them apart.
    /// </summary>
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    [Route("api/Sitef")]
    public class SitefController : BaseGeneric_Controller
    {
    #region GET
        [HttpGet]
        [Route("Config")]
        public async Task<IActionResult> GetConf() 
        {
            // This read sits outside the try, so any failure here is not turned into a status
            // response. If the entry comes back as null it stays null through the cast, while a
            // non-string value throws InvalidCastException.
            string _cAuthKey = (string)HttpContext.Items[THEADER_DATA.aut];
            // Created before the try so the catch has an object whose Info it can set if GetConfig
            // throws before a result is assigned.
            TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelConf> _oResp = new TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelConf>();
            try
            {
                using(SitefDAL _oConfig = new SitefDAL()) 
                {
                    _oResp = await _oConfig.GetConfig();
                }
            }
            catch(Exception _oEx)
            {
                 // The exception becomes the status info on the otherwise empty response, and
                 // TReturnHttp still builds the HTTP result from that object.
                 _oResp.Info = THelperInfoEstatus.TException(_oEx);
            }

            return TReturnHttp<TInfoEstatus_DTO, SitefModelConf>(_oResp);
        }

        [HttpGet]
        [Route("LotNumber")]
        public async Task<IActionResult> GetLotSitef(string StationId)
        {
            // As in GetConf, this read is outside the try, so its errors bypass the catch below.
            string _cAuthKey = (string)HttpContext.Items[THEADER_DATA.aut];
            TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelLot> _oResp = new TClassGeneric_DTO<TInfoEstatus_DTO, SitefModelLot>();
            try 
            {
                using (SitefDAL _oConfig = new SitefDAL())
                {
                    // GetLotSitef is not awaited and returns the DTO directly, so this action
                    // finishes synchronously even though it is declared async.
                    _oResp = _oConfig.GetLotSitef(StationId);
                }

            }
            catch(Exception _oEx)
            {
                _oResp.Info = THelperInfoEstatus.TException(_oEx);
            }

            return TReturnHttp<TInfoEstatus_DTO, SitefModelLot>(_oResp);
        }

        /// <summary>
        /// lang only chooses the language of the generic error message. stationId is the only value
        /// passed to the DAL.
        /// </summary>
        [HttpGet]
        [Route("messagetran")]
        public async Task<IActionResult> GetMessageTran(string stationId, string lang = "ES")
        {
            TClassGeneric_DTO<TInfoEstatus_DTO, MessageTran> _oResp = new TClassGeneric_DTO<TInfoEstatus_DTO, MessageTran>();
            try
            {
                using(SitefDAL _oConfig = new SitefDAL())
                {
                    _oResp = await _oConfig.GetMessageTran(stationId);
                }
            }
            catch(Exception)
            {
                // The exception itself is dropped. The client gets only the generic message for
                // lang ("ES" when the parameter is absent) with the InternalServerError type, and
                // ReturnHttp rather than TReturnHttp builds the result.
                _oResp.InternalServerError(Message.ErrorMessage(lang), TTypeError.InternalServerError);
            }

            return ReturnHttp<TInfoEstatus_DTO, MessageTran>(_oResp);
        }

        /// <summary>
        /// Shares the name Getfacts with the documents action, and their distinct routes keep them
        /// apart. Every filter, including dateI and dateF, arrives as a string and is passed to
        /// SitefReport unparsed, together with lang and the key from GetAuthKey.
        /// </summary>
        [HttpGet]
        [Route("FactTran")]
        public async Task<IActionResult> Getfacts(string saleId, string client, string stationId, string lotId, string operId, string ticketId, string dateI, string dateF, string lang = "ES")
        {
            TListGeneric_DTO<TInfoEstatus_DTO, Report> _oResp = new TListGeneric_DTO<TInfoEstatus_DTO, Report>();
            try
            {
                using(SitefDAL _oConfig = new SitefDAL())
                {
                    _oResp = await _oConfig.SitefReport(GetAuthKey(), saleId, client, stationId, lotId, operId, ticketId, dateI, dateF, lang);
                }
            }
            catch(Exception)
            {
                _oResp.InternalServerError(Message.ErrorMessage(lang), TTypeError.InternalServerError);
            }

            return ReturnHttp<TInfoEstatus_DTO, Report>(_oResp);
        }

        /// <summary>
        /// Keeps its outcome in _oResp rather than in a local and calls TReturnHttpAnonymous with
        /// no argument. defaultDate (true when omitted) and lang go straight to GetFacts.
        /// </summary>
        [HttpGet]
        [Route("documents")]
        public async Task<IActionResult> Getfacts(string stationId, bool defaultDate = true, string lang = "ES")
        {
            // Reset on every request before the try, so the catch always marks a fresh object even
            // if GetFacts throws before assigning one.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using(SitefDAL _oConfig = new SitefDAL())
                {
                    _oResp = await _oConfig.GetFacts(GetAuthKey(), stationId, defaultDate, lang);
                }
            }
            catch(Exception _oEx)
            {
                 // Unlike the GET actions above, the raw exception message goes through the
                 // English-only helper, and lang plays no part in it.
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }
    #endregion

    #region POST
        [HttpPost]
        [Route("Config")]
        public async Task<IActionResult> PostConfigSitef([FromBody] SitefModelConf obody) 
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // The request body goes to the BLL constructor rather than to PostConfigSitef, so
                // the operation works on the configuration the BLL was built with.
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), obody)) 
                {
                    _oResp = await _oSitef.PostConfigSitef();
                }
            } 
            catch(Exception _oEx)
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("Transact")]
        public async Task<IActionResult> PostTransactSitef([FromBody] SitefModelTransact obody)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try 
            {
                // Here the BLL is built from the key alone, with no lang, and the transaction body
                // is passed to the operation instead.
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey()))
                {
                    _oResp = await _oSitef.PostTransactSitef(obody);
                }
            }
            catch(Exception _oEx)
            {
                _oResp.InternalServerError_EN(_oEx.Message);
            }
            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("Anullment")]
        public async Task<IActionResult> Anulllment([FromBody] CancelTrans obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // lang goes to the constructor and the CancelTrans body to PostCancelTran,
                // splitting what Menu and the later actions send through the constructor.
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), lang))
                {
                    _oResp = await _oSitef.PostCancelTran(obody);
                }
            }
            catch(Exception _oEx)
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }

        /// <summary>
        /// From here on, each action gives the whole SitefModelConf body to the BLL constructor and
        /// also passes chosen fields of that same body to the operation, so the constructor and the
        /// call see matching values.
        /// </summary>
        [HttpPost]
        [Route("Menu")]
        public async Task<IActionResult> Menu([FromBody] SitefModelConf obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), obody, lang))
                {
                    // GetMenu takes no arguments and relies only on what the constructor received.
                    _oResp = await _oSitef.GetMenu();
                }
            }
            catch(Exception _oEx)
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("TestCom")]
        public async Task<IActionResult> TestCom([FromBody] SitefModelConf obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), obody, lang))
                {
                    // Only id and stationId are forwarded here, as they are for the reprint and
                    // forced-initialisation actions below.
                    _oResp = await _oSitef.PostTestCom(obody.id, obody.stationId);
                }
            }
            catch(Exception _oEx)
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("RePrintComp")]
        public async Task<IActionResult> ReprintComp([FromBody] SitefModelConf obody, string lang = "ES") 
        {
            _oResp = new TInfo_Anonymous_DTO();
            try 
            {
               using (TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), obody, lang)) 
                {
                    _oResp = await _oSitef.GetReImpComp(obody.id, obody.stationId);
                }
            }
            catch(Exception _oEx) 
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("RePrintUltVen")]
        public async Task<IActionResult> RePrintUltVen([FromBody] SitefModelConf obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), obody, lang))
                {
                    _oResp = await _oSitef.GetUltVen(obody.id, obody.stationId);
                }
            }
            catch(Exception _oEx)
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }
            
            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("ReportT")]
        public async Task<IActionResult> ReportT([FromBody] SitefModelConf obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), obody, lang))
                {
                    // subid is forwarded in addition to id and stationId, as it is for
                    // PostClosingLot.
                    _oResp = await _oSitef.GetReport(obody.id, obody.subid, obody.stationId);
                }
            }
            catch(Exception _oEx)
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("PostIniForz")]
        public async Task<IActionResult> PostIniForz([FromBody] SitefModelConf obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), obody, lang)) 
                {
                    _oResp = await _oSitef.PostIniForz(obody.id, obody.stationId);
                }
            }
            catch(Exception _oEx)
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }

        [HttpPost]
        [Route("PostClosingLot")]
        public async Task<IActionResult> PostClosingLot([FromBody] SitefModelConf obody, string lang = "ES")
        {
            _oResp = new TInfo_Anonymous_DTO();
            try 
            {
                using(TSitef_BLL _oSitef = new TSitef_BLL(GetAuthKey(), obody, lang))
                {
                    // confir travels from the body alongside id, subid and stationId. This is the
                    // only action that forwards it.
                    _oResp = await _oSitef.PostClosingLot(obody.id, obody.subid, obody.stationId, obody.confir);
                }
            }
            catch(Exception _oEx)
            {
                 _oResp.InternalServerError_EN(_oEx.Message);
            }

            return TReturnHttpAnonymous();
        }
    #endregion
    }
}
