/*
 * Sends sales and other documents to a fiscal printer, choosing a driver by the configured
 * manufacturer, protocol and country code. Print checks the sale, records its JSON and queues it.
 * When online it also marks the document in SAINT, then polls the shared queue once a second until
 * this sale's key is at the head; there Print_Last settles pending Z or X reports for the sale's
 * merchants before Print_Sale sends the invoice. The reprint, printer-number and non-fiscal calls
 * reload Config and call SetConexion before choosing a driver, and most driver paths fold the
 * device's error, message, status and trace into a TInfoEstatus_DTO. The methods share instance
 * fields such as Config, Fact, Pais and NumeroP, so Print must fill them before Print_Sale runs.
 */
using System;

using System.Threading.Tasks;

using Newtonsoft.Json;

using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.DAL;

using GarnoVio.Project;
using GarnoVio.Project.Model;
using GarnoVio.Spooler.DTO;


namespace GarnoVio.Spooler
{
    public partial class TPublic
        : TBase_ExecScript_DAL
    {
        /// <summary>
        /// A failed SAINT update, a failed Print_Last or a queue timeout removes the sale from the
        /// queue again, while a queue read error with code 2 or another non-zero code leaves it
        /// there. nOpcion reaches Print_Sale unchanged except that 10 becomes 1.
        /// </summary>
        public TInfoEstatus_DTO Print(string sKey, string sNewKey, PrintJson objP, short nOpcion = 0, bool bIsOffline = false)
        {
            TInfoEstatus_DTO objR = new TInfoEstatus_DTO();
            // nEstatus becomes 0 only after a successful SAINT status update, and that value alone
            // lets the queue wait and the printing run.
            int nEstatus = -1;
            int nCont = 100;

            try
            {
                objR.OK();
                // A missing SAINT connection stops the call only when TCnfg.IsSyncWithSaint is set
                // and the call is online; otherwise processing goes on with the empty connection.
                if (THelperValidate.TIsNullOrEmpty(objP.Conex_SAINT))
                {
                    #region Verifica Sincronización con el SAINT
                    if (TCnfg.IsSyncWithSaint && !bIsOffline)
                    {
                        objR.InternalServerError("No se ha establecido la Conexión con el SAINT", TTypeError.TVal, "");
                        // Jumps to the empty label at the end of the try block, so the error
                        // result is returned and the finally pause still runs.
                        goto Salir;
                    }
                    #endregion
                }

                #region Verificar Json de Venta
                // The three checks are exclusive, so only the first missing piece is reported, and
                // in each of these cases nothing is stored, queued or printed.
                if (THelperValidate.TIsNull(objP.Config))
                {
                    objR.InternalServerError("No se ha especificado los datos de Configuración de la Impr. Fiscal", TTypeError.TVal, "");
                }
                else if (THelperValidate.TIsNull(objP.Fact))
                {
                    objR.InternalServerError("No se ha especificado la Factura a la cual se le aplicará este movimiento", TTypeError.TVal, "");
                }
                else if (THelperValidate.TIsNull(objP.Fact.ITEMFAC))
                {
                    objR.InternalServerError("No se ha especificado los items de la factura", TTypeError.TVal, "");
                }
                else
                {
                    #region Insertar Transacciones en la Base de Datos & Actualizar Estado del Documento a Cola de Envio
                    // Key, JsonFact, Config and Fact are instance state read later by Print_Last
                    // (Key) and Print_Sale (Config, Fact, JsonFact), so they must be set before
                    // those calls.
                    Key = sKey;
                    NewKey = sNewKey;

                    // The key is stamped on the request before serialising, so the stored JSON
                    // carries it.
                    objP.Key = sKey;
                    JsonFact = THelperJson.TSerializeObjectOrDefault(objP, "Error al Deserializar la Factura");

                    //Set Datos a los Campos Privados
                    this.Conex_SAINT = objP.Conex_SAINT;
                    // The configuration used for printing is read from GeneralConfig; objP.Config
                    // is only checked for presence above.
                    this.Config = CalvoTia.Config.GeneralConfig.GetConf();
                    this.Fact = objP.Fact;
                    this.NumeroD = objP.Fact.NumeroD;
                    this.TipoFac = objP.Fact.TipoFac;
                    this.CodSucu = objP.Fact.CodSucu;

                    // The offline flag is set on the invoice before it is written to the trace
                    // under sNewKey and to the stored JSON under sKey.
                    objP.Fact.IsOffLine = bIsOffline;
                    var oR = THelperApp.TUpdateJsonHomogTrace(sNewKey, objP);
                    var oR_2 = THelperApp.TUpdateJsonHomog(sKey, objP);
                    // Queue insertion happens before the status update and the wait loop; a failed
                    // status update takes the sale out of the queue again.
                    var oR_3 = THelperApp.TInsertQueueIF(sKey);

                    // Offline calls skip the SAINT update, so nEstatus stays -1 and the method
                    // returns OK after queueing, without waiting or printing.
                    if (!bIsOffline)
                    {
                        //Actualiza el Estado del Documento en el SAINT
                        if (this.TUpdateStatus_ImprFiscal(NumeroD, TipoFac, CodSucu))
                        {
                            nEstatus = 0;
                            objR.OK();
                        }
                        else
                        {
                            objR.InternalServerError("No se pudo actualizar el Estado del Documento en el SAINT", TTypeError.TBusiness, "");
                            oR_3 = THelperApp.TDeleteSaleQueueIF(sKey);
                        }
                    }
                    #endregion

                    if (nEstatus == 0)
                    {
                        // Pais is cached on the instance here; TRePrintDoc, GetPrinterFiscal_NumP
                        // and PrintNoFiscal pass this field to their drivers.
                        if (!THelperValidate.TIsNull(Config))
                            Pais = Config.Pais;

                        #region Lectura de Venta
                        int nIntento = 0;
                        // Wait up to nCont (100) rounds, one second apart, for this sale to reach
                        // the head of the fiscal queue: about 100 seconds before giving up with
                        // an error, the sale removed from the queue and nothing printed.
                        while (nIntento < nCont)
                        {
                            objR.OK();

                            //Verificar Estatus a la Cola de Envio
                            var oR5 = THelperApp.TGetSaleQueueIF(nIntento);
                            // Item1 is a status code, and 0 means the head of the queue was read
                            // into Item3. Any non-zero code ends the loop by setting nIntento to
                            // nCont: code 5 ends it with OK, so Print_Sale still runs, while code
                            // 2 and every other code end it with an error.
                            if (oR5.Item1 != 0)
                            {
                                nIntento = nCont;
                                if (oR5.Item1 == 2) //SQL 
                                    objR.InternalServerError(oR5.Item2, TTypeError.TBusiness, "");
                                else if (oR5.Item1 == 5) //TimeOut
                                {
                                    objR.OK();
                                }
                                else //Generico
                                {
                                    objR.InternalServerError(TMsg.TNo_Conectividad3, TTypeError.TBusiness, "");
                                }
                            }
                            else if (oR5.Item3.Key == sKey)
                            {
                                nIntento = nCont;
                                objR = this.Print_Last();

                                if (!objR.IsOK) //Si no está OK, Eliminar de la Cola de Envio
                                {
                                    oR_3 = THelperApp.TDeleteSaleQueueIF(sKey);
                                }
                            }
                            else
                            {
                                // Another sale is still ahead; once the last allowed round has
                                // passed, the wait ends with a timeout error.
                                nIntento += 1;
                                System.Threading.Thread.Sleep(1000);
                                if (nIntento >= nCont)
                                {
                                    objR.InternalServerError("Tiempo de espera agotado en la Cola de Envio", TTypeError.TBusiness, "");
                                    oR_3 = THelperApp.TDeleteSaleQueueIF(sKey);
                                }
                            }
                        }

                        if (objR.IsOK)
                        {
                            if (objR.IsOK)
                            {
                                // Option 10 is handed to Print_Sale as 1; every other value passes
                                // through unchanged.
                                if (nOpcion == 10)
                                    nOpcion = 0x1;

                                objR = this.Print_Sale(nOpcion);
                            }
                        }
                        #endregion
                    }
                }
                #endregion
            Salir:;
            }
            catch (Exception exError)
            {
                // An exception thrown in any step above becomes an internal server error result
                // carrying the exception.
                objR.InternalServerError(exError, TMsg.TException, "");
            }
            finally
            {
                // A fixed 250 ms pause runs on every exit, including validation errors and
                // exceptions.
                System.Threading.Thread.Sleep(250);
            }

            return objR;
        }

        /// <summary>
        /// Runs the Z or X reports still pending for the merchants tied to this.Key, in the order
        /// the lookup returns them. Returns OK when the lookup fails (non-zero Item1), finds no
        /// merchants, or every pending report succeeds; it stops at the first report that fails and
        /// returns that result.
        /// </summary>
        private TInfoEstatus_DTO Print_Last()
        {
            TInfoEstatus_DTO objR = new TInfoEstatus_DTO();
            objR.OK();

            try
            {
                //Buscar Merchant
                var oR2 = THelperApp.TGetMerchantBySale(this.Key);
                if (oR2.Item1 == 0)
                {
                    foreach (TMerchant_Model objM in oR2.Item3)
                    {
                        objR.OK();

                        //No Enviado & Falta por Imprimir Z
                        if (!objM.StatusIF || !objM.StatusSQL)
                        {
                            // Type values other than 0 and 1 print nothing and leave the result
                            // OK.
                            if (objM.Type == 0) //Z
                            {
                                objR = this.TPrint_Z2(objM);
                            }
                            else if (objM.Type == 1) //X
                            {
                                objR = this.TPrint_X2(objM);
                            }

                            //Existe Algún Estatus de Error en la Reducción Z
                            if (!objR.IsOK)
                                break;
                        }
                    }
                }
            }
            catch (Exception exE)
            {
                // Only the exception message is kept here, while the other catch blocks pass the
                // whole exception.
                objR.InternalServerError(exE.Message, TTypeError.TException, "");
            }

            return objR;
        }

        /// <summary>
        /// Sends this.Fact to the driver chosen from Config after SetConexion. Each driver is
        /// disposed by its using block once ValidarResultado has copied its error, message, status
        /// code, trace and Z, P and F numbers into objR. A manufacturer or country code with no
        /// case leaves objR OK and prints nothing.
        /// </summary>
        private TInfoEstatus_DTO Print_Sale(short nOpcion)
        {
            TInfoEstatus_DTO objR = new TInfoEstatus_DTO();

            try
            {
                objR.OK();
                SetConexion();

                switch (Config.Fabricante)
                {
                    #region Fabricante - Active
                    case TFabricante.TFabActive:

                        // Every Active protocol value reaches the same country switch, because
                        // T2DF801 shares its case with default.
                        switch (Config.Prot_Active)
                        {
                            #region Protocolo - Active 
                            case TProtocolo_Active.T2DF801:
                            default:

                                switch (Config.Pais)
                                {
                                    #region Imp. Fiscal IF de Venezuela & Domicana
                                    case "VE":

                                        // For SPTipoProv 2, PrintComp_Sitef runs with the
                                        // invoice's SPLote before the invoice is printed; its
                                        // result does not affect objR.
                                        if (Fact?.SPTipoProv == 2) //Vale de Combustible en Estación de Servicio
                                        {
                                            var oRS = PrintComp_Sitef(Fact?.SPLote);
                                        }

                                        using (var iF = new VE.TheFactory(Config?.Pais, Config, Fact))
                                        {
                                            // The driver's Print result is the base, which
                                            // ValidarResultado then updates by ref with the
                                            // device's outcome.
                                            objR = iF.Print();

                                            ValidarResultado(iF.Error, iF.Mensaje, iF.StatusCode, iF.Leer_Traza(), iF.NumeroZ, iF.NumeroP, iF.NumeroF, ref objR);
                                        }
                                        break;
                                    #endregion

                                    #region Imp. Fiscal DO de Domicana
                                    case "DO":
                                        using (var iF2 = new DO.TheFactory(Config?.Pais, Config, Fact))
                                        {
                                            objR = iF2.Print();

                                            ValidarResultado(iF2.Error, iF2.Mensaje, iF2.StatusCode, iF2.Leer_Traza(), iF2.NumeroZ, iF2.NumeroP, iF2.NumeroF, ref objR);
                                        }
                                        break;
                                    #endregion

                                    #region Imp. Fiscal PA
                                    case "PA":

                                        using (var iF3 = new PA.TheFactory(Config?.Pais, Config, Fact))
                                        {
                                            // Only the PA driver receives the serialised request
                                            // JSON, together with the trace switch from TCnfg,
                                            // before printing.
                                            iF3.Traza(JsonFact, TCnfg.IsTrazabilidad);
                                            objR = iF3.Print();

                                            ValidarResultado(iF3.Error, iF3.Mensaje, iF3.StatusCode, iF3.Leer_Traza(),
                                                iF3.NumeroZ, iF3.NumeroP, iF3.NumeroF, ref objR);
                                        }
                                        break;
                                    #endregion
                                }

                                break;
                            #endregion
                        }

                        break;
                    #endregion

                    #region Fabricante - Bematech
                    case TFabricante.TFabBematech: //BEMATECH

                        using (var iF4 = new TBemaTECH(Config?.Pais, Config, Fact))
                        {
                            objR = iF4.Print();

                            ValidarResultado(iF4.Error, iF4.Mensaje, iF4.StatusCode, iF4.Leer_Traza(), iF4.NumeroZ, iF4.NumeroP, iF4.NumeroF, ref objR);
                        }
                        break;
                    #endregion

                    #region Fabricante - SeWoo
                    case TFabricante.TFabSeWoo: //SeWoo

                        using (var iF5 = new SeWoo.PA.TSeWoo(Config?.Pais, Config, Fact))
                        {
                            // The SeWoo print result is kept in oR1 and never assigned to objR;
                            // objR reflects only what ValidarResultado derives from the driver's
                            // properties.
                            var oR1 = iF5.Print();
                            ValidarResultado(iF5.Error, iF5.Mensaje, iF5.StatusCode, iF5.Leer_Traza(), iF5.NumeroZ, iF5.NumeroP, iF5.NumeroF, ref objR);
                        }
                        break;
                        #endregion
                }

            }
            catch (Exception exE)
            {
                objR.InternalServerError(exE, TMsg.TException, "");
            }

            return objR;
        }


        /// <summary>
        /// Reprints document nNumF of type sTipoFact (default "A") on an Active printer, choosing
        /// the driver by Config.Pais. The drivers are built with the Pais field, which only Print
        /// assigns, while the switch reads the freshly loaded Config.Pais. Any other manufacturer
        /// or country leaves the result OK.
        /// </summary>
        public TInfoEstatus_DTO TRePrintDoc(int nNumF, string sTipoFact = "A")
        {
            TInfoEstatus_DTO objR = new TInfoEstatus_DTO();

            try
            {
                objR.OK();
                Config = CalvoTia.Config.GeneralConfig.GetConf();

                SetConexion();

                switch (Config.Fabricante)
                {
                    #region Fabricante - Active
                    case TFabricante.TFabActive:

                        switch (Config.Prot_Active)
                        {
                            #region Protocolo - Active 
                            case TProtocolo_Active.T2DF801:
                            default:

                                switch (Config.Pais)
                                {
                                    #region Imp. Fiscal IF de Venezuela & Domicana
                                    case "VE":

                                        using (var iF = new VE.TheFactory(Pais, Config))
                                        {
                                            iF.RePrintDoc(nNumF, sTipoFact);
                                            ValidarResultado(iF.Error, iF.Mensaje, iF.StatusCode, iF.Leer_Traza(), ref objR);
                                        }
                                        break;
                                    #endregion

                                    #region Imp. Fiscal DO de Domicana
                                    case "DO":

                                        using (var iF2 = new DO.TheFactory(Pais, Config))
                                        {
                                            iF2.RePrintDoc(nNumF, sTipoFact);
                                            ValidarResultado(iF2.Error, iF2.Mensaje, iF2.StatusCode, iF2.Leer_Traza(), ref objR);
                                        }
                                        break;
                                    #endregion

                                    #region Imp. Fiscal PA de Panama
                                    case "PA":

                                        using (var iF3 = new PA.TheFactory(Pais, Config))
                                        {
                                            iF3.RePrintDoc(nNumF, sTipoFact);
                                            ValidarResultado(iF3.Error, iF3.Mensaje, iF3.StatusCode, iF3.Leer_Traza(), ref objR);
                                        }
                                        break;
                                        #endregion
                                }

                                break;
                            #endregion

                        }

                        break;
                    #endregion

                    #region Fabricante - Bematech
                    case TFabricante.TFabBematech: //BEMATECH

                        // Bematech gets no reprint here; the result is set to status 100 with the
                        // TContinuar error and the TDesc message.
                        objR.StatusCode = TStatusCodes.Status100Continue;
                        objR.Error = TMsg.TContinuar;
                        objR.Mensaje = TMsg.TDesc;
                        break;
                    #endregion
                }
            }
            catch (Exception exE)
            {
                objR.InternalServerError(exE, TMsg.TException, "");
            }

            return objR;
        }

        /// <summary>
        /// Creates a cold task and T.Start() schedules it on TaskScheduler.Current. TRePrintDoc
        /// still writes this instance's Config, so concurrent calls on the same object share that
        /// state.
        /// </summary>
        public Task<TInfoEstatus_DTO> RePrintDoc(int nNumF, string sTipoFact = "A")
        {
            Task<TInfoEstatus_DTO> T = new Task<TInfoEstatus_DTO>(() => { return this.TRePrintDoc(nNumF, sTipoFact); });
            T.Start();
            return T;
        }

        #region Reducción Z 
        /// <summary>
        /// Same pattern as RePrintDoc: T_Print_Z runs for report number nNumZ inside a task started
        /// on TaskScheduler.Current.
        /// </summary>
        public Task<TInfoEstatus_DTO> GetRePrintZ(int nNumZ)
        {
            Task<TInfoEstatus_DTO> T = new Task<TInfoEstatus_DTO>(() => { return this.T_Print_Z(nNumZ, false); });
            T.Start();
            return T;
        }

        #endregion

        /// <summary>
        /// Asks the configured driver for the printer number and copies it into this.NumeroP; the
        /// returned DTO carries only the device's error, message, status and trace. A null Config
        /// stops early with a 500 result, Bematech gets status 100, and other manufacturers or
        /// countries leave the result OK and NumeroP unchanged.
        /// </summary>
        public TInfoEstatus_DTO GetPrinterFiscal_NumP()
        {
            TInfoEstatus_DTO objR = new TInfoEstatus_DTO();
            try
            {
                objR.OK();

                //Lectura de Config
                Config = CalvoTia.Config.GeneralConfig.GetConf();
                #region Verificar Config
                if (THelperValidate.TIsNull(Config))
                {
                    ValidarResultado(TMsg.TError, TMsg.T_E_NoConfig, TStatusCodes.Status500InternalServerError, "", ref objR);
                    // Skips the driver call with the no-config error already written into objR.
                    goto Salir;
                }
                #endregion

                SetConexion();

                switch (Config.Fabricante)
                {
                    #region Fabricante - Active
                    case TFabricante.TFabActive:

                        switch (Config.Prot_Active)
                        {
                            #region Protocolo - Active - 2DF801
                            case TProtocolo_Active.T2DF801:
                            default:

                                switch (Config.Pais)
                                {
                                    #region Imp. Fiscal IF de Venezuela
                                    case "VE":

                                        using (var iF = new VE.TheFactory(Pais, Config))
                                        {
                                            iF.GetPrinterFiscal_NumP();
                                            // NumeroP is copied before ValidarResultado runs, so
                                            // it is stored even when the driver reports an error.
                                            this.NumeroP = iF.NumeroP;

                                            ValidarResultado(iF.Error, iF.Mensaje, iF.StatusCode, iF.Leer_Traza(), ref objR);
                                        }
                                        break;
                                    #endregion

                                    #region Imp. Fiscal DO de Domicana
                                    case "DO":

                                        using (var iF2 = new DO.TheFactory(Pais, Config))
                                        {
                                            iF2.GetPrinterFiscal_NumP();
                                            this.NumeroP = iF2.NumeroP;

                                            ValidarResultado(iF2.Error, iF2.Mensaje, iF2.StatusCode, iF2.Leer_Traza(), ref objR);
                                        }
                                        break;
                                    #endregion

                                    #region Imp. Fiscal PA de Panamá
                                    case "PA":

                                        using (var iF3 = new PA.TheFactory(Pais, Config))
                                        {
                                            iF3.GetPrinterFiscal_NumP();
                                            this.NumeroP = iF3.NumeroP;

                                            ValidarResultado(iF3.Error, iF3.Mensaje, iF3.StatusCode, iF3.Leer_Traza(), ref objR);
                                        }
                                        break;
                                        #endregion
                                }

                                break;
                            #endregion
                        }

                        break;
                    #endregion

                    #region Fabricante - Bematech
                    case TFabricante.TFabBematech: //BEMATECH

                        objR.StatusCode = TStatusCodes.Status100Continue;
                        objR.Error = TMsg.TContinuar;
                        objR.Mensaje = TMsg.TDesc;
                        break;
                    #endregion
                }

            Salir:;
            }
            catch (Exception exE)
            {
                objR.InternalServerError(exE, TMsg.TException, "");
            }

            return objR;
        }


        /// <summary>
        /// Prints a non-fiscal ticket. A null or empty ticket returns code -2 with HTTP 422 before
        /// any configuration is read. Active drivers take the ticket split into parts, while
        /// Bematech and SeWoo take the raw string, and every handled path logs the driver trace
        /// under TMsg.TFac_NoFiscal.
        /// </summary>
        public TInfoEstatus_DTO PrintNoFiscal(string sTicket)
        {
            if (THelperValidate.TIsNullOrEmpty(sTicket))
                return new TInfoEstatus_DTO(-2, TMsg.TVal_MsgRequest, System.Net.HttpStatusCode.UnprocessableEntity, TTypeError.TVal, "");

            // Splits on the "<T" marker and drops empty pieces, so "<T1 x<T2 y" gives "1 x" and "2
            // y"; the marker itself is not kept.
            var sTK = sTicket.Split(new string[] { "<T" }, StringSplitOptions.RemoveEmptyEntries);

            var objR = new TInfoEstatus_DTO();

            try
            {
                objR.OK();

                //Lectura de Config
                Config = CalvoTia.Config.GeneralConfig.GetConf();

                SetConexion();

                switch (Config.Fabricante)
                {
                    #region Fabricante - Active
                    case TFabricante.TFabActive: //Active

                        // Unlike the other entry points, the Active path here ignores
                        // Config.Prot_Active and switches on the country directly.
                        switch (Config.Pais)
                        {
                            #region Imp. Fiscal IF de Venezuela
                            case "VE":

                                using (var iF = new VE.TheFactory(Pais, Config))
                                {
                                    iF.FactNoFiscal(sTK);
                                    // The result is rebuilt from the driver's error, message and
                                    // status and is tagged TTypeError.TException whatever the
                                    // outcome.
                                    objR = new TInfoEstatus_DTO(iF.Error, iF.Mensaje, iF.StatusCode, TTypeError.TException, "");

                                    Traza(TMsg.TFac_NoFiscal, iF.Leer_Traza());
                                }
                                break;
                            #endregion

                            #region Imp. Fiscal DO de Domicana
                            case "DO":

                                using (var iF2 = new DO.TheFactory(Pais, Config))
                                {
                                    iF2.FactNoFiscal(sTK);
                                    objR = new TInfoEstatus_DTO(iF2.Error, iF2.Mensaje, iF2.StatusCode, TTypeError.TException, "");

                                    Traza(TMsg.TFac_NoFiscal, iF2.Leer_Traza());
                                }
                                break;
                            #endregion

                            #region Imp. Fiscal Panama
                            case "PA":

                                using (var iF3 = new PA.TheFactory(Pais, Config))
                                {
                                    iF3.FactNoFiscal(sTK);
                                    objR = new TInfoEstatus_DTO(iF3.Error, iF3.Mensaje, iF3.StatusCode, TTypeError.TException, "");

                                    Traza(TMsg.TFac_NoFiscal, iF3.Leer_Traza());
                                }
                                break;
                                #endregion
                        }

                        break;
                    #endregion

                    #region Fabricante - Bematech
                    case TFabricante.TFabBematech: //BEMATECH

                        using (var iF4 = new TBemaTECH(Pais, Config))
                        {
                            int nOut = 0;
                            // The int returned by PrintNoFiscal is not used; the result comes from
                            // the driver's properties.
                            nOut = iF4.PrintNoFiscal(sTicket);

                            objR = new TInfoEstatus_DTO(iF4.Error, iF4.Mensaje, iF4.StatusCode, TTypeError.TException, "");

                            Traza(TMsg.TFac_NoFiscal, iF4.Leer_Traza());
                        }
                        break;
                    #endregion

                    #region Fabricante - SeWoo
                    case TFabricante.TFabSeWoo:

                        using (var iF5 = new SeWoo.PA.TSeWoo(Pais, Config))
                        {
                            int nOut2 = 0;
                            // For SeWoo the result stays the OK set at the start, whatever the
                            // driver reports; only the trace is recorded.
                            nOut2 = iF5.PrintNoFiscal(sTicket);

                            Traza(TMsg.TFac_NoFiscal, iF5.Leer_Traza());
                        }
                        break;
                    #endregion

                    // Any manufacturer without a case gets an error result and nothing is printed.
                    default:
                        objR.InternalServerError(TMsg.TError, "Fabricante no soportado", TTypeError.TVal, "");
                        break;
                }
            }
            catch (Exception exE)
            {
                objR.InternalServerError(exE, TMsg.TException, "");
            }

            return objR;
        }
    }
}
