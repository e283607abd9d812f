using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using System.ComponentModel.DataAnnotations;
using API.BasicAuth.Attributes;
using static GarnoVio.Project.Model.Zinli_DTO;
using GarnoVio.Package.DTO;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using System.Threading.Tasks;

namespace GarnoVio.Project.BLL
{
    [Route("api/Zinli")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class Zinli_Controller : TBaseGeneric_Controller
    {
        public Zinli_Controller()
        { } // Constructor


        /// <summary>
        /// Verificates the zinli transaction.
        /// </summary>
        /// <param name="obj">Object.</param>
        [HttpPost]
        [Route("Verificate")]
        public async Task<IActionResult> VerificateZinli([FromBody] TZinliPost_Model obj)
        {
            try
            {
                // Reset before the call so the inner catch always has a fresh result object to
                // fill, even when the business layer throws before returning one.
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    // The business layer gets the caller's credentials and is disposed after the
                    // awaited call finishes.
                    using (var bll = new Zinli_BLL(GetAuthKey()))
                    {
                        _oResp = await bll.VerificateZinli(obj);
                    } // using (var bll = new Zinli_BLL(GetAuthKey()))
                } // try
                catch (Exception e)
                {
                    // Business-layer failures are folded into the uniform result instead of
                    // escaping as an unhandled error.
                    _oResp.InternalServerError_EN(e.Message);
                } // catch (Exception e)

                return TReturnHttpAnonymous(_oResp);
            } // try
            catch (Exception ex)
            {
                // Only reached if building the HTTP response itself fails.
                return BadRequest(ex);
            } // catch (Exception ex)

        } // public async Task<IActionResult> VerificateZinli([FromBody] TZinliPost_Model obj)


        /// <summary>
        /// Posts the zinli transaction.
        /// </summary>
        /// <param name="obj">Object.</param>
        [HttpPost]
        [Route("ZinliPost")]
        public async Task<IActionResult> ZinliPost([FromBody] TZinliPost_Model obj)
        {
            try
            {
                // Same two-level handling as VerificateZinli: inner errors go into the result,
                // outer ones become BadRequest.
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    using (var bll = new Zinli_BLL(GetAuthKey()))
                    {
                        _oResp = await bll.ZinliPost(obj);
                    } // using (var bll = new Zinli_BLL(GetAuthKey()))
                } // try
                catch (Exception e)
                {
                    _oResp.InternalServerError_EN(e.Message);
                } // catch (Exception e)

                return TReturnHttpAnonymous(_oResp);
            } // try
            catch (Exception ex)
            {
                return BadRequest(ex);
            } // catch (Exception ex)

        } // public async Task<IActionResult> ZinliPost([FromBody] TZinliPost_Model obj)

    } // public class Zinli_Controller : TBaseGeneric_Controller
} // namespace GarnoVio.Project.BLL
