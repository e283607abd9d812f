/*
 * Serves three HTTP endpoints under api/License that verify, save and activate a client license.
 * Each action gets a key from GetAuthKey, starts a trace, opens a LicenseDAL in a using block and
 * passes the key, plus any posted body, to the matching DAL method. Exceptions are turned into an
 * error status tagged with the action name instead of propagating. The result then goes through
 * the base controller's response helpers.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using System.Data.SqlClient;
using GarnoVio.SimplitPOS.Util;
using static GarnoVio.SimplitPOS.Model.LicenseModel;
using Microsoft.AspNetCore.Cors;
using API.BasicAuth.Attributes;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Every action requires the basic-auth check, produces JSON and uses the AllowAllHeaders CORS
    /// policy.
    /// </summary>
    [BasicAuthorize("")]
    [Route("api/License")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    public class LicenseController : BaseGeneric_Controller
    {

        public LicenseController() { }

        /// <summary>
        /// Verifica si el cliente tiene licencia.
        /// </summary>
        /// <returns>La respuesta a la licencia del cliente.</returns>
        [Route("Verify")]
        [HttpGet]
        public IActionResult VerifyLicense() {

            String sAuthKey = GetAuthKey();
            // Created up front so the catch block has an object whose Info it can set when the DAL
            // call throws.
            TClassGeneric_DTO<TInfoEstatus_DTO, LicenseResp> oResult = new TClassGeneric_DTO<TInfoEstatus_DTO, LicenseResp>();

            InicializarTraza("VerifyLicense :: Version 8.6.30 | Fecha 18/02/2022 14:42 | Duracion ok ");

            try
            {
                using (LicenseDAL oPenDAL = new LicenseDAL())
                {

                    // Forwards the DAL's trace events to this controller's trace; only Verify
                    // subscribes, Save and Activate do not.
                    oPenDAL.EventTraza += this.OnTraza;
                    oResult = oPenDAL.VerifyLicense(sAuthKey);

                }
            }
            catch (Exception ex)
            {
                // Only the status part is replaced, so the response still carries whatever payload
                // oResult holds.
                oResult.Info = THelperInfoEstatus.TException(ex, "ERR:LicenseController.VerifyLicense");
            }

            return ReturnHttpI<TInfoEstatus_DTO, LicenseResp>(oResult);
        }

        /// <summary>
        /// Guarda la llave de activaciòn.
        /// </summary>
        /// <param name="oBody">JSON: { 'Code': '' }.</param>
        /// <returns></returns>
        [HttpPost]
        [Route("Save")]
        public async Task<IActionResult> SaveLicense([FromBody] PostLicenseCode oBody)
        {

            String sAuthKey = GetAuthKey();
            TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
         

            InicializarTraza("ActivateLicense :: Version 8.6.30 | Fecha 18/02/2022 14:42 | Duracion ok ");

            try
            {
                using (LicenseDAL oLicenseDAL = new LicenseDAL())
                {
                    // Awaited inside the using block, so the DAL is disposed only after the save
                    // finishes.
                    oResult = await oLicenseDAL.SaveLicense(sAuthKey, oBody);
                }
            }
            catch (Exception ex)
            {
                // Save and Activate return only a status, so on failure the whole result becomes
                // the error status.
                oResult = THelperInfoEstatus.TException(ex, "ERR:LicenseController.SaveLicense");
            }

            return TGenericResp(oResult);
        }

        /// <summary>
        /// Activa la llave de activacion y queda asociada al cliente.
        /// </summary>
        /// <param name="oBody">JSON: { Mac: '', MacSerial: ''}.</param>
        /// <returns>La respuesta: Status, Message.</returns>
        [HttpPost]
        [Route("Activate")]
        public async Task<IActionResult> ActivateLicense([FromBody] PostLicense oBody)
        {

            String sAuthKey = GetAuthKey();
            TInfoEstatus_DTO oResult = new TInfoEstatus_DTO();
         
            InicializarTraza("ActivateLicense :: Version 8.6.30 | Fecha 18/02/2022 14:42 | Duracion ok ");

            try
            {
                using (LicenseDAL oLicenseDAL = new LicenseDAL())
                {
                    // Same pattern as Save, with the posted Mac and MacSerial body.
                    oResult = await oLicenseDAL.ActivateLicense(sAuthKey, oBody);
                }
            }
            catch (Exception ex)
            {
                oResult = THelperInfoEstatus.TException(ex, "ERR:LicenseController.ActivateLicense");
            }

            return TGenericResp(oResult);
        }
    }
}
