using System;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    [BasicAuthorize]
    [EnableCors("AllowAllHeaders")]
    [Route("api/ConfigDB")]
    [Produces("application/json")]
    public class ConfigDBController : BaseGeneric_Controller
    {
        public ConfigDBController() { }

        [HttpPost]
        [Route("")]
        /// <summary>
        /// Configura la conexión de la base de datos
        /// </summary>
        /// <remarks>Este endpoint no necesita **TOKEN** debido a que configura el dissposito</remarks> 
        public async Task<IActionResult> PostConfigDB([FromBody] TConexDB_DTO oBody, string lang = "ES")
        {
            var result = new TInfoEstatus_DTO();

            try
            {
                if (THelperValidate.TIsNull(oBody))
                {
                    result.InternalServerError(Config.CodeError500, CalvoTia.GarnoVio.SimplitPOS.Message.Message.EmptyFields(lang));
                }
                else
                {
                    using (var dal = new ConfigDBDAL())
                    {
                        result = await dal.PostConfigDB(oBody);
                    }
                }
            }
            catch (Exception ex)
            {
                result = Package.THelperInfoEstatus.TException(ex, nameof(PostConfigDB));
            }

            return TCreated(result);
        }

        [HttpGet]
        [Route("")]
        /// <summary>
        /// Obtiene la configuración de la conexión a la base de datos del dispositivo
        /// </summary>
        /// <remarks>Este endpoint no necesita **TOKEN** debido a que configura el dissposito</remarks> 
        public async Task<IActionResult> GetConfigDB()
        {
            TClassGeneric_DTO<TInfoEstatus_DTO, TConexDB_DTO> result = new TClassGeneric_DTO<TInfoEstatus_DTO, TConexDB_DTO>();

            try
            {
                using (var dal = new ConfigDBDAL())
                {
                    result = await dal.GetConfigDB();
                }
            }
            catch (Exception ex)
            {
                result.Info = Package.THelperInfoEstatus.TException(ex,nameof(GetConfigDB));
            }
            return TReturnHttpI(result);
        }
    }
}
