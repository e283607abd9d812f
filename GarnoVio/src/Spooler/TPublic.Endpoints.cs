/*
 * Exposes the spooler's public print and fiscal-printer operations as methods that each return a
 * status object. Every method re-reads the general configuration, calls CargarPais, and then picks
 * a back end first by Config.Fabricante and then by Config.Pais ("VE", "DO" or "PA"). The chosen
 * factory (VE.TheFactory, TFactoryMain or PA.TheFactory) is created in a using block and disposed
 * after one call, or a static per-country query or status helper is called instead. JSON request
 * strings are deserialized with Newtonsoft.Json, and their branch, invoice and sale fields are cut
 * to their rightmost characters before dispatch. Failures are caught and turned into a 500-style
 * error on the returned object. PostFactura alone serializes its work through a shared static
 * lock.
 */
namespace GarnoVio.Spooler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Newtonsoft.Json;
    using GarnoVio.Package;
    using GarnoVio.Package.DAL;
    using GarnoVio.Package.DTO;
    using GarnoVio.Package.SQLite;
    using GarnoVio.SimplitPOS;
    using GarnoVio.SimplitPOS.Query;
    using GarnoVio.Spooler.DTO;
    using static GarnoVio.Spooler.DTO.StatusPrintModel;
    using static GarnoVio.PerSimplitPos.Model;
    using static GarnoVio.Package.DTO.TInfo;
    using GarnoVio.Spooler.DO;
    using GarnoVio.Spooler.VE;
    using GarnoVio.Spooler.PA;
    using System.Net;
    using CalvoTia.Config;
    using System.IO.Ports;
    using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
    using System.Linq.Expressions;

    public partial class TPublic : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Static lock shared by every TPublic instance in the process. PostFactura waits up to 30
        /// seconds on it, so only one fiscal-printer print from that method runs at a time.
        /// </summary>
        private static readonly object lockImpresion = new object();


        #region U4I Printers


        #endregion U4I Printers

        #region --AdvancePost

        /// <summary>
        /// Takes a JSON TRecibosFAFPreDet payment receipt, normalizes its branch code and invoice
        /// number, logs a PaymentData summary, and forwards the receipt to the country factory's
        /// PostAdvacPago. If the manufacturer or country matches no case, the method returns the OK
        /// status set at the start. Deserialization, trimming and dispatch errors all end in the
        /// catch and return status 500.
        /// </summary>
        public TInfoEstatus_DTO PostAdvacPago(string mRequest)
        {
            TInfoEstatus_DTO InfoRetorno = new TInfoEstatus_DTO();
            TRecibosFAFPreDet recibosFAFPreDet;

            try
            {
                InfoRetorno.OK();
                // The configuration is reloaded on every call, before CargarPais, so the
                // manufacturer and country switches below use the current settings rather than
                // values cached from an earlier request.
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                recibosFAFPreDet = JsonConvert.DeserializeObject<TRecibosFAFPreDet>(mRequest);

                // Keeps only the last four characters of the branch code. For example, "000123"
                // (length 6) becomes Substring(2, 4), which is "0123". A null CodSucu throws here
                // and is reported as a 500.
                if (recibosFAFPreDet.CodSucu.Length > 4)
                    recibosFAFPreDet.CodSucu = recibosFAFPreDet.CodSucu.Substring(recibosFAFPreDet.CodSucu.Length - 4, 4);

                // Keeps only the last eight characters of the invoice number. For example,
                // "0000012345" (length 10) becomes Substring(2, 8), which is "00012345". The
                // trimmed value is the one used for tracing, logging and dispatch.
                if (recibosFAFPreDet.Factura.Length > 8)
                    recibosFAFPreDet.Factura = recibosFAFPreDet.Factura.Substring(recibosFAFPreDet.Factura.Length - 8, 8);

                // amt is the sum of the three payment amounts, formatted with the current culture.
                // For example, 10.50 + 0 + 5.25 gives "15.75". This object is only serialized for
                // the log and is not passed to the factory.
                PaymentData _paymentData = new PaymentData
                {
                    amt = (recibosFAFPreDet.MontoPago1 + recibosFAFPreDet.MontoPago2 + recibosFAFPreDet.MontoPago3).ToString(),
                    invno = recibosFAFPreDet.Factura,
                    authcode = recibosFAFPreDet.Capturado,
                    clientrifnro = recibosFAFPreDet.NFiscal
                };
                // tendertmp keeps only the amounts greater than zero, in slot order. With the
                // amounts 10.50, 0 and 5.25 the array is [10.50, 5.25]. If all three are zero or
                // negative, the array is empty.
                var montoList = new List<decimal>();
                if (recibosFAFPreDet.MontoPago1 > 0)
                    montoList.Add(recibosFAFPreDet.MontoPago1);

                if (recibosFAFPreDet.MontoPago2 > 0)
                    montoList.Add(recibosFAFPreDet.MontoPago2);

                if (recibosFAFPreDet.MontoPago3 > 0)
                    montoList.Add(recibosFAFPreDet.MontoPago3);

                _paymentData.tendertmp = montoList.ToArray();
                //Envia la trazabilidad de lainformacion recibida
                var _trans = JsonConvert.SerializeObject(_paymentData);
                // The trace and the log entry are written before dispatch, so the incoming request
                // is recorded even when the factory call below throws.
                InfoRetorno.Traza(recibosFAFPreDet.Factura, true);
                this.GrabarLog("Entrada PosANvacPago:" + _trans, recibosFAFPreDet.Factura);

                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                // The VE factory is built from the Pais field, while the DO branch
                                // passes Config.Pais. The using block disposes the factory
                                // immediately after its status has been passed to AsignarEstatus.
                                using (var srp = new VE.TheFactory(Pais, Config))
                                {
                                    srp.PostAdvacPago(recibosFAFPreDet);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;

                            case "DO":
                                using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                {
                                    srp.PostAdvacPago(recibosFAFPreDet);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;

                            case "PA":
                                using (var srp = new PA.TheFactory(this.Pais, this.Config))
                                {
                                    srp.PostAdvacPago(recibosFAFPreDet);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;
                        }
                        break;

                    // For the C4000 manufacturer the call is not sent to any factory. The method
                    // returns error 415 with a matching HTTP status code and a message naming
                    // C4000.
                    case (int)TTipoFactory.fabc4000:
                        InfoRetorno.StatusCode = (System.Net.HttpStatusCode)415;
                        InfoRetorno.Error = 415;
                        InfoRetorno.Mensaje = "Tipo de fabricante no definido [C4000]";
                        break;
                }
            }
            catch (Exception ex)
            {
                InfoRetorno.InternalServerError(ex, 500);
            }

            return InfoRetorno;
        }

        /// <summary>
        /// Takes one JSON PostAdvacItem sale item, normalizes the cashier, sale id and client id
        /// number, and sends it to a factory chosen first by the back-office code and then by
        /// manufacturer and country. Unlike PostAdvacPago, the trace and log are written only after
        /// dispatch, so nothing is logged for a request that throws.
        /// </summary>
        public TInfoEstatus_DTO PostAdvacItem(string mRequest)
        {
            var InfoRetorno = new TInfoEstatus_DTO();

            try
            {
                InfoRetorno.OK();
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                PostAdvacItem postAdvacItem = JsonConvert.DeserializeObject<PostAdvacItem>(mRequest);

                // The cashier is cut to its last four characters before GetBoffice is called, so
                // the back-office lookup always receives the trimmed value. For example, "CJ0042"
                // becomes "0042".
                if (postAdvacItem.cashier.Length > 4)
                    postAdvacItem.cashier = postAdvacItem.cashier.Substring(postAdvacItem.cashier.Length - 4, 4);

                if (postAdvacItem.saleId.Length > 8)
                    postAdvacItem.saleId = postAdvacItem.saleId.Substring(postAdvacItem.saleId.Length - 8, 8);

                // Every dash is stripped from the client id number in every branch. For example,
                // "J-1234567-8" becomes "J12345678". A null cltIdNbr throws here and is returned
                // as a 500.
                if (postAdvacItem.cltIdNbr.Contains("-"))
                    postAdvacItem.cltIdNbr = postAdvacItem.cltIdNbr.Replace("-", "");

                var _trans = JsonConvert.SerializeObject(postAdvacItem);


                //Verifica que caja esta enviando, si es una tienda o fiscal o un pos
                if (TFuncSP.GetBoffice(postAdvacItem.cashier) == "4002")
                {
                    using (var srp = new TFactoryMain(Config.Pais, this.Config))
                    {
                        srp.PostAdvacItem(postAdvacItem);
                        AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                    }
                }
                else
                {
                    // All other cashiers follow the same manufacturer and country routing as
                    // PostAdvacPago. Unmatched combinations leave the OK status set at the start.
                    switch (Config.Fabricante)
                    {
                        case (int)TTipoFactory.fabsucre:
                            switch (Config.Pais)
                            {
                                case "VE":
                                    using (var srp = new VE.TheFactory(Pais, Config))
                                    {
                                        srp.PostAdvacItem(postAdvacItem);
                                        AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                    }
                                    break;

                                case "DO":
                                    using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                    {
                                        srp.PostAdvacItem(postAdvacItem);
                                        AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                    }
                                    break;

                                case "PA":
                                    using (var srp = new PA.TheFactory(this.Pais, this.Config))
                                    {
                                        srp.PostAdvacItem(postAdvacItem);
                                        AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                    }
                                    break;
                            }
                            break;
                        case (int)TTipoFactory.fabc4000:
                            InfoRetorno.StatusCode = (System.Net.HttpStatusCode)415;
                            InfoRetorno.Error = 415;
                            InfoRetorno.Mensaje = "Tipo de fabricante no definido [C4000]";
                            break;
                    }
                }

                //Envia la trazabilidad de lainformacion recibida
                InfoRetorno.Traza(postAdvacItem.saleId, true);
                this.GrabarLog("Entrada PostAdvacItem:" + _trans, postAdvacItem.saleId);
            }
            catch (Exception ex)
            {
                InfoRetorno.InternalServerError(ex, 500);
            }

            return InfoRetorno;
        }

        /// <summary>
        /// Takes a JSON PostAdvacItems batch and handles each item in d separately, in list order,
        /// using the same trimming and routing as PostAdvacItem. All items share one InfoRetorno. A
        /// 415 set for C4000 stays on it, and each item adds its own trace and log entry. An
        /// exception on one item skips every item after it and returns a 500.
        /// </summary>
        public TInfoEstatus_DTO PostAdvacItems(string mRequest)
        {
            var InfoRetorno = new TInfoEstatus_DTO();

            try
            {
                InfoRetorno.OK();
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();


                PostAdvacItems postAdvacItems = JsonConvert.DeserializeObject<PostAdvacItems>(mRequest);

                // If d is null or empty, nothing is dispatched and the method returns a 500 whose
                // message says that no items were found to send.
                if (postAdvacItems.d != null && postAdvacItems.d.Count > 0)
                {
                    foreach (var item in postAdvacItems.d)
                    {
                        // Trimming happens in place on the deserialized item, so the serialized
                        // log text and the dispatched item both carry the shortened cashier and
                        // sale id.
                        if (item.cashier.Length > 4)
                            item.cashier = item.cashier.Substring(item.cashier.Length - 4, 4);

                        if (item.saleId.Length > 8)
                            item.saleId = item.saleId.Substring(item.saleId.Length - 8, 8);

                        var _trans = JsonConvert.SerializeObject(item);

                        //Verifica que caja esta enviando, si es una fiscal o un pos
                        if (TFuncSP.GetBoffice(item.cashier) == "4002")
                        {
                            using (var srp = new TFactoryMain(Config.Pais, this.Config))
                            {
                                srp.PostAdvacItem(item);
                                AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                            }
                        }
                        else
                        {
                            switch (Config.Fabricante){
                                case (int)TTipoFactory.fabsucre:
                                    switch (Config.Pais){
                                        case "VE":
                                            using (var srp = new VE.TheFactory(Pais, Config))
                                            {
                                                srp.PostAdvacItem(item);
                                                AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                            }
                                            break;

                                        case "DO":
                                            using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                            {
                                                // In the batch path, dashes are stripped from the
                                                // client id number only here, just before a DO
                                                // dispatch. VE and PA items keep cltIdNbr as
                                                // received.
                                                item.cltIdNbr = item.cltIdNbr.Replace("-", "");

                                                srp.PostAdvacItem(item);
                                                AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                            }
                                            break;

                                        case "PA":
                                            using (var srp = new PA.TheFactory(this.Pais, this.Config))
                                            {
                                                srp.PostAdvacItem(item);
                                                AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                            }
                                            break;
                                    }
                                    break;
                                case (int)TTipoFactory.fabc4000:
                                    InfoRetorno.StatusCode = (System.Net.HttpStatusCode)415;
                                    InfoRetorno.Error = 415;
                                    InfoRetorno.Mensaje = "Tipo de fabricante no definido [C4000]";
                                    break;
                                }

                        }

                        //Envia la trazabilidad de lainformacion recibida
                        InfoRetorno.Traza(item.saleId, true);
                        this.GrabarLog("Entrada PostAdvacItem:" + _trans, item.saleId);
                    }
                }
                else
                {
                    InfoRetorno.InternalServerError(new System.Exception("No se encontro ningun registro de Items a Enviar"), 500);
                }
            }
            catch (Exception ex)
            {
                InfoRetorno.InternalServerError(ex, 500);
            }

            return InfoRetorno;
        }


        #endregion --AdvancePost

        #region --IntegrationEndpoints

        /// <summary>
        /// Envia los datos de pago de una factura a la integracion
        /// </summary>
        public TInfoEstatus_DTO PostIntegration(string mRequest)
        {
            
            // The log prefix is chosen before the try block. It is "IntegrationValidate:" when
            // EsIntegracion returns true and "IntegrationConsultDocValidate:" otherwise, so the
            // two kinds of call can be told apart in the integration log.
            string option_val = "IntegrationValidate:";

            if (!EsIntegracion())
            {
                option_val = "IntegrationConsultDocValidate:";
            }

            var InfoRetorno = new TInfoEstatus_DTO();

            try
            {
                InfoRetorno.OK();
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                // With a fiscal printer configured, the full document is printed first.
                // PrintDocumentoCompletoFiscalis returns the serial port it used, and CerrarPuerto
                // closes that port. Processing then continues into the JSON handling below.
                if (Config.Fabricante == (int)TTipoFactory.fabfiscalprinter)
                {
                    System.IO.Ports.SerialPort _pto;
                    InfoRetorno.Info.OK();
                    _pto = this.PrintDocumentoCompletoFiscalis();
                    // InfoRetorno.Info is reset to OK just before the print, and its resulting
                    // error, message, status code and trace are passed to AsignarEstatus.
                    AsignarEstatus(InfoRetorno.Info.Error, InfoRetorno.Info.Mensaje, InfoRetorno.Info.StatusCode, InfoRetorno.Info.Leer_Traza());
                    CerrarPuerto(_pto);
                }

                // The deserialization and trimming here match PostAdvacPago. The branch code keeps
                // its last four characters and the invoice keeps its last eight.
                TRecibosFAFPreDet recibosFAFPreDet = JsonConvert.DeserializeObject<TRecibosFAFPreDet>(mRequest);

                if (recibosFAFPreDet.CodSucu.Length > 4)
                    recibosFAFPreDet.CodSucu = recibosFAFPreDet.CodSucu.Substring(recibosFAFPreDet.CodSucu.Length - 4, 4);

                if (recibosFAFPreDet.Factura.Length > 8)
                    recibosFAFPreDet.Factura = recibosFAFPreDet.Factura.Substring(recibosFAFPreDet.Factura.Length - 8, 8);

                switch (Config.Fabricante)
                {
                    // For fabsucre only Venezuela is handled. With "DO" or "PA" configured,
                    // nothing is logged or sent, and the OK status is returned.
                    case (int)TTipoFactory.fabsucre:
                        if (Config.Pais == "VE")
                        {
                            // The same PaymentData summary as in PostAdvacPago is built: the
                            // summed amount, plus tendertmp holding only the amounts greater than
                            // zero. It is used only for the integration log entry.
                            PaymentData _paymentData = new PaymentData
                            {
                                amt = (recibosFAFPreDet.MontoPago1 + recibosFAFPreDet.MontoPago2 + recibosFAFPreDet.MontoPago3).ToString(),
                                invno = recibosFAFPreDet.Factura,
                                authcode = recibosFAFPreDet.Capturado,
                                clientrifnro = recibosFAFPreDet.NFiscal
                            };
                            var montoList = new List<decimal>();
                            if (recibosFAFPreDet.MontoPago1 > 0)
                                montoList.Add(recibosFAFPreDet.MontoPago1);

                            if (recibosFAFPreDet.MontoPago2 > 0)
                                montoList.Add(recibosFAFPreDet.MontoPago2);

                            if (recibosFAFPreDet.MontoPago3 > 0)
                                montoList.Add(recibosFAFPreDet.MontoPago3);

                            _paymentData.tendertmp = montoList.ToArray();
                            //Envia la trazabilidad de lainformacion recibida
                            var _trans = JsonConvert.SerializeObject(_paymentData);
                            InfoRetorno.Traza(recibosFAFPreDet.Factura, true);
                            // The integration log entry is written before the VE factory's
                            // PostIntegration call, so it is present even if that call fails.
                            this.GrabarLogIntegracion(option_val + _trans, recibosFAFPreDet.Factura);

                            using (var srp = new VE.TheFactory(Pais, Config))
                            {
                                srp.PostIntegration(recibosFAFPreDet);
                                AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                            }
                        }
                        break;

                    // For C4000 in Venezuela the request is still summarized and logged with the
                    // same prefix. The call then ends with error 415 and is not sent to any
                    // factory. Other countries return OK.
                    case (int)TTipoFactory.fabc4000:
                        if (Config.Pais == "VE")
                        {
                            PaymentData _paymentData = new PaymentData
                            {
                                amt = (recibosFAFPreDet.MontoPago1 + recibosFAFPreDet.MontoPago2 + recibosFAFPreDet.MontoPago3).ToString(),
                                invno = recibosFAFPreDet.Factura,
                                authcode = recibosFAFPreDet.Capturado,
                                clientrifnro = recibosFAFPreDet.NFiscal
                            };
                            var montoList = new List<decimal>();
                            if (recibosFAFPreDet.MontoPago1 > 0)
                                montoList.Add(recibosFAFPreDet.MontoPago1);

                            if (recibosFAFPreDet.MontoPago2 > 0)
                                montoList.Add(recibosFAFPreDet.MontoPago2);

                            if (recibosFAFPreDet.MontoPago3 > 0)
                                montoList.Add(recibosFAFPreDet.MontoPago3);

                            _paymentData.tendertmp = montoList.ToArray();
                            //Envia la trazabilidad de lainformacion recibida
                            var _trans = JsonConvert.SerializeObject(_paymentData);
                            InfoRetorno.Traza(recibosFAFPreDet.Factura, true);
                            this.GrabarLogIntegracion(option_val + _trans, recibosFAFPreDet.Factura);
                            InfoRetorno.StatusCode = (System.Net.HttpStatusCode)415;
                            InfoRetorno.Error = 415;
                            InfoRetorno.Mensaje = "Tipo de fabricante no definido [C4000]";
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                InfoRetorno.InternalServerError(ex, 500);
            }

            return InfoRetorno;
        }



        /// <summary>
        /// Imprime un Factura Mini completo
        /// </summary>
        public TInfoEstatus_DTO PostMiniFacturaIntegration(int mTipo, TFactura_DTO6 mFact)
        {
            // valRet starts as OK and is changed only by the C4000 case or by an exception.
            // Factory results are passed to AsignarEstatus instead.
            var valRet = new TInfoEstatus_DTO();
            try
            {
                valRet.OK();
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                var requestLog = JsonConvert.SerializeObject(mFact, Newtonsoft.Json.Formatting.Indented);
                // The indented JSON of the invoice is stored through GrabarRequest only when
                // EsIntegracion returns false. Integration calls skip this step.
                if (!EsIntegracion())//Transaccion Traza desde API/Actualizar Base Datos
                {
                    GrabarRequest(requestLog);
                }
                // Routing matches the other mini-invoice methods. VE, DO and PA each call their
                // factory's PostMiniFactura with mTipo and the invoice.
                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                using (var srp = new VE.TheFactory(Pais, Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;

                            case "DO":
                                using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;

                            case "PA":
                                using (var srp = new PA.TheFactory(this.Pais, this.Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;
                        }
                        break;

                    // This method answers C4000 with 412, while the advance-post methods use 415.
                    // The message text is the same in both.
                    case (int)TTipoFactory.fabc4000:
                        valRet.StatusCode = (HttpStatusCode)412;
                        valRet.Error = 412;
                        valRet.Mensaje = "Tipo de fabricante no definido [C4000]";
                        break;

                }
            }
            catch (Exception ex)
            {
                valRet.InternalServerError(ex, 500);
            }
            return valRet;
        }

        #endregion --IntegrationEndpoints

        #region --TotalEndpoints

        /// <summary>
        /// Imprime un Factura Mini completo
        /// </summary>
        public TInfoEstatus_DTO PostMiniFacturaTotal(int mTipo, TFactura_DTO6 mFact)
        {
            // Same flow as PostMiniFacturaIntegration, except that the request is stored on every
            // call, with no EsIntegracion check.
            var valRet = new TInfoEstatus_DTO();
            try
            {
                valRet.OK();
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();



                //Transaccion Traza desde API/Actualizar Base Datos
                var requestLog = JsonConvert.SerializeObject(mFact, Newtonsoft.Json.Formatting.Indented);
                // The request is recorded before the manufacturer switch. An invoice that later
                // fails or is rejected for C4000 is therefore still saved.
                GrabarRequest(requestLog);

                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                using (var srp = new VE.TheFactory(Pais, Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;

                            case "DO":
                                using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;

                            case "PA":
                                using (var srp = new PA.TheFactory(this.Pais, this.Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;
                        }
                        break;

                    case (int)TTipoFactory.fabc4000:
                        valRet.StatusCode = (HttpStatusCode)412;
                        valRet.Error = 412;
                        valRet.Mensaje = "Tipo de fabricante no definido [C4000]";
                        break;

                }
            }
            catch (Exception ex)
            {
                valRet.InternalServerError(ex, 500);
            }
            return valRet;
        }

        #endregion --TotalEndpoints

        #region --RedSucreEndpoints

        /// <summary>
        /// Imprime un Factura
        /// </summary>
        public TInfo PostFactura(int mTipo, TFactura_DTO6 mFact)
        {
            // The returned TInfo is created fresh, and OK is called on it only inside the
            // fiscal-printer branch.
            TInfo Tinfo = new TInfo();

            // Waits up to 30000 ms (30 seconds) for the shared print lock. If the lock is free,
            // the print runs and the lock is always released in finally. If the wait times out, no
            // printing is attempted.
            if (Monitor.TryEnter(lockImpresion, 30000))
            {
                try
                {
                    Config = CalvoTia.Config.GeneralConfig.GetConf();

                    // Only the fiscal-printer manufacturer does any work here. For other
                    // manufacturers the lock is taken and released, and the untouched TInfo is
                    // returned.
                    if (Config.Fabricante == (int)TTipoFactory.fabfiscalprinter)
                    {
                        System.IO.Ports.SerialPort _pto;
                        Tinfo.OK();
                        _pto = this.PrintDocumentoCompletoFiscalis();
                        // The trace takes this instance's Mensaje, which is set by the print call.
                        // The success flag is true when Tinfo.Error is 0.
                        Tinfo.Traza(this.Mensaje, (Tinfo.Error == 0));
                        // The serial port returned by the print call is closed before the lock is
                        // released, so the next caller that gets the lock can open it.
                        CerrarPuerto(_pto);
                    }
                }
                catch (Exception ex)
                {
                    Tinfo.InfoError(ex, 500);
                }
                finally
                {
                    Monitor.Exit(lockImpresion);
                }
            }
            else {
                // On timeout Error carries the RequestTimeout code, matching StatusCode and Mensaje.
                Tinfo.Error = (int)System.Net.HttpStatusCode.RequestTimeout;
                // The user-facing timeout message asks the operator to check the printer and try
                // again.
                Tinfo.Mensaje = "Se ha ejecutado un timeOut en la Imprecion, por favor valide su Impresora y vuelva a Intentarlo";
                Tinfo.StatusCode = System.Net.HttpStatusCode.RequestTimeout;
            }

           
            return Tinfo;
        }



        #endregion --RedSucreEndpoint


        #region --ServiceSpooler EndPount

        /// <summary>
        /// Returns the printer status as a TInfoEstatus_DTO. The fiscal-printer path is handled
        /// apart from the others. For other manufacturers the work is passed to a per-country
        /// static status helper. If nothing matches, the default Info of an empty generic DTO is
        /// returned.
        /// </summary>
        public TInfoEstatus_DTO TGetStatusPrinter()
        {
            var valRet = new TClassGeneric_DTO<TInfoEstatus_DTO, TS1PrinterData>(); 

            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                if (Config.Fabricante == (int)TTipoFactory.fabfiscalprinter)
                {
                    // ImpresoraS1Status returns a wrapper whose top-level Error, StatusCode and
                    // Mensaje are copied into its Info. Only Info is returned, so without the copy
                    // the caller would not see those values.
                    var resp = this.ImpresoraS1Status();

                    resp.Info.Error = resp.Error;
                    resp.Info.StatusCode = resp.StatusCode;
                    resp.Info.Mensaje = resp.Mensaje;

                    return resp.Info;
                }
                else
                {
                    switch (Config.Fabricante)
                    {
                        case (int)TTipoFactory.fabsucre:
                            switch (Config.Pais)
                            {
                                case "VE":
                                    return TStatusPrinter_FiscalVE.GetPrinterStatus();

                                case "DO":
                                    return TStatusPrinter_FiscalDO.GetPrinterStatus();

                                case "PA":
                                    return TStatusPrinter_FiscalPA.GetPrinterStatus();
                            }
                            break;

                        // C4000 uses the Panama status helper whatever the configured country.
                        case (int)TTipoFactory.fabc4000:
                            return TStatusPrinter_FiscalPA.GetPrinterStatus();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded on the empty DTO's Info, and that Info is returned in
                // place of a printer status.
                valRet.Info.InfoError(ex);
                return valRet.Info; 
            }

            return valRet.Info;
        }

        #endregion --ServiceSpooler EndPount

        #region --EndPoint Fiscal
        /// <summary>
        /// Returns the fiscal printer's identity data (TS1PrinterData) from the per-country query
        /// helper. C4000 uses the Panama helper. Unmatched combinations return a new empty
        /// TS1PrinterData.
        /// </summary>
        public TS1PrinterData GetSerialNumberFiscal()
        {
            TS1PrinterData TRec = new TS1PrinterData();

            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                return TQueryFiscal_FiscalVE.TGetInfoPrinter();

                            case "DO":
                                return TQueryFiscal_FiscalDO.TGetInfoPrinter();

                            case "PA":
                                return TQueryFiscal_FiscalPA.TGetInfoPrinter();
                        }
                        break;

                    case (int)TTipoFactory.fabc4000: //C4000
                        return TQueryFiscal_FiscalPA.TGetInfoPrinter(); 
                }
            }
            catch (Exception ex)
            {
                // On error, Modelo is set to an empty string and the exception is recorded on the
                // record's Info. The record is then returned and not rethrown.
                TRec.Modelo = "";
                TRec.Info.InfoError(ex);
            }

            return TRec;
        }


        /// <summary>
        /// Returns only the Data part (serial and registration number) of the per-country
        /// GetGenericValue result, and drops its status Info. Unmatched combinations return the
        /// empty GetGenericInfoValue created at the start.
        /// </summary>
        public GetGenericInfoValue GetSerialNumberFiscalEnc()
        {
            var TRec = new TClassGeneric_DTO<TInfoEstatus_DTO, GetGenericInfoValue>();
            TRec.Data = new GetGenericInfoValue();

            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();


                int value = Config.Fabricante;

                // Each match replaces TRec entirely with the helper's result, so TRec.Data below
                // is whatever that helper returned.
                switch (value)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                TRec = TQueryFiscal_FiscalVE.GetGenericValue();
                                break;

                            case "DO":
                                TRec = TQueryFiscal_FiscalDO.GetGenericValue();
                                break;

                            case "PA":
                                TRec = TQueryFiscal_FiscalPA.GetGenericValue();
                                break;
                        }
                        break;

                    case (int)TTipoFactory.fabc4000: //C4000
                        TRec = TQueryFiscal_FiscalPA.GetGenericValue(); 
                        break;
                }

                return TRec.Data;

            }
            catch (Exception ex)
            {
                // The error is recorded on TRec but not returned. The caller receives only a new
                // object whose serialNumber and registrationNumber are empty strings.
                TRec.Info.InfoError(ex);
                return new GetGenericInfoValue { serialNumber = "", registrationNumber = "" };
            }

        }

        /// <summary>
        /// Copies the serial and registration numbers from the per-country GetGenericValue result
        /// into an AdvancePostNumber. Only fabsucre with VE, DO or PA fills them in. Other
        /// manufacturers, C4000 included, get an AdvancePostNumber with no fields set.
        /// </summary>
        public AdvancePostNumber GetSerialNumberInfo()
        {
            var valRet = new AdvancePostNumber();

            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                if (Config.Fabricante == (int)TTipoFactory.fabsucre)
                {
                    switch (Config.Pais)
                    {
                        case "VE":
                            var respVE = TQueryFiscal_FiscalVE.GetGenericValue();
                            valRet.serialNumberCode = respVE.Data.serialNumber;
                            valRet.registrationNumber = respVE.Data.registrationNumber;
                            break;

                        case "DO":
                            var respDO = TQueryFiscal_FiscalDO.GetGenericValue();
                            valRet.serialNumberCode = respDO.Data.serialNumber;
                            valRet.registrationNumber = respDO.Data.registrationNumber;

                            break;

                        case "PA":
                            var respPA = TQueryFiscal_FiscalPA.GetGenericValue();
                            valRet.serialNumberCode = respPA.Data.serialNumber;
                            valRet.registrationNumber = respPA.Data.registrationNumber;

                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                // On any exception, message is set to "API Falló" and both numbers are set to
                // empty strings, so callers can tell a failure apart from a result with no data.
                valRet.message = "API Falló";
                valRet.serialNumberCode = string.Empty;
                valRet.registrationNumber = string.Empty;
                return valRet;
            }

            return valRet;
        }


        /// <summary>
        /// Imprime un Reporte de Operaciones fiscales
        /// </summary>
        public TOperacionFiscal_DTO TPrintReportOperrations(int?  CodeType, string DateStart, string DateEnd)
        {
            // valRet is returned only when no case matches or when an exception occurs. Otherwise
            // the factory's own TOperacionFiscal_DTO is returned directly.
            var valRet = new TOperacionFiscal_DTO();
            try
            {
                valRet.OK();
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                // Only fabsucre is handled. The report type and the date range strings are passed
                // unchanged to the country factory's PrintReportOperrations.
                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                using (var srp = new VE.TheFactory(Pais, Config))
                                {
                                    // The return inside the using block disposes the factory after
                                    // PrintReportOperrations has produced its result.
                                    return (srp.PrintReportOperrations(CodeType, DateStart, DateEnd));
                                }

                            case "DO":
                                using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                {
                                    return (srp.PrintReportOperrations(CodeType, DateStart, DateEnd)); 
                                }

                            case "PA":
                                using (var srp = new PA.TheFactory(this.Pais, this.Config))
                                {   
                                    return (srp.PrintReportOperrations(CodeType, DateStart, DateEnd));
                                }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                valRet.InfoError(ex);
            }
            return valRet;
        }

        #endregion EndPoint Fiscal

        #region --IFZ5400


        /// <summary>
        /// Imprime un Factura Mini completo
        /// </summary>
        public TInfo PostIFZ(int mTipo, TFactura_DTO6 mFact)
        {
            // The result is marked OK up front. Factory outcomes go to AsignarEstatus, so Tinfo
            // changes only if an exception is caught.
            TInfo Tinfo = new TInfo();
            Tinfo.OK();  
            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                var requestLog = JsonConvert.SerializeObject(mFact, Newtonsoft.Json.Formatting.Indented);
                // The indented invoice JSON is recorded on every call before dispatch, as in
                // PostMiniFacturaTotal.
                GrabarRequest(requestLog);

                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:

                        switch (Config.Pais)
                        {
                            case "VE":
                                using (var srp = new VE.TheFactory(Pais, Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;

                            case "DO":
                                using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;

                            case "PA":
                                using (var srp = new PA.TheFactory(this.Pais, this.Config))
                                {
                                    srp.PostMiniFactura(mTipo, mFact);
                                    AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                                }
                                break;
                        }
                        break;

                    // Unlike the other mini-invoice methods, C4000 here prints through
                    // TFactoryMain with Config.Pais instead of being rejected with an error code.
                    case (int)TTipoFactory.fabc4000: //C4000

                        using (var srp = new TFactoryMain(Config.Pais, this.Config))
                        {
                            srp.PostMiniFactura(mTipo, mFact);
                            AsignarEstatus(srp.Error, srp.Mensaje, srp.StatusCode, srp.Leer_Traza());
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                Tinfo.InfoError(ex,500);
            }

            return Tinfo;
        }



        #endregion --IF5400

        #region --Usuarios EndPoints

        /// <summary>
        /// Builds a TUser_MasterP from the current configuration (server key, printer path, and
        /// transfer user and password) and passes it to the per-country TUsuarios lookup. C4000
        /// uses the Panama lookup. Unmatched combinations return an empty DTO.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, TUserTrans> TGetUsuarios()
        { 
            var valRet = new TClassGeneric_DTO<TInfoEstatus_DTO, TUserTrans>();
            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                TUser_MasterP Master = new TUser_MasterP();
                // The Pais field is read here, after CargarPais has run, together with
                // configuration values that were reloaded on this same call.
                Master.Pais = Pais;
                Master.Code = Config.SrvKey;
                Master.CodeAux = Config.FacPrinter; //Path
                Master.Password1 = Config.UserTrans; //Usuario
                Master.Password2 = Config.PassTrans; //Password 

                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                return TUsuarios.TGetUsuarios_FiscalVE(Master);
                            case "DO":
                                return TUsuarios.TGetUsuarios_FiscalDO(Master);
                            case "PA":
                                return TUsuarios.TGetUsuarios_FiscalPA(Master);
                        }
                        break;

                    case (int)TTipoFactory.fabc4000: //C4000
                        return TUsuarios.TGetUsuarios_FiscalPA(Master);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded on the Info of the empty DTO, which is then returned
                // with no user data.
                valRet.Info.InfoError(ex);
            }
            return valRet;
        }

        /// <summary>
        /// Same setup as TGetUsuarios, but it calls the TUsuarios ...Read_ lookups. Data is preset
        /// to an empty TUserTrans, so a caller never receives a null Data from this method's own
        /// fallback paths.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, TUserTrans> TGetUsuariosOut()
        {
            var valRet = new TClassGeneric_DTO<TInfoEstatus_DTO, TUserTrans>();
            var utrans = new TUserTrans();
            valRet.Data = utrans;
            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                TUser_MasterP Master = new TUser_MasterP();
                Master.Pais = Pais;
                Master.Code = Config.SrvKey;
                Master.CodeAux = Config.FacPrinter; //Path
                Master.Password1 = Config.UserTrans; //Usuario
                Master.Password2 = Config.PassTrans; //Password 

                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                return TUsuarios.TGetUsuariosRead_FiscalVE(Master);
                            case "DO":
                                return TUsuarios.TGetUsuariosRead_FiscalDO(Master);
                            case "PA":
                                return TUsuarios.TGetUsuariosRead_FiscalPA(Master);
                        }
                        break;

                    case (int)TTipoFactory.fabc4000: //C4000
                        return TUsuarios.TGetUsuariosRead_FiscalPA(Master);
                }
            }
            catch (Exception ex)
            {
                // The exception is not recorded on valRet. The caller receives the preset empty
                // TUserTrans with no error set.
                return valRet;
            }
            return valRet;
        }

        /// <summary>
        /// Overload that takes a caller-supplied TUser_MasterP and uses it unchanged in place of
        /// building one from the configuration. Routing and error handling match the parameterless
        /// TGetUsuarios.
        /// </summary>
        public TClassGeneric_DTO<TInfoEstatus_DTO, TUserTrans> TGetUsuarios(TUser_MasterP ouser)
        {
            var valRet = new TClassGeneric_DTO<TInfoEstatus_DTO, TUserTrans>();
            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                return TUsuarios.TGetUsuarios_FiscalVE(ouser);
                            case "DO":
                                return TUsuarios.TGetUsuarios_FiscalDO(ouser);
                            case "PA":
                                return TUsuarios.TGetUsuarios_FiscalPA(ouser);
                        }
                        break;

                    case (int)TTipoFactory.fabc4000: //C4000
                        return TUsuarios.TGetUsuarios_FiscalPA(ouser);
                }
            }
            catch (Exception ex)
            {
                valRet.Info.InfoError(ex);
            }
            return valRet;
        }



        #endregion --Usuarios EndPoint

        #region --ServicesPrintFiscalSonda

        /// <summary>
        /// Obtiene la factura fiscal pendiente por imprimir
        /// </summary>
        public TFactura_DTO6 GetFacturaFiscalImprimirSonda()
        {
            // Returns the next fiscal invoice waiting to be printed, from the VE or DO factory.
            // PA, C4000, any other combination, and any exception all return null.
            var valRet = new TInfoEstatus_DTO();
            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                // The status object valRet is used only in the catch block and never leaves the
                // method. A null result alone does not show whether an error occurred.
                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                using (var srp = new VE.TheFactory(Pais, Config))
                                {
                                    // The factory is disposed when the return leaves the using
                                    // block, after the pending invoice has been fetched.
                                    return srp.GetFacturaFiscalImprimirSonda();
                                }

                            case "DO":
                                using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                {
                                    return srp.GetFacturaFiscalImprimirSonda();
                                }
                        }
                        break;

                    case (int)TTipoFactory.fabc4000:
                        return null;
                }
            }
            catch (Exception ex)
            {
                valRet.OK();
                valRet.InfoError(ex);
                return null;
            }
            return null;
        }

        /// <summary>
        /// Obtiene la factura pendiente por enviar
        /// </summary>
        public TFactura_DTO6 GetFacturaEnviarSonda()
        {
            // Returns the next invoice waiting to be sent, from the VE or DO factory. The routing
            // and the null results match GetFacturaFiscalImprimirSonda.
            var valRet = new TInfoEstatus_DTO();
            try
            {
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                CargarPais();

                switch (Config.Fabricante)
                {
                    case (int)TTipoFactory.fabsucre:
                        switch (Config.Pais)
                        {
                            case "VE":
                                using (var srp = new VE.TheFactory(Pais, Config))
                                {
                                    return srp.GetFacturaEnviarSonda();
                                }

                            case "DO":
                                using (var srp = new TFactoryMain(Config.Pais, this.Config))
                                {
                                    return srp.GetFacturaEnviarSonda();
                                }
                        }
                        break;

                    // C4000 has no pending-send source and always gets null. The same applies to
                    // PA under fabsucre, which reaches the null at the end of the method.
                    case (int)TTipoFactory.fabc4000:
                        return null;
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded on a local status object that is then discarded, and
                // the caller receives null.
                valRet.OK();
                valRet.InfoError(ex);
                return null;
            }
            return null;
        }

        #endregion --ServicesPrintFiscalSonda

    }
}
