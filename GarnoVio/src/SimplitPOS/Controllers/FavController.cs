/*
 * Accepts a POST to api/Fav with a favourite-item configuration in the JSON body. It passes that
 * body, the caller's auth key and the language to FavDAL.PosItemFavV2. TReturnHttpAnonymous builds
 * the response from the returned DTO.
 */
using System;
using System.Threading.Tasks;
using API.BasicAuth;
using API.BasicAuth.Attributes;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/Fav")]
    [EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    [BasicAuthorize("")]
    public class FavController : BaseGeneric_Controller
    {

        public FavController()
        {

        }


        [Route("")]
        [HttpPost]
        public async Task<IActionResult> ConfigItemFav([FromBody] FavModel.CofigFavItem obody, string lang = "ES")
        {

            TInfo_Anonymous_DTO DTO_ = new TInfo_Anonymous_DTO();

            try
            {
                using (FavDAL DAL_ = new FavDAL())
                {
                    DTO_ = await DAL_.PosItemFavV2(obody, GetAuthKey(), lang);
                }
            }
            catch (Exception)
            {
                // The exception itself is dropped; the client only receives code 1 and the error
                // text chosen by language from the message class.
                DTO_.InternalServerError_EN(1, CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorMessage(lang));
            }

            return TReturnHttpAnonymous(DTO_);
        }

        ~FavController()
        {

        }

    }
}
