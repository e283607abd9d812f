/*
 * Serves HTTP endpoints under api/ConfigPeripheral that save and read a configuration and list
 * ports and printers. Each action opens its own ConfigDAL in a using block, awaits one call on it
 * and disposes it before building the response, so requests share no data-access state. Actions
 * tied to a caller read the key from GetAuthKey and pass it on; the port listings do not.
 * Exceptions are caught and turned into a status object by THelperInfoEstatus.TException, which is
 * returned through the base controller's helpers.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Spooler.DTO;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.PerSimplitPos.Controllers
{ 
    // Basic authorization and the CORS policy named AllowAllHeaders apply to every action in the
    // class.
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [Route("api/ConfigPeripheral")]
    [API.BasicAuth.Attributes.BasicAuthorize]
    #region Controller
    public class ConfigController : BaseGeneric_Controller
    {
        #region Ctor
        /// <summary>
        /// Holds no state; each action creates the data-access object it needs.
        /// </summary>
        public ConfigController()
        {
        }
        #endregion
        
        [HttpPost]
        [Route("")]
        public async Task<IActionResult> PostConfig([FromBody] TConf oBody)
        {
            // The key is read before the try, so a failure here is not converted by the catch
            // below.
            string strApiKey = GetAuthKey();

            TInfoEstatus_DTO oInfoModel = new TInfoEstatus_DTO();

            try
            {
                using (ConfigDAL oDAL = new ConfigDAL())
                {
                    // The DAL's status result replaces the default model created above.
                    oInfoModel = await oDAL.PostConfig(strApiKey, oBody);
                }
            }
            catch (Exception ex)
            {
                oInfoModel = THelperInfoEstatus.TException(ex);
            }

            // TCreated is used both when the save succeeds and when the catch has built an
            // exception status.
            return TCreated(oInfoModel);
        }

        [HttpGet]
        [Route("")]
        public async Task<IActionResult> GetConfigDB()
        {
            string strApiKey = GetAuthKey();
            TClassGeneric_DTO<TInfoEstatus_DTO, PerPelvavexPos.Model.TblConfigSpooler> oResponseModel = new TClassGeneric_DTO<TInfoEstatus_DTO, PerPelvavexPos.Model.TblConfigSpooler>();
            try
            {
                using (ConfigDAL oDAL = new ConfigDAL())
                {
                    // The stored configuration comes back as JSON text in the JsonConfig field of
                    // the TblConfigSpooler record.
                    oResponseModel = await oDAL.GetConfig(strApiKey);
                }
            }
            catch (Exception ex)
            {
                // Only Info is replaced here; Data keeps whatever the model held before the call.
                oResponseModel.Info = THelperInfoEstatus.TException(ex);
            }

            // Only the Data payload is sent, and the Info status is not part of the body. The JSON
            // text is parsed back into TConf, the same type PostConfig accepts.
            return Ok(THelperJson.TDeserializeObjectOrDefault<TConf>(oResponseModel.Data.JsonConfig));
        }

        [HttpGet]
        [Route("Ports")]
        public async Task<IActionResult> GetPort()
        {
            // No API key is passed, so this list does not depend on the caller.
            TListGeneric_DTO<TInfoEstatus_DTO, Model.GetPort> oResponseModel = new TListGeneric_DTO<TInfoEstatus_DTO, Model.GetPort>();
            try
            {
                using (ConfigDAL oDAL = new ConfigDAL())
                {
                    oResponseModel = await oDAL.GetPort();
                }
            }
            catch (Exception ex)
            {
                oResponseModel.Info = THelperInfoEstatus.TException(ex);
            }

            return TReturnHttpH(oResponseModel);
        }

        [HttpGet]
        [Route("PortV2")]
        public async Task<IActionResult> GetPortV2()
        {
            TListGeneric_DTO<TInfoEstatus_DTO, Model.GetPort> oResponseModel = new TListGeneric_DTO<TInfoEstatus_DTO, Model.GetPort>();
            try
            {
                using (ConfigDAL oDAL = new ConfigDAL())
                {
                    // Same shape as GetPort, but it reads through a separate DAL method.
                    oResponseModel = await oDAL.GetPortV2();
                }
            }
            catch (Exception ex)
            {
                oResponseModel.Info = THelperInfoEstatus.TException(ex);
            }

            return TReturnHttpH(oResponseModel);
        }


        [HttpGet]
        [Route("Printer")]
        public async Task<IActionResult> GetPrinter()
        {
            string strApiKey = GetAuthKey();
            TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo> oResponseModel = new TListGeneric_DTO<TInfoEstatus_DTO, GenericInfoModel.GetGenericInfo>();
            try
            {
                using (ConfigDAL oDAL = new ConfigDAL())
                {
                    // Although the route answers GET, this calls the DAL method PostNewPrinter
                    // with the caller's key.
                    oResponseModel = await oDAL.PostNewPrinter(strApiKey);
                }
            }
            catch (Exception ex)
            {
                oResponseModel.Info = THelperInfoEstatus.TException(ex);
            }

            return TReturnHttpH(oResponseModel);
        }
    }
    #endregion
}
