/*
 * Exposes image-related HTTP endpoints. Each one opens a new ImageDAL, passes the auth key from
 * the base controller's GetAuthKey plus the request values to a single DAL call, and wraps the
 * result for the response. Every action preallocates an empty result and awaits the DAL inside a
 * using block, so the DAL is disposed once the call finishes. On any exception the status is
 * rebuilt by THelperInfoEstatus.TException. Read actions answer through TReturnHttpI; the upload
 * and massive actions return a bare status through TCreated or TCreatedDwPath.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using DAL = GarnoVio.SimplitPOS.DAL;
using GarnoVio.Package;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using API.BasicAuth.Attributes;

namespace GarnoVio.PelvavexPOS.Controllers
{
    using DTO = GarnoVio.Package.DTO;
    using Model = GarnoVio.SimplitPOS.Model;
    using Util = GarnoVio.SimplitPOS.Util;

    /// <summary>
    /// These attributes apply to every action below: each endpoint sits under api/Image, requires
    /// basic authorization and uses the AllowAllHeaders CORS policy.
    /// </summary>
    [Produces("application/json")]
    [Route("api/Image")]
    [BasicAuthorize("")]
    [EnableCors("AllowAllHeaders")]
    public class ImageController : GarnoVio.SimplitPOS.Util.BaseGeneric_Controller
    {
        public ImageController()
        {
        }
        [HttpGet]
        [Route("Indicator")]
        public async Task<IActionResult> ImageIndicator(string boffice = "00000", string lang = "ES")
        {
            // Preallocated so the catch block has an object to set Info on. If the DAL call
            // throws, the assignment never happens and this empty instance is what gets returned.
            DTO.TClassGeneric_DTO<DTO.TInfoEstatus_DTO, Model.ImageModel.Indicator> oReturno = new DTO.TClassGeneric_DTO<DTO.TInfoEstatus_DTO, Model.ImageModel.Indicator>();
            try
            {
                using (DAL.ImageDAL oDs = new DAL.ImageDAL())
                {
                    // boffice falls back to "00000" when the query string omits it.
                    oReturno = await oDs.GetIndicatorImage(GetAuthKey(), boffice);
                }
            }
            catch (Exception ex)
            {
                // Only Info is replaced, so the response still carries the preallocated Data. The
                // same code value goes to TException in every action of this controller.
                oReturno.Info = THelperInfoEstatus.TException(ex, (3 << 8) + 1);
            }
            return base.TReturnHttpI(oReturno);
        }
        [HttpGet]
        [Route("ItemImage")]
        public async Task<IActionResult> ItemImage(string lang = "ES")
        {
            DTO.TClassGeneric_DTO<DTO.TInfoEstatus_DTO, Util.GenericInfoModel> oReturno = new DTO.TClassGeneric_DTO<DTO.TInfoEstatus_DTO, Util.GenericInfoModel>();
            try
            {
                using (DAL.ImageDAL oDs = new DAL.ImageDAL())
                {
                    // Only the auth key reaches the DAL; no request value is forwarded.
                    oReturno = await oDs.GetItemImage(GetAuthKey());
                }
            }
            catch (Exception ex)
            {
                oReturno.Info = THelperInfoEstatus.TException(ex, (3 << 8) + 1);
            }
            return base.TReturnHttpI(oReturno);
        }

        [Route("Item")]
        [HttpGet]
        public async Task<IActionResult> GetItem(String id, string lang = "ES")
        {

            DTO.TListGeneric_DTO<DTO.TInfoEstatus_DTO, Model.ImageModel.Item> oReturno = new DTO.TListGeneric_DTO<DTO.TInfoEstatus_DTO, Model.ImageModel.Item>();
            try
            {
                using (DAL.ImageDAL oDs = new DAL.ImageDAL())
                {
                    // id is bound from the query string and is not checked here before the DAL
                    // call.
                    oReturno = await oDs.GetItem(GetAuthKey(), id);
                }
            }
            catch (Exception ex)
            {
                oReturno.Info = THelperInfoEstatus.TException(ex, (3 << 8) + 1);
            }
            return base.TReturnHttpI(oReturno);
        }

        [HttpPost]
        [Route("")]
        public async Task<IActionResult> PostImage([FromBody] Model.ImageModel.PostImage oBody, string lang = "ES")
        {
            DTO.TInfoEstatus_DTO oReturno = new DTO.TInfoEstatus_DTO();
            try
            {
                // The check runs before the DAL is created, so a missing body reaches the catch
                // without opening the DAL.
                THelperValidate.TIsNullEx(oBody, Cfg.OthersMsg.oDtoIsNull);
                using (DAL.ImageDAL oDs = new DAL.ImageDAL())
                {
                    // opt picks the DAL method: 0 calls PostImage, 1 PostImageCategory and 2
                    // PostImagePayment. Any other value skips all three, and the empty status
                    // created above is returned through TCreated.
                    if (oBody.opt == 0)
                        oReturno = await oDs.PostImage(GetAuthKey(), oBody, lang);
                    else if (oBody.opt == 1)
                        oReturno = await oDs.PostImageCategory(GetAuthKey(), oBody, lang);
                    else if (oBody.opt == 2)
                        oReturno = await oDs.PostImagePayment(GetAuthKey(), oBody, lang);
                }
            }
            catch (Exception ex)
            {
                // Here the whole status is replaced, because the result type is the status object
                // itself.
                oReturno = THelperInfoEstatus.TException(ex, (3 << 8) + 1);
            }
            return base.TCreated(oReturno);
        }

        [Route("Suggest/{id}/{type}/{opt}")]
        [HttpGet]
        public async Task<IActionResult> GetItemSuggest(string id, int type, int opt, string filtro = "", string lang = "ES")
        {
            DTO.TClassGeneric_DTO<DTO.TInfoEstatus_DTO, Model.ImageModel.ImageSuggest> oReturno = new DTO.TClassGeneric_DTO<DTO.TInfoEstatus_DTO, Model.ImageModel.ImageSuggest>();
            try
            {
                using (DAL.ImageDAL oDs = new DAL.ImageDAL())
                {
                    // id, type and opt come from required route segments, and filtro defaults to
                    // empty. type is passed as its decimal string, so 3 becomes "3".
                    oReturno = await oDs.GetSuggestedImages(GetAuthKey(), id, type.ToString(), opt, filtro, lang);
                }
            }
            catch (Exception ex)
            {
                oReturno.Info = THelperInfoEstatus.TException(ex, (3 << 8) + 1);
            }
            return base.TReturnHttpI(oReturno);
        }
        [Route("Masive")]
        [HttpGet]
        public async Task<IActionResult> ImageMasive()
        {
            DTO.TInfoEstatus_DTO oReturno = new DTO.TInfoEstatus_DTO();
            try
            {
                using (DAL.ImageDAL oDs = new DAL.ImageDAL())
                {
                    // The operation is driven by the auth key alone; no request input reaches the
                    // DAL.
                    oReturno = await oDs.PostMassive(GetAuthKey());
                }
            }
            catch (Exception ex)
            {
                oReturno = THelperInfoEstatus.TException(ex, (3 << 8) + 1);
            }
            // Unlike PostImage, this status is returned through TCreatedDwPath.
            return base.TCreatedDwPath(oReturno);
        }
    }
}
