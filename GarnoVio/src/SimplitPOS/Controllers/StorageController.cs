/*
 * Serves two authenticated GET endpoints under api/Storage that read storage data. Each action
 * takes the caller's auth key from GetAuthKey, passes it with its query or route values to a
 * StorageDAL it creates per request, and sends the DTO through TReturnHttpI. An exception during
 * the DAL call is written into the DTO's Info rather than propagated.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.StorageModel;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/Storage")]
    [BasicAuthorize]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    public class StorageController : BaseGeneric_Controller
    {
        public StorageController()
        {
        }


        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetStorage(string boffice = "00000", string name = "")
        {
            // Created before the try so the catch block still has an object whose Info it can set
            // if the DAL call throws.
            TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> retorna = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();
            string strAuthKey = GetAuthKey();

            try
            {
                // The using block disposes the DAL even when the awaited call throws.
                using (StorageDAL objDAL = new StorageDAL())
                {
                    // When the query omits them, boffice arrives as "00000" and name as an empty
                    // string.
                    retorna = await objDAL.GetStorage(strAuthKey, boffice, name);
                }
            }
            catch (Exception error)
            {
                // A failure is reported through Info, so the response still goes through
                // TReturnHttpI.
                retorna.Info = THelperInfoEstatus.TException(error);
            }

            return TReturnHttpI<TInfoEstatus_DTO, GetGenericInfo>(retorna);
        }

        [HttpGet]
        [Route("Detail/{id}")]
        public async Task<IActionResult> GetStorageDetail(string id = "", string boffice = "00000")
        {
            TClassGeneric_DTO<TInfoEstatus_DTO, GetStorageDetail> retorna = new TClassGeneric_DTO<TInfoEstatus_DTO, GetStorageDetail>();
            string strAuthKey = GetAuthKey();

            try
            {

                using (StorageDAL objDAL = new StorageDAL())
                {
                    // The id comes from the Detail/{id} route segment, while boffice comes from
                    // the query string.
                    retorna = await objDAL.GetStorageDetail(strAuthKey, id, boffice);
                }

            }
            catch (Exception error)
            {
                retorna.Info = THelperInfoEstatus.TException(error);
            }

            return TReturnHttpI<TInfoEstatus_DTO, GetStorageDetail>(retorna);
        }
    }
}
