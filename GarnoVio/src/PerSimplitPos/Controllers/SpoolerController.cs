/*
 * Exposes the spooler's HTTP endpoints under api/Spooler, with the class-level basic-auth
 * attribute covering every action. Each action starts with a fresh status DTO and hands the real
 * work to a TPublic instance, or to TheFactory for the FE.CO variants, usually inside a using
 * block. Any exception becomes an error DTO through THelperInfoEstatus.TException, so the response
 * is always built by the base class's TReturnHttp or TReturnHttpH. Several actions also await
 * Task.Delay(Uid.VeryLowLatency.Value) before answering. The controller declares no fields, so
 * nothing carries over from one request to the next.
 */
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;
using GarnoVio.Spooler.DTO.FE.CO;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using GarnoVio.Spooler.FE.CO;
using GarnoVio.SimplitPOS.Util;
using PrintJson = GarnoVio.Spooler.DTO.PrintJson;
using TConf = GarnoVio.Spooler.DTO.TConf;

namespace GarnoVio.PerSimplitPos.Controllers
{
    [BasicAuthorize]
    [Route("api/Spooler")]
    public class SpoolerController : BaseGeneric_Controller
    {
        public SpoolerController()
        {
        }

        /// <summary>
        /// Reprints the Z numbered by the URL segment, awaiting TPublic.GetRePrintZ for the status
        /// it returns.
        /// </summary>
        [Route("GetRePrintZ/{nNumZ}")]
        [HttpGet]
        public async Task<IActionResult> GetRePrintZ(int nNumZ)
        {
            TInfoEstatus_DTO oData = new TInfoEstatus_DTO();
            try
            {
                // Only zero is turned away, with a Forbidden status and an empty last argument,
                // before TPublic is created; any other value, negative ones included, is passed on
                // unchanged.
                if(nNumZ == 0)
                    oData.InfoEstatus(Uid.DialogBoxHeader.Error,
                        TCons.TextException.NoTienePermiso.Get(), HttpStatusCode.Forbidden,
                        TTypeError.Forbidden, "");
                else
                    using (var oLocal = new TPublic())
                        oData = await oLocal.GetRePrintZ(nNumZ);
            }
            catch (Exception e)
            {
                // Replaces whatever oData held, so a failure inside GetRePrintZ returns only the
                // exception's status.
                oData = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
            }
            return TReturnHttp(oData);
        }

        /// <summary>
        /// Returns the pending items from TPublic.GetImpPendV2 as a list DTO that carries both a
        /// status and the items.
        /// </summary>
        [Route("GetImpPend")]
        [HttpGet]
        public async Task<IActionResult> GetImpPend()
        {
            TListGeneric_DTO<TInfoEstatus_DTO, TImp> oData =
                new TListGeneric_DTO<TInfoEstatus_DTO, TImp>();
            try
            {
                // The inner catch handles the error so the outer finally's delay is the last step
                // on both paths.
                try
                {
                    using (var oLocal = new TPublic())
                        oData = oLocal.GetImpPendV2();
                }
                catch (Exception e)
                {
                    // If GetImpPendV2 threw, oData is still the empty instance from above, so the
                    // response holds an empty list with the exception status in Info.
                    oData.Info = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
                }
            }
            finally
            {
                // Runs after success or failure alike, so every response from this action waits
                // Uid.VeryLowLatency.Value first.
                await System.Threading.Tasks.Task.Delay(Uid.VeryLowLatency.Value);
            }

            // The list DTO goes out through TReturnHttpH, while the single-status actions use
            // TReturnHttp.
            return TReturnHttpH(oData);
        }

        /// <summary>
        /// Same flow as GetImpPend, but the items come from TheFactory.GetImpPend as TFECO_ImpPend
        /// entries.
        /// </summary>
        [Route("GetImpPend_FECO")]
        [HttpGet]
        public async Task<IActionResult> GetImpPend_FECO()
        {
            TListGeneric_DTO<TInfoEstatus_DTO, TFECO_ImpPend> oData =
                new TListGeneric_DTO<TInfoEstatus_DTO, TFECO_ImpPend>();
            try
            {
                try
                {
                    using (var oLocal = new TheFactory())
                        oData = oLocal.GetImpPend();
                }
                catch (Exception e)
                {
                    oData.Info = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
                }
            }
            finally
            {
                await System.Threading.Tasks.Task.Delay(Uid.VeryLowLatency.Value);
            }

            return TReturnHttpH(oData);
        }

        /// <summary>
        /// Sends a print job described by the JSON body to TPublic.Print.
        /// </summary>
        [Route("PostPrint")]
        [HttpPost]
        public async Task<IActionResult> PostPrint([FromBody] PrintJson oBody)
        {
            TInfoEstatus_DTO oData = new TInfoEstatus_DTO();
            try
            {
                try
                {
                    // A missing body is reported as an internal server error status and Print is
                    // never reached.
                    if (THelperValidate.TIsNull(oBody))
                        oData.InternalServerError(Uid.DialogBoxHeader.ErrorInterno,
                            TCons.TextException.OperacionObjetoNull.Get(),
                            TTypeError.InternalServerError);
                    else
                        using (var oLocal = new TPublic())
                            oData = oLocal.Print(oBody.Key,
                                THelper_Encrypt_Compress.TEncrypt(oBody.Key), oBody,
                                TSpooler.UID_APRINTER_2020,
                                Uid.TagUsingSpooler.Value);
                }
                catch (Exception e)
                {
                    TInfoEstatus_DTO res = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
                    oData = res;
                }
            }
            finally
            {
                await System.Threading.Tasks.Task.Delay(Uid.VeryLowLatency.Value);
            }
            return TReturnHttp(oData);
        }

