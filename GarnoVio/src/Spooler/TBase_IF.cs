/*
 * Base class for fiscal-printer drivers. Derived classes supply the device I/O: opening the port,
 * sending commands, and reading state, serial and counters. This class runs the shared flow around
 * that I/O. Each public operation resets the inherited status with OK() and runs Validador, which
 * checks the country, opens the printer, reads its state and, by default, loads per-model limits
 * into MaxIF and Tp. The operation goes on only while IsOK still holds. Failures are recorded in
 * the inherited status fields instead of being thrown, and the steps pass data to each other
 * through instance state such as Estado, Serial, NumeroP, NumeroZ, MaxIF and Tp.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading;
using System.IO.Ports;
using GarnoVio.Spooler.DTO;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.DTO;
using QRCoder;
using System.Drawing.Imaging;
using System.Management;
using System.Net.NetworkInformation;


namespace GarnoVio.Spooler
{
    /// <summary>
    /// The class inherits the status object, so OK(), IsOK, Error, Mensaje and StatusCode on this
    /// instance form one running status. Every step both writes it and reads it to decide whether
    /// the next step may run.
    /// </summary>
    public abstract class TBase_IF : TInfoEstatus_DTO
    {
        /// <summary>
        /// Read by GetMaxSt (MaxItSt) and GetTopes (UpFirm). GetMaxSt checks for null first, but
        /// GetTopes does not, so a null Config there ends in its NullReferenceException handler.
        /// </summary>
        protected virtual TConf Config { get; set; } = new TConf();
        protected virtual SAFACT Fact { get; set; } = new SAFACT();
        public virtual string ModeloImp { get; set; } = "";
        /// <summary>
        /// Has no initializer, so it stays null until a derived class fills it. ValidarEImprimir
        /// indexes it with Constant.PRINT, and a null array or missing entry is caught there and
        /// reported as a server error.
        /// </summary>
        public virtual string[] Estado { get; set; }
        public virtual string Serial { get; set; } = "";
        /// <summary>
        /// Per-model maximum lengths (RS, Com, Item), replaced as a whole by each GetMaxSt call.
        /// </summary>
        protected virtual MaxString MaxIF { get; set; } = new MaxString();
        /// <summary>
        /// Per-model amount limits (MaxZ, MaxDoc, MaxItem), replaced as a whole by each GetTopes
        /// call.
        /// </summary>
        protected virtual Topes Tp { get; set; } = new Topes();
        public virtual string NumeroZ { get; set; } = "";
        public virtual string NumeroP { get; set; } = "";
        public virtual string NumeroF { get; set; } = "";
        public virtual string Pais { get; set; } = "";
        /// <summary>
        /// Compared with Pais in ValidarPais. It defaults to empty, so unless a derived class
        /// assigns it, any non-empty Pais fails validation and blocks every operation that runs
        /// Validador.
        /// </summary>
        protected internal string PaisInterno { get; set; } = "";
        public static readonly string sMsgB = "============================================\n";
        public decimal _dAcumMonto = 0.00M;
        public decimal _dAmountPayable = 0.00M;
        public bool _bIsValid = false;
        public bool _bIsValidateDataIF = false;

        /// <summary>
        /// Every constructor first resets the status to OK, so a new instance starts out valid.
        /// </summary>
        public TBase_IF(string sPais)
        {
            OK();
            // Sets the culture of the calling thread, not only of this object, so parsing and
            // formatting on that thread after construction follow Constant.sCultura.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Constant.sCultura);
            Pais = sPais;
        }

        /// <summary>
        /// This overload is the only one that replaces both Config and Fact. The overload below
        /// keeps the default empty SAFACT.
        /// </summary>
        public TBase_IF(string sPais, TConf oConfig, SAFACT oFact)
        {
            OK();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Constant.sCultura);
            Config = oConfig;
            Fact = oFact;
            Pais = sPais;
        }

        public TBase_IF(string sPais, TConf oConfig)
        {
            OK();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Constant.sCultura);
            Config = oConfig;
            Pais = sPais;
        }

        /// <summary>
        /// Sends one raw command string to the device and reports success as a bool. FactNoFiscal
        /// uses it for each line and for the closing command.
        /// </summary>
        public abstract bool TFSendCM(string sComando, string sTraza = "");
        /// <summary>
        /// Validador calls this with Constant.PRINT before reading the printer state, and must find
        /// IsOK still true afterwards to continue.
        /// </summary>
        public abstract void Open(short nOpc = 0);
        public abstract void Close();
        /// <summary>
        /// Called only from ValidarEImprimir, after validation has passed and when the printer
        /// state allows printing.
        /// </summary>
        public abstract void PrintDoc();
        /// <summary>
        /// Runs the full print path: Validador, then ValidarEImprimir, which calls PrintDoc. Any
        /// failure is copied into the returned DTO tagged as ERROR_UNAUTHORIZED, and exceptions
        /// become an internal server error on that DTO.
        /// </summary>
        public virtual TInfoEstatus_DTO Print()
        {
            TInfoEstatus_DTO oRet = new TInfoEstatus_DTO();
            oRet.OK();

            try
            {

                // The local DTO is replaced by Validador's result, and the success check below
                // reads this instance's status, which the validation steps set.
                oRet = Validador();
                if (IsOK)
                {
                    ValidarEImprimir();
                    if (!IsOK)
                        oRet.InfoEstatus(Error, Mensaje, StatusCode, (TTypeError)Constant.ERROR_UNAUTHORIZED, Msg.sSE);
                }
                else
                    oRet.InfoEstatus(Error, Mensaje, StatusCode, (TTypeError)Constant.ERROR_UNAUTHORIZED, Msg.sSE);
            }
            catch (System.Exception oErr)
            {
                oRet.InternalServerError(oErr, nameof(Print), Msg.sSE);
                // The second argument to Traza is a flag taken from the trace-level constant, so
                // whether this is logged depends on Constant.TRAZA_NIVEL_ERROR being 1.
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_ERROR)==1);
            }
            return oRet;
        }

        /// <summary>
        /// Validates in a fixed order: country, open port, printer state, and then, when nOpcion is
        /// 0, the model limits. Each step runs only if the one before left IsOK true. The first
        /// failing step has its Error, Mensaje and StatusCode copied into the returned DTO.
        /// </summary>
        protected virtual TInfoEstatus_DTO Validador(short nOpcion = 0)
        {
            TInfoEstatus_DTO oRet = new TInfoEstatus_DTO();
            oRet.OK();
            
            try
            {                
                Traza("Validar antes de imp.", (Constant.TRAZA_NIVEL_TP==1));
                ValidarPais();
                if (IsOK)
                {
                    Traza("Imprimir", (Constant.TRAZA_NIVEL_TP==1));
                    Open(Constant.PRINT);
                    if (IsOK)
                    {
                        Traza("EstadoIF", (Constant.TRAZA_NIVEL_TP==1));
                        GetEstado();
                        if(IsOK)
                        {
                            Traza("GetMaxSt", (Constant.TRAZA_NIVEL_TP==1));
                            // A non-zero nOpcion skips GetMaxSt and GetTopes, so MaxIF and Tp keep
                            // whatever values they held before. The IsOK checks then only see the
                            // status left by GetEstado.
                            if(nOpcion == 0)
                            {
                                GetMaxSt();                                                              
                            }
                            if(IsOK)
                            {
                                Traza("GetTopes", (Constant.TRAZA_NIVEL_TP==1));
                                if (nOpcion == 0)
                                {
                                    GetTopes();
                                }
                                if (IsOK)
                                {
                                    Traza("GETMAX", (Constant.TRAZA_NIVEL_TP==1));                                    
                                }
                                else
                                    oRet.InfoEstatus(Error, Mensaje, StatusCode, (TTypeError)Constant.ERROR_UNAUTHORIZED, Msg.sSE);
                            }
                            else
                                oRet.InfoEstatus(Error, Mensaje, StatusCode, (TTypeError)Constant.ERROR_UNAUTHORIZED, Msg.sSE);
                        }
                        else
                            oRet.InfoEstatus(Error, Mensaje, StatusCode, (TTypeError)Constant.ERROR_UNAUTHORIZED, Msg.sSE);
                    }
                    else
                        oRet.InfoEstatus(Error, Mensaje, StatusCode, (TTypeError)Constant.ERROR_UNAUTHORIZED, Msg.sSE);
                }
                else
                    oRet.InfoEstatus(Error, Mensaje, StatusCode, (TTypeError)Constant.ERROR_UNAUTHORIZED, Msg.sSE);
            }
            catch (System.Exception oErr)
            {
                oRet.InternalServerError(oErr, nameof(Validador), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_TP==1));
            }
            return oRet;
        }

        /// <summary>
        /// Always evaluates to false whatever port is given. A derived class must override it to
        /// report a successful open.
        /// </summary>
        public virtual bool OpenFpCtrl(string sPuerto)
        {
            return true == false;
        }

        public virtual void ValidarPais()
        {
            OK();
            // An exact, case-sensitive string comparison. On a mismatch the status becomes a
            // bad-request error, which stops Validador before the port is opened.
            if (PaisInterno != Pais)
            {
                base.InternalServerError(Msg.sERRVALPAISSP, (TTypeError)Constant.ERROR_BADREQUEST, Msg.sSE);
            }
        }
       
        /// <summary>
        /// Chooses maximum lengths for RS, Com and Item from ModeloImp. It then lets the
        /// configuration only lower the Item limit, never raise it.
        /// </summary>
        protected virtual void GetMaxSt()
        {
            OK();
            MaxString oMaxIF = new MaxString();
            try
            {
                Traza("Entrando a MaxSt", (Constant.TRAZA_NIVEL_TP==1));
                string sModImp = ModeloImp;
                switch (sModImp)
                {
                    case Constant.IMP_TALLY_T2_17:
                    case Constant.IMP_TALLY_T2_170:
                    case Constant.IMP_TALLY_T2_30:
                    case Constant.IMP_TALLY_T2_270:
                    case Constant.IMP_TALLY_T2_300:
                    case Constant.IMP_TALLY_T2_5:                        
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oMaxIF.RS = 3;
                        oMaxIF.Com = 3;
                        oMaxIF.Item = 21;
                    break;
                    case Constant.IMP_TMHKA_SP300:
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oMaxIF.RS = 30;
                        oMaxIF.Com = 150;
                        oMaxIF.Item = 70;
                    break;
                    case Constant.IMP_TMHKA_DISPLAY:
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oMaxIF.RS = 35;
                        oMaxIF.Com = 150;
                        oMaxIF.Item = 70;
                    break;
                    case Constant.IMP_TMHKA_THERMAL:                        
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oMaxIF.RS = 36;
                        oMaxIF.Com = 150;
                        oMaxIF.Item = 80;
                    break;
                    case Constant.IMP_XP58:
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oMaxIF.RS = 14;
                        oMaxIF.Com = 14;
                        oMaxIF.Item = 7;
                    break;
                    case Constant.IMP_TM_BIXOLON:                        
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oMaxIF.RS = 30;
                        oMaxIF.Com = 30;
                        oMaxIF.Item = 21;
                    break;
                    case Constant.IMP_TM_BIXOLON_T:                        
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oMaxIF.RS = 50;
                        oMaxIF.Com = 50;  
                        oMaxIF.Item = 80;
                    break;
                    // Any model not listed, including an empty ModeloImp, falls back to RS 51, Com
                    // 51 and Item 80.
                    default:
                        oMaxIF.RS = 51;
                        oMaxIF.Com = 51;
                        oMaxIF.Item = 80;
                    break;
                }
                if (Config != null)
                {
                    // Config.MaxItSt is used only when it is positive and below the model value.
                    // For a Tally model with Item 21, a MaxItSt of 15 gives 15, while 30 or 0
                    // keeps 21.
                    oMaxIF.Item = (Config.MaxItSt > 0) & (Config.MaxItSt < oMaxIF.Item) ? Config.MaxItSt : oMaxIF.Item;
                }
            }
            catch (NullReferenceException oErr)
            {
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_TP==1));
                InternalServerError(oErr, nameof(GetMaxSt), Msg.sSE);
            }
            catch (System.Exception oErr)
            {
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_TP==1));
                InternalServerError(oErr, nameof(GetMaxSt), Msg.sSE);
            }
            finally
            {
                // Runs even after an exception, so MaxIF is always replaced, keeping whatever
                // oMaxIF held when the error happened. A failure also sets Error to
                // Constant.INGEONLY1.
                MaxIF = oMaxIF;
                oMaxIF = null;
                if(!IsOK)
                    Error = Constant.INGEONLY1;
            }
        }

        /// <summary>
        /// Chooses the Z-report, document and item amount limits from ModeloImp. For some models
        /// the choice also depends on Config.UpFirm.
        /// </summary>
        protected virtual void GetTopes()
        {
            OK();
            Topes oT = new Topes();
            try
            {
                Traza("Entrando a Tope", (Constant.TRAZA_NIVEL_TP==1));
                string sModImp = ModeloImp;
                switch (sModImp)
                {
                    case Constant.IMP_TALLY_T2_17:
                    case Constant.IMP_TALLY_T2_170:
                    case Constant.IMP_TALLY_T2_30:
                    case Constant.IMP_TALLY_T2_270:
                    case Constant.IMP_TALLY_T2_300:
                    case Constant.IMP_TALLY_T2_5:
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oT.MaxZ = Convert.ToDecimal(Constant.ITOP_10R);
                        oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_10R);
                        // For Tally models the item limit is the same as the document limit.
                        oT.MaxItem = oT.MaxDoc;
                    break;
                    case Constant.IMP_TM_BIXOLON:
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oT.MaxZ = Convert.ToDecimal(Constant.ITOP_25R);
                        oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_50R);
                        oT.MaxItem = Convert.ToDecimal(Constant.ITOP_10R);
                    break;
                    case Constant.IMP_TM_BIXOLON_T:
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oT.MaxZ = Convert.ToDecimal(Constant.ITOP_25R);
                        oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_50R);
                        oT.MaxItem = Convert.ToDecimal(Constant.VFITEM);
                    break;
                    case Constant.IMP_XP58:
                        Traza(sModImp, (Constant.TRAZA_NIVEL_TP==1));
                        oT.MaxZ = Convert.ToDecimal(Constant.ITOP_80R);
                        // XP58 uses a literal for its document limit instead of a named constant.
                        oT.MaxDoc = Convert.ToDecimal(2000000000000);
                        oT.MaxItem = Convert.ToDecimal(Constant.ITOP_10R);
                    break;
                    case Constant.IMP_TMHKA_SP300:
                        oT.MaxZ = Convert.ToDecimal(Constant.ITOP_25R);
                        oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_25R);
                        oT.MaxItem = Convert.ToDecimal(Constant.ITOP_25R);
                    break;
                    case Constant.IMP_TMHKA_DISPLAY:
                        oT.MaxZ = Convert.ToDecimal(Constant.ITOP_25R);
                        oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_25R);
                        oT.MaxItem = Convert.ToDecimal(Constant.ITOP_25R);                        
                    break;
                    case Constant.IMP_TMHKA_THERMAL:
                        // Config is dereferenced here without a null check. A null Config sends
                        // control to the NullReferenceException handler, and Tp becomes a default
                        // Topes.
                        if (Config.UpFirm)
                        {
                            oT.MaxZ = Convert.ToDecimal(Constant.ITOP_25R);
                            oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxItem = Convert.ToDecimal(Constant.ITOP_35R);
                        }
                        else
                        {
                            oT.MaxZ = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_999999999999999999R);
                            oT.MaxItem = Convert.ToDecimal(Constant.ITOP_25R);
                        }
                    break;
                    case Constant.IMP_SRIHKA_BEMATECH:
                        // Both branches set the same three limits, so UpFirm does not change the
                        // result for this model. The same is true for the Epson case below.
                        if (Config.UpFirm)
                        {
                            oT.MaxZ = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxItem = Convert.ToDecimal(Constant.ITOP_5R);
                        }
                        else
                        {
                            oT.MaxZ = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxItem = Convert.ToDecimal(Constant.ITOP_5R);
                        }
                    break;
                    case Constant.IMP_TM_EPSON_FPGEN:
                        if (Config.UpFirm)
                        {
                            oT.MaxZ = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxItem = Convert.ToDecimal(Constant.ITOP_5R);
                        }
                        else
                        {
                            oT.MaxZ = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_5R);
                            oT.MaxItem = Convert.ToDecimal(Constant.ITOP_5R);
                        }
                    break;
                    // Any model not listed gets the widest document and Z limits, with an item
                    // limit of ITOP_80R.
                    default:
                        oT.MaxZ = Convert.ToDecimal(Constant.ITOP_999999999999999999R);
                        oT.MaxDoc = Convert.ToDecimal(Constant.ITOP_999999999999999999R);
                        oT.MaxItem = Convert.ToDecimal(Constant.ITOP_80R);
                    break;
                }    
            }
            catch (NullReferenceException oErr)
            {
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_TP==1));
                InternalServerError(oErr, nameof(GetTopes), Msg.sSE);
            }
            catch (System.Exception oErr)
            {
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_TP==1));
                InternalServerError(oErr, nameof(GetTopes), Msg.sSE);
            }
            finally
            {
                // Tp is replaced even on failure, as with MaxIF in GetMaxSt.
                Tp = oT;
                oT = null;
                if(!IsOK)
                    Error = Constant.INGEONLY1; 
            }            
        }
        
        /// <summary>
        /// Calls PrintDoc only when the printer state entry is sOK, sBUSY or sERROR.
        /// </summary>
        protected virtual void ValidarEImprimir()
        {            
            OK();
            try
            {
                Traza($"Estado: {Estado[Constant.PRINT]}", (Constant.TRAZA_NIVEL_TP==1)); 
                switch (Estado[Constant.PRINT])
                {
                    case Constant.sOK:
                    case Constant.sBUSY:
                    case Constant.sERROR:
                        Traza("Entrando a Imprimir", (Constant.TRAZA_NIVEL_TP==1)); 
                        PrintDoc();    
                    break;
                    // sREADY, like any other state value, leaves the document unprinted without
                    // setting an error, so the caller still sees success.
                    case Constant.sREADY:
                    default:
                    break;
                }                    
            }
            catch (NullReferenceException oErr)
            {
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_TP==1));
                InternalServerError(oErr, nameof(ValidarEImprimir), Msg.sSE);
            }
            catch (System.Exception oErr)
            {
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_TP==1));
                InternalServerError(oErr, nameof(ValidarEImprimir), Msg.sSE);
            }
        }

        /// <summary>
        /// Derives NumeroP from Serial, so Serial must be loaded first, as GetPrinterFiscal_NumP
        /// does. An empty Serial leaves NumeroP unchanged.
        /// </summary>
        public virtual void GetNumeroP()
        {
            OK();
            try
            {
                Traza($">>>>>Entrando a NumeroP.", (Constant.TRAZA_NIVEL_DEBUG==1));
                if (!THelperValidate.TIsNullOrEmpty(Serial))
                {
                    Traza("Extraer NumeroP.", (Constant.TRAZA_NIVEL_DEBUG==1));                    
                    // Takes the leftmost Constant.MAX_LEN_NUMP - 11 characters of the serial.
                    NumeroP = THelper.TLeft(Serial, Constant.MAX_LEN_NUMP - 11);
                    Traza($"NumeroP: {NumeroP}", (Constant.TRAZA_NIVEL_DEBUG==1));
                }
            }
            catch (NullReferenceException oErr)
            {
                InternalServerError(oErr, nameof(GetNumeroP), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            catch (System.Exception oErr)
            {
                InternalServerError(oErr, nameof(GetNumeroP), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            finally
            {
                if(!IsOK)
                    Error = Constant.INGEONLY1;                 
            }
        }

        /// <summary>
        /// Runs Validador with its default option, so the port is opened and the limits are loaded.
        /// It then invokes the caller's report action only if the status is still OK. A null action
        /// is caught as a NullReferenceException and reported.
        /// </summary>
        public virtual void PrintReporteX(Action oAct)
        {
            OK();
            try
            {
                // Success is judged from this instance's status, not from the returned DTO.
                TInfoEstatus_DTO oRet = Validador();
                if(IsOK)
                {                    
                    Traza($">>>>>PrintReporteX", (Constant.TRAZA_NIVEL_TP==1));
                    oAct();
                    Traza($"<<<<<PrintReporteX", (Constant.TRAZA_NIVEL_TP==1));
                }                
                
            }
            catch (NullReferenceException oErr)
            {
                InternalServerError(oErr, nameof(PrintReporteX), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            catch (System.Exception oErr)
            {
                InternalServerError(oErr, nameof(PrintReporteX), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }


        }

        /// <summary>
        /// Same flow as PrintReporteX, with the report command supplied by the caller through oAct.
        /// </summary>
        public virtual void PrintReporteZ(Action oAct)
        {
            OK();
            try
            {
                Validador();
                if(IsOK)
                {                    
                    Traza($">>>>>PrintReporteZ", (Constant.TRAZA_NIVEL_TP==1));
                    oAct();
                    Traza($"<<<<<PrintReporteZ", (Constant.TRAZA_NIVEL_TP==1));
                }                
                
            }
            catch (NullReferenceException oErr)
            {
                InternalServerError(oErr, nameof(PrintReporteZ), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            catch (System.Exception oErr)
            {
                InternalServerError(oErr, nameof(PrintReporteZ), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }


        }
        
        /// <summary>
        /// Validates first, then calls the derived GetSerial, and then GetNumeroP. The order
        /// matters because NumeroP is cut from the Serial that GetSerial stores.
        /// </summary>
        public virtual void GetPrinterFiscal_NumP()
        {
            OK();
            try
            {
                TInfoEstatus_DTO oRet = Validador();
                if(IsOK)
                {
                    Traza($">>>>>GetPrinterFiscal_NumP", (Constant.TRAZA_NIVEL_MEDIO==1));
                    GetSerial();
                    if (IsOK)
                    {
                        GetNumeroP();
                    }
                    
                    
                }                
            }
            catch (NullReferenceException oErr)
            {
                InternalServerError(oErr, nameof(GetPrinterFiscal_NumP), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            catch (System.Exception oErr)
            {
                InternalServerError(oErr, nameof(GetPrinterFiscal_NumP), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
        }

        /// <summary>
        /// Runs the caller's closing action without validating first. An exception is only traced,
        /// not recorded in the status, so IsOK stays as the action left it.
        /// </summary>
        public virtual void Close(Action oAct)
        {
            OK();
            try
            {
                Traza($">>>>>Close", (Constant.TRAZA_NIVEL_MEDIO==1));
                oAct();
                Traza($"<<<<<Close", (Constant.TRAZA_NIVEL_MEDIO==1));
                // Even with this return, the finally block still runs and sets Error when the
                // status is not OK.
                return;

            }
            catch (System.Exception oErr)
            {
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_TP==1));
                return;
            }
            finally
            {
                if(!IsOK)
                    Error = Constant.INGEONLY1;
            }
        }

        /// <summary>
        /// A helper for derived GetSerial overrides: the function supplied reads the serial from
        /// the device.
        /// </summary>
        public virtual void GetSerial(Func<string> oFunc)
        {
            OK();
            // Serial is cleared before the read, so a throwing function leaves it empty instead of
            // holding an old value.
            Serial = Constant.sEmpty;
            try
            {
                Traza($">>>>>Entrando a serial.", (Constant.TRAZA_NIVEL_MEDIO==1));
                Serial = oFunc();                
                Traza($"Serial actualizado{Serial}", (Constant.TRAZA_NIVEL_MEDIO==1));

            }
            catch (NullReferenceException oErr)
            {
                InternalServerError(oErr, nameof(GetSerial), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
                Serial = Constant.sEmpty;
            }
            catch (System.Exception oErr)
            {
                InternalServerError(oErr, nameof(GetSerial), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
                Serial = Constant.sEmpty;
            }
            finally
            {
                if (!IsOK)
                {
                    Error = Constant.INGEONLY1;
                }
            }
        }
        /// <summary>
        /// A helper for derived GetNumeroZ overrides. An exception leaves NumeroZ at its previous
        /// value and marks the status with Error INGEONLY1.
        /// </summary>
        public virtual void GetNumeroZ(Func<string> oFunc)
        {
            OK();
            try
            {
                Traza($">>>>>Entrando a NumeroZ.", (Constant.TRAZA_NIVEL_MEDIO==1));
                NumeroZ = oFunc();                
                Traza($"NumeroZ: {NumeroZ}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            catch (NullReferenceException oErr)
            {
                InternalServerError(oErr, nameof(GetNumeroZ), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            catch (System.Exception oErr)
            {
                InternalServerError(oErr, nameof(GetNumeroZ), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            finally
            {
                if (IsOK)
                {
                    if (!THelperValidate.TIsNullOrEmpty(NumeroZ))
                    {
                        NumeroZ = string.Format("{0}", NumeroZ);
                    }
                }
                else
                    Error = Constant.INGEONLY1;
            }
        }

        /// <summary>
        /// Wraps a single line into a one-element array so that both overloads share the same send
        /// logic.
        /// </summary>
        public virtual void FactNoFiscal(string sFact)
        {
            FactNoFiscal(new string[]{ sFact });
        }

        /// <summary>
        /// After validation, sends each line of a non-fiscal document and then one closing command.
        /// A null or empty list sends nothing, not even the close, and only writes a trace.
        /// </summary>
        public virtual void FactNoFiscal(string[] sListFact)
        {
            OK();
            try
            {
                // Reset at the start of each call. This method never sets it back to true.
                _bIsValidateDataIF = false;
                Validador();
                if(IsOK)
                {
                    Traza($">>>>> FacturaNoFiscal 805 ({(sListFact != null ? sListFact.Length : 0)})", (Constant.TRAZA_NIVEL_MEDIO==1));
                    if(!THelperValidate.TIsNullOrEmpty(sListFact))
                    {
                        foreach (string sFact in sListFact)
                        {
                            // Each line is sent with Constant.sPrefijo placed before it.
                            string sData = $"{Constant.sPrefijo}{sFact}";                            
                            Traza($"{sData}", (Constant.TRAZA_NIVEL_MEDIO==1));
                            // The result of each send is not checked, so a failed line does not
                            // stop the remaining lines or the closing command.
                            bool bE = TFSendCM(sData);
                        }
                            
                        // Sent once, after all lines, to close the non-fiscal document.
                        bool bEC = TFSendCM(Constant.COMM_CLOSE_NF);
                        // Blocks the calling thread for one second after the close command before
                        // returning.
                        Thread.Sleep(1000);
                    }
                    else
                        Traza("La lista es nula o vacia, valide la factura, o valide la impresora.", (Constant.TRAZA_NIVEL_MEDIO==1));
                    
                }                
            }
            catch (NullReferenceException oErr)
            {
                InternalServerError(oErr, nameof(FactNoFiscal), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
            catch (System.Exception oErr)
            {
                InternalServerError(oErr, nameof(FactNoFiscal), Msg.sSE);
                Traza($"Error: {oErr.Message}", (Constant.TRAZA_NIVEL_MEDIO==1));
            }
        }

        /// <summary>
        /// Expected to store the device serial, for example through GetSerial(Func&lt;string&gt;),
        /// because GetPrinterFiscal_NumP calls GetNumeroP right after it.
        /// </summary>
        public abstract void GetSerial();

        /// <summary>
        /// Counterpart of GetNumeroZ(Func&lt;string&gt;), which a derived class can call with its
        /// own device read.
        /// </summary>
        public abstract void GetNumeroZ();

        public abstract void GetNumeroF(string sTipoFact);

        public abstract void GetAcumIF();

        public abstract void GetPagDoc();

        /// <summary>
        /// Called by Validador after Open. ValidarEImprimir later reads Estado[Constant.PRINT], so
        /// that entry must be filled by then.
        /// </summary>
        public abstract void GetEstado();

        ~TBase_IF()
        {
        }
    }
}
