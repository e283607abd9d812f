/*
 * ASP.NET Core Web API controller for cash-box work: payment-method templates, saving counts and
 * reconciliations, per-user and consolidated summaries, reports, reversals and opening or closing
 * user turns. Each cash-box action builds its result DTO first, opens a CashBoxDAL in a using
 * block, passes the key from GetAuthKey() with the request values, and returns through a
 * base-class helper. TReturnHttpI serves read results, TCreatedDwPath serves writes and reports,
 * and TCreated serves the status change. Turn actions use TurnDAL, which takes the key in its
 * constructor, and return TInfo_Anonymous_DTO through TReturnHttpAnonymous. No action awaits
 * anything, so each runs synchronously despite its async signature.
 */
using System;
using System.Threading.Tasks;
using API.BasicAuth.Attributes;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using QRCoder;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.DAL;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using static GarnoVio.SimplitPOS.Model.CashboxReverse;
using GarnoVio.SimplitPOS.Util;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// These attributes apply to every action below. BasicAuthorize guards each route, the CORS
    /// policy is chosen by the name "AllowAllHeaders", and each route is relative to api/CashBox.
    /// </summary>
    [BasicAuthorize]
    [Microsoft.AspNetCore.Cors.EnableCors("AllowAllHeaders")]
    [Produces("application/json")]
    [Route("api/CashBox")]
    public class CashBoxController : BaseGeneric_Controller
    {
        /// <summary>
        /// The controller keeps no fields. Each action creates and disposes its own DAL, so no
        /// state carries over between requests.
        /// </summary>
        public CashBoxController()
        {
        }

        /// <summary>
        /// Obtiene las formas de pagos del cajero
        /// </summary>
        [HttpGet]
        [Route("{date}")]
        public async Task<IActionResult> Template(string date = "",
                                                   string boffice = "00000",
                                                   string user = "",
                                                   bool template = false,
                                                   bool isExpress = false,
                                                   string lang = "ES",int idCashbox=0)
        {
            // The DTO is created before the try so the catch can still attach error info to it. If
            // Template throws, the assignment never happens and the response carries this empty
            // instance with only Info set.
            var wv_Class = new TClassGeneric_DTO<TInfoEstatus_DTO, Template>();

            // Values left out of the query fall back to their defaults, for example branch
            // "00000", lang "ES" and idCashbox 0, and go to the DAL unchanged.
            try
            {
                // The using block disposes the DAL when it exits, including when an exception
                // leaves it, and this happens before the catch runs.
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Class = wo_CashBoxDAL.Template(GetAuthKey(), date, boffice, user, template, isExpress, lang, idCashbox);
                }
            }
            catch (Exception wo_Exception)
            {
                // TException turns the exception into the status object, so the client gets a
                // status payload instead of an unhandled error.
                wv_Class.Info = wo_Exception.TException();
            }

            return TReturnHttpI(wv_Class);
        }

        /// <summary>
        /// Guarda los datos de arqueo o conciliacion
        /// </summary>
        [Route("")]
        [HttpPost]
        public async Task<IActionResult> PostCashBox([FromBody] PostCashBox obody, string lang = "ES")
        {
            var wv_Info = new TInfoEstatus_DTO();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    // The third argument is true only when IdModuleC equals the Arqueo flag value,
                    // and any other module id passes false. A null body makes obody.IdModuleC
                    // throw, and the catch below reports that.
                    wv_Info = wo_CashBoxDAL.PostCashBox(GetAuthKey(), obody, obody.IdModuleC == (int)TFlags.FlagsConciliate.Arqueo, lang);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Info = wo_Exception.TException();
            }

            // The write result is returned through TCreatedDwPath, while the GET readers above use
            // TReturnHttpI.
            return TCreatedDwPath(wv_Info);
        }

        /// <summary>
        /// Obtiene el resumen del cajero por usuario (arqueo o conciliacion)
        /// </summary>
        [Route("Cashier/{date}")]
        [HttpGet]
        public async Task<IActionResult> GetCashBox(string date = "03-03-2019 22:00:00",
                                                        string boffice = "00000",
                                                        string lang = "ES")
        {
            // The date string goes to GetCashier as-is. Any parsing happens in the DAL, and the
            // default here uses a "dd-MM-yyyy HH:mm:ss" layout while the Consolidated route
            // defaults to "yyyy-MM-dd".
            var wv_Class = new TListGeneric_DTO<TInfoEstatus_DTO, Cashier>();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Class = wo_CashBoxDAL.GetCashier(GetAuthKey(), date, boffice, lang);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class.Info = wo_Exception.TException();
            }

            return TReturnHttpI(wv_Class);
        }

        /// <summary>
        /// Obtiene el resumen del cajero por usuario (arqueo o conciliacion)
        /// </summary>
        [Route("Consolidated/{date}")]
        [HttpGet]
        public async Task<IActionResult> GetCashierConsolidated(string date = "2019-06-11",
                                                        string boffice = "00000", bool isExpress = false,
                                                        string lang = "ES")
        {
            // Same flow as Template, but the result is the consolidated template for a branch and
            // day, filtered by isExpress.
            var wv_Class = new TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated>();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Class = wo_CashBoxDAL.TemplateConsolidated(GetAuthKey(), date, boffice, isExpress, lang);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class.Info = wo_Exception.TException();
            }

            return TReturnHttpI(wv_Class);
        }

        /// <summary>
        /// Obtiene extractos de fechas con cajero asociado (arqueo o conciliacion)
        /// </summary>
        [Route("Extracts/{iDate}/{fDate}")]
        [HttpGet]
        public async Task<IActionResult> GetExtracts([FromRoute(Name = "iDate")] string iDdate = "",
                                                    string fDate = "",
                                                    string boffice = "00000",
                                                    string coduser = "", string lang = "ES")
        {
            // The route segment is named iDate while the parameter is iDdate. FromRoute(Name =
            // "iDate") connects the two, so renaming either one without the other leaves the start
            // date empty.
            var wv_Class = new TListGeneric_DTO<TInfoEstatus_DTO, Extracts>();

            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    // The lang value is not forwarded to GetExtracts.
                    wv_Class = wo_CashBoxDAL.GetExtracts(GetAuthKey(), iDdate, fDate, boffice, coduser);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class.Info = wo_Exception.TException();
            }

            return TReturnHttpI(wv_Class);
        }

        /// <summary>
        /// Obtiene las formas de pagos por usuario
        /// </summary>
        [Route("User/{date}")]
        [HttpGet]
        public async Task<IActionResult> GetCashUser(string date = "03-03-2019 22:00:00", string boffice = "00000", string lang = "ES")
        {
            // Lists the payment methods per user for the date and branch. Only the key, date and
            // branch reach GetUser.
            var wv_Class = new TListGeneric_DTO<TInfoEstatus_DTO, InfoUserCB>();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Class = wo_CashBoxDAL.GetUser(GetAuthKey(), date, boffice);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class.Info = wo_Exception.TException();
            }

            return TReturnHttpI(wv_Class);
        }

        /// <summary>
        /// Guarda los datos de arqueo o conciliacion
        /// </summary>
        [Route("Consolidated")]
        [HttpPost]
        public async Task<IActionResult> PostConsolidated([FromBody] TemplateConsolidated obody, string lang = "ES")
        {
            // The consolidated template posted here has the same type that GetCashierConsolidated
            // returns, so a client can read it, edit it and send it back.
            var wv_Info = new TInfoEstatus_DTO();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Info = wo_CashBoxDAL.PostConsolidated(GetAuthKey(), obody, lang);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Info = wo_Exception.TException();
            }

            return TCreatedDwPath(wv_Info);
        }

        /// <summary>
        /// Cambia el estatus de auditora de un cajero a conciliado o auditado
        /// </summary>
        [Route("{id}")]
        [HttpPut]
        public async Task<IActionResult> PutChangeStatus(int id, [FromBody] PutCashBoxAudit obody, string lang = "ES")
        {
            var wv_Info = new TInfoEstatus_DTO();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    // The route id and the body both go to PutCashBox, which changes the cashier's
                    // audit status. The result is returned through TCreated, not TCreatedDwPath.
                    wv_Info = wo_CashBoxDAL.PutCashBox(GetAuthKey(), id, obody, lang);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Info = wo_Exception.TException();
            }

            return TCreated(wv_Info);
        }

        /// <summary>
        /// Obtiene los montos de arqueos y conciliaciones del dia
        /// </summary>
        [Route("SystemMount")]
        [HttpGet]
        public async Task<IActionResult> GetSaintMounts(string date = "03-03-2019 22:00:00", string boffice = "00000", string iduser = "", string lang = "ES")
        {
            // This calls the same GetUser query as the User/{date} route, so for the same date and
            // branch both routes return the same InfoUserCB list.
            var wv_Class = new TListGeneric_DTO<TInfoEstatus_DTO, InfoUserCB>();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Class = wo_CashBoxDAL.GetUser(GetAuthKey(), date, boffice);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class.Info = wo_Exception.TException();
            }

            return TReturnHttpI(wv_Class);
        }

        /// <summary>
        /// Obtiene el reporte de saldos por medios de pago
        /// </summary>
        [Route("ReportConsolidated/{date}")]
        [HttpGet]
        public async Task<IActionResult> GetReport(string date = "2019-06-11", string boffice = "00000", string lang = "ES")
        {
            // GetReport fills a consolidated-template DTO here, but only its Info part is sent
            // back at the end of this action.
            var wv_Class = new TClassGeneric_DTO<TInfoEstatus_DTO, TemplateConsolidated>();

            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Class = wo_CashBoxDAL.GetReport(GetAuthKey(), date, boffice, lang);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class.Info = wo_Exception.TException();
            }

            // Only the status object is returned, so any template data GetReport loaded is not
            // part of this response.
            return TCreatedDwPath(wv_Class.Info);
        }

        /// <summary>
        /// Obtiene el reporte de arqueo de caja
        /// </summary>
        [Route("RPT/{date}")]
        [HttpGet]
        public async Task<IActionResult> ReportUser(string date = "", string boffice = "00000",
                                                        string user = "", bool template = false,
                                                        bool isExpress = false, string lang = "ES",bool iscOnfirm=false,int idCashbox=0)
        {
            // The template and isExpress flags are bound from the query but not passed on. The
            // report depends on date, branch, user, lang, the confirm flag and idCashbox.
            var wv_Class = new TInfoEstatus_DTO();

            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Class = wo_CashBoxDAL.GenerateReportUserCashBox(GetAuthKey(), date, boffice, user, lang,iscOnfirm,idCashbox);
                    // The DAL's result text is moved from Mensaje to Cadena and Mensaje is then
                    // cleared, so the client reads the report result from Cadena. The copy must
                    // come first or the text is lost. On an exception this swap is skipped and
                    // Mensaje keeps the error.
                    wv_Class.Cadena = wv_Class.Mensaje;
                    wv_Class.Mensaje = "";
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class = wo_Exception.TException();
            }

            return TCreatedDwPath(wv_Class);
        }


        /// <summary>
        /// Obtiene el reporte de arqueo de caja
        /// </summary>
        [Route("RPTConsol/{date}")]
        [HttpGet]
        public async Task<IActionResult> RptConsol(string date = "", string boffice = "00000",
                                                        string user = "", bool template = false,
                                                        bool isExpress = false, string lang = "ES")
        {
            // Uses the same GetReport call as ReportConsolidated, but returns the whole status
            // object with the Mensaje-to-Cadena swap applied.
            var wv_Class = new TInfoEstatus_DTO();

            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    wv_Class = wo_CashBoxDAL.GetReport(GetAuthKey(), date, boffice, lang);
                    // As in ReportUser, the result text is moved into Cadena before Mensaje is
                    // cleared.
                    wv_Class.Cadena = wv_Class.Mensaje;
                    wv_Class.Mensaje = "";
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class = wo_Exception.TException();
            }

            return TCreatedDwPath(wv_Class);
        }

        #region Turnos

        /// <summary>
        /// Abrir turno del usuario.
        /// </summary>
        /// <param name="obody"></param>
        [Route("Turn/Open")]
        [HttpPost]
        public async Task<IActionResult> PosOpenTurn([FromBody] PostCashBoxTurn obody, bool expressMode = false)
        {
            // This anonymous-info DTO is the response even when no turn is opened, so its default
            // state is what the client sees in express mode.
            var wv_Info = new TInfo_Anonymous_DTO();

            try
            {
                // TurnDAL receives the auth key once in its constructor, while CashBoxDAL receives
                // it on each call.
                using (var wo_TurnDAL = new TurnDAL(GetAuthKey()))
                {
                    // In express mode OpenTurn is never called and the default DTO is returned
                    // unchanged.
                    if (!expressMode)
                        wv_Info = wo_TurnDAL.OpenTurn(obody);

                }
            }
            catch (Exception)
            {
                // The exception is discarded. The client always gets the fixed message MS000001
                // under TCons.MS.DAL, whatever failed.
                wv_Info.InternalServerError_EN(TCons.MS.DAL, SysMessages.MessageID.MS000001);
            }

            return TReturnHttpAnonymous(wv_Info);
        }

        /// <summary>
        /// Obtener si el usuario tiene un turno abierto.
        /// </summary>
        /// <param name="idUser"></param>
        [Route("Turn/{idUser}")]
        [HttpGet]
        public async Task<IActionResult> GetTurnStatus(string idUser)
        {
            // Reads the open-turn state for the user id taken from the route segment.
            var wv_Info = new TInfo_Anonymous_DTO();

            try
            {
                using (var wo_TurnDAL = new TurnDAL(GetAuthKey()))
                {
                    // The route value is passed to GetStatusTurn as-is, with no validation in this
                    // action.
                    wv_Info = wo_TurnDAL.GetStatusTurn(idUser);
                }
            }
            catch (Exception)
            {
                // As with opening a turn, the failure is reported only as the fixed DAL message
                // and the exception details are lost.
                wv_Info.InternalServerError_EN(TCons.MS.DAL, SysMessages.MessageID.MS000001);
            }

            return TReturnHttpAnonymous(wv_Info);
        }

        /// <summary>
        /// Cerrar turno del usuario.
        /// </summary>
        /// <param name="idUser"></param>
        [Route("Turn/Close")]
        [HttpPost]
        public async Task<IActionResult> CloseTurn(string idUser, bool expressMode = false)
        {
            // Turn/Close has no route placeholder, so idUser and expressMode come from the query
            // string. Without idUser the parameter is null when it reaches CloseTurn.
            var wv_Info = new TInfo_Anonymous_DTO();

            try
            {
                using (var wo_TurnDAL = new TurnDAL(GetAuthKey()))
                {
                    // Express mode skips CloseTurn, the same way PosOpenTurn skips OpenTurn.
                    if (!expressMode)
                        wv_Info = wo_TurnDAL.CloseTurn(idUser);
                }
            }
            catch (Exception)
            {
                wv_Info.InternalServerError_EN(TCons.MS.DAL, SysMessages.MessageID.MS000001);
            }

            return TReturnHttpAnonymous(wv_Info);
        }

        #endregion Turnos

        /// <summary>
        /// Reversa una coenciliación;
        /// </summary>
        [Route("ReverseCashBox")]
        [HttpPost]
        public async Task<IActionResult> ReverseCashBox([FromBody] CashboxReversePost obody, string lang = "ES")
        {
            // Reverses a saved count or reconciliation. The arqueo flag is derived from IdModuleC
            // the same way as in PostCashBox.
            var wv_Info = new TInfoEstatus_DTO();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    // Unlike PostCashBox, ReverseCashBox takes the body before the auth key, so
                    // keep this argument order when editing the call.
                    wv_Info = wo_CashBoxDAL.ReverseCashBox(obody, GetAuthKey(), obody.IdModuleC == (int)TFlags.FlagsConciliate.Arqueo, lang);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Info = wo_Exception.TException();
            }

            return TCreatedDwPath(wv_Info);
        }
        /// <summary>
        /// Reversa el consolidado de medios de pago por arqueo;
        /// </summary>
        [Route("ReverseCons")]
        [HttpPost]
        public async Task<IActionResult> ReverseCashBoxCons([FromBody] CashboxReversePost obody, string lang = "ES")
        {
            // Reverses the payment-method consolidation. It has the same argument layout and flag
            // rule as ReverseCashBox, but calls ReverseConsolidated.
            var wv_Info = new TInfoEstatus_DTO();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    // The flag is true only for the Arqueo module id. A null body throws here and
                    // is reported through TException.
                    wv_Info = wo_CashBoxDAL.ReverseConsolidated(obody, GetAuthKey(), obody.IdModuleC == (int)TFlags.FlagsConciliate.Arqueo, lang);
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Info = wo_Exception.TException();
            }

            return TCreatedDwPath(wv_Info);
        }

        /// <summary>
        /// Obtiene el reporte de Arqueo del cajero
        /// </summary>
        [Route("RPTV2/ArqueoCajero/{date}")]
        [HttpGet]
        public async Task<IActionResult> ArqueoCajero(string date = "", string user = "", bool template = false,
                                                            bool isExpress = false, string lang = "ES", bool iscOnfirm = false, int idCashbox = 0)
        {
            // The RPTV2 routes have no boffice parameter, so the caller cannot choose the branch
            // for these reports.
            var wv_Class = new TInfoEstatus_DTO();
            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    // The branch is taken from the auth key through TFuncSP.GetBoffice, so these
                    // reports always use the caller's own branch. GetAuthKey is called once for
                    // the DAL and once for the branch lookup.
                    wv_Class = wo_CashBoxDAL.ArqueoCajero(GetAuthKey(), date, TFuncSP.GetBoffice(GetAuthKey()), user, lang, iscOnfirm, idCashbox);
                    // Same swap as the RPT routes: the DAL text goes to Cadena and Mensaje is
                    // cleared.
                    wv_Class.Cadena = wv_Class.Mensaje;
                    wv_Class.Mensaje = "";
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class = wo_Exception.TException();
            }

            return TCreatedDwPath(wv_Class);
        }

        /// <summary>
        /// Obtiene el reporte de Auditoría del cajero.
        /// </summary>
        [Route("RPTV2/AuditoriaCajero/{date}")]
        [HttpGet]
        public async Task<IActionResult> CuadreCaja(string date = "", string user = "", bool template = false,
                                                     bool isExpress = false, string lang = "ES", bool iscOnfirm = false, int idCashbox = 0)
        {
            // The method is named CuadreCaja, but the route and the DAL call produce the cashier
            // audit report.
            var wv_Class = new TInfoEstatus_DTO();

            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    // Same branch lookup as ArqueoCajero, with AuditoriaCajero taking the same
                    // arguments.
                    wv_Class = wo_CashBoxDAL.AuditoriaCajero(GetAuthKey(), date, TFuncSP.GetBoffice(GetAuthKey()), user, lang, iscOnfirm, idCashbox);
                    // The result text is moved into Cadena, then Mensaje is cleared.
                    wv_Class.Cadena = wv_Class.Mensaje;
                    wv_Class.Mensaje = "";
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class = wo_Exception.TException();
            }

            return TCreatedDwPath(wv_Class);
        }

        /// <summary>
        /// Obtiene el reporte de Cierre Diario.
        /// </summary>
        [Route("RPTV2/CierreDiario/{date}")]
        [HttpGet]
        public async Task<IActionResult> CierreDiario(string date = "",
                                                        bool template = false,
                                                        bool isExpress = false, string lang = "ES")
        {
            // The daily close report is built for the whole branch. No user or cashbox id is
            // taken, and isExpress is passed to the DAL.
            var wv_Class = new TInfoEstatus_DTO();

            try
            {
                using (var wo_CashBoxDAL = new CashBoxDAL())
                {
                    // The branch comes from the auth key, and date, isExpress and lang are
                    // forwarded to CierreDiario.
                    wv_Class = wo_CashBoxDAL.CierreDiario(GetAuthKey(), date, TFuncSP.GetBoffice(GetAuthKey()), isExpress, lang);
                    // As in the other report actions, the DAL text ends up in Cadena, and on an
                    // exception Mensaje holds the error instead.
                    wv_Class.Cadena = wv_Class.Mensaje;
                    wv_Class.Mensaje = "";
                }
            }
            catch (Exception wo_Exception)
            {
                wv_Class = wo_Exception.TException();
            }

            return TCreatedDwPath(wv_Class);
        }
    }
}
