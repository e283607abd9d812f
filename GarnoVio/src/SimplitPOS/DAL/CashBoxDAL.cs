/*
 * Saves cash box openings and closings, changes a stored cash box's status, and lists the cashiers
 * for one business day. PostCashBox builds one SQL script by replacing placeholder tokens, read
 * from TStaticVarGlobal.MYSIM, in query templates. It joins the cash box, payment-detail,
 * denomination and turn statements and runs them in a single Tran_Exec_SqlServer call. Then it may
 * run a cashier audit or count and mail the result. PutCashBox decrypts the stored cash box, sets
 * its status and writes it back. GetCashier builds a business-day window from company hours, then
 * decrypts and maps each cashier row through TCount.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Net;

using System.Threading;
using CalvoTia.GarnoVio.SimplitPOS.Util.SendMail;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using static GarnoVio.SimplitPOS.Model.CountryModel;
using Newtonsoft.Json;
using static GarnoVio.SimplitPOS.Model.ConfigModel;
using CalvoTia.GarnoVio.SimplitPOS.Models.CashBox;
using static GarnoVio.PelvavexPOS.Model.CashBoxModel;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS.DAL
{
    public partial class CashBoxDAL : TBase_ExecScript_DAL
    {
        private DataSet _dsMail;
        /// <summary>
        /// Read once in the constructor from a MYSIM variable. GetCashier compares it with another
        /// MYSIM value to decide whether each row's key is transformed with TToString before it is
        /// decrypted.
        /// </summary>
        private string _customJsonDetectFormat;

        public CashBoxDAL()
        {
            _customJsonDetectFormat = TStaticVarGlobal.MYSIM.TGetVar(67047);
        }

        /// <summary>
        /// Metodo para guardar apertura y cierre
        /// </summary>
        /// <param name="oDto"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public TInfoEstatus_DTO PostCashBox(string sKey, PostCashBox oDto, bool isOpenTurn = false, string lang = "ES")
        {
            // Sets the thread culture to en-CA so that the format-less DateTime.ToString() calls
            // for iDate and _datetimeF produce en-CA text inside the SQL. The setting stays on the
            // thread after the method returns.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-CA");
            string queryTurnCashbox = "", Message = "", query = "";
            string queryCashBox = "", queryF1 = "", queryF2 = "" ;
            // Base-class status is set before any query, because IsOK, Error and MensajeDev are
            // read after Tran_Exec_SqlServer to decide the outcome.
            OK();
            TInfoEstatus_DTO infoProcess = new TInfoEstatus_DTO();
            var cnx = TFuncSP.GetCnx(sKey);
            TurnDAL _turnDAL = new TurnDAL(sKey);
            DateTime d = DateTime.Now;

            // The user's current turn is fetched before the try block, so an exception here is not
            // turned into an error status by the catch below. It is only used later, when
            // isOpenTurn is false, to close the turn.
            var response = _turnDAL.GetDataTurn(oDto.user, DateTime.Now, THelperExtensions.TNTToBoolean(1));

            try
            {
                if (!oDto.TIsNull())
                {
                    // Only the time of day of the company's initial and final hours is used. Both
                    // times are placed onto today's date d to form the business-day window.
                    CashBoxDAL _cashBoxDAL = new CashBoxDAL(); //obtiene la configuracion del rango de las fechas
                    GetCompanyDetail companyDetail = _cashBoxDAL.GetCompanyDetail(sKey);
                    DateTime _datetimeI = companyDetail.initialHour;
                    DateTime _datetimeF = companyDetail.finalHour;

                    _datetimeI = new DateTime(d.Year, d.Month, d.Day, companyDetail.initialHour.Hour,
                                companyDetail.initialHour.Minute, companyDetail.initialHour.Second);
                    _datetimeF = new DateTime(d.Year, d.Month, d.Day, companyDetail.finalHour.Hour,
                                companyDetail.finalHour.Minute, companyDetail.finalHour.Second);

                    // A window that crosses midnight is moved forward. For example, with initial
                    // 06:00 and final 02:00, the end is today 02:00, which is not after the start,
                    // so it becomes tomorrow 02:00.
                    if (_datetimeI >= _datetimeF) _datetimeF = _datetimeF.AddDays(1);
                    if (_datetimeI >= _datetimeF) _datetimeF = Convert.ToDateTime(_datetimeI).AddDays(1);
                    // The end of the window is capped at the DTO's fDate. With fDate at today
                    // 22:00 and a window end of tomorrow 02:00, the end becomes today 22:00.
                    _datetimeF = (oDto.fDate <= _datetimeF ? oDto.fDate : _datetimeF);

                    // The lookup is keyed by user, iDate as yyyy-MM-dd and the cash box id. When a
                    // turn is being opened and ExistClose reports true, a warning is returned
                    // before any SQL is built.
                    var (existClose, dateToValidate) = ExistClose(sKey, oDto.user, oDto.iDate.ToString("yyyy-MM-dd"), oDto.id.ToString());
                    if (isOpenTurn && existClose)
                    {
                        infoProcess.InternalServerError("The turn is already open.", CalvoTia.GarnoVio.SimplitPOS.Message.Message.OpenTurn(lang), TTypeError.Warning);
                        return infoProcess;
                    }

                    queryCashBox = GarnoVio.SimplitPOS.Query.CashBoxQuery.TranPostCashBox;
                    Message = CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang);
                    // An id of zero keeps the insert template. Any other id switches to the update
                    // template and puts the id into its token.
                    if (oDto.id != 0)
                    {
                        //Cuando se modifica la apertura
                        queryCashBox = GarnoVio.SimplitPOS.Query.CashBoxQuery.TranUpdateCashBox;
                        queryCashBox = queryCashBox.Replace(TStaticVarGlobal.MYSIM.TGetVar(17630), oDto.id.ToString());
                        Message = CalvoTia.GarnoVio.SimplitPOS.Message.Message.UpdateSucces(lang);
                        // Movement statuses are updated by a separate call. It runs before the
                        // combined script below is executed.
                        if (!oDto.tblMovement.TIsNullOrEmpty())
                        {
                            UpdateStatusMovement(sKey, oDto.tblMovement, oDto.id);
                        }
                    }

                    ////actualiza el detalle
                    queryCashBox = queryCashBox.Replace(TStaticVarGlobal.MYSIM.TGetVar(9649), THelper_Encrypt_Compress.TEncrypt(oDto.TSerializeObjectOrDefault(TStaticVarGlobal.MYSIM.TGetVar(100017))));
                    // The whole DTO is serialized with a MYSIM format, encrypted and stored in one
                    // token. That copy keeps the original fDate, while the final-date token gets
                    // the capped _datetimeF. User and branch go through SqlText.
                    queryCashBox = queryCashBox.Replace(TStaticVarGlobal.MYSIM.TGetVar(17631), oDto.iDate.ToString());
                    queryCashBox = queryCashBox.Replace(TStaticVarGlobal.MYSIM.TGetVar(17632), _datetimeF.ToString());
                    queryCashBox = queryCashBox.Replace(TStaticVarGlobal.MYSIM.TGetVar(17504), SqlText(oDto.user));
                    queryCashBox = queryCashBox.Replace(TStaticVarGlobal.MYSIM.TGetVar(17516), SqlText(oDto.bOffice));

                    // en el cierre, se agrega la actualizacion del estatus
                    if (oDto.status == TStaticVarGlobal.MYSIM.TGetVar(2099))
                    {
                        // For the closing status, an extra statement is appended to the same
                        // script, so it runs in the same Tran_Exec_SqlServer call as the cash box
                        // write.
                        queryCashBox += GarnoVio.SimplitPOS.Query.CashBoxQuery.TranUpdateStatusCashBoxOpenTurn;
                    }

                    //detalles de formas de pago
                    if (!oDto.PostCashBoxDetail.TIsNullOrEmpty())
                    {
                        // Each item appends a fresh copy of the template, and then Replace runs
                        // over the whole accumulated text. Tokens in earlier copies were already
                        // replaced, so only the new copy changes. With two items, copy one holds
                        // the first item's id and copy two holds the second's.
                        oDto.PostCashBoxDetail.TForEach(item =>
                        {
                            queryF1 += GarnoVio.SimplitPOS.Query.CashBoxQuery.TranPaymentMethodCashBoxDetail;
                            queryF1 = queryF1.Replace(TStaticVarGlobal.MYSIM.TGetVar(10446), oDto.id.ToString());
                            queryF1 = queryF1.Replace(TStaticVarGlobal.MYSIM.TGetVar(17504), SqlText(oDto.user));
                            queryF1 = queryF1.Replace(TStaticVarGlobal.MYSIM.TGetVar(17516), SqlText(oDto.bOffice));
                            queryF1 = queryF1.Replace(TStaticVarGlobal.MYSIM.TGetVar(17382), item.icfPayModeDetId.ToString());
                        });
                    }

                    //denominaciones de formas de pago
                    if (!oDto.PostCashBoxDenom.TIsNullOrEmpty())
                    {
                        // Uses the same append-then-replace pattern for denominations, keyed by
                        // each item's own id and the user.
                        oDto.PostCashBoxDenom.TForEach(item =>
                        {
                            queryF2 += GarnoVio.SimplitPOS.Query.CashBoxQuery.TranUpdateCashBoxDenom;
                            queryF2 = queryF2.Replace(TStaticVarGlobal.MYSIM.TGetVar(17630), item.id.ToString());
                            queryF2 = queryF2.Replace(TStaticVarGlobal.MYSIM.TGetVar(17383), SqlText(oDto.user));


                        });
                    }

                    // actualiza el turno en el modulo de turnos
                    if (!isOpenTurn)
                    {
                        // The turn is closed only when all of these hold: no turn is being opened,
                        // GetDataTurn returned Error 0, the stored turn is not already in the
                        // closed status, and the DTO carries the status from variable 2094. The
                        // turn's end date and status are then changed, and the whole turn is
                        // re-serialized and encrypted.
                        if (response.Error == 0)
                        {
                            if (response.Data.status != TStaticVarGlobal.MYSIM.TGetVar(2099)) //no cerrado
                            {
                                if (oDto.status == TStaticVarGlobal.MYSIM.TGetVar(2094))
                                {
                                    response.Data.dateEnd = DateTime.Now;
                                    response.Data.status = TStaticVarGlobal.MYSIM.TGetVar(2100);
                                    queryTurnCashbox = GarnoVio.SimplitPOS.Query.TurnQuery.PutCashBoxTurn;
                                    queryTurnCashbox = queryTurnCashbox.Replace(TStaticVarGlobal.MYSIM.TGetVar(17504), response.Data.idUser);
                                    queryTurnCashbox = queryTurnCashbox.Replace(TStaticVarGlobal.MYSIM.TGetVar(9649), THelper_Encrypt_Compress.TEncrypt(response.Data.TSerializeObjectOrDefault(TStaticVarGlobal.MYSIM.TGetVar(100017))));
                                    // This timestamp uses an explicit format, so it does not
                                    // depend on the thread culture set above.
                                    queryTurnCashbox = queryTurnCashbox.Replace(TStaticVarGlobal.MYSIM.TGetVar(17384), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                }
                            }
                        }
                    }

                    //Concatenar query
                    query += queryCashBox + queryF1 + queryF2 + queryTurnCashbox;
                    // Runs the four parts in order: cash box, payment details, denominations,
                    // turn. Parts that were not built are empty strings and add nothing.
                    var affectedRows = Tran_Exec_SqlServer(cnx, query, THelperExtensions.TNTToBoolean(REQ_CloseConnection)); // crea llamada a la bd

                    if (!IsOK)
                    {
                        // The error code and developer message come from the base-class state left
                        // by the failed call.
                        infoProcess.InfoEstatus(Error, MensajeDev, HttpStatusCode.InternalServerError, TTypeError.Exception);
                    }
                    else
                    {
                        if (!isOpenTurn)
                        {
                            // After a successful write, the closing status reads a flag from
                            // MYSIM; every other status leaves it false. The flag picks
                            // AuditoriaCajero or ArqueoCajero, and both receive the business date,
                            // branch and user.
                            bool isControlDiferente = false;
                            if (oDto.status == TStaticVarGlobal.MYSIM.TGetVar(2099))
                            {
                                isControlDiferente = TStaticVarGlobal.MYSIM.TGetVar(2419);
                            }

                            TInfoEstatus_DTO response_AR = new TInfoEstatus_DTO();
                            if (isControlDiferente)
                            {
                                response_AR = AuditoriaCajero(sKey, oDto.iDate.ToString("yyyy-MM-dd"), oDto.bOffice, oDto.user, lang, isControlDiferente, TStaticVarGlobal.MYSIM.TGetVar(2094));
                            }
                            else
                            {
                                response_AR = ArqueoCajero(sKey, oDto.iDate.ToString("yyyy-MM-dd"), oDto.bOffice, oDto.user, lang, isControlDiferente, TStaticVarGlobal.MYSIM.TGetVar(2098));
                            }

                            // When the audit or count fails, an error is returned even though the
                            // SQL script has already run.
                            if (!response_AR.IsOK)
                            {
                                infoProcess.InternalServerError((int)TStaticVarGlobal.MYSIM.TGetVar(2101), response_AR.Mensaje, TTypeError.Exception);
                            }
                            else
                            {
                                // Blocks the request thread for a configured pause before the mail
                                // step.
                                Thread.Sleep(TStaticVarGlobal.MYSIM.TGetVar(200));
                                MailManagment mail = new MailManagment();
                                ConfigSpDAL config = new ConfigSpDAL(sKey);
                                var getMailsCasher = config.GetMailsCasher(lang);

                                // Mail is sent only when cashier addresses exist. Otherwise
                                // infoProcess is still the instance created at the start, and the
                                // success fields below are set only if its IsOK is true.
                                if (!getMailsCasher.TIsNullOrEmpty())
                                {
                                    infoProcess = mail.SendeMailCashBoxCasher(response_AR.Mensaje, sKey, TStaticVarGlobal.MYSIM.TGetVar(5085));
                                }

                                if (infoProcess.IsOK)
                                {
                                    // On success, Cadena carries the audit or count message that
                                    // was mailed.
                                    infoProcess.Cadena = response_AR.Mensaje;
                                    infoProcess.StatusCode = HttpStatusCode.OK;
                                    infoProcess.Error = TStaticVarGlobal.MYSIM.TGetVar(2108);
                                    infoProcess.Mensaje = CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang);
                                }
                            }
                        }
                        else
                        {
                            // Opening a turn returns success with an empty Cadena, with no audit
                            // and no mail.
                            infoProcess.Cadena = "";
                            infoProcess.StatusCode = HttpStatusCode.OK;
                            infoProcess.Error = TStaticVarGlobal.MYSIM.TGetVar(2109);
                            infoProcess.Mensaje = CalvoTia.GarnoVio.SimplitPOS.Message.Message.RegisterSucces(lang);
                        }
                    }
                }
                else
                {
                    infoProcess.InternalServerError(CalvoTia.GarnoVio.SimplitPOS.Message.Message.EmptyFields(lang), TTypeError.Warning);
                }

            }
            catch (Exception e)
            {
                // Any exception inside the try becomes an error status with a fixed code instead
                // of reaching the caller.
                infoProcess.InternalServerError(e, (int)TStaticVarGlobal.MYSIM.TGetVar(2110));
            }

            return infoProcess;
        }

        /// <summary>
        /// Metodo para guardar apertura y cierre
        /// </summary>
        /// <param name="id"></param>
        /// <param name="oDto"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public TInfoEstatus_DTO PutCashBox(string sKey, int id, PutCashBoxAudit oDto, string lang = "ES")
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-CA");
            string query = "";
            // Holds a default from MYSIM, replaced by the stored status only when a new status is
            // supplied.
            int statusBefore = TStaticVarGlobal.MYSIM.TGetVar(2111);
            OK();
            TInfoEstatus_DTO infoProcess = new TInfoEstatus_DTO();
            var cnx = TFuncSP.GetCnx(sKey);

            try
            {
                query = GarnoVio.SimplitPOS.Query.CashBoxQuery.GetInfoCashBox;
                query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(64718), id.ToString());
                // The stored row's key holds the encrypted, serialized PostCashBox. It is
                // decrypted and deserialized on the next line.
                var details = Get_Object_SqlServer<CashBoxDetEncrypt>(cnx, query, THelperExtensions.TNTToBoolean(REQ_Upper), THelperExtensions.TNTToBoolean(REQ_CloseConnection));

                PostCashBox cashBox = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(THelper_Encrypt_Compress.TDecrypting(details.key));

                if (details.TIsNull())
                {
                    infoProcess.InternalServerError((int)TStaticVarGlobal.MYSIM.TGetVar(2112), CalvoTia.GarnoVio.SimplitPOS.Message.Message.NotFoundInfo(lang), TTypeError.Warning);
                    return infoProcess;
                }
                else
                {
                    // A status of 0 keeps the stored status. The record is still rewritten with
                    // its own values.
                    if (oDto.status != 0)
                    {
                        statusBefore = cashBox.status;
                        cashBox.status = oDto.status;
                    }

                    // detalle del cashbox
                    query = GarnoVio.SimplitPOS.Query.CashBoxQuery.TranUpdateStatusCashBox;
                    // Rewrites the whole cash box: same user, branch and dates, with both dates
                    // formatted by a MYSIM format and the re-encrypted object in its token.
                    query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(19792), id.ToString());
                    query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(17504), SqlText(cashBox.user));
                    query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(17516), SqlText(cashBox.bOffice));
                    query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(9649), THelper_Encrypt_Compress.TEncrypt(cashBox.TSerializeObjectOrDefault(TStaticVarGlobal.MYSIM.TGetVar(100017))));
                    query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(17631), cashBox.iDate.ToString(TStaticVarGlobal.MYSIM.TGetVar(2113)));
                    query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(64770), cashBox.fDate.ToString(TStaticVarGlobal.MYSIM.TGetVar(2113)));

                    var run_query = Tran_Exec_SqlServer(cnx, query, THelperExtensions.TNTToBoolean(REQ_CloseConnection));

                    if (!IsOK)
                    {
                        infoProcess.InternalServerError((int)TStaticVarGlobal.MYSIM.TGetVar(2114), CalvoTia.GarnoVio.SimplitPOS.Message.Message.ErrorInUpdate(lang), TTypeError.Exception);
                    }
                    else
                    {
                        AuditCashBox audit = new AuditCashBox();

                        audit.status = cashBox.status;
                        audit.reason = oDto.reason;
                        audit.statusBefore = statusBefore;
                        audit.bOffice = cashBox.bOffice;
                        audit.type = oDto.type;

                        // Success is reported only after the status update ran without error.
                        infoProcess.OK(CalvoTia.GarnoVio.SimplitPOS.Message.Message.UpdateSucces(lang));
                    }
                }

            }
            catch (Exception e)
            {
                // Exceptions become an error status with this method's own code.
                infoProcess.InternalServerError(e, (int)TStaticVarGlobal.MYSIM.TGetVar(2115));
            }

            return infoProcess;
        }

        /// <summary>
        /// Metodo que lista los cajeros a los cuales se les realizó en una fecha determinada
        /// </summary>
        /// <param name="fecha"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public TListGeneric_DTO<TInfoEstatus_DTO, Cashier> GetCashier(string sKey, string fecha, string codsucu = "", string lang = "ES")
        {
            // The culture also governs Convert.ToDateTime(fecha) below, so fecha must parse under
            // en-CA.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-CA");
            OK();
            TListGeneric_DTO<TInfoEstatus_DTO, Cashier> result = new TListGeneric_DTO<TInfoEstatus_DTO, Cashier>();
            List<GetCashierEncrypt> object_t = new List<GetCashierEncrypt>();
            string query = "";

            try
            {
                var cnx = TFuncSP.GetCnx(sKey);

                // Company hours come from this same instance, and IsOK is checked right after so a
                // failed lookup returns early.
                var compDet = GetCompanyDetail(sKey);

                if (!IsOK)
                {
                    result.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Exception);
                    return result;
                }

                // obtiene la fecha de las horas de corte
                DateTime fechaC = Convert.ToDateTime(fecha);
                // Builds the window on the requested day. When the start is not before the end,
                // for example 06:00 and 02:00, only the end string is shifted with AddDays by a
                // configured count. Unlike PostCashBox, no fDate cap applies.
                DateTime fechaI = new DateTime(fechaC.Year, fechaC.Month, fechaC.Day, compDet.initialHour.Hour, compDet.initialHour.Minute, compDet.initialHour.Second);
                DateTime fechaF = new DateTime(fechaC.Year, fechaC.Month, fechaC.Day, compDet.finalHour.Hour, compDet.finalHour.Minute, compDet.finalHour.Second);

                string dateFinal = fechaF.ToString(TStaticVarGlobal.MYSIM.TGetVar(100017));
                if (fechaI >= fechaF)
                {
                    dateFinal = fechaF.AddDays(TStaticVarGlobal.MYSIM.TGetVar(2116)).ToString(TStaticVarGlobal.MYSIM.TGetVar(100017));
                }

                query = GarnoVio.SimplitPOS.Query.CashBoxQuery.GetCashierWithSales;
                // The raw fecha string goes into its token as given. The branch goes through
                // SqlText, and the default is an empty string.
                query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(19971), fecha);
                query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(19972), fechaI.ToString(TStaticVarGlobal.MYSIM.TGetVar(100017)));
                query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(19973), dateFinal);
                query = query.Replace(TStaticVarGlobal.MYSIM.TGetVar(17516), SqlText(codsucu));

                object_t = Get_List_SqlServer<GetCashierEncrypt>(cnx, query, THelperExtensions.TNTToBoolean(REQ_Upper), THelperExtensions.TNTToBoolean(REQ_CloseConnection));

                if (!IsOK)
                {
                    result.Info.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.Exception);
                    return result;
                }
                else
                {
                    PostCashBox salesCashBox = new PostCashBox();
                    List<Cashier> cashier = new List<Cashier>();

                    // Each row's key is optionally transformed, then decrypted and deserialized
                    // into the cash box it stores, and finally paired with the row by TCount.
                    object_t.TForEach(item =>
                    {
                        if (!_customJsonDetectFormat.Equals(TStaticVarGlobal.MYSIM.TGetVar(19976)))
                        {
                            item.key = item.key.TToString(TStaticVarGlobal.MYSIM.TGetVar(3272), TStaticVarGlobal.MYSIM.TGetVar(7941));
                        }

                        item.key = THelper_Encrypt_Compress.TDecrypting(item.key);
                        salesCashBox = THelperJson.TDeserializeObjectOrDefault<PostCashBox>(item.key);
                        cashier.Add(TCount.TReturnT(item, salesCashBox));

                    });

                    result.Data = cashier;
                }
            }
            catch (Exception e)
            {
                // An exception leaves Data unset and records the error with this method's code.
                result.Info.InternalServerError(e, (int)TStaticVarGlobal.MYSIM.TGetVar(2117));
            }

            return result;
        }

        // Flags of this piece's SQL Server calls as THelperExtensions.TNTToBoolean reads them: lists are
        // validated (1) and no transaction template is used (0), the base methods' own defaults.
        private const int REQ_Upper = 1;
        private const int REQ_CloseConnection = 0;

        /// <summary>A cashier of GetCashier: the ERP row and its decrypted cash box.</summary>
        private static class TCount
        {
            /// <summary>
            /// Maps one row and its decoded cash box. When deserialization yields null, idCashBox
            /// and all amounts default to 0 and userId comes from the row. isValid is true only
            /// when a cash box with a non-zero id was decoded, so a row without a stored box gives
            /// id 0, amounts 0 and isValid false.
            /// </summary>
            public static Cashier TReturnT(GetCashierEncrypt item, PostCashBox cashBox) => new Cashier
            {
                idCashBox = cashBox?.id ?? 0,
                userId = item.user ?? cashBox?.user,
                cashierName = item.cashierName,
                auditedAmount = cashBox?.auditedAmount ?? 0,
                saintAmount = cashBox?.cashSaint ?? 0,
                difference = cashBox?.cashDifference ?? 0,
                isValid = cashBox != null && cashBox.id != 0
            };
        }
    };
}
