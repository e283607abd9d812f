/*
 * Serves an authenticated GET endpoint that returns lots for a storage, filtered by box office,
 * item, client and sale. The request's auth key and the query values go to LotDAL, and its result,
 * or an error status built from any exception, goes out through TReturnHttpI.
 */
using System.Threading.Tasks;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Util;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using API.BasicAuth.Attributes;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Package;
using static GarnoVio.SimplitPOS.Model.LotModel;

namespace GarnoVio.SimplitPOS.Controllers
{
    [Route("api/Lot")]
    [Produces("application/json")]
    [EnableCors("AllowAllHeaders")]
    [BasicAuthorize("")]
    public class LotController : BaseGeneric_Controller
    {

        #region Methods

        /// <summary>
        /// Obtiene una lista de lotes
        /// </summary>
        /// <param name="boffice">Es la caja de donde se quieren obtener lotes</param>
        [Route("{storageId}")]
        [HttpGet]
        public async Task<IActionResult> GetLot(string storageId = "", string boffice = "00000", string idItem = "",int allLot = 0, string clientId = "", string saleId = "")
        {
            TListGeneric_DTO<TInfoEstatus_DTO, GetLot> res;

            // Built before the try so the catch has an object to put the error status on; if the
            // DAL call throws, the list stays as created here.
            res = new TListGeneric_DTO<TInfoEstatus_DTO, GetLot>();
            var auth = GetAuthKey();
            try
            {
                // The using block disposes the DAL even when GetLot throws.
                using (LotDAL dAL = new LotDAL())
                {
                    // allLot goes last here, unlike its place in this action's parameters.
                    res = await dAL.GetLot(auth, storageId, boffice, idItem, clientId, saleId, allLot);
                }
            }
            catch (System.Exception ex)
            {
                res.Info = THelperInfoEstatus.TException(ex, "Error controlado en el controlador [Lot] al obtener lote, la causa puede ser interna o de conexion intente mas tarde");
            }

            return TReturnHttpI(res);
        }

        #endregion


    }
}
