/*
 * Runs card-terminal operations for a station: storing and reading the terminal URL, sales,
 * currency changes, annulments, closings and last-transaction queries. Each public method returns
 * an already started Task whose body resets the shared _oResp DTO, calls one terminal step, checks
 * TVPOS_Response and then writes StatusCode and Mensaje into _oResp in its finally block. Sales,
 * changes and annulments then go through GuardarMerchant, which stores a TblVposData record and
 * forwards it to the station's print IP. Annulments and the closing and query operations route the
 * voucher through ObtenerPrinter. Url, StationId, TVPOS_Response, TVPOS_Voucher and the IsOK
 * status all live on the instance, so each step reads what the previous step left there.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.SQLite;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.SimplitPOS.DAL;
using System.Threading.Tasks;
using GarnoVio.Project.BLL;
using GarnoVio.Project;
using GarnoVio.Project.Model;
using GarnoVio.Package.UTIL;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// The public methods share one pattern: build a cold Task, Start it, return it. The lambda
    /// replaces _oResp, runs its steps, and fills _oResp in finally. _oResp, Url, StationId and the
    /// status are instance members, so the DTO a task returns is whatever _oResp points to when its
    /// lambda reaches the return statement, including a replacement assigned by PrintNoFiscal.
    /// </summary>
    public class TVPOS : TVPOS_Base
    {
        public TVPOS()
        { }

        public TVPOS(String sKey) : base(sKey)
        { }
        
        /// <summary>
        /// Stores sUrl as the only row of the TVPOS_Url table in the SQLite database named by sBd.
        /// Get_VPOS_Url reads that row back through SelectUrl.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_VPOS_Url(string sBd, string sUrl)
        {
            // The task is built unstarted and only scheduled by Start below, so the caller gets
            // back a task that is already running rather than having to start it.
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                // A fresh DTO for this call. Nothing is written into it until OnOK runs in
                // finally.
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → Url");

                try
                {
                    // sBd is validated before sUrl. When both are empty, only the database error
                    // is recorded and neither SQLite step runs.
                    if (THelperValidate.TIsNullOrEmpty(sBd))
                    {
                        InternalServerError("NoIquiereUnaConexionDeBaseDeDatos√1", TTypeError.NONE, "");
                    }
                    else if (THelperValidate.TIsNullOrEmpty(sUrl))
                    {
                        InternalServerError("NoIquiereUnaConexionDeUrl√1", TTypeError.NONE, "");
                    }
                    else
                    {
                        var oBase = new TDBMSQLite();
                        try
                        {
                            OnTraza("Inicio DROP y CREATE");
                            // Dropping before creating discards any earlier URL. After a
                            // successful insert the table holds just this one row, which is the
                            // row SelectUrl later takes as rows[0].
                            oBase.DropTableAndCreateTable<TVPOS_Url>(sBd);
                            OnTraza("Fin DROP y CREATE");
                            // The SQLite helper reports failures through Error and Mensaje rather
                            // than by throwing. Zero is the success value this code checks, and
                            // any other value turns Mensaje into the error.
                            if (oBase.Error == 0)
                            {
                                TVPOS_Url oUrl = new TVPOS_Url();
                                oUrl.Url = sUrl;

                                OnTraza("Inicio Insertar Cabecera");
                                // The insert runs only when the drop and create succeeded. If it
                                // fails, the table is left empty, and a later Get_VPOS_Url finds
                                // no row.
                                oBase.Insert(sBd, oUrl);

                                if (oBase.Error == 0)
                                    OK("");
                                else
                                    InternalServerError(oBase.Mensaje, TTypeError.NONE, "");

                                OnTraza("Fin Insertar");

                                oUrl = null;
                            }
                            else
                            {
                                InternalServerError(oBase.Mensaje, TTypeError.NONE, "");
                                OnTraza("ERROR → " + oBase.Mensaje);
                            }
                        }
                        catch (Exception oException1)
                        {
                            // This inner catch reports exceptions thrown by the SQLite calls
                            // themselves. The outer catch covers anything raised by the validation
                            // helpers or tracing before them.
                            InternalServerError("TVPOSdatos → Maestra → Post. TVPOSdatos_DTO" +
                                                                     "  . Errors : ValidarCapa"
                                                       , oException1);
                        }
                        oBase = null;
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Maestra → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    // Runs on every path, including validation failures and caught exceptions, so
                    // _oResp always ends up with the final StatusCode and Mensaje.
                    OnOK();
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }


        /// <summary>
        /// Reads the stored terminal URL through SelectUrl. On success it returns it in the payload
        /// as { Url }; otherwise it returns only the status and message.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Get_VPOS_Url(string sBd)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → Url");

                try
                {
                    // SelectUrl catches its own exceptions, so this catch is reached only by
                    // exceptions raised outside it, such as by the tracing call.
                    SelectUrl(sBd);
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Maestra → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    // When SelectUrl found no row, it sets no status. IsOK then keeps whatever
                    // value it had, and Url is still whatever the instance already held, possibly
                    // null or a URL set by an earlier call.
                    if (IsOK)
                        _oResp.Response(StatusCode, new { Url = Url });
                    else
                        OnOK();

                    OnTraza("");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>
        /// Loads all TVPOS_Url rows from sBd and copies the first row's Url into the instance.
        /// Errors are reported through InternalServerError; the method returns nothing.
        /// </summary>
        private void SelectUrl(string sBd)
        {
            OnTraza("VPOS → Url");
            var oBase = new TDBMSQLite();

            try
            {
                if (THelperValidate.TIsNullOrEmpty(sBd))
                {
                    InternalServerError("NoIquiereUnaConexionDeBaseDeDatos√1", TTypeError.NONE, "");
                }
                else
                {
                    OnTraza("Inicio Consultar");
                    // The whole table is loaded even though only one row is used. Post_VPOS_Url
                    // keeps it at one row by dropping and recreating the table before each insert.
                    List<TVPOS_Url> rows = oBase.GetList<TVPOS_Url>(sBd);

                    OnTraza("Fin Consultar");
                    if (oBase.Error == 0)
                    {
                        // An empty or null list is not treated as an error. No status is set, and
                        // Url is left unchanged.
                        if (!THelperValidate.TIsNullOrEmpty(rows))
                        {
                            Url = rows[0].Url;
                            OnTraza("URL COMPLETA →" + Url);
                        }
                    }
                    else
                    {
                        InternalServerError(oBase.Mensaje
                                              , TTypeError.NONE, "");

                        OnTraza("ERROR → " + oBase.Mensaje);
                    }
                }
            }
            catch (Exception oException)
            {
                InternalServerError("TVPOSdatos → Maestra → Post. TVPOSdatos_DTO" +
                                                        "  . Errors : ValidarCapa"
                                        , oException);
                OnTraza("ERROR → " + MensajeDev);
            }
            finally
            {
                OnTraza("Fin Guardar");
                // The SQLite helper is released here whether the query succeeded, failed or threw.
                oBase = null;
            }
        }

        /// <summary>
        /// Creates the TblVposData table in sBd if needed and inserts one row built from the
        /// current TVPOS_Response and TVPOS_Voucher. The result is recorded as OK or as an error.
        /// The only caller shown is Post_CierreCaja, which passes an empty lot and station code
        /// with TipoOper 3.
        /// </summary>
        private void CreateTable(string sBd
                               , string sLot = "TEST-PC"
                               , int iTipoOper = 0
                               , string sCodEsta = "TEST")
        {
            OnTraza("");
            TIDBMSQLite oBase = new TDBMSQLite();
            TblVposData oVposData = new TblVposData();

            try
            {
                OnTraza("");
                // CreateTable is used here rather than the drop-and-create of Post_VPOS_Url, so
                // each call adds a row and earlier ones are kept.
                oBase.CreateTable<TblVposData>(sBd);
                OnTraza("");

                if (oBase.Error == 0)
                {
                    OnTraza("");
                    // The terminal response is stored as JSON next to the voucher text. FechaReg
                    // is not assigned here, unlike in GuardarMerchant.
                    oVposData.JsonVpos = THelperJson.TSerializeObjectOrDefault(TVPOS_Response, "");
                    oVposData.CodEsta = sCodEsta;
                    oVposData.LotVpos = sLot;
                    oVposData.TipoOper = iTipoOper;
                    oVposData.Voucher = TVPOS_Voucher;
                    OnTraza("");
                    OnTraza("");
                    oBase.Insert(sBd, oVposData);
                    OnTraza("");

                    // Both a failed create and a failed insert produce the same fixed message with
                    // code 0, so the message alone does not tell which step failed.
                    if (oBase.Error == 0)
                        OK();
                    else
                        InternalServerError(0, "Error Insertar VPOS Data", TTypeError.NONE, "");
                }
                else
                {
                    InternalServerError(0, "Error Insertar VPOS Data", TTypeError.NONE, "");
                }
            }
            catch (Exception oException)
            {
                // Exceptions are reported with an empty message. The exception itself is passed
                // along, and MensajeDev is traced below.
                InternalServerError("", oException);
                OnTraza("ERROR → " + MensajeDev);
            }
            finally
            {
                OnTraza("");
            }
        }

        /// <summary>
        /// Persists and forwards the result of a terminal operation. It runs only when the response
        /// code is in the accepted set. It builds a TblVposData record, passes it to
        /// TInsertMerchant, looks up the station's configuration, and posts the encrypted merchant
        /// payload to the IP of the station's first Factura printer. It records an error when that
        /// call fails or when the answer carries a nonzero error. iOperacion and iTipoOper come
        /// from the caller: 1 for sales, 4 for annulments, 0 for changes.
        /// </summary>
        private void GuardarMerchant(string sBd
                                   , int iOperacion
                                   , string sLot = "TEST-PC"
                                   , int iTipoOper = 0
                                   , string sCodEsta = "TEST")
        {
            try
            {
                // This reads TVPOS_Response.codRespuesta without a null check. A null response
                // raises an exception, and the catch below turns it into an error status.
                var codResp = TVPOS_Response.codRespuesta;
                var successAnswers = new[] { "", "" };

                // When the code is not in successAnswers, the method returns without setting any
                // status. The caller's IsOK stays as the terminal step left it.
                if (THelper.TIn(codResp, successAnswers))
                {
                    TblVposData oVposData = new TblVposData();
                    oVposData.JsonVpos = THelperJson.TSerializeObjectOrDefault(TVPOS_Response, "");
                    oVposData.CodEsta = sCodEsta;
                    oVposData.LotVpos = sLot;
                    oVposData.TipoOper = iTipoOper;
                    oVposData.Voucher = TVPOS_Voucher;
                    // The registration time is local time from DateTime.Now.
                    oVposData.FechaReg = DateTime.Now;

                    // TInsertMerchant returns a tuple. Only Item3 is used further on, as the
                    // payload that gets encrypted and sent to the station.
                    var oMerchant = THelperApp.TInsertMerchant(sLot, 0, iOperacion, TVPOS_Voucher, oVposData);
                    OnNewTrace("");

                    var _stationServ = new GarnoVio.SimplitPOS.DAL.ConfigStationDAL();
                    // .Result blocks this task's thread until the station lookup finishes. Key,
                    // BOffice, StationId and Produ.Empre are read from the instance, so StationId
                    // must already be set, as Post_Tarj and Post_Change do before calling in.
                    var _station = _stationServ.GetConfigStationDetailEncryptV2(Key, BOffice, StationId, Produ.Empre).Result.Data;
                    OnNewTrace("" + _station.ipOfflineTransaction);

                    // Indexing Factura[0] throws when the station has no Factura printers, or when
                    // any link in the chain is null. That exception lands in the catch below as an
                    // error status. For example, an empty Factura list skips the forwarding, and
                    // Post_Tarj then turns the error back into OK because a terminal response
                    // exists.
                    string sIp = _station.configPrint.Factura[0].ip;
                    OnNewTrace("" + sIp);

                    // An empty IP means there is no forwarding target. The method then ends after
                    // the merchant insert, without changing the status.
                    if (!THelperValidate.TIsNullOrEmpty(sIp))
                    {
                        if (sIp != "")
                        {
                            OnNewTrace("");
                            OnNewTrace("");

                            var oGeneric = new TGeneric_Model();
                            oGeneric.method = "";
                            // Only Item3 of the TInsertMerchant tuple is encrypted into the
                            // generic model. The empty method name is sent as is.
                            oGeneric.OnEncrypt(oMerchant.Item3);

                            var oGenericBll = new TGeneric_BLL();
                            // The station IP is used as the target of InvokeInternalApi. The
                            // result tuple is read as Item5 for success, Item2 and Item3 for trace
                            // details, and Item3 for the response body.
                            var oResult = oGenericBll.InvokeInternalApi(Key, sIp + "", oGeneric, "");

                            if (oResult.Item5)
                            {
                                OnNewTrace("");
                                OnNewTrace("" + oResult.Item3);

                                var oRespApi = new { error = 0, message = "" };
                                // The anonymous template fixes the shape of the body: an int error
                                // and a string message. The template itself is passed as the
                                // fallback value.
                                oRespApi = THelperJson.TDeserializeObjectAnonymousOrDefault(oResult.Item3, oRespApi);

                                // Only a nonzero error in the answer is recorded as a failure,
                                // using the station's message. An answer with error 0 leaves the
                                // status unchanged.
                                if (oRespApi.error != 0)
                                {
                                    OnNewTrace("");
                                    OnNewTrace("" + oRespApi.message);
                                    InternalServerError(oRespApi.message, TTypeError.NONE, "");
                                }
                            }
                            else
                            {
                                OnNewTrace("");
                                OnNewTrace("" + oResult.Item2);
                                OnNewTrace("" + oResult.Item3);
                                // A failed call to the station is recorded with an empty message.
                                // Its details go only to the WSVposAdmin log through OnNewTrace.
                                InternalServerError("", TTypeError.NONE, "");
                            }

                            oGeneric = null;
                            oGenericBll = null;
                        }
                    }
                }
            }
            catch (Exception oException)
            {
                // Any exception in the lookup, insert or forwarding ends here as an error status.
                // The caller then decides whether to override it, as Post_Tarj and Post_Anulacion
                // do.
                OnNewTrace("");
                InternalServerError("", oException);
            }
        }

        /// <summary>
        /// Runs a card sale of sMonto for sCedula through SelectPag, then stores and forwards it
        /// with GuardarMerchant as operation 1. It returns the terminal's mensaje, numSeq,
        /// tipoProducto and tipoTarjeta in the payload, even when the sale failed.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_Tarj(string sBd
                                                      , string sCedula
                                                      , string sMonto 
                                                      , string lot
                                                      , string url
                                                      , string sStationId)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → Sale");

                try
                {
                    // Url and StationId are stored on the instance before any terminal step.
                    // GuardarMerchant reads StationId for its station lookup.
                    Url = url;
                    StationId = sStationId;

                    // IsOK is checked before anything in this task sets a status. Whatever state
                    // the instance already carries decides whether the sale runs at all.
                    if (IsOK)
                    {
                        SelectPag(sCedula, sMonto);

                        if (IsOK)
                        {
                            // This passes operation 1 and TipoOper 1, with an empty station code
                            // overriding the "TEST" default.
                            GuardarMerchant(sBd, 1, lot, 1, "");

                            // A failure inside GuardarMerchant is turned back into OK("") when the
                            // terminal answered. The sale's status then reflects the terminal
                            // rather than the storage or forwarding. For example, an unreachable
                            // station IP still ends as OK with an empty message.
                            if (!IsOK && !THelperValidate.TIsNull(TVPOS_Response))
                                OK("");
                            else if (!THelperValidate.TIsNull(TVPOS_Response))
                            {
                                // With a response present but no response code, the outcome is
                                // unknown, so it is reported as an error instead of being read as
                                // approval.
                                if(THelperValidate.TIsNullOrEmpty(TVPOS_Response.codRespuesta))
                                {
                                    InternalServerError("ErrorDesconocidoVPOSCompra√1"
                                                     , TTypeError.NONE, "");
                                }
                                else
                                {
                                    var codResp = TVPOS_Response.codRespuesta;
                                    var successAnswers = new[] { "", "" };

                                    // Codes in successAnswers become OK with the terminal's own
                                    // message. Any other code becomes an error carrying that same
                                    // message, so the caller sees the terminal's text either way.
                                    if (THelper.TIn(codResp, successAnswers))
                                    {
                                        OK(TVPOS_Response.mensajeRespuesta);
                                    }
                                    else
                                    {
                                        InternalServerError(TVPOS_Response.mensajeRespuesta
                                                         , TTypeError.NONE, "");
                                    }
                                }
                            }
                            else
                            {
                                // Reached when GuardarMerchant left IsOK true but there is no
                                // TVPOS_Response to judge.
                                InternalServerError("NoRecibimosDatosdelVPOS√1"
                                                 , TTypeError.NONE, "");

                            }
                        }
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Sale → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    // The null-conditional reads mean a missing TVPOS_Response yields null numSeq,
                    // tipoProducto and tipoTarjeta instead of throwing. The status and message are
                    // still returned. Unlike the other Post_ methods, this one builds the payload
                    // here instead of calling OnOK.
                    _oResp.Response(StatusCode
                                      , new {
                                          mensaje = Mensaje
                                        , numSeq = TVPOS_Response?.numSeq
                                        , tipoProducto = TVPOS_Response?.tipoProducto
                                        , tipoTarjeta = TVPOS_Response?.tipoTarjeta,
                                        });
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>
        /// Sends strVoucher to the non-fiscal printer through TPublic and wraps its status, error
        /// and message in a DTO. It assigns the instance's _oResp, so inside a Post_ task the DTO
        /// that the task later completes with OnOK and returns is this new one.
        /// </summary>
        private TInfo_Anonymous_DTO PrintNoFiscal(string strVoucher)
        {
            _oResp = new TInfo_Anonymous_DTO();

            TPublic oCls = new TPublic();
            var rsp = oCls.PrintNoFiscal(strVoucher);
            // The printer's StatusCode, Error and Mensaje are copied into the DTO. The callers
            // shown read only its IsOK.
            _oResp.Set_Notif_Error_Message(rsp.StatusCode, rsp.Error, rsp.Mensaje);

            return _oResp;
        }

        /// <summary>
        /// Annuls the transaction sNumSeq through Anulacion, stores and forwards the result with
        /// GuardarMerchant as operation 4, routes the voucher according to the station's printer
        /// setting, and marks row idTable as annulled.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_Anulacion(string sBd
                                                      , string sNumSeq
                                                      , string lot
                                                      , string url
                                                      , string idTable
                                                      , string stationId
                                                      , string userId
                                                      , string sKey)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → Sale");

                try
                {
                    // Only Url is set here. StationId is not assigned here, so GuardarMerchant's
                    // station lookup uses whatever StationId the instance already holds. stationId
                    // is used only for ObtenerPrinter and the voucher script.
                    Url = url;

                    if (IsOK)
                    {
                        Anulacion(sNumSeq);

                        if (IsOK)
                        {
                            // This passes operation 4 and TipoOper 4, with an empty station code.
                            GuardarMerchant(sBd, 4, lot, 4, "");

                            // If GuardarMerchant failed, the status is reset to OK(""). This
                            // branch skips both the voucher routing and the annulment update
                            // below.
                            if (!IsOK)
                                OK("");
                            else
                            {
                                if (!THelperValidate.TIsNull(TVPOS_Response))
                                {
                                    if (!THelperValidate.TIsNull(TVPOS_Response))
                                    {
                                        // A code that passes both tests is a rejection and is
                                        // reported with the terminal's message. Any other code
                                        // goes to voucher routing.
                                        if (!THelperValidate.TIsNullOrEmpty(TVPOS_Response.codRespuesta)
                                            && TVPOS_Response.codRespuesta != "")
                                        {
                                            InternalServerError(TVPOS_Response.mensajeRespuesta
                                                             , TTypeError.NONE, "");
                                        }
                                        else
                                        {
                                            // ObtenerPrinter gives 1, 0, -1 or another value (2 on
                                            // failure). Each value selects one of the cases below.
                                            int rspPrinter = ObtenerPrinter(sKey, stationId);

                                            switch (rspPrinter){
                                                case 1:
                                                    {
                                                        // The printer result only changes the message. Both
                                                        // outcomes end in OK, so a failed print never fails
                                                        // the annulment.
                                                        var resPrint = PrintNoFiscal(TVPOS_Voucher);
                                                    
                                                        if (resPrint.IsOK)
                                                        {
                                                            OK(TVPOS_Response.mensajeRespuesta);
                                                        }
                                                        else
                                                        {
                                                            // The suffix marks a failed print while the
                                                            // annulment itself is still reported as successful.
                                                            OK(TVPOS_Response.mensajeRespuesta + " (No se pudo imprimir)");
                                                        }
                                                        break;
                                                    }
                                                case 0:
                                                    {
                                                        OK("");
                                                        break;
                                                    }
                                                case -1:
                                                    {

                                                        // When the station has no Factura printer, the
                                                        // voucher is written through the admin script
                                                        // instead of printed. Any failure there is swallowed
                                                        // inside ActualizarVposDataJsonVaucher, and the
                                                        // status is OK regardless.
                                                        ActualizarVposDataJsonVaucher(sKey, stationId, userId, "", TVPOS_Voucher);
                                                        OK("");
                                                        break;
                                                    }
                                                // This case also catches the value 2, which
                                                // ObtenerPrinter returns when the station lookup
                                                // throws.
                                                default:
                                                    {
                                                        OK("");
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                }

                                // This runs whenever GuardarMerchant left IsOK true, including
                                // when the response code was reported as an error above or when
                                // TVPOS_Response is null. Its result is not checked and does not
                                // affect the status.
                                var vposServ = new GarnoVio.SimplitPOS.DAL.VposDAL();
                                var _urvposUpdate = vposServ.UpdateAnullment(sKey, idTable);

                                vposServ = null;
                            }
                        }
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Sale → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    OnOK();
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }



        /// <summary>
        /// Runs the terminal's cash close through CierreCaja, records the response as a TblVposData
        /// row with TipoOper 3, then routes the voucher according to the station's printer setting.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_CierreCaja(string sBd 
                                                       , string url
                                                       , string stationId
                                                      , string userId
                                                      , string sKey)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → CierreCaja");

                try
                {
                    Url = url;

                    if (IsOK)
                    {
                        CierreCaja();

                        if (IsOK)
                        {
                            // This runs CreateTable rather than GuardarMerchant. The close is
                            // saved locally in sBd but not sent to any station IP, and no
                            // response-code filter applies before saving.
                            CreateTable(sBd, "", 3, "");


                            // A failure to save the close is reset to OK(""), which also skips the
                            // voucher routing.
                            if (!IsOK)
                                OK("");
                            else if (!THelperValidate.TIsNull(TVPOS_Response))
                            {
                                if (!THelperValidate.TIsNull(TVPOS_Response))
                                {
                                    // The same rejection test as in Post_Anulacion: a code that
                                    // passes both checks becomes an error with the terminal's
                                    // message.
                                    if (!THelperValidate.TIsNullOrEmpty(TVPOS_Response.codRespuesta)
                                        && TVPOS_Response.codRespuesta != "")
                                    {
                                        InternalServerError(TVPOS_Response.mensajeRespuesta
                                                         , TTypeError.NONE, "");
                                    }
                                    else
                                    {
                                        // The routing below repeats Post_Anulacion: 1 prints, 0
                                        // and other values only return OK, and -1 stores the
                                        // voucher through the admin script.
                                        int rspPrinter = ObtenerPrinter(sKey, stationId);

                                        switch (rspPrinter){
                                            case 1:
                                                {
                                                    var resPrint = PrintNoFiscal(TVPOS_Voucher);
                                                    
                                                    if (resPrint.IsOK)
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta);
                                                    }
                                                    else
                                                    {
                                                        // The close is still reported as successful when
                                                        // only printing failed.
                                                        OK(TVPOS_Response.mensajeRespuesta + " (No se pudo imprimir)");
                                                    }
                                                    break;
                                                }
                                            case 0:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                            case -1:
                                                {

                                                    // This runs when the station has no Factura
                                                    // printers. Any failure in the admin script is not
                                                    // reflected in the status.
                                                    ActualizarVposDataJsonVaucher(sKey, stationId, userId, "", TVPOS_Voucher);
                                                    OK("");
                                                    break;
                                                }
                                            default:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Sale → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    // The status set by the close, by the routing or by a caught exception is
                    // written into _oResp here. If PrintNoFiscal ran, that _oResp is the printer's
                    // DTO.
                    OnOK();
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>
        /// Asks the terminal for its last approved transaction through UltTrans_Aprob, then routes
        /// the returned voucher according to the station's printer setting. Nothing is stored or
        /// forwarded.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_UltTrans_Aprob(string sBd
                                                       , string url
                                                       , string stationId
                                                      , string userId
                                                      , string sKey)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → Aprobada");

                try
                {
                    Url = url;

                    if (IsOK)
                    {
                        UltTrans_Aprob();

                        if (IsOK)
                        {
                            // If the terminal step left IsOK true but produced no response, no
                            // status is set here. The finally block reports whatever
                            // UltTrans_Aprob left.
                            if (!THelperValidate.TIsNull(TVPOS_Response))
                            {
                                if (!THelperValidate.TIsNull(TVPOS_Response))
                                {
                                    if (!THelperValidate.TIsNullOrEmpty(TVPOS_Response.codRespuesta)
                                        && TVPOS_Response.codRespuesta != "")
                                    {
                                        InternalServerError(TVPOS_Response.mensajeRespuesta
                                                         , TTypeError.NONE, "");
                                    }
                                    else
                                    {
                                        // The routing matches the other closing and query
                                        // operations: 1 prints, -1 stores the voucher via script,
                                        // and anything else returns OK("").
                                        int rspPrinter = ObtenerPrinter(sKey, stationId);

                                        switch (rspPrinter){
                                            case 1:
                                                {
                                                    var resPrint = PrintNoFiscal(TVPOS_Voucher);
                                                    
                                                    if (resPrint.IsOK)
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta);
                                                    }
                                                    else
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta + " (No se pudo imprimir)");
                                                    }
                                                    break;
                                                }
                                            case 0:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                            case -1:
                                                {

                                                    ActualizarVposDataJsonVaucher(sKey, stationId, userId, "", TVPOS_Voucher);
                                                    OK("");
                                                    break;
                                                }
                                            default:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Sale → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    OnOK();
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>
        /// Asks the terminal for its last processed transaction through UltTrans_Proces. The checks
        /// and voucher routing are the same as in Post_UltTrans_Aprob.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_UltTrans_Proces(string sBd
                                                       , string url
                                                       , string stationId
                                                      , string userId
                                                      , string sKey)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → Proces");

                try
                {
                    Url = url;

                    if (IsOK)
                    {
                        UltTrans_Proces();

                        if (IsOK)
                        {
                            if (!THelperValidate.TIsNull(TVPOS_Response))
                            {
                                if (!THelperValidate.TIsNull(TVPOS_Response))
                                {
                                    // A code that passes both tests is returned as an error with
                                    // the terminal's message, and no voucher is printed or stored.
                                    if (!THelperValidate.TIsNullOrEmpty(TVPOS_Response.codRespuesta)
                                        && TVPOS_Response.codRespuesta != "")
                                    {
                                        InternalServerError(TVPOS_Response.mensajeRespuesta
                                                         , TTypeError.NONE, "");
                                    }
                                    else
                                    {
                                        // The printer setting is read from the station
                                        // configuration that sKey and stationId select, not from
                                        // the instance's StationId.
                                        int rspPrinter = ObtenerPrinter(sKey, stationId);

                                        switch (rspPrinter){
                                            case 1:
                                                {
                                                    var resPrint = PrintNoFiscal(TVPOS_Voucher);
                                                    
                                                    if (resPrint.IsOK)
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta);
                                                    }
                                                    else
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta + " (No se pudo imprimir)");
                                                    }
                                                    break;
                                                }
                                            case 0:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                            case -1:
                                                {

                                                    ActualizarVposDataJsonVaucher(sKey, stationId, userId, "", TVPOS_Voucher);
                                                    OK("");
                                                    break;
                                                }
                                            default:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Sale → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    OnOK();
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>
        /// Runs the terminal's pre-close through PreCierre. The response handling and voucher
        /// routing are the same as the other query operations, with no local storage.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_PreCierre(string sBd
                                                       , string url
                                                       , string stationId
                                                      , string userId
                                                      , string sKey)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → PreCierre");

                try
                {
                    Url = url;

                    if (IsOK)
                    {
                        PreCierre();

                        if (IsOK)
                        {
                            if (!THelperValidate.TIsNull(TVPOS_Response))
                            {
                                if (!THelperValidate.TIsNull(TVPOS_Response))
                                {
                                    if (!THelperValidate.TIsNullOrEmpty(TVPOS_Response.codRespuesta)
                                        && TVPOS_Response.codRespuesta != "")
                                    {
                                        InternalServerError(TVPOS_Response.mensajeRespuesta
                                                         , TTypeError.NONE, "");
                                    }
                                    else
                                    {
                                        // A station whose configuration lookup throws yields 2 and
                                        // falls into the default case, so the pre-close is still
                                        // reported OK.
                                        int rspPrinter = ObtenerPrinter(sKey, stationId);

                                        switch (rspPrinter){
                                            case 1:
                                                {
                                                    var resPrint = PrintNoFiscal(TVPOS_Voucher);
                                                    
                                                    if (resPrint.IsOK)
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta);
                                                    }
                                                    else
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta + " (No se pudo imprimir)");
                                                    }
                                                    break;
                                                }
                                            case 0:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                            case -1:
                                                {

                                                    // userId and stationId are used only in this branch,
                                                    // to build the admin script that records the
                                                    // voucher.
                                                    ActualizarVposDataJsonVaucher(sKey, stationId, userId, "", TVPOS_Voucher);
                                                    OK("");
                                                    break;
                                                }
                                            default:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Sale → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    OnOK();
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>
        /// Asks the terminal for its last close through UltCierre. The response handling and
        /// voucher routing are the same as in Post_PreCierre.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_UltCierre(string sBd
                                                       , string url
                                                       , string stationId
                                                      , string userId
                                                      , string sKey)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → UltimoCierre");

                try
                {
                    Url = url;

                    if (IsOK)
                    {
                        UltCierre();

                        if (IsOK)
                        {
                            if (!THelperValidate.TIsNull(TVPOS_Response))
                            {
                                if (!THelperValidate.TIsNull(TVPOS_Response))
                                {
                                    if (!THelperValidate.TIsNullOrEmpty(TVPOS_Response.codRespuesta)
                                        && TVPOS_Response.codRespuesta != "")
                                    {
                                        InternalServerError(TVPOS_Response.mensajeRespuesta
                                                         , TTypeError.NONE, "");
                                    }
                                    else
                                    {
                                        int rspPrinter = ObtenerPrinter(sKey, stationId);

                                        switch (rspPrinter){
                                            case 1:
                                                {
                                                    var resPrint = PrintNoFiscal(TVPOS_Voucher);
                                                    
                                                    if (resPrint.IsOK)
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta);
                                                    }
                                                    else
                                                    {
                                                        OK(TVPOS_Response.mensajeRespuesta + " (No se pudo imprimir)");
                                                    }
                                                    break;
                                                }
                                            case 0:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                            case -1:
                                                {

                                                    ActualizarVposDataJsonVaucher(sKey, stationId, userId, "", TVPOS_Voucher);
                                                    OK("");
                                                    break;
                                                }
                                            default:
                                                {
                                                    OK("");
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Sale → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    OnOK();
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>
        /// Copies the current StatusCode and Mensaje into _oResp, whichever DTO it points to at
        /// that moment.
        /// </summary>
        private void OnOK() => _oResp.Set_Notif_Message(StatusCode, Mensaje);

        /// <summary>
        /// Returns the output setting of the station's first Factura printer. It returns -1 when
        /// the station has no Factura entries, and 2 when the lookup or any access along the chain
        /// throws. For example, a null Data or configPrint raises an exception and yields 2, which
        /// callers treat like any unrecognized value.
        /// </summary>
        private int ObtenerPrinter(string sKey, string sStationId){
            // The starting value 2 is what the method returns if the lookup succeeds but leaves
            // this unchanged. In practice, each shown path either overwrites it or returns
            // directly.
            int rspPB = 2;
            try
            {
                var _stationServ = new GarnoVio.SimplitPOS.DAL.ConfigStationDAL();
                var _station = _stationServ.GetStationDetailV3(sKey, sStationId, Produ.Empre);

                if (_station.Data.configPrint.Factura.Count > 0)
                {
                    // Only the first Factura entry counts. Further printers configured for the
                    // station are ignored.
                    rspPB = _station.Data.configPrint.Factura[0].output;
                }
                else{
                    return -1;
                }
            }
            catch (Exception)
            {
                return 2;
            }

            return rspPB;
        }



        /// <summary>
        /// Builds an admin script from station, type, user and voucher, and runs it against the
        /// connection string resolved from sKey. Every exception is swallowed, so callers cannot
        /// tell whether the voucher was recorded.
        /// </summary>
        private void ActualizarVposDataJsonVaucher(string sKey, string sStationId, string sUserId, string sTipo, string sVoucher)
        {
            var oExec = new TBase_ExecScript_DAL();

            try
            {
                string sScript = THelperApp.TScriptVPOSAdmin(sStationId, sTipo, sUserId, sVoucher);
                string sCnx = TFuncSP.GetCnx(sKey);
                // The script and the connection string are both built before execution, so a
                // failure in either builder also ends silently in the empty catch.
                oExec.Tran_Exec_SqlServer(sCnx, sScript);
            }
            catch (Exception)
            { }
            finally
            {
                // Disposal happens in finally, so the executor is released even when the script
                // fails.
                oExec.Dispose();
                oExec = null;
            }
        }

        /// <summary>
        /// Appends a local timestamp in yyyy.MM.dd.HH.mm.ss.fff form directly to the message, with
        /// no separator, and writes it to the WSVposAdmin log. Logging errors are swallowed so
        /// tracing can never interrupt a terminal operation.
        /// </summary>
        public void OnNewTrace(string sMensaje)
        {
            try
            {
                // No separator is inserted. A message ending in digits, such as an IP, runs
                // straight into the year of the timestamp.
                sMensaje +=  DateTime.Now.ToString("yyyy.MM.dd.HH.mm.ss.fff");
                THelperLog.LogWrite("WSVposAdmin", sMensaje, false, false);
            }
            catch
            { }
        }
        
        /// <summary>
        /// Runs a change operation for sMonto in currency sTipoMoneda for sCedula through
        /// SelectChange, then stores and forwards it with GuardarMerchant as operation 0. Its
        /// status handling mirrors Post_Tarj.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post_Change(string sBd
                                                      , string sCedula
                                                      , string sMonto
                                                      , string lot
                                                      , string url
                                                      , string sStationId
                                                      , string sTipoMoneda)
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                OnTraza("VPOS → Sale");

                try
                {
                    Url = url;
                    // StationId is set before any step, because GuardarMerchant's station lookup
                    // reads it from the instance.
                    this.StationId = sStationId;

                    if (IsOK)
                    {
                        SelectChange(sCedula, sMonto, sTipoMoneda);

                        if (IsOK)
                        {
                            // This passes operation 0 and TipoOper 0, which is the same value as
                            // the parameter default.
                            GuardarMerchant(sBd, 0, lot, 0, "");


                            // As in Post_Tarj, a storage or forwarding failure is turned into
                            // OK("") whenever the terminal returned a response.
                            if (!IsOK && !THelperValidate.TIsNull(TVPOS_Response))
                                OK("");
                            else if (!THelperValidate.TIsNull(TVPOS_Response))
                            {
                                if (THelperValidate.TIsNullOrEmpty(TVPOS_Response.codRespuesta))
                                {
                                    InternalServerError("ErrorDesconocidoVPOSCompra√1"
                                                     , TTypeError.NONE, "");
                                }
                                else
                                {
                                    var codResp = TVPOS_Response.codRespuesta;
                                    var successAnswers = new[] { "", "" };

                                    // Codes in successAnswers become OK with the terminal's
                                    // message. Any other code becomes an error with that same
                                    // message.
                                    if(THelper.TIn(codResp, successAnswers))
                                    {
                                        OK(TVPOS_Response.mensajeRespuesta);
                                    }
                                    else
                                    {
                                        InternalServerError(TVPOS_Response.mensajeRespuesta
                                                         , TTypeError.NONE, "");
                                    }
                                }
                            }
                            else
                            {
                                InternalServerError("NoRecibimosDatosdelVPOS√1"
                                                 , TTypeError.NONE, "");

                            }
                        }
                    }
                }
                catch (Exception oException)
                {
                    InternalServerError("TVPOSdatos → Sale → Post. TVPOSdatos_DTO" +
                                                         "  . Errors : ValidarCapa"
                                           , oException);
                    OnTraza("ERROR → " + MensajeDev);
                }
                finally
                {
                    // This payload leaves out tipoTarjeta, unlike Post_Tarj. Null-conditional
                    // reads keep a missing response from throwing.
                    _oResp.Response(StatusCode
                                      , new {
                                          mensaje = Mensaje
                                        , numSeq = TVPOS_Response?.numSeq
                                        , tipoProducto = TVPOS_Response?.tipoProducto
                                        });
                    OnTraza("Fin Guardar");
                }

                return _oResp;
            });

            oTask.Start();

            return oTask;
        }

        /// <summary>
        /// An empty finalizer. Defining one still makes the runtime queue every instance for
        /// finalization before its memory is reclaimed.
        /// </summary>
        ~TVPOS()
        { }
    }
}
