/*
 * Exposes two POST endpoints under api/CloseExpress. Each passes a date string to a new
 * TCierreDeCajaExpress_BLL and returns the result through TReturnHttpAnonymous. Any exception is
 * written onto the inherited _oResp field with InternalServerError_EN.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using API.BasicAuth.Attributes;
using GarnoVio.Package.DTO;

namespace GarnoVio.Project.BLL
{
    [Route("api/CloseExpress")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class TCierreDeCajaExpress_Controller : TBaseGeneric_Controller
    {
        public TCierreDeCajaExpress_Controller()
        {
        }

        [Route("")]
        [HttpPost]
        public async Task<IActionResult> Post(string sDate)
        {
            // _oResp is reset before the try so the catch always has a fresh response to mark. The
            // BLL result replaces it only when the call succeeds.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (var oBLL = new TCierreDeCajaExpress_BLL())
                {
                    _oResp = await oBLL.Post(sDate);
                }
            }
            catch (Exception oErr)
            {
                _oResp.InternalServerError_EN(oErr.Message);
            }

            return TReturnHttpAnonymous(_oResp);
        }

        [Route("Online")]
        [HttpPost]
        public async Task<IActionResult> PostOnline(string sDate)
        {
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                // Unlike Post, this path passes GetAuthKey() to the BLL. The using block disposes
                // the BLL even when PostOnline throws.
                using (var oBLL = new TCierreDeCajaExpress_BLL(GetAuthKey()))
                {
                    _oResp = await oBLL.PostOnline(sDate);
                }
            }
            catch (Exception oErr)
            {
                _oResp.InternalServerError_EN(oErr.Message);
            }

            return TReturnHttpAnonymous(_oResp);
        }

        ~TCierreDeCajaExpress_Controller()
        {
        }
    }
}
