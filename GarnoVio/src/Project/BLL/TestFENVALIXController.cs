/*
 * Exposes three GET endpoints under api/fenvalix, behind basic authorization and the
 * AllowAllHeaders CORS policy, that forward to a TestFENVALIX helper. Each action sets _oResp to a
 * new DTO, awaits the helper's matching method, records any exception's message as an internal
 * server error on _oResp, and returns it through TReturnHttpAnonymous.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO.Ports;
using Microsoft.AspNetCore.Cors;
using GarnoVio.Package.DTO;

using System.Threading.Tasks;
using System;


namespace GarnoVio.Project.BLL
{
    [BasicAuthorize]
    [Route("api/fenvalix")]
    [EnableCors("AllowAllHeaders")]
    public class TestFENVALIXController : TBaseGeneric_Controller
    {

        public TestFENVALIXController() { }

        [Route("open")]
        [HttpGet]
        public async Task<IActionResult> open([FromQuery]string sCom)
        {

            // Set before the try so the catch always has an object to mark, even if constructing
            // TestFENVALIX throws.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                // Each request builds and disposes its own TestFENVALIX, so open, close and X never
                // share an instance.
                using (var oFenvaLix = new TestFENVALIX())
                {
                    _oResp = await oFenvaLix.open(sCom);

                }
            }
            catch (System.Exception ex)
            {
                // If open succeeded but disposing the helper then threw, this error is written
                // onto the DTO that open returned.
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous(_oResp);

        }

        [Route("close")]
        [HttpGet]
        public async Task<IActionResult> close()
        {

            // close takes no sCom, so nothing from the request reaches the helper.
            _oResp = new TInfo_Anonymous_DTO();

            try
            {
                using (var oFenvaLix = new TestFENVALIX())
                {
                    _oResp = await oFenvaLix.close();

                }
            }
            catch (System.Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous(_oResp);

        }

        [Route("X")]
        [HttpGet]
        public async Task<IActionResult> X([FromQuery]string sCom)
        {

            _oResp = new TInfo_Anonymous_DTO();
           
            try
            {
                using (var oFenvaLix = new TestFENVALIX())
                {
                    // sCom is passed on unchanged, as in open.
                    _oResp = await oFenvaLix.X(sCom);

                }
            }
            catch (System.Exception ex)
            {
                _oResp.InternalServerError_EN(ex.Message);
            }

            return TReturnHttpAnonymous(_oResp);

        }

        ~TestFENVALIXController()
        {
        }

    } //class
} //nmspace
