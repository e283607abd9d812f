/*
 * Takes a print request and passes the whole body to PrinterDAL.Print, returning the status that
 * call produces through TCreated. If the DAL throws, the exception is turned into a status object
 * tagged with the application name. That object is returned through the same TCreated call.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.SimplitPOS.Model.PrinterModel;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    #region Using
    using MODEL = Model;
    #endregion

    [BasicAuthorize]
    [Route("api/Printer")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    public class PrinterController : BaseGeneric_Controller
    {
        public PrinterController() { }

        #region Tickets
        /// <summary>
        /// Imprimir documentación.
        /// </summary>
        [Route("Print"), HttpPost]
        public async Task<IActionResult> Printing([FromBody]GetPrinProd oBody)
        {
            TInfoEstatus_DTO oTInfo = new TInfoEstatus_DTO();

            try
            {
                using (PrinterDAL DAL = new PrinterDAL())
                {
                    // No null check happens here, so a missing body reaches the DAL call as it is.
                    oTInfo = await DAL.Print(oBody);
                }
            }
            catch (Exception ex)
            {
                // This replaces whatever status existed before the failure, so the client receives
                // only the converted exception.
                oTInfo = THelperInfoEstatus.TException(ex, THelperAppSetting.ApplicationName);
            }

            return TCreated(oTInfo);
        }
        #endregion
    }
}
