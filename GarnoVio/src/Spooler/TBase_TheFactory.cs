/*
 * Drives a fiscal printer by sending text commands through TFSendCM: reprinting a document,
 * sending non-fiscal lines, cancelling, opening the drawer, printing an X2 report and setting up
 * payment-method flags. Each printer-facing method runs the same steps in order: OK(), clear
 * _bIsValidateDataIF, call Validador(0), and only write to the printer if IsOK still holds
 * afterwards. Exceptions are caught in the method, passed to InternalServerError and logged with
 * Traza. GetPagDoc is the exception to this pattern: it does not validate, and only turns a
 * caller-supplied string into _dAmountPayable. ActMetodosDePago chooses its setup commands by
 * ModeloImp and where its flag data comes from by PaisInterno.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using GarnoVio.Spooler.DTO;
using static GarnoVio.Spooler.VE.THelperTF;

namespace GarnoVio.Spooler
{
    public abstract partial class TBase_TheFactory : TBase_IF
    {
        /// <summary>
        /// The three constructors only forward the country string and the optional configuration
        /// and SAFACT object to TBase_IF.
        /// </summary>
        public TBase_TheFactory(string sPais) : base(sPais) { }
        public TBase_TheFactory(string sPais, TConf oConfig, SAFACT oFact) : base(sPais, oConfig, oFact) { }
        public TBase_TheFactory(string sPais, TConf oConfig) : base(sPais, oConfig) { }

        /// <summary>
        /// Reprints one document. The number nNumF is written twice into the command, so the range
        /// starts and ends at the same document. sTipoFact equal to "A" selects one document code;
        /// any other value, null included, selects the other.
        /// </summary>
        public virtual void RePrintDoc(int nNumF, string sTipoFact = "A")
        {
            OK();
            try
            {
                // 0 != 0 is false, so the flag is cleared before Validador(0) runs. The same
                // pattern appears in every validating method below.
                _bIsValidateDataIF = 0 != 0;
                var oInfoEstatus_DTO = Validador(0);
                // Only a validation that leaves IsOK true lets the command reach the printer;
                // otherwise the method returns without sending anything.
                if (IsOK)
                {
                    // The second Traza argument, 1 != 2, is true, and 1 == 2 is false. This file
                    // uses these two expressions throughout to pass that flag.
                    Traza("Abrir Comprobante de NC", 1 != 2);
                    // The command is built in a single string. Only the type code and the two
                    // copies of nNumF vary; the rest is fixed text.
                    TFSendCM($"@102/@S1@80/{(sTipoFact == "A" ? "41" : "38")}@00000/000000/{nNumF}/{nNumF}@84//@85//@81/@00000010000/@00000010000/@82/.", "");
                    Traza("Cerrar Comprobante de NC", 1 == 2);
                }
            }
            catch (NullReferenceException nrEx)
            {
                InternalServerError(nrEx, 1);
                Traza("TBase_Factory.RePrintDoc(): No hay comunicacion con la Impresora Fiscal" + nrEx.Message, 1 == 2);
            }
            catch (Exception ex)
            {
                InternalServerError(ex, 1);
                Traza("TBase_Factory.RePrintDoc(): " + ex.Message, 1 == 2);
            }
        }

        public virtual void PrintFlag()
        {
            OK();
            try
            {
                _bIsValidateDataIF = 0 != 0;
                var oInfoEstatus_DTO = Validador(0);
                if (IsOK)
                {
                    Traza("Abrir Comprobante de NC", 1 != 2);
                    var bSent = TFSendCM("@0/.", $"@102/@S1@80/41@00000/000000/6144405/@Solucionado por: -/@Soporte Interno - Operador: -/@                                                                            /@                                                                            /@                                                                            /@                                                                            /@                                                                            /@81/@00000000000/@00000000000/@82/@");
                }
            }
            catch (NullReferenceException nrEx)
            {
                InternalServerError(nrEx, 1);
                Traza("TBase_Factory.PrintFlag(): No hay comunicacion con la Impresora Fiscal" + nrEx.Message, 1 == 2);
            }
            catch (Exception ex)
            {
                InternalServerError(ex, 1);
                Traza("TBase_Factory.PrintFlag(): " + ex.Message, 1 == 2);
            }
        }

        #region //FactNoFiscal()
        /// <summary>
        /// Wraps one line in a one-element array so both overloads follow the same path.
        /// </summary>
        public virtual void FactNoFiscal(string sFact)
        {
            FactNoFiscal(new string[] { sFact, });
        }

        /// <summary>
        /// Sends each entry of sListFact as its own line and then a single closing command. A null
        /// or empty array only produces an error trace and sends nothing to the printer.
        /// </summary>
        public virtual void FactNoFiscal(string[] sListFact)
        {
            OK();
            try
            {
                _bIsValidateDataIF = 0 != 0;
                var oInfoEstatus_DTO = Validador(0);
                if (IsOK)
                {
                    Traza("Despachar transaccion", 1 != 2);
                    if (!sListFact.TIsNullOrEmpty())
                    {
                        foreach (string sFact in sListFact)
                        {
                            // Each line gets the same fixed prefix ahead of the caller's text. For
                            // example, "ABC" is sent as "@5/000000************ABC".
                            string sMsg = @"@5/000000************" + sFact;
                            Traza(string.Concat("@Enviar la Data al Spooler: ", sMsg), 1 != 2);

                            #region //TFSendCM
                            var bSent = TFSendCM(sMsg, "");
                            #endregion
                        }
                        // The closing command is sent once, after the last line, and only when at
                        // least one line went out. The two-second pause that follows holds the
                        // caller until the printer has had time to finish.
                        var bClosed = TFSendCM("@86//", "");
                        Thread.Sleep(2000);

                    }
                    else
                    {
                        Traza("¡Error! - No se encontro ninguna factura.", 1 == 2);
                    }
                }
            }
            catch (NullReferenceException nrEx)
            {
                InternalServerError(nrEx, 1);
                Traza("TBase_Factory.Factnofiscal(): No hay comunicacion con la Impresora Fiscal | " + nrEx.Message, 1 == 2);
            }
            catch (Exception ex)
            {
                InternalServerError(ex, 1);
                Traza("TBase_Factory.Factnofiscal(): " + ex.Message, 1 == 2);
            }
        }
        #endregion

        public virtual void AnularUltFact()
        {
            OK();
            try
            {
                _bIsValidateDataIF = 0 != 0;
                var oInfoEstatus_DTO = Validador(0);
                if (IsOK)
                {
                    var sFact = TFSendCM("@81//", "");
                }
            }
            catch (NullReferenceException nrEx)
            {
                InternalServerError(nrEx, 1);
                Traza("TBase_Factory.AnularFiscal() (NullReferenceException): " + nrEx.Message, 1 == 2);
            }
            catch (Exception ex)
            {
                InternalServerError(ex, 1);
                Traza("TBase_Factory.AnularFiscal() (Exception): " + ex.Message, 1 == 2);
            }
        }

        /// <summary>
        /// Sets _dAmountPayable to 0 first, so the field holds 0 whenever the conversion fails.
        /// </summary>
        public virtual void GetPagDoc(Func<string> oFunc)
        {
            OK();
            _dAmountPayable = 0;
            try
            {
                #region //Conversion de Decimales y Formateos
                Traza("@Convirtiendo el Decimal", 1 != 2);
                // Convert.ToDecimal parses with the current culture: "12.50" gives 12.50 where '.'
                // is the decimal separator, a null string gives 0, and non-numeric text throws a
                // FormatException that the general catch handles. A null oFunc throws a
                // NullReferenceException before the call.
                _dAmountPayable = Convert.ToDecimal(oFunc());
                Traza("@Valor de Monto a Pagar: " + _dAmountPayable.ToString(), 1 != 2);
                #endregion
            }
            catch (NullReferenceException nrEx)
            {
                InternalServerError($"Fact.GetPagoDoc(): No hay comunicacion con la Impresora Fiscal | {nrEx.Message}", TTypeError.IF, "");
                Traza($"No hay comunicacion con la Impresora Fiscal: {nrEx.Message}", 1 == 2);
            }
            catch (Exception ex)
            {
                InternalServerError($"Fact.GetPagoDoc(): No hay comunicacion con la Impresora Fiscal | {ex.Message}", TTypeError.IF, "");
                Traza($"Fact.GetPagoDoc(): {ex.Message}", 1 == 2);
            }
            finally
            {
                // A failure recorded through InternalServerError leaves IsOK false, and here that
                // becomes Error = 1. ActMetodosDePago ends the same way.
                if (!IsOK)
                {
                    Error = 1;
                }
            }
        }

        public virtual void ActMetodosDePago(bool isIgTF = false)
        {
            OK();
            try
            {
                _bIsValidateDataIF = 0 != 0;
                var oInfoEstatus_DTO = Validador(0);
                if (IsOK)
                {
                    // This reads printer data through the statically imported helper for every
                    // country, because ModeloImp switches below need the firmware version from it.
                    var objHasarPrinterData = ImpTF.GetSRPrinterData();

                    Thread.Sleep(100);
                    // vMensaje is the list that already-reported flags are matched against later.
                    // For some models its first entry is replaced.
                    string[] vMensaje = new string[] { "@106/TFD/", "@107/TFD/", "@108/TFD/" };

                    // The list is built with one element and then emptied straight away, so it is
                    // empty when it is serialized into the trace below.
                    List<string> _MsgMediosDPago = new List<string> { "@" }.ToList();
                    _MsgMediosDPago.RemoveAt(0);
                    List<string> _AllowedFlags = new List<string>();
                    // Flag numbering starts at 83, and each system flag reported by the printer
                    // moves the start up by one. sFlagEnd stays 0 unless the IGTF branch sets it.
                    int sFlagStart = 83;
                    int sFlagEnd = 0;
                    int nAllowedFlags;
                    bool bIgtfFlags = false;

                    switch (ModeloImp)
                    {
                        case THAS._51LZ:
                            TFSendCM("<cmd-lib-1>", "");
                            TFSendCM("<cmd-lib-2>", "");
                            break;
                        case THAS._51L8:
                        case THAS._51LJ:
                            TFSendCM("<cmd-lib-1>", "");
                            TFSendCM("<cmd-lib-2>", "");
                            vMensaje[0] = "<msg-lib>";
                            break;
                        case THAS._80H8:
                        case THAS._80H7:
                            TFSendCM("<cmd-lib-inicio>", "");
                            // short.Parse throws a FormatException if Verfirmware_mf is not
                            // numeric. The general catch then reports the error, and no flag
                            // commands are sent.
                            if (short.Parse(objHasarPrinterData.Verfirmware_mf) <= short.Parse("<ver-firmware-80h>"))
                            {
                                TFSendCM("<cmd-lib-1>", "");
                            }
                            else
                            {
                                TFSendCM("<cmd-lib-3>", "");
                            }
                            break;
                        case THAS._80L1:
                            TFSendCM("<cmd-lib-inicio>", "");
                            if (short.Parse(objHasarPrinterData.Verfirmware_mf) <= short.Parse("<ver-firmware-80l1>"))
                            {
                                TFSendCM("<cmd-lib-1>", "");
                            }
                            else
                            {
                                TFSendCM("<cmd-lib-3>", "");
                            }
                            break;
                        case THAS._E71:
                            TFSendCM("<cmd-lib-inicio>", "");
                            if (short.Parse(objHasarPrinterData.Verfirmware_mf) <= short.Parse("<ver-firmware-e71>"))
                            {
                                TFSendCM("<cmd-lib-1>", "");
                            }
                            else
                            {
                                TFSendCM("<cmd-lib-3>", "");
                            }
                            break;
                        case THAS.ECX7FA:
                            TFSendCM("<cmd-lib-inicio>", "");
                            if (short.Parse(objHasarPrinterData.Verfirmware_mf) <= short.Parse("<ver-firmware-ecx7fa>"))
                            {
                                TFSendCM("<cmd-lib-1>", "");
                            }
                            else
                            {
                                TFSendCM("<cmd-lib-3>", "");
                            }
                            break;
                        default:
                            TFSendCM("<cmd-lib-inicio>", "");
                            TFSendCM("<cmd-lib-1>", "");
                            break;
                    }

                    switch (PaisInterno)
                    {
                        case TPais.Venezuela:
                            switch (ModeloImp)
                            {
                                case THAS._80H7:
                                case THAS._80H8:
                                case THAS._80L1:
                                case THAS._E71Plus:
                                case THAS._E71:
                                case THAS.ECX7FA:
                                    // With isIgTF, an extra item is appended to the opening
                                    // command and sFlagEnd becomes nonzero. The end-of-range step
                                    // below depends on that value.
                                    if (isIgTF == true)
                                    {
                                        TFSendCM("@106/TFD/@C1/**IMP.1902", "");
                                        sFlagEnd = 1979;
                                    }
                                    else
                                    {
                                        TFSendCM("@106/TFD/", "");
                                    }
                                    break;
                                default:

                                    break;
                            }

                            var objSRPrinterData = ImpTF.GetS3PrinterData();

                            // Each system flag becomes an entry of the form
                            // "@109/000{n}/D{value}". With three flags the entries are numbered
                            // 83, 84 and 85, and sFlagStart finishes at 86.
                            foreach (var nFlagDataSal in objSRPrinterData.AllSystemFlags.ToList())
                            {
                                _AllowedFlags.Add(string.Format("@109/000{0}/D{1}", sFlagStart, nFlagDataSal));
                                sFlagStart = sFlagStart + 1;
                            }
                            // Both conditions are required: the printer must report TaxIGTF == 1,
                            // and the caller must pass isIgTF. Setting bIgtfFlags makes the
                            // clearing loop skip flags 518 and 919, which are written just here.
                            if (objSRPrinterData.TaxIGTF == 1 && isIgTF == true)
                            {
                                TFSendCM("@109/0518/T81", "");
                                bIgtfFlags = true;
                                var bSent = TFSendCM("@109/0919/E13/*/P", "");
                            }
                            break;
                        // Panama and the Dominican Republic read flag data from their own country
                        // helpers. They send no IGTF commands.
                        case TPais.Panamá:
                            var objS3PrinterDataPA = GarnoVio.Spooler.PA.THelperTF.ImpTF.GetS3PrinterData();

                            foreach (var nFlagDataSal in objS3PrinterDataPA.AllSystemFlags.ToList())
                            {
                                _AllowedFlags.Add(string.Format("@109/000{0}/D{1}", sFlagStart, nFlagDataSal));
                                sFlagStart = sFlagStart + 1;
                            }
                            break;
                        case TPais.RepublicaDominicana:
                            var objS3PrinterDataDO = GarnoVio.Spooler.DO.THelperTF.ImpTF.GetS3PrinterData();

                            foreach (var nFlagDataSal in objS3PrinterDataDO.AllSystemFlags.ToList())
                            {
                                _AllowedFlags.Add(string.Format("@109/000{0}/D{1}", sFlagStart, nFlagDataSal));
                                sFlagStart = sFlagStart + 1;
                            }
                            break;
                    }

                    Traza("VerFirmeware_mf: " + ModeloImp, 1 == 2);
                    Traza("VerFirmeware_mf: " + THelperJson.TSerializeObjectOrDefault(vMensaje, ""), 1 == 2);
                    Traza("VerFirmeware_mf: " + THelperJson.TSerializeObjectOrDefault(_MsgMediosDPago, ""), 1 == 2);
                    // Counts the built flag entries that also appear in vMensaje. Outside
                    // Venezuela the count is forced to 0, so the full activation below always runs
                    // there.
                    nAllowedFlags = _AllowedFlags.Where(sFlag => vMensaje.Contains(sFlag)).ToList().Count;
                    if (PaisInterno != TPais.Venezuela)
                    {
                        nAllowedFlags = 0;
                    }
                    if (nAllowedFlags == 0)
                    {
                        Traza("@Proceso Envio de Flag a Impresora", 1 == 2);
                        #region //Activar Medios de pago

                        #region //Determinar el Margen final de activación de medios de pago
                        // When sFlagEnd is still 0, only the listed models get an end of 1962; for
                        // any other model it stays 0, and the clearing loop runs no iterations. A
                        // nonzero value, including the 1979 from the IGTF branch, is replaced by
                        // 2007.
                        if (sFlagEnd == 0)
                        {
                            switch (ModeloImp)
                            {
                                case THAS._80H8:
                                case THAS._80H7:
                                case THAS._80L1:
                                case THAS._E71Plus:
                                case THAS._E71:
                                    sFlagEnd = 1962;
                                    break;
                            }
                        }
                        else
                        {
                            sFlagEnd = 2007;
                        }
                        #endregion

                        Traza("@Procesando LIB V.7:", 1 == 2);
                        // Each command string is followed by a value read from Config.iPag.
                        TFSendCM("<cmd-pago-efectivo>" + Config.iPag.Efectivo, "");
                        TFSendCM("<cmd-pago-cheque>" + Config.iPag.Cheque, "");
                        TFSendCM("<cmd-pago-adelanto>" + Config.iPag.Adelando, "");
                        TFSendCM("<cmd-pago-impuesto>" + Config.iPag.Impuesto, "");
                        TFSendCM("<cmd-pago-credito>" + Config.iPag.Credito, "");
                        TFSendCM("<cmd-pago-tarjetas>" + Config.iPag.Tarjetas, "");
                        Traza("@Procesando Falgs de Impresoras:", 1 != 2);

                        // Only active payment methods are sent, ordered by Nro. nCountAO is
                        // computed here but not used further on.
                        var listMediosPago = THelperLinq.TWhereIf(Config.iPag.liPag, x => x.Active).OrderBy(x => x.Nro);
                        var nCountAO = listMediosPago.Count() + 4;

                        // Every flag number from sFlagStart to sFlagEnd is padded to four digits
                        // and cleared. For example, 86 is sent as "@109/0086/@@".
                        for (int i = sFlagStart; i <= sFlagEnd; i++)
                        {
                            if (bIgtfFlags && (i == 518 || i == 919)) continue;
                            TFSendCM($"@109/{i.ToString().PadLeft(4, '0')}/@@", "");
                        }
                        foreach (var oItemMDP in listMediosPago)
                        {
                            // The Nro is padded to four digits and the description cut to 13
                            // characters. A method with Nro 7 named "Transferencia Bancaria" is
                            // sent as "@109/0007/DTransferencia".
                            TFSendCM($"@109/{oItemMDP.Nro.ToString().PadLeft(4, '0')}/D{(oItemMDP.Descrip.Length > 13 ? oItemMDP.Descrip.Substring(0, 13) : oItemMDP.Descrip)}", "");
                        }

                        if (isIgTF == true)
                        {
                            // These strings are sent exactly as written. Each literal is already
                            // four characters or longer, so PadLeft returns it unchanged.
                            TFSendCM($"@109/{"158//".PadLeft(4, '0')}/D*/T83", "");
                            TFSendCM($"@109/{"159/P".PadLeft(4, '0')}/T16", "");
                            TFSendCM($"@109/{"884/D.SUJETO PASIVO ESPECIAL. IGTF SOBRE EL MONTO EN DIVISA LEGAL".PadLeft(4, '0')}/B", "");
                            TFSendCM($"@109/{"885/D 300/P100.00%".PadLeft(4, '0')}/A25/B0/E100", "");
                            TFSendCM($"@109/{"889/D 0/P0.00%".PadLeft(4, '0')}/A24/B0/E99", "");
                        }

                        TFSendCM("@104/005/", "");
                        Traza("@Terminando LIB V.7:", 1 == 2);
                        #endregion
                    }
                    else
                    {
                        // When matching flags are found, only the closing command goes out.
                        // OK(...) then records a message that includes the match count.
                        TFSendCM("@104/005/", "");
                        OK($"Flag de medios de pago para el {ModeloImp} ya fueron activados. No se Envio ninguna data a la impresora de {nAllowedFlags}");
                    }
                }

            }
            catch (NullReferenceException nrEx)
            {
                Traza("@" + nrEx.Message, 1 == 2);
                InternalServerError(nrEx, 1);
            }
            catch (Exception ex)
            {
                Traza("@" + ex.Message, 1 == 2);
                InternalServerError(ex, 1);
            }
            finally
            {
                if (!IsOK)
                {
                    Error = 1;
                }
            }
        }

        public virtual void PrintReporteX2()
        {
            OK();
            try
            {
                _bIsValidateDataIF = 0 != 0;
                var oInfoEstatus_DTO = Validador(0);
                if (IsOK)
                {
                    Traza("Cerrar Secuencial", 1 == 2);
                    // The bool result is turned into 1 or 0, but the value is only stored in a
                    // variable.
                    var BuiltInArray = TFSendCM("@98/X2/", "") ? 1 : 0;
                    Traza("Repuesta Reporte X2: @98/X2/ ", 1 != 2);
                    // Countries other than the three listed skip the re-initialisation.
                    switch (PaisInterno)
                    {
                        case TPais.Venezuela:
                            GarnoVio.Spooler.VE.THelperTF.InitImpTF();
                            break;
                        case TPais.Panamá:
                            GarnoVio.Spooler.PA.THelperTF.InitImpTF();
                            break;
                        case TPais.RepublicaDominicana:
                            GarnoVio.Spooler.DO.THelperTF.InitImpTF();
                            break;
                    }
                }

            }
            catch (NullReferenceException nrEx)
            {
                Traza("@" + nrEx.Message, 1 == 2);
                InternalServerError(nrEx, 1);
            }
            catch (Exception ex)
            {
                Traza("@" + ex.Message, 1 == 2);
                InternalServerError(ex, 1);
            }
        }

        public virtual void OpenDrawer()
        {
            OK();
            try
            {
                _bIsValidateDataIF = 0 != 0;
                var oInfoEstatus_DTO = Validador(0);
                if (IsOK)
                {
                    Traza("Abrir Secuencial", 1 != 2);
                    TFSendCM("@33/", "0");
                    Traza("@Abrir el Cajón de Dinero", 1 != 2);
                }
            }
            catch (NullReferenceException nrEx)
            {
                InternalServerError(nrEx, 1);
                Traza("TBase_Factory.OpenDrawer(): No hay comunicacion con la Impresora Fiscal" + nrEx.Message, 1 == 2);
            }
            catch (Exception ex)
            {
                InternalServerError(ex, 1);
                Traza("TBase_Factory.OpenDrawer(): " + ex.Message, 1 == 2);
            }
        }

        /// <summary>
        /// The finalizer has an empty body, so no cleanup runs when an instance is collected.
        /// </summary>
        ~TBase_TheFactory() { }
    }
}
