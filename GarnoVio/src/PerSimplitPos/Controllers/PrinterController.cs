/*
 * Exposes the print-spooler HTTP endpoints under api/Spooler, each protected by basic
 * authorization and the AllowAllHeaders CORS policy. Every action follows the same shape. It
 * creates an empty status or result object and opens a disposable SalesDAL, FreeFormDAL or Spooler
 * TPublic inside a using block. It then replaces the result with what that worker returns, or on
 * any exception turns it into an error status, before handing it to one of the inherited
 * TReturnHttp helpers. Some actions also pass the caller's key from GetAuthKey.
 */
using System;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Controllers;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Util;
using GarnoVio.Spooler.DTO;

namespace GarnoVio.PerSimplitPos.Controllers
{
    /// <summary>
    /// Every route below is relative to this prefix, so for example GetQueue answers GET
    /// api/Spooler/QueueDocs.
    /// </summary>
    [Route("api/Spooler")]
    [BasicAuthorize]
    [EnableCors("AllowAllHeaders")]
    public class PrinterController : BaseGeneric_Controller
    {
        #region - Constructors -
        public PrinterController() : base()
        {
        }

        ~PrinterController()
        {
        }
        #endregion - Constructors -

        #region - Queries -

        [Route("QueueDocs")]
        [HttpGet]
        public async Task<IActionResult> GetQueue()
        {
            // Created before the try so that, if the DAL throws before assigning, there is still
            // an object whose Info can carry the exception status.
            var response = new TListGeneric_DTO<TInfoEstatus_DTO, SimplitPOS.Model.PrinterRetryModel.DocsQueue>();
            try
            {
                // The using block disposes the SalesDAL even when GetRetryQueue throws.
                using (var oSales = new SalesDAL()) response = await oSales.GetRetryQueue();
            }
            catch (Exception ex)
            {
                response.Info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttp(response);
        }

        #endregion

        #region - Commands -

        [Route("Reprint")]
        [HttpPost]
        public async Task<IActionResult> Reprint([FromBody]System.Collections.Generic.List<SimplitPOS.Model.PrinterRetryModel.DocsQueue> oData)
        {
            var response = new TListGeneric_DTO<TInfoEstatus_DTO, SimplitPOS.Model.PrinterRetryModel.ResponsePrintErrors>();
            try
            {
                // The caller's auth key goes with the posted list of queued documents, and the
                // result is typed as a list of ResponsePrintErrors rather than queue entries.
                using (var oSales = new SalesDAL()) response = await oSales.Reprint(GetAuthKey(), oData);
            }
            catch (Exception ex)
            {
                response.Info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttp(response);
        }

        [Route("PrintX")]
        [HttpPost]
        public async Task<IActionResult> PrintX()
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                // PrintReporteX is called synchronously and this method has no await, so the whole
                // action finishes before its task is returned.
                using (var _internal = new GarnoVio.Spooler.TPublic()) info = _internal.PrintReporteX();
            }
            catch (Exception ex)
            {
                // Unlike the list responses above, here the whole status object is replaced by the
                // exception status.
                info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttp(info);
        }

        [HttpPost]
        [Route("PrintX2")]
        public async Task<IActionResult> PrintX2()
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                // Same flow as PrintX; only the spooler method called differs.
                using (var _internal = new GarnoVio.Spooler.TPublic()) info = _internal.PrintReporteX2();
            }
            catch (Exception ex)
            {
                info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttp(info);
        }

