/*
 * Serves three Zelle endpoints under api/Zelle, guarded by basic authorization, and each one
 * follows the same path. It resets the inherited _oResp, opens a Zelle_BLL keyed with the caller's
 * auth key, awaits one call on it, and returns the result through TReturnHttpAnonymous. If the
 * business call throws, the message is recorded on the response as an internal server error and
 * the response is still returned.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using static GarnoVio.Project.Model.Zelle_DTO;

namespace GarnoVio.Project.BLL
{
    //Controller
    [Route("api/Zelle")]
    [BasicAuthorize(Constants.BasicAuthenticationStrings.Realm)]
    [EnableCors("AllowAllHeaders")]
    public class Zelle_Controller : TBaseGeneric_Controller
    {
        //Zelle
        [HttpPost]
        [Route("Verificate")]
        public async Task<IActionResult> VerificateZelle([FromBody]TZellePost_Model obj)
        {
            try
            {
                // A new response is made before the call so the catch below always has an object
                // to mark; if the call throws, _oResp keeps this fresh object rather than an
                // earlier result.
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    // The using block disposes the business object after the awaited call, whether
                    // it completes or throws.
                    using (Zelle_BLL blO = new Zelle_BLL(base.GetAuthKey()))
                    {
                        _oResp = await blO.VerificateZelle(obj);
                    }
                }
                catch (Exception err)
                {
                    // The message is kept on the response, so the error reaches the client through
                    // the normal return below.
                    _oResp.InternalServerError_EN(err.Message);
                }

                return TReturnHttpAnonymous(_oResp);


            }
            catch (Exception err)
            {
                throw err;
            }
        }


        [Route("Bank")]
        [HttpGet]
        public async Task<IActionResult> Bank()
        {
            try
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    using (Zelle_BLL blO = new Zelle_BLL(base.GetAuthKey()))
                    {
                        _oResp = await blO.Bank();
                    }
                }
                catch (Exception err)
                {
                    _oResp.InternalServerError_EN(err.Message);
                }

                return TReturnHttpAnonymous(_oResp);

            }
            catch (Exception err)
            {
                throw err;
            }
        }



        /// <summary>
        /// The root POST takes the same TZellePost_Model body as Verificate but calls ZellePost
        /// instead of VerificateZelle.
        /// </summary>
        [HttpPost]
        [Route("")]

        public async Task<IActionResult> ZellePost([FromBody]TZellePost_Model obj)
        {

            try
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    using (Zelle_BLL blO = new Zelle_BLL(base.GetAuthKey()))
                    {
                        _oResp = await blO.ZellePost(obj);
                    }
                }
                catch (Exception err)
                {
                    _oResp.InternalServerError_EN(err.Message);
                }

                return TReturnHttpAnonymous(_oResp);


            }
            catch (Exception err)
            {
                throw err;
            }

        }

        ~Zelle_Controller()
        {
        }
    }
}
