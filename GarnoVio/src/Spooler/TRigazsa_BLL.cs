/*
 * Drives a device through the static TRigazsa command set and wraps each operation in an (IError,
 * ErrorDescription) result built from EErrors codes, turning exceptions into those codes instead
 * of throwing. Open, ReportZ, ReportX, NoFiscal, OpenDrawer and Print reach Open before any device
 * command, and Open sets the shared static flag TRigazsa.IsOpen_Rigazsa once a port open succeeds;
 * Serial and Status never open the port themselves and fail with a validation error until that
 * flag is set. Device replies are strings, and "K" is read as success throughout. Print is the
 * main path: it queries Status and Serial, opens a document by invoice type, sends item rows,
 * discounts and comment lines, then PFtotal, and calls PFCancelaDoc when a header, item, discount,
 * PFparcial or PFtotal step fails its check. Status and Print collect a timestamped trace in a
 * local string returned to the caller, while NoFiscal writes through the public OnTraceRigazsa log
 * method.
 */
namespace GarnoVio.Spooler
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using GarnoVio.Package;
    using GarnoVio.Package.UTIL;
    using GarnoVio.Spooler.BLL;
    using GarnoVio.Spooler.DAL;
    using GarnoVio.Spooler.DTO;
    using static GarnoVio.Package.THelperFinancial;

    #endregion

    /// <summary>
    /// Holds no instance fields; every method reads or sets the static TRigazsa.IsOpen_Rigazsa
    /// flag, so separate instances share one open-port state, and nothing in this class sets it
    /// back to false.
    /// </summary>
    public class TRigazsa_BLL
    {
        #region Helper Methods

        /// <summary>
        /// When TRigazsa.IsOpen_Rigazsa is already true this returns success without touching the
        /// device. A null or empty sCom also returns success with nothing opened, which callers
        /// catch by re-checking the flag and reporting "Debe Abrir Primero El Puerto!!!!".
        /// </summary>
        public (int IError, string ErrorDescription) Open(string sCom)
        {
            // The unknown-error default never reaches the return: the empty-port branch, the
            // success reset below, or the catch overwrites it first.
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            try
            {
                if (THelperValidate.TIsNullOrEmpty(sCom))
                {
                    tIError = (int)EErrors.iExitoso;
                    TSet((int)EErrors.iExitoso, "");
                    return (tIError, tErrorDescription);
                }

                // Success is set before the flag check so that a port that is already open reports
                // success.
                TSet((int)EErrors.iExitoso, "");
                if (TRigazsa.IsOpen_Rigazsa == false)
                {
                    // The port name is reduced to the text passed to PFabrepuerto: "com3" becomes
                    // "COM3" and then "3"; every "COM" in the string is removed, not only a
                    // leading one.
                    sCom = sCom.ToUpper();
                    sCom = sCom.Replace("COM", "");

                    // t takes the values 1, 4 and 7, so PFabrepuerto is tried at most three times;
                    // a reply other than "K" is kept as the error and the next try starts.
                    for (int t = 1; t < 10; t += 3)
                    {
                        // Each try resets to success first, so a later successful try clears the
                        // error left by an earlier failed one; if all three fail, the result
                        // carries the third reply after "Error:".
                        TSet((int)EErrors.iExitoso, "");
                        string tResultado = TRigazsa.PFabrepuerto(sCom);
                        if (tResultado == "K")
                        {
                            // Setting the shared flag here is what lets later Open calls, and the
                            // flag checks in the other methods, skip reopening the port.
                            TRigazsa.IsOpen_Rigazsa = true;
                            t = 15;
                            break;
                        }
                        else
                        {
                            TSet((int)EErrors.iErrorDesconcido, "Error:" + tResultado);
                        }
                    }
                }
            }
            catch (Exception tEx)
            {
                // Exceptions from the device call or from the sCom handling become
                // iErrorDesconcido with the exception message.
                TSet((int)EErrors.iErrorDesconcido, tEx.Message);
            }

            return (tIError, tErrorDescription);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }
        }

        /// <summary>
        /// Sends PFrepz after Open; if Open fails, its code and text are returned unchanged and no
        /// command is sent. A "K" reply leaves Open's success as the result.
        /// </summary>
        public (int IError, string ErrorDescription) ReportZ(string sCom)
        {
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            try
            {
                // Open's code and text become the result first; the report command is sent only
                // when they mean success.
                var (IError, ErrorDescription) = Open(sCom);
                TSet(IError, ErrorDescription);
                if (tIError == (int)EErrors.iExitoso)
                {
                    // Open reports success for an empty port name without opening anything, so the
                    // flag is checked again before any command goes out.
                    if (TRigazsa.IsOpen_Rigazsa == false)
                    {
                        TSet((int)EErrors.IErrorValidate, "Debe Abrir Primero El Puerto!!!!");
                        return (tIError, tErrorDescription);
                    }

                    string tResultado = TRigazsa.PFrepz();
                    if (tResultado != "K")
                    {
                        // Any reply other than "K" is returned after "Error: "; a failed report
                        // leaves the open flag set.
                        TSet((int)EErrors.iErrorDesconcido, "Error: " + tResultado);
                        return (tIError, tErrorDescription);
                    }
                }
            }
            catch (Exception tEx)
            {
                TSet((int)EErrors.iErrorDesconcido, tEx.Message);
            }

            return (tIError, tErrorDescription);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }
        }

        /// <summary>
        /// Same sequence as ReportZ, with PFrepx as the command.
        /// </summary>
        public (int IError, string ErrorDescription) ReportX(string sCom)
        {
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            try
            {
                var (IError, ErrorDescription) = Open(sCom);
                TSet(IError, ErrorDescription);
                if (tIError == (int)EErrors.iExitoso)
                {
                    if (TRigazsa.IsOpen_Rigazsa == false)
                    {
                        TSet((int)EErrors.IErrorValidate, "Debe Abrir Primero El Puerto!!!!");
                        return (tIError, tErrorDescription);
                    }

                    string tResultado = TRigazsa.PFrepx();
                    if (tResultado != "K")
                    {
                        TSet((int)EErrors.iErrorDesconcido, "Error: " + tResultado);
                        return (tIError, tErrorDescription);
                    }
                }
            }
            catch (Exception tEx)
            {
                TSet((int)EErrors.iErrorDesconcido, tEx.Message);
            }

            return (tIError, tErrorDescription);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }
        }

        /// <summary>
        /// Validates and splits the text, then delegates to the array overload, which does the
        /// opening and printing.
        /// </summary>
        public (int IError, string ErrorDescription) NoFiscal(string sCom, string sText)
        {
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            try
            {
                // Null or empty text is rejected with IErrorValidate before Open is called, so the
                // port is not opened in that case.
                if (THelperValidate.TIsNullOrEmpty(sText))
                {
                    TSet((int)EErrors.IErrorValidate, "No Puede Ser Vacio El Texto a Imprimir");
                    return (tIError, tErrorDescription);
                }
                // Any of "§", "*" or the two-character text "/n" (not a newline) separates
                // entries, and empty pieces are kept: "A§B*C" gives three entries, "A§§B" gives
                // "A", "" and "B". Text with no separator gives a single entry, which the array
                // overload rejects because it needs at least two.
                string[] sTextos = sText.Split(new string[] { "§", "*", "/n" }, StringSplitOptions.None);
                // The array overload's code and text are returned unchanged.
                var (IError, ErrorDescription) = NoFiscal(sCom, sTextos);
                TSet(IError, ErrorDescription);
            }
            catch (Exception tEx)
            {
                TSet((int)EErrors.iErrorDesconcido, tEx.Message);
            }

            return (tIError, tErrorDescription);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }
        }

        /// <summary>
        /// Imprimir No Fiscal
        /// </summary>
        /// <param name="sCom"></param>
        /// <param name="sText"></param>
        /// <returns></returns>
        public (int IError, string ErrorDescription) NoFiscal(string sCom, string[] sText)
        {
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            try
            {
                // Open must succeed and the shared flag must be set before PFAbreNF is sent.
                var (IError, ErrorDescription) = Open(sCom);
                TSet(IError, ErrorDescription);
                if (tIError == (int)EErrors.iExitoso)
                {
                    if (TRigazsa.IsOpen_Rigazsa == false)
                    {
                        TSet((int)EErrors.IErrorValidate, "Debe Abrir Primero El Puerto!!!!");
                        return (tIError, tErrorDescription);
                    }

                    string tResultado;
                    (string, string) tArray = ("", "");

                    // Se debe generar minimo El Encabezado y un Renglon
                    if (sText.Length > 1)
                    {
                        // A PFAbreNF reply other than "K" ends the method with that reply, and no
                        // lines or close command are sent.
                        tResultado = TRigazsa.PFAbreNF();
                        if (tResultado == "K")
                        {
                            // t counts every entry, empty ones included, so the traced index
                            // matches the entry's position in sText.
                            int t = 0;
                            foreach (string tTexto in sText)
                            {
                                // No local trace function exists in this method, so this call goes
                                // to the public OnTraceRigazsa log writer.
                                OnTraceRigazsa(t.ToString() + ": " + tTexto, "");

                                t++;
                                // Empty entries are skipped here, which drops the empty pieces
                                // kept by the string overload's split.
                                if (THelperValidate.TIsNullOrEmpty(tTexto) == false)
                                {
                                    tResultado = TRigazsa.PFLineaNF(tTexto);
                                    // ValidateError's second element is appended to the error text
                                    // next to the raw reply and the line that failed.
                                    tArray = TRigazsa.ValidateError(tResultado);
                                    if (tResultado != "K")
                                    {
                                        TSet((int)EErrors.iErrorDesconcido, $"Error: '{tResultado}'{tArray.Item2}, {tTexto}");
                                        // The first failing line stops the loop, but the document
                                        // is still closed below.
                                        break;
                                    }
                                    else
                                    {
                                        // A 3 ms pause follows each accepted line before the next
                                        // command.
                                        Thread.Sleep(3);
                                    }
                                }
                            }

                            // PFCierraNF is sent whether or not all lines printed; if it fails
                            // too, its error replaces the line error in the result.
                            tResultado = TRigazsa.PFCierraNF();
                            tArray = TRigazsa.ValidateError(tResultado);
                            if (tResultado != "K")
                            {
                                TSet((int)EErrors.iErrorDesconcido, $"Error: '{tResultado}'{tArray.Item2}");
                            }
                        }
                        else
                        {
                            TSet((int)EErrors.iErrorDesconcido, "Error: " + tResultado);
                        }
                    }
                    else
                    {
                        // With zero or one entry nothing is sent after Open, not even PFAbreNF.
                        TSet((int)EErrors.iErrorDesconcido, "Error: No Existe texto a Imprimir");
                    }
                }
            }
            catch (Exception tEx)
            {
                TSet((int)EErrors.iErrorDesconcido, tEx.Message);
            }

            return (tIError, tErrorDescription);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }
        }

        /// <summary>
        /// Same Open-then-command sequence as ReportZ, with PFGaveta as the command.
        /// </summary>
        public (int IError, string ErrorDescription) OpenDrawer(string sCom)
        {
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            try
            {
                var (IError, ErrorDescription) = Open(sCom);
                TSet(IError, ErrorDescription);
                if (tIError == (int)EErrors.iExitoso)
                {
                    if (TRigazsa.IsOpen_Rigazsa == false)
                    {
                        TSet((int)EErrors.IErrorValidate, "Debe Abrir Primero El Puerto!!!!");
                        return (tIError, tErrorDescription);
                    }

                    string tResultado = TRigazsa.PFGaveta();
                    if (tResultado != "K")
                    {
                        TSet((int)EErrors.iErrorDesconcido, "Error: " + tResultado);
                        return (tIError, tErrorDescription);
                    }
                }
            }
            catch (Exception tEx)
            {
                TSet((int)EErrors.iErrorDesconcido, tEx.Message);
            }

            return (tIError, tErrorDescription);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }
        }

        /// <summary>
        /// Obtener Serial
        /// </summary>
        /// <returns></returns>
        public (int IError, string ErrorDescription, string Ticket, string ConsecutivoFiscal) Serial()
        {
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            string tTicketFiscal = "";
            string tConsecutivoFiscal = "";

            try
            {
                // Unlike the other commands, Serial does not call Open; it returns IErrorValidate
                // while the shared flag is false, so Open or Print must run first.
                if (TRigazsa.IsOpen_Rigazsa == false)
                {
                    TSet((int)EErrors.IErrorValidate, "Debe Abrir Primero El Puerto!!!!");
                    return (tIError, tErrorDescription, tTicketFiscal, tConsecutivoFiscal);
                }

                // PFSerial must reply "K" before PFultimo is asked for the numbers; its reply is
                // not otherwise used.
                string tResultado = TRigazsa.PFSerial();
                if (tResultado != "K")
                {
                    TSet((int)EErrors.iErrorDesconcido, "Error: " + tResultado);
                    return (tIError, tErrorDescription, tTicketFiscal, tConsecutivoFiscal);
                }

                // PFultimo's reply is read as comma-separated fields: status, ticket, consecutive.
                tResultado = TRigazsa.PFultimo();

                string[] tArray = tResultado.Split(new char[] { ',' }, StringSplitOptions.None);
                if (tArray.Length > 0)
                {
                    // Exactly three fields are required: "K,120,35" yields Ticket "120" and
                    // ConsecutivoFiscal "35"; two or four fields give "Error1: " with the whole
                    // reply, and a first field other than "K" gives "Error: " with that field.
                    if (tArray.Length == 3)
                    {
                        string tEstado = tArray[0];
                        if (tEstado == "K")
                        {
                            // Success is set only here, so every other path keeps an error code,
                            // starting from iErrorDesconcido.
                            TSet((int)EErrors.iExitoso, "");
                            tTicketFiscal = tArray[1];
                            tConsecutivoFiscal = tArray[2];
                        }
                        else
                        {
                            TSet((int)EErrors.iErrorDesconcido, "Error: " + tEstado);
                            return (tIError, tErrorDescription, tTicketFiscal, tConsecutivoFiscal);
                        }
                    }
                    else
                    {
                        TSet((int)EErrors.iErrorDesconcido, "Error1: " + tResultado);
                        return (tIError, tErrorDescription, tTicketFiscal, tConsecutivoFiscal);
                    }
                }
                else
                {
                    TSet((int)EErrors.iErrorDesconcido, "Error2: " + "no viene el cab");
                    return (tIError, tErrorDescription, tTicketFiscal, tConsecutivoFiscal);
                }
            }
            catch (Exception tEx)
            {
                // A null reply from PFultimo throws at Split and lands here as iErrorDesconcido.
                TSet((int)EErrors.iErrorDesconcido, tEx.Message);
            }

            return (tIError, tErrorDescription, tTicketFiscal, tConsecutivoFiscal);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }
        }

        /// <summary>
        /// Consulta el estatus de la impresora. <br></br>
        /// - Para realizar nota de credito llamar a PFestatus('R') <br></br>
        /// - Para realizar cualquier otra impresión fiscal llamar a 'T' <br></br>
        /// </summary>
        /// <param name="sType"></param>
        /// <returns></returns>
        public (int IError, string ErrorDescription, string sEstado, string sNFiscal, string sDFiscal, string sFabrica, string sDescFabrica, string sImpresion, string sDevolucion, string sTrace) Status(string sType)
        {
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            string sEstado = "";
            string sNFiscal = "";
            string sDFiscal = "";
            string sFabrica = "";
            string sDescFabrica = "";
            string sImpresion = "";
            string sDevolucion = "";
            string sTrace = "";

            try
            {
                // Status never opens the port; the shared flag must already be set.
                if (TRigazsa.IsOpen_Rigazsa == false)
                {
                    TSet((int)EErrors.IErrorValidate, "Debe Abrir Primero El Puerto!!!!");
                    return (tIError, tErrorDescription, sEstado, sNFiscal, sDFiscal, sFabrica, sDescFabrica, sImpresion, sDevolucion, sTrace);
                }

                // A 1 ms pause comes before every status query.
                Thread.Sleep(1);
                string tResultado = TRigazsa.PFestatus(sType);
                // This call resolves to the local OnTraceRigazsa below, not the public log method,
                // so the raw reply goes into the returned sTrace text.
                OnTraceRigazsa("INFO::PFestatus(" + sType + "): " + tResultado);

                string[] tArray = tResultado.Split(new char[] { ',' }, StringSplitOptions.None);
                // At least two fields are needed; a reply without a comma is reported as
                // unstructured. Failures in this method use iErrorAplicacion, not
                // iErrorDesconcido.
                if (tArray.Length > 1)
                {
                    string tEstado = tArray[0];
                    if (tEstado == "K")
                    {
                        // Success is set as soon as the first field is "K"; the state check below
                        // only changes the description, so a caller must look at sEstado, not just
                        // IError, to know whether the state is I1 or IW.
                        TSet((int)EErrors.iExitoso, "");
                        // Counters are returned as the next value: for sType "T" a reply starting
                        // "K,I1,41,7" gives sNFiscal "00000042" and sDFiscal "00000008", and the
                        // seventh field plus one becomes sImpresion without padding. For "R" only
                        // the state and sDevolucion (third field plus one) are filled.
                        switch (sType)
                        {
                            case "T":
                                sEstado = tArray[1];
                                // A short reply throws IndexOutOfRangeException and a non-numeric
                                // counter throws FormatException; both reach the catch with
                                // iErrorAplicacion, keeping any fields parsed before the failure.
                                sNFiscal = (Convert.ToInt32(tArray[2]) + 1).ToString().PadLeft(8, '0');
                                sDFiscal = (Convert.ToInt32(tArray[3]) + 1).ToString().PadLeft(8, '0');
                                sFabrica = tArray[4].PadLeft(4, '0');
                                // sDescFabrica is left-padded with '0' to 42 characters; longer
                                // text is kept whole, since PadLeft does not cut.
                                sDescFabrica = tArray[5].PadLeft(42, '0');
                                sImpresion = (Convert.ToInt32(tArray[6]) + 1).ToString();
                                break;
                            case "R":
                                sEstado = tArray[1];
                                sDevolucion = (Convert.ToInt32(tArray[2]) + 1).ToString();
                                break;
                        }

                        // An sType other than "T" or "R" leaves sEstado empty, which falls to the
                        // default case and gives the description "Error: ".
                        switch (sEstado)
                        {
                            case "00":
                            case "I1":
                                tErrorDescription = "";
                                // "00" is turned into "I1" so callers only need to test I1 and IW.
                                sEstado = "I1";
                                break;
                            case "E3":
                                tErrorDescription = "Error Fiscal SnInit/SysSetup";
                                break;
                            case "E4":
                                tErrorDescription = "Error Fiscal SnOpenTicket";
                                break;
                            case "E5":
                                tErrorDescription = "Error Fiscal SnOpenCloseTicket";
                                break;
                            case "E6":
                                tErrorDescription = "Error Fiscal SnOpenCounterTicket";
                                break;
                            case "E7":
                                tErrorDescription = "Error Fiscal SnOpenMonthlyTicket";
                                break;
                            case "EB":
                                tErrorDescription = "Error Fiscal SnDriverInitPrinter";
                                break;
                            case "EC":
                                tErrorDescription = "Error Fiscal SnRecoverPrinter";
                                break;
                            case "ED":
                                tErrorDescription = "Error Fiscal pePFReceiptState";
                                break;
                            case "EE":
                                tErrorDescription = "Error Fiscal No hay Papel";
                                break;
                            case "EF":
                                tErrorDescription = "Error: Línea saturada";
                                break;
                            case "EG":
                                // EG only sets a description; no close or cancel command is sent
                                // from here.
                                tErrorDescription = "Documento Fiscal se quedo a medias. Procedemos a cerrar";
                                break;
                            // IW gets an empty description, and Print accepts it as well as I1.
                            case "IW":
                                tErrorDescription = "";
                                break;
                            // Unlisted states keep the success code, with "Error: " and the state
                            // as description.
                            default:
                                tErrorDescription = "Error: " + sEstado;
                                break;
                        }
                    }
                    else
                    {
                        // A first field other than "K" returns the whole reply as the description
                        // and leaves every parsed field empty.
                        TSet((int)EErrors.iErrorAplicacion, "Error: " + tResultado);
                    }
                }
                else
                {
                    TSet((int)EErrors.iErrorAplicacion, "Error: Respuesta no estructurada de la impresora");
                }
            }
            catch (Exception tEx)
            {
                TSet((int)EErrors.iErrorAplicacion, tEx.Message);
            }

            return (tIError, tErrorDescription, sEstado, sNFiscal, sDFiscal, sFabrica, sDescFabrica, sImpresion, sDevolucion, sTrace);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }

            // Appends each message with a timestamp and a "§" separator to sTrace; the format uses
            // hh, a 12-hour clock with no AM/PM marker. Exceptions while tracing are swallowed so
            // tracing cannot change the result.
            void OnTraceRigazsa(string sMessage)
            {
                try
                {
                    sTrace = sTrace + sMessage + ": " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss:fffffff") + "§";
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Prints one invoice or return from oFact using the options in oConfig and returns the
        /// code, description, ticket number, fiscal consecutive, return consecutive and the
        /// accumulated trace text.
        /// </summary>
        public (int IError, string ErrorDescription, string sTicket, string srConsecutivoFiscal, string srConsecutivoDevolucion, string srSerial) Print(TConf oConfig, SAFACT oFact)
        {
            int tIErrorNoDefinido = (int)EErrors.iErrorDesconcido;
            int tIError = tIErrorNoDefinido;
            string tErrorDescription = "";

            string sTicket = "";
            string sConsecutivoFiscal = "";
            string sConsecutivoDevolucion = "";
            // sResultado holds the latest device reply and drives the "K" checks below; it starts
            // empty, so a step that sends nothing counts as a failure.
            string sResultado = "";
            string sTrace = "";

            try
            {
                // The inner catch turns exceptions into iErrorDesconcido, and the outer finally
                // appends the final state to the trace on every exit.
                try
                {
                    // oConfig.Puerto is the port name passed to Open; an Open failure is returned
                    // as is, with only the finally lines added to the trace.
                    var (IError, ErrorDescription) = Open(oConfig.Puerto);
                    TSet(IError, ErrorDescription);
                    if (tIError == (int)EErrors.iExitoso)
                    {
                        if (TRigazsa.IsOpen_Rigazsa == false)
                        {
                            TSet((int)EErrors.IErrorValidate, "Debe Abrir Primero El Puerto!!!!");
                            // On this early return the tuple, sTrace included, is built before the
                            // finally block runs, so the lines the finally appends are not in the
                            // returned trace.
                            return (tIError, tErrorDescription, sTicket, sConsecutivoFiscal, sConsecutivoDevolucion, sTrace);
                        }

                        (string, string) tArray = ("", "");
                        // The whole configuration and invoice are serialized into the trace before
                        // any device command.
                        OnTraceRigazsa("PARAM CONFIG: " + THelperJson.TSerializeObjectOrDefault(oConfig));
                        OnTraceRigazsa("PARAM FACTURA: " + THelperJson.TSerializeObjectOrDefault(oFact));

                        // Only options with act set are used; their order in LImp decides which
                        // option wins where two set the same value, and which reply is checked.
                        List<Imprimir> lImprimir = oConfig.LImp.Where(p => p.act == true).ToList();

                        //Validar Status
                        var tStatus = Status("T");
                        // This first status result is only traced; the query is repeated below and
                        // the second result drives the rest.
                        OnTraceRigazsa("STATUS1: " + THelperJson.TSerializeObjectOrDefault(tStatus));

                        //Abrir el Puerto
                        if (IError == (int)EErrors.iExitoso)
                        {
                            // With the flag forced to true, this second Open returns success
                            // without sending PFabrepuerto, and Status("T") runs again; that
                            // second status is the one the rest of Print uses, including
                            // sImpresion for the ticket number.
                            TRigazsa.IsOpen_Rigazsa = true;
                            (IError, ErrorDescription) = Open(oConfig.Puerto);
                            TSet((int)EErrors.iExitoso, "");
                            if (IError != (int)EErrors.iExitoso)
                            {
                                TSet(tStatus.IError, tStatus.ErrorDescription + ": " + ErrorDescription);
                            }
                            else
                            {
                                tStatus = Status("T");
                                TSet(tStatus.IError, tStatus.ErrorDescription);
                            }
                        }
                        else
                        {
                            TSet(tStatus.IError, tStatus.ErrorDescription);
                        }

                        // Printing goes on only when the status query succeeded and its state is
                        // I1 or IW. A reply such as "K,EE,..." is a success from Status with state
                        // EE, so Print stops at the else branch with "Error Fiscal No hay Papel".
                        if (tIError == (int)EErrors.iExitoso)
                        {
                            //Valida el estado de la impresora
                            if (THelper.TIn(tStatus.sEstado, new string[] { "I1", "IW" }))
                            {
                                // Serial supplies tSerial.Ticket, used as the fiscal consecutive
                                // on success and as the referenced number for a return whose
                                // NumeroF is "N/A"; a Serial failure stops Print before any
                                // document is opened.
                                var tSerial = Serial();
                                TSet(tSerial.IError, tSerial.ErrorDescription);
                                if (tIError == (int)EErrors.iExitoso)
                                {
                                    ////Cabecera
                                    var tMonto = oFact.DescripExt.Length > oFact.Descrip.Length ? oFact.DescripExt : oFact.Descrip;
                                    // tMonto holds the longer of DescripExt and Descrip (Descrip
                                    // on equal length), passed through TRigazsa.Left with 40; ID3
                                    // goes through Left with 15. Both form the header sent to
                                    // PFabrefiscal or PFDevolucion.
                                    tMonto = TRigazsa.Left(tMonto, 40);

                                    var tContado = TRigazsa.Left(oFact.ID3, 15);
                                    OnTraceRigazsa("PFMNombre: " + tMonto);
                                    OnTraceRigazsa("PFContado: " + tContado);

                                    // Only "A" and "D" send a header; any other TipoFac leaves
                                    // sResultado empty, which the check below reports as a header
                                    // error followed by PFCancelaDoc.
                                    switch (oFact.TipoFac)
                                    {
                                        case "A": //FACTURA
                                            // For an invoice the return consecutive is filled with
                                            // the next fiscal number from the status query.
                                            sConsecutivoDevolucion = tStatus.sNFiscal;
                                            // PFabrefiscal's reply becomes sResultado for the
                                            // header check.
                                            sResultado = TRigazsa.PFabrefiscal(tMonto, tContado);
                                            OnTraceRigazsa("PFabrefiscal: " + sResultado);
                                            break;

                                        case "D": //DEVOLUCION
                                            // A return needs a second status query of type "R"; it
                                            // must succeed and report I1 or IW.
                                            var tStatusR = Status("R");
                                            OnTraceRigazsa("STATUS2: " + THelperJson.TSerializeObjectOrDefault(tStatusR));
                                            TSet(tStatusR.IError, tStatusR.ErrorDescription);
                                            if (tIError == (int)EErrors.iExitoso)
                                            {
                                                if (THelper.TIn(tStatusR.sEstado, new string[] { "I1", "IW" }))
                                                {
                                                    DateTime rFecha = default(DateTime);
                                                    if (oFact.DevDet != null)
                                                    {
                                                        // A NumeroF of "N/A" sends "1", the serial ticket
                                                        // and the current time; otherwise NumeroF goes into
                                                        // sConsecutivoDevolucion, NumeroP into
                                                        // sConsecutivoFiscal and the date from DevDet.Fecha.
                                                        sConsecutivoDevolucion = (oFact.DevDet.NumeroF == "N/A") ? "1" : oFact.DevDet.NumeroF;
                                                        sConsecutivoFiscal = oFact.DevDet.NumeroF == "N/A" ? tSerial.Ticket : oFact.DevDet.NumeroP;
                                                        // rFecha is sent split into a dd/MM/yyyy date and an
                                                        // HH:mm 24-hour time.
                                                        rFecha = oFact.DevDet.NumeroF == "N/A" ? DateTime.Now : oFact.DevDet.Fecha;
                                                    }
                                                    // When DevDet is null, both numbers stay empty and
                                                    // rFecha keeps its default value, so the date is
                                                    // sent as "01/01/0001".
                                                    sResultado = TRigazsa.PFDevolucion(tMonto, tContado, sConsecutivoDevolucion, sConsecutivoFiscal, rFecha.ToString("dd/MM/yyyy"), rFecha.ToString("HH:mm"));

                                                    // Obtengo los consecutivos despues de la affirmación de rigazsa
                                                    sConsecutivoDevolucion = tStatusR.sDevolucion;
                                                    // sConsecutivoFiscal keeps the value sent here, so
                                                    // for a return it ends as the referenced number
                                                    // unless PFtotal succeeds and replaces it with the
                                                    // serial ticket.
                                                    OnTraceRigazsa("PFDevolucion: " + sResultado);
                                                }
                                                else
                                                {
                                                    // A not-ready "R" state puts its description into
                                                    // sResultado, so the header check fails with that
                                                    // text; when the "R" query itself fails, sResultado
                                                    // stays empty and the same check fails.
                                                    sResultado = tStatusR.ErrorDescription;
                                                }
                                            }
                                            break;
                                    }

                                    //Validar Errores
                                    tArray = TRigazsa.ValidateError(sResultado);
                                    // A refused header replaces any earlier text with
                                    // iErrorAplicacion and the raw reply, then PFCancelaDoc is
                                    // sent with TRigazsa.TLetras and "R" and no items are printed.
                                    if (sResultado != "K")
                                    {
                                        TSet((int)EErrors.iErrorAplicacion, $"Error imprimiendo cabecera: '{sResultado}'{tArray.Item2}");

                                        // Cancelo el Documento fiscal si quedo abierto
                                        sResultado = TRigazsa.PFCancelaDoc(TRigazsa.TLetras, "R");
                                    }
                                    else
                                    {
                                        //Items
                                        foreach (SAITEMFAC item in oFact.ITEMFAC)
                                        {
                                            // sDescrip starts empty for every item, so a
                                            // description chosen for one item never carries over
                                            // to the next.
                                            string sDescrip = "";

                                            // A 3 ms pause comes before each item's commands.
                                            Thread.Sleep(3);

                                            foreach (Imprimir oImp in lImprimir)
                                            {
                                                // The result is reset for each configured option, so
                                                // only the reply for the last option in the list is
                                                // checked below. When a row fails that check, the
                                                // document is cancelled and no further items are
                                                // printed.
                                                sResultado = "K";
                                                switch (oImp.id)
                                                {
                                                    // The left and right text options each send one
                                                    // PFTfiscal line before the item row, using CodItem
                                                    // or Refere, and only when that field is non-empty.
                                                    case "CFG.FAC.RENGLON.FISCAL.TEXTO.IZQUIERDO":
                                                        if (THelperValidate.TIsNullOrEmpty(item.CodItem) == false)
                                                        {
                                                            sResultado = TRigazsa.PFTfiscal(item.CodItem);
                                                            OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                        }
                                                        break;
                                                    case "CFG.FAC.RENGLON.FISCAL.TEXTO.DERECHO":
                                                        if (THelperValidate.TIsNullOrEmpty(item.Refere) == false)
                                                        {
                                                            sResultado = TRigazsa.PFTfiscal(item.Refere);
                                                            OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                        }
                                                        break;
                                                    // OPCION1 changes nothing, so the row uses Descrip1
                                                    // unless OPCION2 or OPCION3 supplies text.
                                                    case "CFG.FAC.RENGLON.DESCRIPCION.OPCION1":
                                                        break;
                                                    case "CFG.FAC.RENGLON.DESCRIPCION.OPCION2":
                                                        if (THelperValidate.TIsNullOrEmpty(item.Descrip2) == false)
                                                        {
                                                            // When both OPCION2 and OPCION3 are active and
                                                            // filled, the one later in lImprimir wins.
                                                            sDescrip = item.Descrip2;
                                                        }
                                                        break;
                                                    case "CFG.FAC.RENGLON.DESCRIPCION.OPCION3":
                                                        if (THelperValidate.TIsNullOrEmpty(item.Descrip3) == false)
                                                        {
                                                            sDescrip = item.Descrip3;
                                                        }
                                                        break;
                                                }
                                            }

                                            // The PFCancelaDoc reply is not stored here, so
                                            // sResultado still holds the failure and the steps
                                            // after the item loop are skipped.
                                            if (sResultado != "K")
                                            {
                                                TSet((int)EErrors.iErrorAplicacion, $"Error imprimiendo renglon");
                                                //Cancelo el Documento fiscal si quedo abierto
                                                TRigazsa.PFCancelaDoc(TRigazsa.TLetras, "R");
                                                break;
                                            }
                                            else
                                            {
                                                // Rows use sDescrip when an option filled it, else
                                                // Descrip1, both passed through Left with 40.
                                                var tDescrip = THelperValidate.TIsEmpty(sDescrip) ? TRigazsa.Left(item.Descrip1, 40) : TRigazsa.Left(sDescrip, 40);
                                                // Quantity and price are formatted with two decimals
                                                // in the current culture, then TElastic.TDecimal1 is
                                                // replaced by TElastic.TDecimal2 in the text.
                                                var tCantidad = (item.Cantidad).ToString("0.00");
                                                var tPrecio = (item.Precio).ToString("0.00");
                                                // When EsExento is 0 the tax code "2" is sent;
                                                // otherwise MtoTax times 100, rounded to an integer
                                                // by Convert.ToInt32 and left-padded to four digits:
                                                // 16 gives "1600", 8 gives "0800", 12.5 gives
                                                // "1250".
                                                var tTax = item.EsExento == 0 ? "2" : (Convert.ToInt32(item.MtoTax * 100m).ToString().PadLeft(4, '0'));

                                                tCantidad = tCantidad.Replace(TElastic.TDecimal1, (TElastic.TDecimal2));
                                                tPrecio = tPrecio.Replace(TElastic.TDecimal1, (TElastic.TDecimal2));

                                                OnTraceRigazsa("PFrenglon.tDescrip: " + tDescrip);
                                                OnTraceRigazsa("PFrenglon.tCantidad: " + tCantidad);
                                                OnTraceRigazsa("PFrenglon.tPrecio: " + tPrecio);
                                                OnTraceRigazsa("PFrenglon.tTax: " + tTax);

                                                // PFrenglon sends one row with the prepared
                                                // description, quantity, price and tax text.
                                                sResultado = TRigazsa.PFrenglon(tDescrip, tCantidad, tPrecio, tTax);
                                                OnTraceRigazsa("PFrenglon: " + sResultado);
                                                if (sResultado != "K")
                                                {
                                                    //Cancelo el Documento fiscal si quedo abierto
                                                    sResultado = TRigazsa.PFCancelaDoc(TRigazsa.TLetras, "R");
                                                    // A refused row records iErrorPendiente with the
                                                    // invoice type, number and item code after
                                                    // PFCancelaDoc, and no further items are sent.
                                                    TSet((int)EErrors.iErrorPendiente, $"Error: {oFact.TipoFac}, {oFact.NumeroD}, {item.CodItem}{TElastic.TDecimal2}");
                                                    break;
                                                }
                                            }
                                        }

                                        if (sResultado == "K")
                                        {
                                            if (oFact.Descuentos > 0)
                                            {
                                                //Group By
                                                var tIGroupBy = oFact.ITEMFAC
                                                           .GroupBy(itra => itra.MtoTax);
                                                // Percentage discount commands are sent only when
                                                // Descuentos is positive and the items span more
                                                // than one MtoTax value; with a single tax value no
                                                // discount command is sent here.
                                                if (tIGroupBy.Count() > 1)
                                                {
                                                    //Multiplica el Monto de Descuento por 10000 Para que lo ponga con 2 Decimales
                                                    var tPDesc = (oFact.Descuentos * 10000m) / oFact.Monto;
                                                    // The ratio is scaled by 10000: Descuentos 50 on
                                                    // Monto 1000 gives 500, formatted as "500.00" before
                                                    // the separator swap used for prices. A Monto of 0
                                                    // throws DivideByZeroException, which the inner
                                                    // catch reports as iErrorDesconcido.
                                                    var tPDesc1 = tPDesc.ToString("0.00");
                                                    tPDesc1 = tPDesc1.Replace(TElastic.TDecimal1, (TElastic.TDecimal2));

                                                    //"M+": Descuento, "M-": Recargo
                                                    string tSigno = TElastic.TMas;

                                                    // One PFdescuentoporc command goes out per tax group
                                                    // with the same percentage text and sign
                                                    // TElastic.TMas; GroupBy is deferred, so Count() and
                                                    // this loop each run the grouping over ITEMFAC.
                                                    foreach (var tIG in tIGroupBy)
                                                    {
                                                        Thread.Sleep(3);

                                                        // Here the code is chosen by MtoTax itself, not
                                                        // EsExento: a key of 0 or less sends "2", a key of
                                                        // 16 sends "1600".
                                                        var tTax1 = tIG.Key > 0 ? (Convert.ToInt32(tIG.Key * 100m).ToString().PadLeft(4, '0')) : "2";

                                                        sResultado = TRigazsa.PFdescuentoporc(tPDesc1, tTax1, tSigno);
                                                        Thread.Sleep(3);

                                                        OnTraceRigazsa("PFdescuentoporc.tPorc: " + tPDesc1);
                                                        OnTraceRigazsa("PFdescuentoporc.tTax: " + tTax1);
                                                        OnTraceRigazsa("PFdescuentoporc.tSigno: " + tSigno);
                                                        OnTraceRigazsa("PFdescuentoporc: " + sResultado);

                                                        tArray = TRigazsa.ValidateError(sResultado);
                                                        // This check reads ValidateError's first element
                                                        // rather than sResultado; the first failing group
                                                        // stops the loop after PFCancelaDoc.
                                                        if (tArray.Item1 != "K")
                                                        {
                                                            TSet((int)EErrors.iErrorAplicacion, $"Error {sResultado}, {TElastic.TDevDescuentoPorc} {oFact.TipoFac}, {oFact.NumeroD} {tArray.Item2}");
                                                            //Cancelo el Documento fiscal si quedo abierto
                                                            sResultado = TRigazsa.PFCancelaDoc(TRigazsa.TLetras, "R");
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            if (sResultado == "K")
                                            {
                                                // A 10 ms pause comes before the closing steps.
                                                Thread.Sleep(10);

                                                //Cierra el documento fiscal en curso
                                                var tTipoFormaPago = "PFpagoEfectivo";
                                                var tOtrasFormaPago = "";
                                                //Si existen pagos Parciales
                                                if (oFact.Credito > decimal.Zero)
                                                {
                                                    // tTipoFormaPago and tOtrasFormaPago are only text
                                                    // for the "FR:" line printed later. A positive
                                                    // Credito gives "PFpagoIncompleto" with no extra
                                                    // forms; otherwise the TElastic texts for each
                                                    // positive CancelE, CancelT and CancelC are joined
                                                    // in that order.
                                                    tTipoFormaPago = "PFpagoIncompleto";
                                                }
                                                else
                                                {
                                                    tOtrasFormaPago = oFact.CancelE > decimal.Zero ? TElastic.TPagoEfectivo : "";
                                                    tOtrasFormaPago += oFact.CancelT > decimal.Zero ? TElastic.TPagoTarjeta : "";
                                                    tOtrasFormaPago += oFact.CancelC > decimal.Zero ? TElastic.TPagoCheque : "";
                                                }

                                                // PFparcial must reply "K" before the comment lines
                                                // and PFtotal; a failure cancels the document.
                                                sResultado = TRigazsa.PFparcial();
                                                OnTraceRigazsa("PFparcial: " + sResultado);

                                                tArray = TRigazsa.ValidateError(sResultado);
                                                if (sResultado != "K")
                                                {
                                                    // ElasticCommands.PFparcial names the command in the
                                                    // error text.
                                                    TSet((int)EErrors.iErrorAplicacion, $"Error {sResultado}, {ElasticCommands.PFparcial} {oFact.TipoFac}, {oFact.NumeroD} {tArray.Item2}");
                                                    //Cancelo el Documento fiscal si quedo abierto
                                                    sResultado = TRigazsa.PFCancelaDoc(TRigazsa.TLetras, "R");
                                                }
                                                else
                                                {
                                                    //Cuerpo
                                                    foreach (Imprimir oImp in lImprimir)
                                                    {
                                                        // As in the item loop, the reply is reset per
                                                        // option; a refused client code or Direc2 line stops
                                                        // this loop and skips the TLF, FRC and FR lines,
                                                        // while the notes and PFtotal below still run.
                                                        sResultado = "K";
                                                        switch (oImp.id)
                                                        {
                                                            case "CFG.FAC.COMENTARIOS.FISCAL.TEXTO.OPCION1":
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.CodClie) == false)
                                                                {
                                                                    sResultado = TRigazsa.PFTfiscal("Cli:" + oFact.CodClie);
                                                                    OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                                }
                                                                break;
                                                            case "CFG.FAC.COMENTARIOS.FISCAL.RENGLON.OPCION1":
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.Direc2) == false)
                                                                {
                                                                    sResultado = TRigazsa.PFTfiscal(oFact.Direc2);
                                                                    OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                                }
                                                                break;
                                                        }

                                                        if (sResultado != "K")
                                                        {
                                                            TSet((int)EErrors.iErrorAplicacion, $"Error imprimiendo renglon");
                                                            break;
                                                        }
                                                    }

                                                    if (sResultado == "K")
                                                    {
                                                        // These three lines are sent in order, each reply
                                                        // overwriting the last; none is checked, so a
                                                        // refusal shows only in the trace.
                                                        sResultado = TRigazsa.PFTfiscal("TLF:" + oFact.Telef);
                                                        OnTraceRigazsa("PFTfiscal: " + sResultado);

                                                        sResultado = TRigazsa.PFTfiscal("FRC:" + oFact.NumeroD);
                                                        OnTraceRigazsa("PFTfiscal: " + sResultado);

                                                        sResultado = TRigazsa.PFTfiscal("FR:" + tTipoFormaPago + ", " + tOtrasFormaPago);
                                                        OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                    }

                                                    // Notes and the user line are sent for each matching
                                                    // active option; their replies are traced but not
                                                    // checked, since PFtotal's reply replaces sResultado
                                                    // next.
                                                    foreach (Imprimir oImp in lImprimir)
                                                    {
                                                        switch (oImp.id)
                                                        {
                                                            case "CFG.FAC.COMENTARIOS.FISCAL.TEXTO.OPCION2":
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.Notas1) == false)
                                                                {
                                                                    sResultado = TRigazsa.PFTfiscal(oFact.Notas1);
                                                                    OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                                }
                                                                break;
                                                            case "CFG.FAC.COMENTARIOS.FISCAL.TEXTO.OPCION3":
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.Notas2) == false)
                                                                {
                                                                    sResultado = TRigazsa.PFTfiscal(oFact.Notas2);
                                                                    OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                                }
                                                                break;
                                                            case "CFG.FAC.COMENTARIOS.FISCAL.TEXTO.OPCION4":
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.Notas3) == false)
                                                                {
                                                                    sResultado = TRigazsa.PFTfiscal(oFact.Notas3);
                                                                    OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                                }
                                                                break;
                                                            case "CFG.FAC.COMENTARIOS.FISCAL.TEXTO.OPCION5":
                                                                // OPCION5 prints whenever it is active, even with
                                                                // empty CodUsua or CodVend.
                                                                sResultado = TRigazsa.PFTfiscal("ENC:Cod: " + oFact.CodUsua + "Emi: " + oFact.CodVend);
                                                                OnTraceRigazsa("PFTfiscal: " + sResultado);
                                                                break;
                                                        }
                                                    }

                                                    // A 7 ms pause comes before PFtotal.
                                                    Thread.Sleep(7);

                                                    //Pagos
                                                    sResultado = TRigazsa.PFtotal();
                                                    OnTraceRigazsa("PFtotal: " + sResultado);

                                                    // Only PFtotal's reply decides whether the document
                                                    // succeeded; on failure the document is cancelled
                                                    // and sTicket stays empty.
                                                    if (sResultado != "K")
                                                    {
                                                        TSet((int)EErrors.iErrorAplicacion, $"Error al cerar el ticket {sResultado}");
                                                        //Cancelo el Documento fiscal si quedo abierto
                                                        sResultado = TRigazsa.PFCancelaDoc(TRigazsa.TLetras, "R");
                                                    }
                                                    else
                                                    {
                                                        // sTicket is sImpresion from the second "T" status,
                                                        // read before printing and already increased by one,
                                                        // and sConsecutivoFiscal is the serial ticket from
                                                        // PFultimo.
                                                        sTicket = tStatus.sImpresion;
                                                        sConsecutivoFiscal = tSerial.Ticket;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A successful status query whose state is not I1 or IW ends here
                                // with its mapped description and iErrorAplicacion.
                                TSet((int)EErrors.iErrorAplicacion, tStatus.ErrorDescription);
                            }
                        }
                    }
                }
                catch (Exception tEx)
                {
                    // Exceptions such as a null DescripExt, Descrip, ITEMFAC or LImp become
                    // iErrorDesconcido; this catch sends no cancel command.
                    TSet((int)EErrors.iErrorDesconcido, tEx.Message);
                }
            }
            finally
            {
                // These lines run on every exit, but only the normal path returns them, because
                // the early return's tuple is built first.
                OnTraceRigazsa("STATUSCMDSET: " + tIError.ToString());
                OnTraceRigazsa("STATUSCMDSET: " + tErrorDescription);
                OnTraceRigazsa("TICKET: " + sTicket);
                OnTraceRigazsa("CONSECUTIVOFISCAL: " + sConsecutivoFiscal);
                OnTraceRigazsa("CONSECUTIVODEVOLUCION: " + sConsecutivoDevolucion);
            }

            // The last element is sTrace, so the caller receives the trace text in the position
            // named srSerial.
            return (tIError, tErrorDescription, sTicket, sConsecutivoFiscal, sConsecutivoDevolucion, sTrace);

            void TSet(int pIError, string pErrorDescription)
            {
                tIError = pIError;
                tErrorDescription = pErrorDescription;
            }

            // Same local tracer as in Status; it hides the public OnTraceRigazsa inside Print, so
            // Print's own trace lines go only into sTrace, not to the log.
            void OnTraceRigazsa(string sMessage)
            {
                try
                {
                    sTrace = sTrace + sMessage + ": " + DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss:fffffff") + "§";
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Haga un registro sin tener que utilizar la ruta escrita, pues el programa
        /// lo hará por usted, solo ingrese el texto que será registrado
        /// </summary>
        /// <param name="sMessage"></param>
        public void OnTraceRigazsa(string sMessage, string sFileName = "Rigazsa")
        {
            // Appends a timestamp with two leading spaces to the message and hands it to
            // THelperLog.LogWrite with the TRigazsa debug switches; sFileName selects the log
            // name, "Rigazsa" by default, and any exception from logging is swallowed.
            try
            {
                sMessage = sMessage + DateTime.Now.ToString("  dd/MM/yyyy hh:mm:ss:fffffff");
                THelperLog.LogWrite(sFileName, sMessage, TRigazsa.TDebug, TRigazsa.TDebugFull, "RIGAZSA", "CALVOTIA");
            }
            catch
            {
            }
        }
        #endregion

    }
}