        [Route("OpenDrawer")]
        [HttpPost]
        public async Task<IActionResult> OpenDrawer()
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                using (var _internal = new GarnoVio.Spooler.TPublic()) info = _internal.OpenDrawer();
            }
            catch (Exception ex)
            {
                info = THelperInfoEstatus.TException(ex);
            }
            // Task.Delay(1) gives the method an await after the spooler call; it does not change
            // the response.
            await Task.Delay(1);
            return TReturnHttp(info);
        }

        [Route("AccountCut")]
        [HttpPost]
        public async Task<IActionResult> CutAccount([FromBody]TCortCta obj)
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                // A null body skips both branches, so the caller receives the default status
                // created above rather than an error.
                if (!THelperValidate.TIsNull(obj))
                {
                    // type selects the path: 0 prints the cut through the spooler, 1 builds it
                    // through FreeFormDAL with the caller's key; any other value, such as 2, also
                    // falls through to the default status.
                    if (obj.type == 0)
                    {
                        using (var _internal = new GarnoVio.Spooler.TPublic()) info = _internal.TCortCta(obj);
                    }
                    else if (obj.type == 1)
                    {
                        using (var oFreeForm = new FreeFormDAL(GetAuthKey())) info = oFreeForm.ReporCortCta(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                info = THelperInfoEstatus.TException(ex);
            }
            await Task.Delay(1);
            return TReturnHttp(info);
        }

        [Route("FormatTrans")]
        [HttpPost]
        public async Task<IActionResult> FormatTrans([FromBody]GarnoVio.PerPelvavexPos.Model.TFormatTrans obj)
        {
            // The result lives in the inherited _oResp field instead of a local, and
            // TReturnHttpAnonymous takes no argument, so this field is reset here before any error
            // is written to it.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                using (var _internal = new GarnoVio.Spooler.TPublic())
                {
                    var response = _internal.GenericFormatTrans(obj);
                    // GenericFormatTrans returns a pair of code and message; any nonzero code, for
                    // example 1 or -1, is reported as an internal server error carrying Item2,
                    // while zero leaves _oResp as created.
                    if (response.Item1 != 0) _oResp.InternalServerError_EN(response.Item2);
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is kept, prefixed with Error:.
                _oResp.InternalServerError_EN($"Error: {ex.Message}");
            }
            await Task.Delay(1);
            return TReturnHttpAnonymous();
        }

        [Route("AccountCutV2")]
        [HttpPost]
        public async Task<IActionResult> CutAccountV2([FromBody]TCortCtaV2 obj)
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                if (!THelperValidate.TIsNull(obj))
                {
                    if (obj.type == 0)
                    {
                        using (var _internal = new GarnoVio.Spooler.TPublic()) info = _internal.TCortCtaV2(obj);
                    }
                    else if (obj.type == 1)
                    {
                        // Same type switch as AccountCut; this V2 report call receives an empty
                        // string as its second argument.
                        using (var oFreeForm = new FreeFormDAL(GetAuthKey())) info = oFreeForm.ReporCortCtaV2(obj, "");
                    }
                }
            }
            catch (Exception ex)
            {
                info = THelperInfoEstatus.TException(ex);
            }
            await Task.Delay(1);
            return TReturnHttp(info);
        }

        [Route("AdvancePay")]
        [HttpPost]
        public async Task<IActionResult> AdvancePay([FromBody]GarnoVio.PerSimplitPos.Model.PostAdvac obj, string lang = "ES")
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                // lang is bound from the request and defaults to ES when absent; it and the fixed
                // 1 are passed to the spooler as given, together with the caller's key.
                using (var _internal = new GarnoVio.Spooler.TPublic())
                    info = _internal.AdvancePay(obj, GetAuthKey(), 1, lang);
            }
            catch (Exception ex)
            {
                info = THelperInfoEstatus.TException(ex);
            }
            await Task.Delay(1);
            return TReturnHttp(info);
        }

        [Route("AdvancePayOrder")]
        [HttpPost]
        public async Task<IActionResult> AdvancePayOrder([FromBody]GarnoVio.PerSimplitPos.Model.PostAdvacItem obj)
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                // The order variant calls Pedido instead of AdvancePay and sends no language or
                // extra number.
                using (var _internal = new GarnoVio.Spooler.TPublic())
                    info = _internal.Pedido(obj, GetAuthKey());
            }
            catch (Exception ex)
            {
                info = THelperInfoEstatus.TException(ex);
            }
            await Task.Delay(1);
            return TReturnHttp(info);
        }

        [Route("PrintZ")]
        [HttpPost]
        public async Task<IActionResult> PrintReporteZ(int nNumZ = 0)
        {
            var info = new TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfoZ>();
            try
            {
                // nNumZ binds from the request and defaults to 0 when not supplied; it is
                // forwarded unchanged.
                using (var p = new GarnoVio.Spooler.TPublic()) info = p.PrintReporteZ(nNumZ);
            }
            catch (Exception ex)
            {
                info.Info = THelperInfoEstatus.TException(ex);
            }
            // The Z print result is returned through TReturnHttpV3, while ReportZ below uses
            // TReturnHttpH, so each Z endpoint keeps its own response helper.
            return TReturnHttpV3(info);
        }

        [HttpGet]
        [Route("ReportZ")]
        public async Task<IActionResult> Get_Solicit_ReportZ(int numZ = 0)
        {
            var info = new TClassGeneric_DTO<TInfoEstatus_DTO, GarnoVio.SimplitPOS.Util.GenericInfoModel.GetGenericInfoValue>();
            try
            {
                // GET counterpart of PrintZ, with a value-typed result instead of the Z info type.
                using (var p = new GarnoVio.Spooler.TPublic()) info = p.Get_Solicit_ReportZ(numZ);
            }
            catch (Exception ex)
            {
                info.Info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttpH(info);
        }

        [Route("testp")]
        [HttpPost]
        public async Task<IActionResult> PostName([FromBody]string obj)
        {
            var info = new TInfoEstatus_DTO();
            try
            {
                // The anonymous object with an empty anon member serves as the shape the
                // deserializer fills from the body string.
                var data = new
                {
                    anon = new { }
                };
                data = THelperJson.TDeserializeObjectAnonymousOrDefault(obj, data);
            }
            catch (Exception ex)
            {
                // Only an exception changes the returned status; a successful parse still returns
                // the default status created above.
                info = THelperInfoEstatus.TException(ex);
            }
            return TReturnHttp(info);
        }

        #endregion
    }


}
