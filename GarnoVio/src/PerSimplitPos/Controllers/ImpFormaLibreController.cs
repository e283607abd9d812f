/*
 * Exposes one POST endpoint that passes its query arguments unchanged to ImpFormaLibre.PrintAsync
 * and turns the returned status, or any exception, into the HTTP response through TReturnHttp.
 */
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

using GarnoVio.Package;
using GarnoVio.Package.DTO;
using TfhkaNet.IF.VE;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Spooler;
using System.Drawing.Printing;


namespace GarnoVio.PerSimplitPos.Controllers {
    [Route("api/ImpFormaLibre")]
    public class ImpFormaLibreController : BaseGeneric_Controller
    {
        public ImpFormaLibreController() { }
        #region POST
        /// <summary>
        /// Combined with the class route, this is reached at api/ImpFormaLibre/PostFL.
        /// </summary>
        [Route("PostFL")]
        [HttpPost]
        public async Task<IActionResult> PostFL(string sServidor, string sBDatos, string sUsuario, string sClave, string sIsGenRep, string sFormatName, string sPrinter, string sCopy, string sfldnames, string sCondition, string sTipoFact, string sNumeroD) {
            TInfoEstatus_DTO oTInfoEstatus_DTO = new TInfoEstatus_DTO();
            try {
                // The using block disposes the printer object even when PrintAsync throws.
                using (ImpFormaLibre oImpFormaLibre = new ImpFormaLibre()) {
                    oTInfoEstatus_DTO = await oImpFormaLibre.PrintAsync(sServidor, sBDatos, sUsuario, sClave, sIsGenRep, sFormatName, sPrinter, sCopy, sfldnames, sCondition, sTipoFact, sNumeroD);
                }
            } catch (Exception oException) {
                // Any failure, including one during disposal, becomes a status marked
                // CStatus.Exception, so the request still gets a normal reply.
                oTInfoEstatus_DTO = THelperInfoEstatus.TException(oException, CStatus.Exception);
            }
            return TReturnHttp(oTInfoEstatus_DTO);

        }
        #endregion POST

        ~ImpFormaLibreController() { }
    }
}
