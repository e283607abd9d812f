/*
 * Exposes sale endpoints under api/Sale, guarded by a basic-auth attribute and a CORS policy:
 * posting a sale, checking whether a document exists, listing offline documents (for all stations
 * or one station), and a ZPF sync trigger. Each action reads the caller's auth key from the base
 * controller and opens a SalesDAL in a using block so it is disposed when the call ends. The DAL
 * result then goes through one of the base controller's response builders. Any exception becomes a
 * status DTO through THelperInfoEstatus.TException(eEx, 0), so clients get a built reply instead
 * of an unhandled error.
 */
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.SimplitPOS.Util;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Set at class level, so the authorization and CORS attributes apply to every action below.
    /// </summary>
    [API.BasicAuth.Attributes.BasicAuthorize("")]
    [Route("api/Sale")]
    [EnableCors("AllowAllHeaders")]
    public class SaleController : BaseGeneric_Controller
    {
        public SaleController()
        {

        }

        private void Escribir(string sLog)
        {
        }

        // POST: api/Sale
        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostSales([FromBody]GarnoVio.SimplitPOS.Model.SalesModel.Sales oBody)
        {
            Escribir("Venta - inicio : ");

            // Both the success path and the catch block assign oReturn, so this initial instance
            // is never what gets returned.
            var oReturn = new TInfoEstatus_DTO();

            try
            {
                // Read before the DAL exists, so a failure fetching the key reaches the same catch
                // and produces the same error reply.
                string sAuthKey = GetAuthKey();

                // The using block disposes the DAL even when PostSales throws, before control
                // reaches the catch.
                using (SalesDAL oSalesDAL = new SalesDAL())
                {
                    oSalesDAL.ImpTraza("Venta - Crear : ");
                    oReturn = await oSalesDAL.PostSales(sAuthKey, oBody);
                    oSalesDAL.ImpTraza("Venta - CreÃ³ respuesta : ");
                }
            }
            catch (Exception eEx)
            {
                oReturn = THelperInfoEstatus.TException(eEx, 0);
                Escribir("Venta - error : " + eEx.Message);
            }
            finally
            {
                Escribir("Venta - fin : ");
            }

            // Success and failure both pass through TGenericSale, whereas the GET actions use
            // TReturnHttp.
            return TGenericSale(oReturn);
        }

        // GET: api/Sale/Offline
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "<pendiente>")]
        [Route("Offline")]
        [HttpGet]
        public async Task<IActionResult> GetName(string numberD, string salesType = "A", string boffice = "00000", int isCorrelSer = 0)
        {
            var result = new TInfoEstatus_DTO();

            try
            {
                using (SalesDAL oSalesDAL = new SalesDAL())
                {
                    string sAuthKey = GetAuthKey();
                    // The argument order differs from the parameter order: isCorrelSer goes before
                    // boffice. A call with only numberD=F1 sends ExistFact ("F1", "A", 0,
                    // "00000").
                    result = await oSalesDAL.ExistFact(sAuthKey, numberD, salesType, isCorrelSer, boffice); ;
                }
            }
            catch (Exception eEx)
            {
                result = THelperInfoEstatus.TException(eEx, 0);
            }

            return TReturnHttp(result);
        }

        // GET: api/Sale/CheckDocsOffline
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "<pendiente>")]
        [HttpGet]
        [Route("CheckDocsOffline")]
        public async Task<IActionResult> CheckDocsOffline()
        {
            // This DTO is replaced by the DAL result on success and is only returned on that path.
            var oAnon = new TInfo_Anonymous_DTO();

            try
            {
                using (SalesDAL oSalesDAL = new SalesDAL())
                {
                    string sAuthKey = GetAuthKey();
                    oAnon = await oSalesDAL.CheckDocsOfflineV2(sAuthKey);
                }
            }
            catch (Exception eEx)
            {
                // After an exception the client gets a status reply built from it.
                var oEx = THelperInfoEstatus.ToException(oAnon);
                // Errors go through TReturnHttp with a status DTO, while success uses
                // TReturnHttpAnonymous, so the two outcomes use different response builders.
                return TReturnHttp(THelperInfoEstatus.TException(eEx, 0));
            }

            return TReturnHttpAnonymous(oAnon);
        }


        // GET: api/Sale/CheckDocsOffline/stationId/{sStationId}
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "<pendiente>")]
        [HttpGet]
        [Route("CheckDocsOffline/stationId/{sStationId}")]
        public async Task<IActionResult> CheckDocsOfflineV3(string sStationId)
        {
            var oAnon = new TInfo_Anonymous_DTO();

            try
            {
                using (SalesDAL oSalesDAL = new SalesDAL())
                {
                    string sAuthKey = GetAuthKey();
                    // The station id comes from the route segment, so GET
                    // api/Sale/CheckDocsOffline/stationId/07 passes "07".
                    oAnon = await oSalesDAL.CheckDocsOfflineV3(sAuthKey, sStationId);
                }
            }
            catch (Exception eEx)
            {
                var oEx = THelperInfoEstatus.ToException(oAnon);
                return TReturnHttp(THelperInfoEstatus.TException(eEx, 0));
            }

            return TReturnHttpAnonymous(oAnon);
        }




        // GET: api/Sale/SYNCZPF
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "<pendiente>")]
        [HttpGet]
        [Route("SYNCZPF")]
        public async Task<IActionResult> SyncZPFTemp()
        {
            // Nothing assigns oAnon here, so a successful call returns this freshly constructed
            // DTO rather than any output of UpdateZPFTemp.
            var oAnon = new TInfo_Anonymous_DTO();

            try
            {
                using (SalesDAL oSalesDAL = new SalesDAL())
                {
                    string sAuthKey = GetAuthKey();
                    oSalesDAL.UpdateZPFTemp(sAuthKey);
                }
            }
            catch (Exception eEx)
            {
                var oEx = THelperInfoEstatus.ToException(oAnon);
                return TReturnHttp(THelperInfoEstatus.TException(eEx, 0));
            }

            return TReturnHttpAnonymous(oAnon);
        }
    }
}