        /// <summary>
        /// Makes the same Print call with the same arguments as PostPrint.
        /// </summary>
        [Route("PostRePrint")]
        [HttpPost]
        public async Task<IActionResult> PostRePrint([FromBody] PrintJson oBody)
        {
            TInfoEstatus_DTO oData = new TInfoEstatus_DTO();
            try
            {
                if (THelperValidate.TIsNull(oBody))
                    oData.InternalServerError(Uid.DialogBoxHeader.ErrorInterno,
                        TCons.TextException.OperacionObjetoNull.Get(),
                        TTypeError.InternalServerError);
                else
                    using (var oLocal = new TPublic())
                        oData = oLocal.Print(oBody.Key,
                            THelper_Encrypt_Compress.TEncrypt(oBody.Key), oBody,
                            TSpooler.UID_APRINTER_2020,
                            Uid.TagUsingSpooler.Value);
            }
            catch (Exception e)
            {
                TInfoEstatus_DTO res = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
                oData = res;
            }

            // Sits after the try/catch rather than in a finally; because the catch handles every
            // Exception, the delay still runs on both paths.
            await System.Threading.Tasks.Task.Delay(Uid.VeryLowLatency.Value);

            return TReturnHttp(oData);
        }

        /// <summary>
        /// The route name PostConfigTF maps to this action, which hands a TConf body to
        /// TPublic.ActMetodosDePago.
        /// </summary>
        [Route("PostConfigTF")]
        [HttpPost]
        public async Task<IActionResult> PostActMetodosDePago([FromBody] TConf oBody)
        {
            TInfoEstatus_DTO oData = new TInfoEstatus_DTO();
            try
            {
                try
                {
                    // As in PostPrint, a null body yields an internal server error status without
                    // creating TPublic.
                    if (THelperValidate.TIsNull(oBody))
                        oData.InternalServerError(Uid.DialogBoxHeader.ErrorInterno,
                            TCons.TextException.OperacionObjetoNull.Get(),
                            TTypeError.InternalServerError);
                    else
                    {
                        var oLocal = new TPublic();
                        oData = oLocal.ActMetodosDePago(oBody);
                    }
                }
                catch (Exception e)
                {
                    oData = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
                }
            }
            finally
            {
                await System.Threading.Tasks.Task.Delay(Uid.VeryLowLatency.Value);
            }

            return TReturnHttp(oData);
        }

        /// <summary>
        /// Awaits TPublic.LimpiarCola and, unlike the pending-item actions, answers without the
        /// extra delay.
        /// </summary>
        [Route("PostLimpiarCola")]
        [HttpPost]
        public async Task<IActionResult> PostLimpiarCola()
        {
            TInfoEstatus_DTO oData = new TInfoEstatus_DTO();
            try
            {
                using (var oLocal = new TPublic())
                    oData = await oLocal.LimpiarCola();
            }
            catch (Exception e)
            {
                oData = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
            }

            return TReturnHttp(oData);
        }

        /// <summary>
        /// Posts the pending items through TPublic.PostImpPendV2 and returns only its status DTO.
        /// </summary>
        [Route("PostImpPend")]
        [HttpPost]
        public async Task<IActionResult> PostImpPend()
        {
            TInfoEstatus_DTO oData = new TInfoEstatus_DTO();

            try
            {
                try
                {
                    using (var oLocal = new TPublic())
                        oData = oLocal.PostImpPendV2();
                }
                catch (Exception e)
                {
                    // The exception status replaces oData before the finally's delay runs.
                    TInfoEstatus_DTO res = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
                    oData = res;
                }
            }
            finally
            {
                await System.Threading.Tasks.Task.Delay(Uid.VeryLowLatency.Value);
            }

            return TReturnHttp(oData);
        }

        /// <summary>
        /// FE.CO counterpart of PostImpPend, calling TheFactory.PostImpPend with the same error
        /// handling and delay.
        /// </summary>
        [Route("PostImpPend_FECO")]
        [HttpPost]
        public async Task<IActionResult> PostImpPend_FECO()
        {
            TInfoEstatus_DTO oData = new TInfoEstatus_DTO();
            try
            {
                try
                {
                    using (var oLocal = new TheFactory())
                        oData = oLocal.PostImpPend();
                }
                catch (Exception e)
                {
                    TInfoEstatus_DTO res = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
                    oData = res;
                }
            }
            finally
            {
                await System.Threading.Tasks.Task.Delay(Uid.VeryLowLatency.Value);
            }

            return TReturnHttp(oData);
        }

        /// <summary>
        /// Awaits TPublic.Annulment and returns its status; a failure becomes the internal-error
        /// DTO, with no delay.
        /// </summary>
        [Route("PostAnularUltFact")]
        [HttpPost]
        public async Task<IActionResult> PostAnularUltFact(string lang = "ES")
        {
            TInfoEstatus_DTO oData = new TInfoEstatus_DTO();
            try
            {
                using (var oLocal = new TPublic())
                    oData = await oLocal.Annulment();
            }
            catch (Exception e)
            {
                oData = THelperInfoEstatus.TException(e, Uid.DialogBoxHeader.ErrorInterno);
            }

            return TReturnHttp(oData);
        }

        ~SpoolerController()
        {
        }
    }
}
