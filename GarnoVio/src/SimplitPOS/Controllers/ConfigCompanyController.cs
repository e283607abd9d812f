/*
 * Serves a GET endpoint that returns the device's company configuration as JSON. The action opens
 * a ConfigEmpre data-access object, awaits its lookup for the requested opc, and passes the result
 * to the base controller's TReturnHttpI. Exceptions are caught and recorded as status info on the
 * result instead of escaping.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    [EnableCors("AllowAllHeaders")]
    [Route("api/ConfigCompany")]
    [Produces("application/json")]
    public class ConfigCompanyController : BaseGeneric_Controller
    {
        public ConfigCompanyController() { }

        [HttpGet]
        [Route("")]
        /// <summary>
        /// Obtiene la configuración de la empresa del dispositivo
        /// </summary>
        /// <remarks>Este endpoint no necesita **TOKEN** debido a que obtiene el registro **LOCAL**</remarks> 
        public async Task<IActionResult> GetCompany(int opc = 0)
        {
            // Built before the try so the catch still has an object to attach error info to and
            // return.
            var result = new TListGeneric_DTO<TInfoEstatus_DTO, TConfigEmpre_DTO>();

            try
            {
                // The using block disposes the data-access object even if the lookup throws.
                using (var dal = new ConfigEmpre())
                {
                    result = await dal.GetConfigEmpre(opc);
                }                
            }
            catch (Exception ex)
            {
                result.Info = Package.THelperInfoEstatus.TException(ex, nameof(GetCompany));
            }

            return TReturnHttpI(result);
        }
    }
}
