/*
 * Exposes two GET endpoints under api/SalesBook, guarded by basic authorization, that pass a date
 * range to TSalesBook_BLL and return its result. Each action resets the inherited _oResp, fills it
 * from the business layer or marks it as an internal server error, then hands it to
 * TReturnHttpAnonymous to build the HTTP reply.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using System;
using System.Threading.Tasks;

namespace GarnoVio.Project.BLL
{
    [Route("api/SalesBook")]
    [EnableCors("AllowAllHeaders")]
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    public class TSalesBook_Controller : TBaseGeneric_Controller
    {
        public TSalesBook_Controller() : base() { }

        [HttpGet]
        [Route("SalesBook/DateStart/{sFechaDesde}/DateEnd/{sFechaHasta}")]
        public async Task<IActionResult> GetSalesBook(string sFechaDesde, string sFechaHasta, string sSerial)
        {
            try
            {
                // A fresh DTO here means that a failure before the BLL returns still leaves an
                // object for InternalServerError_EN to mark.
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    string sAuthKey = GetAuthKey();
                    // The BLL is built for each request with the caller's auth key and is disposed
                    // when the using block ends.
                    using (TSalesBook_BLL _oBLL = new TSalesBook_BLL(sAuthKey))
                    {
                        var oResponse = await _oBLL.GetSalesBook(sFechaDesde, sFechaHasta, sSerial);
                        _oResp = oResponse;
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                }

                return this.TReturnHttpAnonymous();
            }
            catch (Exception)
            {
                throw;
            }
        }

        [HttpGet]
        [Route("SerialIF/DateStart/{sFechaDesde}/DateEnd/{sFechaHasta}")]
        public async Task<IActionResult> GetSerialIF(string sFechaDesde, string sFechaHasta)
        {
            try
            {
                _oResp = new TInfo_Anonymous_DTO();

                try
                {
                    string sAuthKey = GetAuthKey();
                    using (TSalesBook_BLL _oBLL = new TSalesBook_BLL(sAuthKey))
                    {
                        _oResp = await _oBLL.GetSerialIF(sFechaDesde, sFechaHasta);
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(ex.Message);
                }

                return this.TReturnHttpAnonymous();
            }
            catch (Exception)
            {
                throw;
            }
        }

        ~TSalesBook_Controller()
        {
        }

    }
}
