/*
 * Exposes two HTTP endpoints for fiscal-printer document reprints: a GET that lists candidate
 * documents for a branch, type and date range, and a POST that sends one document number back to
 * the printer. Each action builds a TPrinterFiscal_DAL with the caller's auth key, awaits it and
 * returns the filled response through the inherited reply helper.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.PerSimplitPos.Model;
using API.BasicAuth.Attributes;
using BraneNix;
using GarnoVio.Project.BLL;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using Microsoft.AspNetCore.Cors;
using GarnoVio.PerPelvavexPos.Model;

namespace GarnoVio.SimplitPOS.DAL
{
    [BasicAuthorize("")]
    [Route("api/PrinterFiscal")]
    [EnableCors("AllowAllHeaders")]
    public class TPrinterFiscal_Controller : TBaseGeneric_Controller
    {
        public TPrinterFiscal_Controller() { }
        [Route("GetRePrintDoc/{sCodSucu}/{sTipoFact}/{sFechaDesde}/{sFechaHasta}")]
        [HttpGet]
        public async Task<IActionResult> GetRePrintDoc(string sCodSucu, string sTipoFact, string sFechaDesde, string sFechaHasta, string sNumeroD, string sCodClie)
        {
            // The response is created before the try, so the catch always has an object to mark,
            // even if GetAuthKey throws.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                string _sAuthKey = GetAuthKey();
                using (TPrinterFiscal_DAL oD = new TPrinterFiscal_DAL(_sAuthKey))
                {
                    // sNumeroD and sCodClie are not in the route template, so ASP.NET Core binds
                    // them from the query string and they may arrive null.
                    _oResp = await oD.GetRePrintDoc(sCodSucu, sTipoFact, sFechaDesde, sFechaHasta, sNumeroD, sCodClie);
                }
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_ES(e.Message);
            }
            return TReturnHttpAnonymous();
        }
        [HttpPost]
        [Route("")]
        public async Task<IActionResult> PostRePrintDoc([FromBody] TRePrintDoc oBody)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // A missing body is handled through the same catch, which reports the exception
                // message.
                THelperValidate.TIsNullEx(oBody);
                string _sAuthKey = GetAuthKey();
                using (TPrinterFiscal_DAL oD = new TPrinterFiscal_DAL(_sAuthKey))
                {
                    _oResp = await oD.PostRePrintDoc(oBody.NumF, oBody.Type);
                }
            }
            catch (Exception e)
            {
                _oResp.InternalServerError_ES(e.Message);
            }
            return TReturnHttpAnonymous();
        }
        ~TPrinterFiscal_Controller() { }
    }
}
