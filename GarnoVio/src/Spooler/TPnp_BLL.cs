/*
 * Drives a fiscal printer through the static command wrappers on TPnp, and turns each printer
 * reply into an (error code, error text) pair, sometimes with extra fields. Every public operation
 * except Serial and Status first calls Open. Open sets the shared TPnp.IsOpen_Pnp flag only after
 * the port opens, and later calls read that flag to skip reopening. A command counts as a success
 * only when its reply equals CError.FXC_COMANDO_EXEC_OK; anything else becomes TPnp.Otro plus a
 * message. Print chains Open, Status, Serial, the document opening, the items, the payment, the
 * extra lines and the total, and cancels the open document when a key step fails.
 */
using QRCoder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarnoVio.package.WEBAPI;
using GarnoVio.Package;
using GarnoVio.Package.BLL;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using GarnoVio.Spooler;
using GarnoVio.Spooler.DTO;
using GarnoVio.Spooler.Models;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// Holds no fields of its own. The open or closed state it relies on lives in TPnp.IsOpen_Pnp,
    /// so every instance sees the same port state.
    /// </summary>
    public class TPnp_BLL
    {
        public TPnp_BLL()
        {

        }
        /// <summary>
        /// Opens the printer port at most once per process, with up to two tries, and returns
        /// (TError.Exito, "") when the flag already shows the port open.
        /// </summary>
        public (int ErrCode, string ErrText) Open(string sCom)
        {
            int nErrCode = TError.Exito;
            string sErrText = "";
            try
            {
                // A null or empty port name is refused with the generic TError.Otro message,
                // before anything else is touched.
                if (THelperValidate.TIsNullOrEmpty(sCom))
                {
                    SalGen(TError.Otro, TError.sMsj[TError.Otro], out nErrCode, out sErrText);
                    return (nErrCode, sErrText);
                }

                if (TPnp.IsOpen_Pnp == false)
                {
                    // Normalises the port name to its bare number before passing it on. For
                    // example, "com3" becomes "COM3" and then "3".
                    sCom = sCom.ToUpper();
                    sCom = sCom.Replace("COM", "");
                    // Two attempts. The pair is reset to success before each try, so a failed
                    // first try followed by a good second one returns success.
                    for (int i = 0; i < 2; i++)
                    {
                        SalGen(TError.Exito, "", out nErrCode, out sErrText);
                        string sresult = TPnp.PFabrepuerto(sCom);
                        if (sresult == CError.FXC_COMANDO_EXEC_OK)
                        {
                            // The flag is set only on an OK reply. After this, later calls skip
                            // the open step entirely.
                            TPnp.IsOpen_Pnp = true;
                            break;
                        }
                        else
                        {
                            // When both tries fail, the second try's reply is the one reported,
                            // appended to the generic TPnp message.
                            SalGen(TError.Otro, TPnp.sMsj[TPnp.Otro] + sresult, out nErrCode, out sErrText);
                        }
                    }
                    return (nErrCode, sErrText);
                }
                else
                {
                    // ya esta Abierto
                }
            }
            catch (Exception e)
            {
                // Any exception from the open call is reported as TPnp.Otro with the exception
                // message and is not rethrown.
                SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
            }
            return (nErrCode, sErrText);
        }
        /// <summary>
        /// Prints the report sent by TPnp.PFrepz after making sure the port is open. The only
        /// success is the OK reply.
        /// </summary>
        public (int ErrCode, string ErrText) ReportZ(string sCom)
        {
            int nErrCode = TError.Exito;
            string sErrText = "";
            try
            {
                (int nErr, string sErr) result = Open(sCom);
                // Copies Open's result into the locals, so an open failure is returned unchanged
                // and no report command is sent.
                SalGen(result.nErr, result.sErr, out nErrCode, out sErrText);
                if (nErrCode == TError.Exito)
                {
                    // Checks the shared flag again after a successful Open, and reports
                    // TCentroMsg.MsgPnpCerrado instead of sending a command while it is false.
                    if (TPnp.IsOpen_Pnp == false)
                    {
                        SalGen(TPnp.Otro, TCentroMsg.MsgPnpCerrado, out nErrCode, out sErrText);
                    }
                    else
                    {
                        string sresult = TPnp.PFrepz();
                        if (sresult != CError.FXC_COMANDO_EXEC_OK)
                        {
                            SalGen(TPnp.Otro, TPnp.sMsj[TPnp.Otro] + sresult, out nErrCode, out sErrText);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
            }
            return (nErrCode, sErrText);
        }
        /// <summary>
        /// Same flow as ReportZ, but the command sent is TPnp.PFrepx.
        /// </summary>
        public (int ErrCode, string ErrText) ReportX(string sCom)
        {
            int nErrCode = TError.Exito;
            string sErrText = "";

            try
            {
                (int nErr, string sErr) result = Open(sCom);
                SalGen(result.nErr, result.sErr, out nErrCode, out sErrText);
                if (nErrCode == TError.Exito)
                {
                    if (TPnp.IsOpen_Pnp == false)
                    {
                        SalGen(TPnp.Otro, TCentroMsg.MsgPnpCerrado, out nErrCode, out sErrText);
                    }
                    else
                    {
                        string sresult = TPnp.PFrepx();
                        if (sresult != CError.FXC_COMANDO_EXEC_OK)
                        {
                            SalGen(TPnp.Otro, TPnp.sMsj[TPnp.Otro] + sresult, out nErrCode, out sErrText);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
            }
            return (nErrCode, sErrText);
        }
        /// <summary>
        /// Accepts the non-fiscal text as one string, splits it into lines and passes the lines to
        /// the array overload.
        /// </summary>
        public (int ErrCode, string ErrText) NoFiscal(string sCom, string sText)
        {
            int nErrCode = TError.Exito;
            string sErrText = "";

            try
            {
                // Empty or null text is rejected here, before the port is opened.
                if (THelperValidate.TIsNullOrEmpty(sText))
                {
                    SalGen(TError.Otro, TError.sMsj[TError.Otro], out nErrCode, out sErrText);
                    return (nErrCode, sErrText);
                }

                // Splits on a real CRLF and on the escaped sequences "\\rn" and "\\n". For
                // example, "A\\nB" gives {"A","B"}. A text that contains only bare newline
                // characters stays as one line. Empty pieces are kept, and the array overload
                // skips them.
                string[] sMatriz = sText.Split(new string[] { "\\rn", "\r\n", "\\n" }, StringSplitOptions.None);
                (int ErrCode, string ErrText) result = NoFiscal(sCom, sMatriz);
                SalGen(result.ErrCode, result.ErrText, out nErrCode, out sErrText);
            }
            catch (Exception e)
            {
                SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
            }
            return (nErrCode, sErrText);
        }
        /// <summary>
        /// Prints a non-fiscal document in three steps: open it with PFAbreNF, send one PFLineaNF
        /// per non-blank line, then close it with PFCierraNF.
        /// </summary>
        public (int ErrCode, string ErrText) NoFiscal(string sCom, string[] sText)
        {
            int nErrCode = TError.Exito;
            string sErrText = "";

            try
            {
                (int nErr, string sErr) result = Open(sCom);
                SalGen(result.nErr, result.sErr, out nErrCode, out sErrText);
                if (nErrCode == TError.Exito)
                {
                    if (TPnp.IsOpen_Pnp == false)
                    {
                        SalGen(TPnp.Otro, TCentroMsg.MsgPnpCerrado, out nErrCode, out sErrText);
                        return (nErrCode, sErrText);
                    }
                    else
                    {
                        (string, string) VRetErr = ("", "");
                        // An empty array is reported as an error without opening a non-fiscal
                        // document. A null array throws here and ends in the catch.
                        if (sText.Length > 0)
                        {
                            string sresult = TPnp.PFAbreNF();
                            if (sresult == CError.FXC_COMANDO_EXEC_OK)
                            {
                                // Numbers every item for the log, blanks included, so the log
                                // numbering matches positions in the input array.
                                int i = 1;
                                foreach (string item in sText)
                                {
                                    // Writes each line to the "Pnpsavelog" log before it is sent,
                                    // so the last logged line shows where a failure happened.
                                    OnTracePnp(i + "=" + item, "Pnpsavelog");
                                    i += 1;
                                    if (THelperValidate.TIsNullOrEmpty(item) == false)
                                    {
                                        // Only non-blank lines reach the printer. ValidateError's
                                        // second value is used only to build the failure message.
                                        sresult = TPnp.PFLineaNF(item);
                                        VRetErr = TPnp.ValidateError(sresult);
                                        if (sresult != CError.FXC_COMANDO_EXEC_OK)
                                        {
                                            SalGen(TPnp.Otro, "Paginando el texto NoFiscal " + sresult + " // " + VRetErr.Item2 + " // " + item, out nErrCode, out sErrText);
                                            // Stops sending lines on the first rejected line but
                                            // still falls through to the close command below, so
                                            // the document is not left open.
                                            break;
                                        }
                                        // Waits CFiscal.DelayStatus between sent lines. Blank
                                        // lines cause no wait.
                                        Thread.Sleep(CFiscal.DelayStatus);
                                    }
                                }
                                // The close command is sent whether the line loop finished or
                                // broke.
                                sresult = TPnp.PFCierraNF();
                                VRetErr = TPnp.ValidateError(sresult);
                                if (sresult != CError.FXC_COMANDO_EXEC_OK)
                                {
                                    // A failed close overwrites any error recorded during the line
                                    // loop, so only the close error is returned.
                                    SalGen(TPnp.Otro, "Cerrando NoFiscal " + sresult + " // " + VRetErr.Item2, out nErrCode, out sErrText);
                                }
                            }
                            else
                            {
                                // When the printer refuses to open the non-fiscal document, no
                                // lines are sent and no close is attempted.
                                SalGen(TPnp.Otro, "Comenzando el texto NoFiscal " + sresult, out nErrCode, out sErrText);
                            }
                        }
                        else
                        {
                            SalGen(TPnp.Otro, "El texto NoFiscal esta vacío", out nErrCode, out sErrText);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
            }
            return (nErrCode, sErrText);
        }
        /// <summary>
        /// Sends TPnp.PFGaveta after ensuring the port is open, following the same
        /// open-check-send-compare pattern as the report methods.
        /// </summary>
        public (int ErrCode, string ErrText) OpenDrawer(string sCom)
        {
            int nErrCode = TError.Exito;
            string sErrText = "";

            try
            {
                (int nErr, string sErr) result = Open(sCom);
                SalGen(result.nErr, result.sErr, out nErrCode, out sErrText);
                if (nErrCode == TError.Exito)
                {
                    if (TPnp.IsOpen_Pnp == false)
                    {
                        SalGen(TPnp.Otro, TCentroMsg.MsgPnpCerrado, out nErrCode, out sErrText);
                    }
                    else
                    {
                        string sresult = TPnp.PFGaveta();
                        if (sresult != CError.FXC_COMANDO_EXEC_OK)
                        {
                            SalGen(TPnp.Otro, TPnp.sMsj[TPnp.Otro] + sresult, out nErrCode, out sErrText);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
            }

            return (nErrCode, sErrText);
        }
        /// <summary>
        /// Cancels the current document with PFCancelaDoc("F", ""), waits CFiscal.Delay, then sends
        /// PFreset.
        /// </summary>
        public (int ErrCode, string ErrText) Anullment(string sCom)
        {
            int nErrCode = TError.Exito;
            string sErrText = "";
            try
            {
                (int nErr, string sErr) result = Open(sCom);
                SalGen(result.nErr, result.sErr, out nErrCode, out sErrText);
                if (nErrCode == TError.Exito)
                {
                    if (TPnp.IsOpen_Pnp == false)
                    {
                        SalGen(TPnp.Otro, TCentroMsg.MsgPnpCerrado, out nErrCode, out sErrText);
                    }
                    else
                    {
                        // The cancel reply is stored but then replaced by the reset reply, so only
                        // PFreset's result decides the returned code.
                        string Resp1 = TPnp.PFCancelaDoc("F", "");
                        Thread.Sleep(CFiscal.Delay);
                        Resp1 = TPnp.PFreset();
                        if (Resp1 != CError.FXC_COMANDO_EXEC_OK)
                        {
                            SalGen(TPnp.Otro, "Cancelando la factura " + Resp1, out nErrCode, out sErrText);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
            }
            return (nErrCode, sErrText);
        }
        /// <summary>
        /// Reads the printer serial and the tax id that the printer returns. It does not call Open,
        /// so the port must already be open, for example through Print.
        /// </summary>
        public (int ErrCode, string ErrText, string Serial, string RIF) Serial()
        {
            int nErrCode = TError.Exito;
            string sErrText = "";
            string Serial = "";
            string RIF = "";
            try
            {
                if (TPnp.IsOpen_Pnp == false)
                {
                    SalGen(TPnp.Otro, TCentroMsg.MsgPnpCerrado, out nErrCode, out sErrText);
                }
                else
                {
                    // PFSerial only runs the query. The values themselves are read afterwards from
                    // PFultimo.
                    string sresult = TPnp.PFSerial();
                    if (sresult != CError.FXC_COMANDO_EXEC_OK)
                    {
                        SalGen(TPnp.Otro, TPnp.sMsj[TPnp.Otro] + sresult, out nErrCode, out sErrText);
                    }
                    else
                    {
                        // Reads the '/'-separated reply. Field 1 is taken as the serial and field
                        // 2 as the tax id. For example, "x/ABC123/J0001" gives Serial "ABC123" and
                        // RIF "J0001".
                        var TRetornos = TPnp.PFultimo().Split(new char[] { '/' }, StringSplitOptions.None);
                        if (TRetornos.Length > 0)
                        {
                            Serial = TRetornos[1];
                            RIF = TRetornos[2];
                        }
                        else
                        {
                            SalGen(TPnp.Otro, "Leyendo Serial y RIF" + sresult, out nErrCode, out sErrText);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
            }
            return (nErrCode, sErrText, Serial, RIF);
        }
        /// <summary>
        /// Queries printer status for sType "F" or "E" and derives the next document numbers from
        /// the last reply. It requires an already open port and returns a trace of the raw status
        /// reply.
        /// </summary>
        public (int ErrCode, string ErrText, string LastNumber, string LastNumberNF, string LastNumberNC, string LastNumberND,
                string RIF, string LastNumberDev, string LastNumberDevF, string Trace) Status(string sType)
        {
            // ErrCode stays TError.Exito whenever the status query itself succeeds, even when
            // ErrText carries a status message. Callers such as Print therefore decide from
            // LastNumber, not from ErrCode alone.
            int nErrCode = TError.Exito;
            string sErrText = "";
            string LastNumber = "";
            string LastNumberNF = "";
            string LastNumberNC = "";
            string LastNumberND = "";
            string RIF = "";
            string LastNumberDev = "";
            string LastNumberDevF = "";
            string sTrace = "";
            try
            {
                if (TPnp.IsOpen_Pnp == false)
                {
                    SalGen(TPnp.Otro, TCentroMsg.MsgPnpCerrado, out nErrCode, out sErrText);
                }
                else
                {
                    // Waits CFiscal.Delay before querying, so the printer is not queried right
                    // after a previous command.
                    Thread.Sleep(CFiscal.Delay);
                    string sresult = TPnp.PFestatus(sType);
                    AddTrace(ref sTrace, "Estatus " + sType + "=" + sresult);
                    // The status reply is '/'-separated, and field 1 must equal the OK code for
                    // the detail fields to be read.
                    var TRetornos = sresult.Split(new char[] { '/' }, StringSplitOptions.None);
                    if (TRetornos.Length > 1)
                    {
                        string Resp = TRetornos[1];
                        if (Resp == CError.FXC_COMANDO_EXEC_OK)
                        {
                            // The detail values come from a second read through PFultimo, split on
                            // '/' again.
                            TRetornos = TPnp.PFultimo().Split(new char[] { '/' }, StringSplitOptions.None);
                            switch (sType)
                            {
                                case "F":
                                    // For "F", field 6 is the status code. Fields 2, 1 and 3 give
                                    // the last non-fiscal, credit-note and return numbers plus
                                    // one. For example, field 2 "00000123" becomes "00000124". The
                                    // first two are padded to 8 digits and the third is not. A
                                    // non-numeric field throws FormatException, which the catch
                                    // turns into TError.Otro.
                                    LastNumber = TRetornos[6];
                                    LastNumberNF = (Convert.ToInt32(TRetornos[2]) + 1).ToString().PadLeft(8, '0');
                                    LastNumberNC = (Convert.ToInt32(TRetornos[1]) + 1).ToString().PadLeft(8, '0');
                                    LastNumberDev = (Convert.ToInt32(TRetornos[3]) + 1).ToString();
                                    break;
                                case "E":
                                    // For "E", field 11 is the status code and field 8 plus one
                                    // becomes the next value, without padding.
                                    LastNumber = TRetornos[11];
                                    LastNumberDevF = (Convert.ToInt32(TRetornos[8]) + 1).ToString();
                                    break;
                            }
                            // Maps the status code to a message. Any other sType leaves LastNumber
                            // empty, so it falls into the first group below.
                            switch (LastNumber)
                            {
                                case "":
                                case CError.FXC_COM_ERR_ESTS_INV:
                                case "N/D":
                                case CError.FXC_COM_INT_ITEM_DES_IVA_GEN:
                                    // An empty code, "N/D" and the two listed constants are all
                                    // normalised to FXC_COM_ERR_ESTS_INV. Print treats that value,
                                    // together with FXC_COM_ERR_DATA_INV, as the states in which
                                    // printing may proceed.
                                    sErrText = TError.ErrUpdateDone;
                                    LastNumber = CError.FXC_COM_ERR_ESTS_INV;
                                    break;
                                case "01":
                                    sErrText = "La impresora fiscal reporta el estatus 01";
                                    break;
                                case "02":
                                    sErrText = "La impresora fiscal reporta el estatus 02";
                                    break;
                                case "03":
                                    sErrText = "La impresora fiscal reporta el estatus 03";
                                    break;
                                case "04":
                                    sErrText = "La impresora fiscal reporta el estatus 04";
                                    break;
                                case "05":
                                    sErrText = "La impresora fiscal reporta el estatus 05";
                                    break;
                                case "06":
                                    sErrText = "La impresora fiscal reporta el estatus 06";
                                    break;
                                case "11":
                                    sErrText = "La impresora fiscal reporta el estatus 11";
                                    break;
                                case "12":
                                    sErrText = "La impresora fiscal reporta el estatus 12";
                                    break;
                                case "13":
                                    sErrText = "La impresora fiscal reporta el estatus 13";
                                    break;
                                case "14":
                                    sErrText = "La impresora fiscal reporta el estatus 14";
                                    break;
                                case "15":
                                    sErrText = "La impresora fiscal reporta el estatus 15";
                                    break;
                                case CError.FXC_COM_ERR_DATA_INV:
                                    sErrText = "La impresora fiscal reporta el estatus de datos";
                                    break;
                                default:
                                    // Codes that are not listed are returned as they stand, with a
                                    // message that names them.
                                    sErrText = "Estatus desconocido de la impresora fiscal: " + LastNumber;
                                    break;
                            }
                        }
                        else
                        {
                            SalGen(TPnp.Otro, "Error ejecutando la sentencia " + sresult, out nErrCode, out sErrText);
                        }
                    }
                    else
                    {
                        SalGen(TPnp.Otro, "Error leyendo el estatus", out nErrCode, out sErrText);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this catch assigns the pair directly and uses
                // TError.Otro instead of TPnp.Otro.
                nErrCode = TError.Otro;
                sErrText = ex.Message;
            }
            return (nErrCode, sErrText, LastNumber, LastNumberNF, LastNumberNC, LastNumberND, RIF, LastNumberDev, LastNumberDevF, sTrace);
        }
        /// <summary>
        /// Prints a complete fiscal document from oFact using the active print options in oConfig.
        /// It returns the error pair, the numbers to record for the document, and a timestamped
        /// trace of every step.
        /// </summary>
        public (int ErrCode, string ErrText, string LastNumber, string LastNumberDev, string LastNumberDevF, string Trace) Print(DTO.TConf oConfig, SAFACT oFact)
        {
            int nErrCode = TError.Exito;
            string sErrText = "";
            string Resp = "";
            string LastNumber = "";
            string LastNumberDev = "";
            string LastNumberDevF = "";
            string sTrace = "";
            try
            {
                // The inner try lets the outer finally append the final results to the trace, even
                // after an exception has been turned into an error code.
                try
                {
                    (int ErrCode, string ErrText) result = Open(oConfig.Puerto);
                    SalGen(result.ErrCode, result.ErrText, out nErrCode, out sErrText);
                    if (nErrCode == TError.Exito)
                    {
                        if (TPnp.IsOpen_Pnp == false)
                        {
                            SalGen(TPnp.Otro, TCentroMsg.MsgPnpCerrado, out nErrCode, out sErrText);
                        }
                        else
                        {
                            (string, string) VRetErr = ("", "");
                            // Serialises the configuration and the invoice into the trace first,
                            // so a failed print can be traced back to its exact input.
                            AddTrace(ref sTrace, "Configuracion: " + THelperJson.TSerializeObjectOrDefault(oConfig, THelperJson.sBackupMyProy));
                            AddTrace(ref sTrace, "Factura: " + THelperJson.TSerializeObjectOrDefault(oFact, THelperJson.sBackupMyProy));
                            // Only active entries drive the optional item, header and footer lines
                            // below, in their configured order.
                            List<Imprimir> LImp = oConfig.LImp.Where(x => x.act == true).ToList();
                            // Status "F" must come back with one of the two allowed codes before
                            // anything is printed. Its next-number fields are reused later as
                            // return values.
                            var zstatu = Status("F");
                            AddTrace(ref sTrace, "Estatus: " + THelperJson.TSerializeObjectOrDefault(zstatu, THelperJson.sBackupMyProy));
                            SalGen(zstatu.ErrCode, zstatu.ErrText, out nErrCode, out sErrText);
                            if (nErrCode == TError.Exito)
                            {
                                // Continues only when the normalised status is
                                // FXC_COM_ERR_ESTS_INV or FXC_COM_ERR_DATA_INV. Any other code
                                // goes to the else branch at the end, which returns the status
                                // text as TPnp.Otro.
                                if (THelper.TIn(zstatu.LastNumber, CError.FXC_COM_ERR_ESTS_INV, CError.FXC_COM_ERR_DATA_INV))
                                {
                                    (int ErrCode, string ErrText, string Serial, string RIF) serial = Serial();
                                    SalGen(serial.ErrCode, serial.ErrText, out nErrCode, out sErrText);
                                    if (nErrCode == TError.Exito)
                                    {
                                        // Uses the longer of DescripExt and Descrip as the
                                        // document name, cut to CvFiscal.NameWeb characters. ID3
                                        // is cut to CvFiscal.NameId characters.
                                        string sWeb = oFact.DescripExt.Length > oFact.Descrip.Length ? oFact.DescripExt : oFact.Descrip;
                                        sWeb = TPnp.Left(sWeb, CvFiscal.NameWeb);
                                        string sId3 = TPnp.Left(oFact.ID3, CvFiscal.NameId);
                                        AddTrace(ref sTrace, "Largo de sWeb=" + sWeb);
                                        AddTrace(ref sTrace, "Largo de sId3=" + sId3);
                                        // Chooses the opening command by document type. A type
                                        // that matches neither case leaves Resp empty, so the
                                        // check below reports an opening error and cancels.
                                        switch (oFact.TipoFac)
                                        {
                                            case THelperSpooler.Fac:
                                                // For an invoice, the returned LastNumberDevF is the
                                                // next non-fiscal number taken from status "F".
                                                LastNumberDevF = zstatu.LastNumberNF;
                                                Resp = TPnp.PFabrefiscal(sWeb, sId3);
                                                AddTrace(ref sTrace, "Resultado del comando de apertura de factura: " + Resp);
                                                break;
                                            case THelperSpooler.Dev:
                                                {
                                                    // A return needs a second status query of type "E",
                                                    // with the same allowed codes. If it fails, Resp
                                                    // stays empty or takes the status text, and the
                                                    // opening check below cancels the document.
                                                    var zstatu1 = Status("E");
                                                    AddTrace(ref sTrace, "Estatus: " + THelperJson.TSerializeObjectOrDefault(zstatu1, THelperJson.sBackupMyProy));
                                                    SalGen(zstatu1.ErrCode, zstatu1.ErrText, out nErrCode, out sErrText);
                                                    if (nErrCode == TError.Exito)
                                                    {
                                                        if (THelper.TIn(zstatu1.LastNumber, CError.FXC_COM_ERR_ESTS_INV, CError.FXC_COM_ERR_DATA_INV))
                                                        {
                                                            DateTime Fecha = default;
                                                            if (oFact.DevDet != null)
                                                            {
                                                                // When the referenced invoice number is "S/N", the
                                                                // command gets "0", the printer serial and the
                                                                // current time. Otherwise it gets the stored invoice
                                                                // number, the stored NumeroP value and the stored
                                                                // date. When DevDet is null, empty numbers and
                                                                // DateTime's default value are sent.
                                                                LastNumberDevF = oFact.DevDet.NumeroF == "S/N" ? "0" : oFact.DevDet.NumeroF;
                                                                LastNumberDev = oFact.DevDet.NumeroF == "S/N" ? serial.Serial : oFact.DevDet.NumeroP;
                                                                Fecha = oFact.DevDet.NumeroF == "S/N" ? DateTime.Now : oFact.DevDet.Fecha;
                                                            }
                                                            Resp = TPnp.PFDevolucion(sWeb, sId3, LastNumberDevF, LastNumberDev, Fecha.ToString("dd-MM-yyyy"), Fecha.ToString("hh:mm:tt"));
                                                            // After the command is sent, LastNumberDevF is
                                                            // replaced with the next value from status "E", so
                                                            // the caller receives the printer's number and not
                                                            // the referenced one.
                                                            LastNumberDevF = zstatu1.LastNumberDevF;
                                                            AddTrace(ref sTrace, "Resultado del comando de apertura de Nota de Credito: " + Resp);
                                                        }
                                                        else
                                                        {
                                                            Resp = zstatu1.ErrText;
                                                        }
                                                    }
                                                    break;
                                                }
                                        }
                                        // ValidateError's second value only enriches the message.
                                        // The decision still rests on the raw reply.
                                        VRetErr = TPnp.ValidateError(Resp);
                                        if (Resp != CError.FXC_COMANDO_EXEC_OK)
                                        {
                                            SalGen(TPnp.Otro, "Abriendo el doc fiscal " + Resp + " // " + VRetErr.Item2, out nErrCode, out sErrText);
                                            // A failed opening is cancelled right away, and the
                                            // item lines are not sent.
                                            Resp = TPnp.PFCancelaDoc("F", "");
                                        }
                                        else
                                        {
                                            // Sends each item. The optional lines for code and
                                            // reference come first, then one item line with
                                            // description, quantity, price and tax type.
                                            foreach (SAITEMFAC caItem in oFact.ITEMFAC)
                                            {
                                                string cDesc = "";
                                                // Waits CvFiscal.DelayStatus before each item.
                                                Thread.Sleep(CvFiscal.DelayStatus);
                                                foreach (Imprimir CA in LImp)
                                                {
                                                    // Resp is reset to OK for each option, so options
                                                    // that send nothing never count as a failure.
                                                    Resp = CError.FXC_COMANDO_EXEC_OK;
                                                    switch (CA.id)
                                                    {
                                                        case CPos.sCODITEM:
                                                            if (THelperValidate.TIsNullOrEmpty(caItem.CodItem) == false)
                                                            {
                                                                Resp = TPnp.PFTfiscal(caItem.CodItem);
                                                                AddTrace(ref sTrace, "Imprimiendo Codigo: " + Resp);
                                                            }
                                                            break;
                                                        case CPos.sREFERE:
                                                            if (THelperValidate.TIsNullOrEmpty(caItem.Refere) == false)
                                                            {
                                                                Resp = TPnp.PFTfiscal(caItem.Refere);
                                                                AddTrace(ref sTrace, "Imprimiendo Referencia: " + Resp);
                                                            }
                                                            break;
                                                        case CPos.sItemAdd:
                                                            break;
                                                        case CPos.sDESCRIP2:
                                                            if (THelperValidate.TIsNullOrEmpty(caItem.Descrip2) == false)
                                                            {
                                                                // Descrip2 or Descrip3 replaces the item description
                                                                // only when it is set. If both options are active
                                                                // and both fields are set, the one that comes later
                                                                // in LImp wins.
                                                                cDesc = caItem.Descrip2;
                                                            }
                                                            break;
                                                        case CPos.sDESCRIP3:
                                                            if (THelperValidate.TIsNullOrEmpty(caItem.Descrip3) == false)
                                                            {
                                                                cDesc = caItem.Descrip3;
                                                            }
                                                            break;
                                                    }
                                                }
                                                if (Resp != CError.FXC_COMANDO_EXEC_OK)
                                                {
                                                    SalGen(TPnp.Otro, "Imprimiendo los datos adicionales", out nErrCode, out sErrText);
                                                }
                                                else
                                                {
                                                    // An override description is cut to
                                                    // CFiscal.DescripLimit characters. The default
                                                    // Descrip1 is cut to CFiscal.DescripLimit1.
                                                    string sDesc = THelperValidate.TIsEmpty(cDesc) ? TPnp.Left(caItem.Descrip1, CFiscal.DescripLimit1) : TPnp.Left(cDesc, CFiscal.DescripLimit);
                                                    // Pads the quantity to 4 integer digits and 3
                                                    // decimals, and the price to 10 integer digits and 2
                                                    // decimals. For example, 2.5 becomes "0002.500" and
                                                    // 12.3 becomes "0000000012.30". The replaces below
                                                    // turn a comma decimal separator into a dot, so the
                                                    // output does not depend on the culture's separator.
                                                    string Cantidad = caItem.Cantidad.ToString("0###.000");
                                                    string Precio = caItem.Precio.ToString("0#########.00");
                                                    // When EsExento is true, the tax type is MtoTax
                                                    // times 100 as a 4-digit integer, for example 16
                                                    // giving "1600" and 0.5 giving "0050". Otherwise the
                                                    // constant code is sent.
                                                    string Tipo = caItem.EsExento == false ? CError.FXC_COM_INT_ITEM_DES_IVA_GEN : Convert.ToInt32(caItem.MtoTax * new decimal(100)).ToString().PadLeft(4, '0');
                                                    Cantidad = Cantidad.Replace(",", ".");
                                                    Precio = Precio.Replace(",", ".");
                                                    AddTrace(ref sTrace, "Descripcion: " + sDesc);
                                                    AddTrace(ref sTrace, "Cantidad: " + Cantidad);
                                                    AddTrace(ref sTrace, "Precio: " + Precio);
                                                    AddTrace(ref sTrace, "Tipo: " + Tipo);
                                                    Resp = TPnp.PFrenglon(sDesc, Cantidad, Precio, Tipo);
                                                    AddTrace(ref sTrace, "Respuesta PnpPFrenglon: " + Resp);
                                                    if (Resp != CError.FXC_COMANDO_EXEC_OK)
                                                    {
                                                        // A rejected item line cancels the document and
                                                        // stops the item loop. Resp then stays non-OK, so
                                                        // the payment stage is skipped.
                                                        TPnp.PFCancelaDoc("F", "");
                                                        SalGen(TPnp.Otro, "Imprimiendo el renglon del documento " + oFact.TipoFac + " " + oFact.NumeroD + " articulo " + caItem.CodItem + ".", out nErrCode, out sErrText);
                                                        break;
                                                    }
                                                }
                                            }
                                            // Payment and closing happen only when the last item
                                            // line was accepted.
                                            if (Resp == CError.FXC_COMANDO_EXEC_OK)
                                            {
                                                Thread.Sleep(CFiscal.Delay);
                                                // A credit document is marked "C". Otherwise the
                                                // label stays "Contado" and Monto collects one
                                                // letter for each nonzero payment amount. For
                                                // example, CancelE 10 with CancelC 5 gives "EC".
                                                string StrPago = "Contado";
                                                string Monto = "";
                                                if (oFact.Credito > 0m)
                                                {
                                                    StrPago = "C";
                                                }
                                                else
                                                {
                                                    Monto = ((oFact.CancelE > 0m) ? "E" : "");
                                                    Monto += ((oFact.CancelT > 0m) ? "T" : "");
                                                    Monto += ((oFact.CancelC > 0m) ? "C" : "");
                                                }
                                                // A positive IGTF amount sends a raw command of
                                                // CvFiscal.LineIGVF followed by the formatted amount
                                                // with its dots removed. Otherwise a plain PFparcial
                                                // is sent.
                                                if (oFact.IGTFAmount > 0m)
                                                {
                                                    Resp = TPnp.PFComando(CvFiscal.LineIGVF + THelperSpooler.stDo(oFact.IGTFAmount).Replace(".", ""));
                                                    AddTrace(ref sTrace, "PFComando IGTF :" + Resp);
                                                }
                                                else
                                                {
                                                    Resp = TPnp.PFparcial();
                                                    AddTrace(ref sTrace, "PFparcial :" + Resp);
                                                }
                                                VRetErr = TPnp.ValidateError(Resp);
                                                if (Resp != CError.FXC_COMANDO_EXEC_OK)
                                                {
                                                    SalGen(TPnp.Otro, "Pago de factura: " + Resp + " documento " + oFact.TipoFac + " " + oFact.NumeroD + " // " + VRetErr.Item2, out nErrCode, out sErrText);
                                                    // If the payment step is rejected, the document is
                                                    // cancelled and the method returns without sending
                                                    // the total.
                                                    Resp = TPnp.PFCancelaDoc("F", "");
                                                }
                                                else
                                                {
                                                    // Optional header lines with the client code and the
                                                    // second address line. The first rejected line stops
                                                    // this loop.
                                                    foreach (Imprimir CA in LImp)
                                                    {
                                                        Resp = CError.FXC_COMANDO_EXEC_OK;
                                                        switch (CA.id)
                                                        {
                                                            case CvFiscal.LineHeader:
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.CodClie) == false)
                                                                {
                                                                    Resp = TPnp.PFTfiscal(CvFiscal.ClientCode + oFact.CodClie);
                                                                    AddTrace(ref sTrace, "PFTfiscal (Codigo cliente): " + Resp);
                                                                }
                                                                break;
                                                            case CvFiscal.LineDir:
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.Direc2) == false)
                                                                {
                                                                    Resp = TPnp.PFTfiscal(oFact.Direc2);
                                                                    AddTrace(ref sTrace, "PFTfiscal (Direccion 2): " + Resp);
                                                                }
                                                                break;
                                                        }
                                                        if (Resp != CError.FXC_COMANDO_EXEC_OK)
                                                        {
                                                            SalGen(TPnp.Otro, "Imprimiendo los datos adicionales", out nErrCode, out sErrText);
                                                            break;
                                                        }
                                                    }
                                                    // The phone, document number and payment lines are
                                                    // sent only when the header lines succeeded, and
                                                    // only the last reply stays in Resp.
                                                    if (Resp == CError.FXC_COMANDO_EXEC_OK)
                                                    {
                                                        Resp = TPnp.PFTfiscal("Telefono: " + oFact.Telef);
                                                        AddTrace(ref sTrace, "PFTfiscal (Telefono): " + Resp);
                                                        Resp = TPnp.PFTfiscal("Documento: " + oFact.NumeroD);
                                                        AddTrace(ref sTrace, "PFTfiscal (Documento): " + Resp);
                                                        Resp = TPnp.PFTfiscal("Forma de pago: " + StrPago + " " + Monto);
                                                        AddTrace(ref sTrace, "PFTfiscal (Forma de pago): " + Resp);
                                                    }
                                                    // Footer lines run whatever the previous results
                                                    // were. Their replies are logged but not checked
                                                    // before the total is sent.
                                                    foreach (Imprimir CA in LImp)
                                                    {
                                                        switch (CA.id)
                                                        {
                                                            case CPos.sPieFac:
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.Notas1) == false)
                                                                {
                                                                    Resp = TPnp.PFTfiscal(oFact.Notas1);
                                                                    AddTrace(ref sTrace, "Respuesta Notas 1: " + Resp);
                                                                }
                                                                break;
                                                            case CPos.sPieFac2:
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.Notas2) == false)
                                                                {
                                                                    Resp = TPnp.PFTfiscal(oFact.Notas2);
                                                                    AddTrace(ref sTrace, "Respuesta Notas 2: " + Resp);
                                                                }
                                                                break;
                                                            case CPos.sPieFac3:
                                                                if (THelperValidate.TIsNullOrEmpty(oFact.Notas3) == false)
                                                                {
                                                                    Resp = TPnp.PFTfiscal(oFact.Notas3);
                                                                    AddTrace(ref sTrace, "Respuesta Notas3: " + Resp);
                                                                }
                                                                break;
                                                            case CPos.sCODUSUCA:
                                                                break;
                                                            case CPos.sAtiende:
                                                                // The line built from CvFiscal.HeaderLastLine is
                                                                // sent whenever the sAtiende option is active, even
                                                                // with empty user or seller codes.
                                                                Resp = TPnp.PFTfiscal(CvFiscal.HeaderLastLine + oFact.CodUsua + CvFiscal.LineNoOpen + oFact.CodVend);
                                                                AddTrace(ref sTrace, "Respuesta PnpPFTfiscal: " + Resp);
                                                                break;
                                                        }
                                                    }
                                                    // Waits CvFiscal.DelayPFTotal before closing the
                                                    // document, then only the PFtotal reply decides
                                                    // between success and cancel.
                                                    Thread.Sleep(CvFiscal.DelayPFTotal);
                                                    Resp = TPnp.PFtotal();
                                                    AddTrace(ref sTrace, "Lee Respuesta PnpTotal: " + Resp);
                                                    if (Resp != CError.FXC_COMANDO_EXEC_OK)
                                                    {
                                                        SalGen(TPnp.Otro, "Al cerrar factura fiscal: " + Resp, out nErrCode, out sErrText);
                                                        Resp = TPnp.PFCancelaDoc("F", "");
                                                    }
                                                    else
                                                    {
                                                        // On success, LastNumber is the next return number
                                                        // from status "F", and LastNumberDev is the printer
                                                        // serial.
                                                        LastNumber = zstatu.LastNumberDev;
                                                        LastNumberDev = serial.Serial;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    SalGen(TPnp.Otro, zstatu.ErrText, out nErrCode, out sErrText);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    SalGen(TPnp.Otro, e.Message, out nErrCode, out sErrText);
                }
            }
            finally
            {
                // Runs on every path, so the trace always ends with the values that are being
                // returned.
                AddTrace(ref sTrace, "Devolviendo el codigo de error: " + nErrCode);
                AddTrace(ref sTrace, "Devolviendo el texto de error: " + sErrText);
                AddTrace(ref sTrace, "Devolviendo LastNumber: " + LastNumber);
                AddTrace(ref sTrace, "Devolviendo LastNumberDev: " + LastNumberDev);
                AddTrace(ref sTrace, "Devolviendo LastNumberDevF: " + LastNumberDevF);
            }
            return (nErrCode, sErrText, LastNumber, LastNumberDev, LastNumberDevF, sTrace);
        }
        /// <summary>
        /// Appends a local timestamp in dd-MM-yyyy hh:mm:ss format straight after the message,
        /// without a separator, and writes the result to the given log. Failures are swallowed so
        /// that logging can never break printing.
        /// </summary>
        public void OnTracePnp(string sMessage, string sFileName = "Pnp")
        {
            try
            {
                sMessage += DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss");
                THelperLog.LogWrite(sFileName, sMessage);
            }
            catch
            {
                // No devolver nada
            }
        }
        ~TPnp_BLL()
        {
        }
        /// <summary>
        /// Assigns the code and the text together, so every outcome in this class replaces both
        /// halves of the error pair at once.
        /// </summary>
        private static void SalGen(int nErr, string sErr, out int nErrCode, out string sErrText)
        {
            nErrCode = nErr;
            sErrText = sErr;
        }
        /// <summary>
        /// Adds one trace line of the form message=HH:mm:ss followed by CRLF. For example,
        /// "PFparcial :OK" becomes "PFparcial :OK=14:05:09\r\n".
        /// </summary>
        private static void AddTrace(ref string sTrace, string sMessage)
        {
            try
            {
                sTrace = sTrace + sMessage + "=" + DateTime.Now.ToString("HH:mm:ss") + "\r\n";
            }
            catch
            {
            }
        }
    }
}
