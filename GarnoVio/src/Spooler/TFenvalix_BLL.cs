/*
 * Drives a fiscal printer through the FenvalixComClass bridge: daily Z and X reports, non-fiscal
 * text documents, the cash drawer, reprints of stored documents and, in Print, a full invoice or
 * credit note with items, discounts, payments and footer lines. Each operation opens the named
 * port, sends its commands, treats any reply above tRet.Ok as a failure and closes the port again.
 * Results pass through the shared iRetorno and sErrorstring fields, which Open, Close and Serial
 * also write, so a later step can overwrite an earlier outcome. Print keeps its own local result
 * pair plus a timestamped text log that it returns with the outcome. Serial and Status do not open
 * the port themselves; Print calls them between its own Open and Close.
 */
using System;
using System.Linq;
using System.Threading;
using GarnoVio.Spooler.DTO;
using GarnoVio.Package;
using GarnoVio.Package.UTIL;

using TfhkaNet.IF;
using GartaRio;

namespace GarnoVio.Spooler
{
    /// <summary>
    /// Wraps the FenvalixComClass bridge. Each public operation opens the port, sends its commands and
    /// closes it. The outcome is kept in iRetorno and sErrorstring, so one instance holds a single
    /// result at a time and calls on it should not overlap.
    /// </summary>
    public partial class TFenvalix_BLL
    {
        /// <summary>
        /// objeto puente V-Max .Net
        /// </summary>
        FenvalixComClass printer;
        /// <summary>
        /// Configuration given to the second constructor; of the methods here only RePrintDoc reads
        /// it, for its port name.
        /// </summary>
        TConf mConf;
        /// <summary>
        /// Stored status code of the latest step, written only through SetResult; it starts at
        /// NotExecute, which NoFiscal with an empty array returns untouched on a fresh instance.
        /// </summary>
        int iRetorno = (int)tRet.NotExecute;
        /// <summary>
        /// Message paired with iRetorno; it is empty when the step has no text to report, including
        /// a successful Open.
        /// </summary>
        string sErrorstring = "";

        /// <summary>
        /// mConf stays null here, so RePrintDoc throws at mConf.Puerto and returns ErrorOpen with
        /// the exception text; the other operations do not read mConf.
        /// </summary>
        public TFenvalix_BLL()
        {
            printer = new FenvalixComClass();
        }

        public TFenvalix_BLL(TConf _oConfig)
        {
            // Repeats the field initializers before storing the configuration, so both
            // constructors start from NotExecute with an empty message.
            iRetorno = (int)tRet.NotExecute; sErrorstring = "";
            mConf = _oConfig;
            printer = new FenvalixComClass();
        }

        /// <summary>
        /// Single writer of the shared result pair; the public methods return the pair as it stands
        /// after their last call here, including calls made inside Open and Close. Print declares a
        /// local function of the same name that writes its own locals instead.
        /// </summary>
        private void SetResult(int iRet, string sErrOrstring) { iRetorno = iRet; sErrorstring = sErrOrstring; }

        /// <summary>
        /// Opens the port by name and returns the stored result. A null or empty name fails at once
        /// with ErrorPuertoNoConfigurado and never reaches the printer; otherwise up to two
        /// attempts are made and the first successful reply ends the loop with Ok and an empty
        /// message.
        /// </summary>
        public (int iRetorno, string sErrorstring) Open(string sCom)
        {
            uint vaux = (uint)tRet.NotExecute;
            try
            {
                if (THelperValidate.TIsNullOrEmpty(sCom)) { SetResult((int)tRet.ErrorOpen, Message.ErrorPuertoNoConfigurado); }
                else
                {
                    // Upper-cases the name before passing it on, so "com3" reaches the bridge as
                    // "COM3".
                    sCom = sCom.ToUpper();
                    // The counter takes the values 0 and 2 and stops at 4, so the port is tried at
                    // most twice, with no pause between the attempts.
                    for (int i = 0; i < 3; i += 2)
                    {
                        SetResult((int)tRet.ErrorOpen, "");
                        vaux = printer.AbrirPuerto(sCom);
                        // Success here needs the reply to equal tRet.Ok exactly, while the other
                        // methods only test for replies above it.
                        if (vaux == (int)tRet.Ok) { SetResult((int)tRet.Ok, ""); break; }
                        // After a failed attempt the result carries ErrorConectarPuerto, which is
                        // what the caller sees once both attempts fail.
                        SetResult((int)tRet.ErrorOpen, Message.ErrorConectarPuerto);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from the bridge is reported as ErrorOpen with its own message and
                // is not retried.
                SetResult((int)tRet.ErrorOpen, e.Message);
            }

            return (iRetorno, sErrorstring);
        }

        /// <summary>
        /// Closes the port. On success it leaves the stored result untouched, so callers get back
        /// whatever the preceding step stored; a reply above tRet.Ok or an exception overwrites it
        /// with ErrorOpen. Example: a ReportZ whose report succeeded but whose Close fails returns
        /// ErrorOpen with ErrorDesconectarPuerto.
        /// </summary>
        public (int iRetorno, string sErrorstring) Close()
        {
            uint vaux = (uint)tRet.NotExecute;
            try
            {
                vaux = printer.CerrarPuerto();
                if (vaux > (uint)tRet.Ok)
                {
                    SetResult((int)tRet.ErrorOpen, Message.ErrorDesconectarPuerto);
                }
            }
            catch (Exception e)
            {
                // The exception text is appended directly after ErrorDesmPuerto, with no separator
                // added here.
                SetResult((int)tRet.ErrorOpen, Message.ErrorDesmPuerto + e.Message);
            }

            return (iRetorno, sErrorstring);
        }

        #region EJECUTAR METODOS
        /// <summary>
        /// The port is closed whatever the Z report replies. On a printer error the result is
        /// ErrorPrinter with ErrorCerrarCaja.
        /// </summary>
        public (int iRetorno, string sErrorstring) ReportZ(string sCom)
        {
            uint vaux = (uint)tRet.NotExecute;
            try
            {
                // Open already writes the shared fields; copying its tuple back stores the same
                // values, and the check below then reads the outcome of the open attempt.
                var retorno = Open(sCom);
                SetResult(retorno.iRetorno, retorno.sErrorstring);
                // When the port did not open, no Close is sent and the open error is returned.
                if (iRetorno == (int)tRet.Ok)
                {
                        vaux = printer.ReporteZ();
                        if (vaux > (uint)tRet.Ok)
                        {
                            SetResult((int)tRet.ErrorPrinter, Message.ErrorCerrarCaja);
                            // The printer error is stored before Close, so a failing Close
                            // replaces it with its own ErrorOpen result.
                            Close();
                        }
                        else
                        {
                            var retclose = Close();
                        }
                }
            }
            catch (Exception e)
            {
                // An exception from ReporteZ lands here as ErrorOpen with its text; this path
                // sends no Close.
                SetResult((int)tRet.ErrorOpen, e.Message);
            }

            return (iRetorno, sErrorstring);
        }

        /// <summary>
        /// Same open, command and close sequence as ReportZ, but it runs the X report and reports a
        /// printer failure with ErrorImpresora instead of ErrorCerrarCaja.
        /// </summary>
        public (int iRetorno, string sErrorstring) ReportX(string sCom)
        {
            uint vaux = (uint)tRet.NotExecute;
            try
            {
                var retorno = Open(sCom);
                SetResult(retorno.iRetorno, retorno.sErrorstring);
                if (iRetorno == (int)tRet.Ok)
                {
                        vaux = printer.ReporteX();
                        if (vaux > (uint)tRet.Ok)
                        {
                            SetResult((int)tRet.ErrorPrinter, Message.ErrorImpresora);
                            Close();
                        }
                        else
                        {
                            var retclose = Close();
                        }
                }
            }
            catch (Exception e)
            {
                SetResult((int)tRet.ErrorOpen, e.Message);
            }

            return (iRetorno, sErrorstring);
        }

        /// <summary>
        /// Prints one line in a non-fiscal document: open the port, open the document with
        /// AbrirDNF, send the text, close the document with CerrarDNF, then close the port, which
        /// happens whenever the port opened.
        /// </summary>
        public (int iRetorno, string sErrorstring) NoFiscal(string sCom, string sText)
        {
            uint vaux = (uint)tRet.NotExecute;
            try
            {
                var retorno = Open(sCom);
                SetResult(retorno.iRetorno, retorno.sErrorstring);
                if (iRetorno == (int)tRet.Ok)
                {
                        // If the document cannot be opened, neither the text nor CerrarDNF is
                        // sent, and the result stays ErrorPrinter with ErrorImpresora.
                        vaux = printer.AbrirDNF();
                        if (vaux > (uint)tRet.Ok)
                        {
                            SetResult((int)tRet.ErrorPrinter, Message.ErrorImpresora);
                        }
                        else
                        {
                            // vaux is reused for the text reply, and the check after the else
                            // reads it again when CerrarDNF was skipped.
                            vaux = printer.TextoNoFiscal(sText);
                            if (vaux > (uint)tRet.Ok)
                            {
                                SetResult((int)tRet.ErrorPrinter, Message.ErrorImpresora);
                            }
                            else
                            {
                                vaux = printer.CerrarDNF();
                           }
                            // Runs after both branches: when the text line failed, vaux still
                            // holds that reply, so ErrorImpresora is replaced by
                            // ErrorCerrarFactura; when the text printed, it tests the CerrarDNF
                            // reply.
                            if (vaux > (uint)tRet.Ok)
                            {
                                SetResult((int)tRet.ErrorPrinter, Message.ErrorCerrarFactura);
                            }
                        }
                        // Close runs whether or not the document commands failed, as long as the
                        // port opened.
                        var retclose = Close();
                }
            }
            catch (Exception e)
            {
                SetResult((int)tRet.ErrorOpen, e.Message);
            }
            return (iRetorno, sErrorstring);
        }

        /// <summary>
        /// Array form of NoFiscal that prints every non-empty line in one non-fiscal document. An
        /// empty array returns the stored result unchanged without opening the port; a null array
        /// throws at Length and comes back as ErrorOpen with the exception text.
        /// </summary>
        public (int iRetorno, string sErrorstring) NoFiscal(string sCom, string[] sText)
        {
            uint vaux = (uint)tRet.NotExecute;
            try
            {
                if (sText.Length > 0)
                {
                    var retorno = Open(sCom);
                    SetResult(retorno.iRetorno, retorno.sErrorstring);
                    if (iRetorno == (int)tRet.Ok)
                    {
                            vaux = printer.AbrirDNF();
                            if (vaux > (uint)tRet.Ok)
                            {
                                SetResult((int)tRet.ErrorPrinter,Message.ErrorImpresora);
                            }
                            else
                            {
                                // Lines are printed in array order; null or empty entries are
                                // skipped and the first failed line stops the loop.
                                foreach (string item in sText)
                                {
                                    if (THelperValidate.TIsNullOrEmpty(item)== false)
                                    {
                                        vaux = printer.TextoNoFiscal(item);
                                        // If every entry was empty, vaux still holds the AbrirDNF
                                        // reply, which passed, so the document is closed with no
                                        // text in it.
                                        if (vaux > (uint)tRet.Ok) { break; }
                                    }
                                }
                                // A failed text line is reported as ErrorCerrarFactura and
                                // CerrarDNF is not sent; the second check below then sees the same
                                // reply and stores the same result again.
                                if (vaux > (uint)tRet.Ok)
                                {
                                    SetResult((int)tRet.ErrorPrinter, Message.ErrorCerrarFactura);
                                }
                                else
                                {
                                    vaux = printer.CerrarDNF();
                                }
                                // Tests the CerrarDNF reply when it was sent.
                                if (vaux > (uint)tRet.Ok)
                                {
                                    SetResult((int)tRet.ErrorPrinter, Message.ErrorCerrarFactura);
                                }

                            }
                            // The port is closed for both outcomes once it opened.
                            var retclose = Close();
                        
                    }
                }
            }
            catch (Exception e)
            {
                SetResult((int)tRet.ErrorOpen, e.Message);
            }

            return (iRetorno, sErrorstring);
        }

        /// <summary>
        /// Opens the cash drawer with argument 0 on the given port; a failed reply is stored as
        /// ErrorPrinter with ErrorImpresora before the close.
        /// </summary>
        public (int iRetorno, string sErrorstring) OpenDrawer(string sCom)
        {
            uint vaux = (uint)tRet.NotExecute;
            try
            {
                var retorno = Open(sCom);
                SetResult(retorno.iRetorno, retorno.sErrorstring);
                if (iRetorno == (int)tRet.Ok)
                {
                        // Closes the port whatever the drawer command replies.
                        vaux = printer.AbrirCajonDinero(0);
                        if (vaux > (uint)tRet.Ok)
                        {
                            SetResult((int)tRet.ErrorPrinter, Message.ErrorImpresora);
                            // As in ReportZ, a failing Close here overwrites the printer error
                            // with its own result.
                            Close();
                        }
                        else {  var retclose = Close(); }
                }
            }
            catch (Exception e)
            {
                SetResult((int)tRet.ErrorOpen, e.Message);
            }

            return (iRetorno, sErrorstring);
        }

        /// <summary>
        /// Reprints a stored document on the configured port; both the mapped type name and the
        /// number go to the bridge as strings.
        /// </summary>
        public (int iRetorno, string sErrorstring) RePrintDoc(string sTipo, int iNumero)
        {
            uint vaux = (uint)tRet.NotExecute;
            try
            {
                // The port comes from the constructor's TConf, not from an argument.
                var retorno = Open(mConf.Puerto);
                SetResult(retorno.iRetorno, retorno.sErrorstring);
                if (iRetorno == (int)tRet.Ok)
                {
                    // Maps the type: "Factura" sends "FacturaS", "NC" sends "NotaCredito", and any
                    // other value, null included, sends "ServicioTecnico". The number is sent in
                    // plain decimal form with no padding, so 42 goes as "42".
                    vaux = printer.ReimprimirDocumento(sTipo == "Factura" ? "FacturaS" : sTipo == "NC" ? "NotaCredito" : "ServicioTecnico", iNumero.ToString());
                    if (vaux > (uint)tRet.Ok)
                    {
                        SetResult((int)tRet.ErrorPrinter, Message.ErrorImpresora);
                    }
                    // Close is sent whether the reprint succeeded or not.
                    Close();
                }
            }
            catch (Exception e)
            {
                SetResult((int)tRet.ErrorOpen, e.Message);
            }

            return (iRetorno, sErrorstring);
        }
        #endregion

        #region ESTATUS

        /// <summary>
        /// Reads the machine serial and its last Z number through ObtenerReporteMf2 on a port that
        /// is already open; it neither opens nor closes it. On success it does not call SetResult,
        /// so it returns whatever the shared fields held before, which in Print is the Ok left by
        /// Open.
        /// </summary>
        public (int iRetorno, string sErrorstring, string sSerial, int Numero, string fecha) Serial()
        {
            uint vaux = (uint)tRet.NotExecute;
            // Returned as the serial when the report fails or throws; fecha is always returned
            // empty.
            string serial = "Desconocido";
            string fecha = "";
            int numero = 0;
          
            try
            {
               
                vaux = printer.ObtenerReporteMf2("");
                if (vaux > (uint)tRet.Ok)
                {
                    // A failed report is stored as ErrorPrinter with ErrorCerrarCaja, and the
                    // serial stays "Desconocido" with number 0.
                    SetResult((int)tRet.ErrorPrinter, Message.ErrorCerrarCaja);
                }
                else
                {
                    // Adds one to the last Z number, so a last Z of 120 yields 121. If the
                    // conversion throws, for instance on a value beyond int range, the catch
                    // stores ErrorOpen and numero stays 0.
                    numero = Convert.ToInt32(printer.RetornoMF2.uiUltNumZ) + 1;
                    // Spaces around the serial are trimmed.
                    serial = printer.RetornoMF2.sSerial.ToString().Trim();
                }
            }
            catch (Exception e)
            {
                SetResult((int)tRet.ErrorOpen, e.Message);
            }

            return (iRetorno, sErrorstring,serial, numero,fecha);
        }

        /// <summary>
        /// Sends no command to the printer: the try block is empty, so the tuple carries
        /// EstatusTicket.Cerrado as both its first and third elements, every text element is empty,
        /// and the shared fields are not changed.
        /// </summary>
        public (int iRetorno, string sErrorstring, int iStatus, string sStatus,string sError, string sDetalemsg, string sUltNumeroFac, (string sSerial,string Rif, string sStatusF) Status) Status()
        {
            int Numerostatus =(int)EstatusTicket.Cerrado;
            uint vaux = (uint)tRet.NotExecute;
            string sEst = "";
            string sEstatusF = "";
            string sUltNumeroFac = "";
            string sError = "";
            string sDetalemsg = "";
            string Rif = "";
            string serial = "";
            string fecha = ""; 
            try
            {
                 
            }
            catch (Exception e)
            {
                SetResult((int)tRet.ErrorOpen, e.Message);
            }
            return (Numerostatus, sEst, Numerostatus, sEstatusF, sError, sDetalemsg, sUltNumeroFac, (serial,Rif, fecha));
        }
        #endregion
       
        #region IMPRIMIR FACTURA
        /// <summary>
        /// Prints a fiscal invoice or credit note on oConfig.Puerto and returns its own result, the
        /// Z-related values, the invoice number and a log. Each stage runs only while the local
        /// result is Ok: open, status, serial, document header, items with their extra lines,
        /// global discount, subtotal, payments, footer and Cerrar. A failure after the header sends
        /// Cancelar and closes the port.
        /// </summary>
        public (int iRetorno, string sErrorstring, string sCierre, string sZ, string sSerial, string sMSg) Print(TConf oConfig, SAFACT oFact)
        {
            // These locals shadow the fields of the same name, and the returned values come from
            // them, so a Close failure, which writes only the fields, does not change what Print
            // returns.
            int iRetorno = (int)tRet.NotExecute;
            string sErrorstring = "";
            string sCierre = "";
            string sz = "";
            string serial = "";
            string sMSG = "";
            uint status = (uint)tRet.NotExecute;

            // Local function that hides the class's SetResult and writes the locals above.
            void SetResult(int iRet, string sErrOrstring) { iRetorno = iRet; sErrorstring = sErrOrstring; }

            // Appends the message, the current time as HH:mm:ss and a CRLF to sMSG, which is
            // returned as the last tuple element; "Rif : X1" logged at 14:05:09 adds "Rif : X1
            // 14:05:09\r\n".
            void Log(string sMessage)
            {
                try { sMSG = sMSG + sMessage + " " + DateTime.Now.ToString("HH:mm:ss") + "\r\n"; } catch { ; }
            }

            try
            {
                var retorno = Open(oConfig.Puerto);
                SetResult(retorno.iRetorno, retorno.sErrorstring);

                if (iRetorno == (int)tRet.Ok)
                {
                    // The configuration and the invoice are logged whole as JSON, with "{}" passed
                    // to the helper as its default.
                    Log("Config : " + THelperJson.TSerializeObjectOrDefault(oConfig, "{}"));
                    Log("Factura : " + THelperJson.TSerializeObjectOrDefault(oFact, "{}"));
                    // Only options flagged act == true are kept, in their configured order; this
                    // list drives both the per-item extra lines and the footer lines. A null LImp
                    // makes Where throw, which ends in the catch with tRet.Exception.
                    var LImp = oConfig.LImp.Where(i => i.act == true).ToList();
                    // Status's first element is copied into the local result, so the sale
                    // continues only if that element equals tRet.Ok, and then only when iStatus
                    // reports EstatusTicket.Cerrado.
                    var retstatus = Status();
                    Log("Status : " + THelperJson.TSerializeObjectOrDefault(retstatus, "{}"));
                    SetResult(retstatus.iRetorno, retstatus.sErrorstring);
                    if (iRetorno == (int)tRet.Ok)
                    {
                        if (retstatus.iStatus == (int)EstatusTicket.Cerrado)
                        {
                            // Serial runs while the port is open; its serial fills the credit-note
                            // reference when NumeroF is "000000" and, after Cerrar, the sz value.
                            var retesta = Serial();
                            SetResult(retesta.iRetorno, retesta.sErrorstring);
                            if (iRetorno == (int)tRet.Ok)
                            {
                                Log("Cliente : " + oFact.Descrip);
                                Log("Rif : " + oFact.ID3);
                                // TipoFac selects the document: "Factura" opens an invoice and
                                // "NC" a credit note; for any other value no document is opened,
                                // status keeps its initial value and the test below decides what
                                // follows.
                                if (oFact.TipoFac == "Factura")
                                {
                                    // Sends the client name and ID3 with empty reference fields;
                                    // the invoice number the printer assigns is read back from
                                    // RetornoAbrirFactura into serial, the fifth returned element.
                                    status = printer.AbrirCF(oFact.Descrip, oFact.ID3, "", "", "", "", "",0);
                                    FenvalixComClass.stRetornoAbrirFactura respd = printer.RetornoAbrirFactura;
                                    serial = respd.uiNumeroFactura.ToString();
                                }
                                else if (oFact.TipoFac == "NC")
                                {
                                    // When NumeroF is "000000" the reference sent is "00000000",
                                    // the machine serial from Serial and the current date and
                                    // time; otherwise NumeroF, NumeroP and DevDet.Fecha are sent.
                                    // In these custom patterns "/" stands for the current
                                    // culture's date separator.
                                    status = printer.AbrirCF(oFact.Descrip,
                                        oFact.ID3,
                                        "",
                                        oFact.DevDet.NumeroF == "000000" ? "00000000" : oFact.DevDet.NumeroF,
                                        oFact.DevDet.NumeroF == "000000" ? retesta.sSerial : oFact.DevDet.NumeroP,
                                        oFact.DevDet.NumeroF == "000000" ? DateTime.Now.ToString("yyyy/MM/dd") : oFact.DevDet.Fecha.ToString("yyyy/MM/dd"),
                                        oFact.DevDet.NumeroF == "000000" ? DateTime.Now.ToString("HH/mm/ss") : oFact.DevDet.Fecha.ToString("HH/mm/ss"),
                                        0);
                                    FenvalixComClass.stRetornoAbrirFactura respd = printer.RetornoAbrirFactura;
                                    serial = respd.uiNumeroFactura.ToString();
                                }
                                // status is logged before it is tested.
                                Log("OK 0.4 " + status.ToString());
                                // A header failure closes the port without sending Cancelar.
                                if (status > (uint)tRet.Ok)
                                {
                                    SetResult((int)tRet.ErrorPrinter, Message.ErrorImpresora);
                                    Log(sErrorstring);
                                    Close();
                                }
                                else
                                {
                                    // Every item is sent unless one fails; the loop then breaks
                                    // after Cancelar and Close, and the Ok checks below skip the
                                    // remaining stages.
                                    foreach (SAITEMFAC DFact in oFact.ITEMFAC)
                                    {
                                        // Waits 50 ms before each item, so a 20-item invoice
                                        // spends at least one second in these pauses.
                                        Thread.Sleep(50);
                                        string sItemDescrip = DFact.Descrip1;
                                        // Quantity goes as 16 digits with two implied decimals:
                                        // 2.5 becomes "0000000000000250".
                                        string sCant = formatNumberFenvaLix(DFact.Cantidad,16);
                                        // This pattern keeps at least six integer digits before
                                        // padding: 12.5 gives "000012.50", then "00001250", then
                                        // "0000000000001250".
                                        string sPrecio = formatNumberFenvaLix(DFact.Precio,16, "000000.00");
                                        string sIva;
                                        // EsExento 1 sends rate "0.00" and 2 sends "8.00"; any
                                        // other value sends TipoIVA as its own text.
                                        if (DFact.EsExento == 1)
                                        {
                                            sIva = "0.00";
                                        }
                                        else if (DFact.EsExento == 2)
                                        {
                                            sIva = "8.00";
                                        }
                                        else
                                        {
                                            sIva = DFact.TipoIVA.ToString();
                                        }
                                        // Invoices use Item; any TipoFac other than "Factura" uses
                                        // ItemDev.
                                        if (oFact.TipoFac == "Factura")
                                        {
                                            status = printer.Item(
                                                 sItemDescrip,
                                                sCant.ToString(),
                                                sPrecio,
                                                sIva,
                                                 "" ,
                                                 0);
                                        }
                                        else
                                        {
                                            status = printer.ItemDev(sItemDescrip,
                                                sCant,
                                                sPrecio,
                                                sIva,
                                                "",
                                                0);
                                        }
                                       
                                        if (status > (uint)tRet.Ok)
                                        {
                                            // The message names the document type, its NumeroD and
                                            // the item's CodItem, as in "Error al Item : Factura
                                            // 1001 A7->".
                                            SetResult((int)tRet.ErrorPrinter, "Error al Item : " + oFact.TipoFac + " " + oFact.NumeroD + " " + DFact.CodItem + "->");
                                            // Cancelar's reply is stored in status but not tested;
                                            // the stored error stays.
                                            status = printer.Cancelar();
                                            Log("Item KO : " + sErrorstring);
                                            Close();
                                            break;
                                        }
                                        else
                                        {
                                            // Logs the description, quantity, price and rate that
                                            // the printer accepted.
                                            Log("Error al Item : " + sItemDescrip);
                                            Log(" - cantidad : " + sCant);
                                            Log(" - precio : " + sPrecio);
                                            Log(" - impuesto : " + sIva);
                                        }
                                        //Foreach para procesar las cadenas adicionales al item
                                        foreach (var item2 in LImp)
                                        {
                                            // Each active option id from 7021 to 7029 prints extra
                                            // non-fiscal text under the item; other ids fall to
                                            // default. Replies are logged but never change the
                                            // result, so a failed extra line does not stop the
                                            // sale.
                                            switch (item2.id)
                                            {

                                                case "7021":
                                                    if (THelperValidate.TIsNullOrEmpty(DFact.Descrip2) == false)
                                                    {
                                                        status = printer.TextoNoFiscal(DFact.Descrip2);
                                                        Log("Texto D2 Fiscal : " + status.ToString());
                                                    }
                                                    break;
                                                case "7022":
                                                    if (THelperValidate.TIsNullOrEmpty(DFact.Descrip3) == false)
                                                    {
                                                        status = printer.TextoNoFiscal(DFact.Descrip3);
                                                        Log("Texto D3 Fiscal : " + status.ToString());
                                                    }
                                                    break;
                                                case "7023":
                                                    if (THelperValidate.TIsNullOrEmpty(DFact.CodItem) == false)
                                                    {
                                                        status = printer.TextoNoFiscal(DFact.CodItem);
                                                        Log("Codigo Item Fiscal : " + status.ToString());
                                                    }
                                                    break;
                                                case "7024":
                                                    if (THelperValidate.TIsNullOrEmpty(DFact.Refere) == false)
                                                    {
                                                        status = printer.TextoNoFiscal(DFact.Refere);
                                                        Log("Codigo Alternativo Fiscal: " + status.ToString());
                                                    }
                                                    break;
                                                case "7025":
                                                    if (DFact.Descto != 0)
                                                    {
                                                        decimal sPorcdesc=0;
                                                        // Prints the discount as a percentage of PriceO:
                                                        // Descto 5 on PriceO 50 gives 10.00 in the percent
                                                        // field. A PriceO of zero throws inside the inner
                                                        // try and the line shows 0.00. Both numbers are
                                                        // formatted with the current culture.
                                                        try {  sPorcdesc = (DFact.Descto / DFact.PriceO) * 100; } catch {;}
                                                        status = printer.TextoNoFiscal(string.Format("Descto: {0:0.00}% PO:{1}", sPorcdesc, DFact.PriceO));
                                                        Log("Descto Item Fiscal: " + status.ToString());
                                                    }
                                                    break;
                                                case "7026":
                                                    // The stock line is printed only for a positive
                                                    // existen.
                                                    if (DFact.existen > 0)
                                                    {
                                                        status = printer.TextoNoFiscal("Cant. Disponible: " + DFact.existen.ToString() + "");
                                                        Log("Existencia Fiscal: " + status.ToString());
                                                    }
                                                    break;
                                                case "7027":
                                                    if (THelperValidate.TIsNullOrEmpty(DFact.NroLote) == false)
                                                    {
                                                        status = printer.TextoNoFiscal("Lote: " + DFact.NroLote + "");
                                                        Log("Numero de Lote Fiscal: " + status.ToString());
                                                    }
                                                    break;
                                                case "7028":
                                                    if (THelperValidate.TIsNullOrEmpty(DFact.PuestoI) == false)
                                                    {
                                                        status = printer.TextoNoFiscal(DFact.PuestoI + "");
                                                        Log("Imprimir Puesto de Venta Fiscal: " + status.ToString());
                                                    }
                                                    break;
                                                case "7029":
                                                    // Applies only when DEsSeri is 1: it prints PuestoI
                                                    // when present and then one line per entry in
                                                    // SERIALES whose CodItem and NroLinea both match the
                                                    // item.
                                                    if (DFact.DEsSeri == 1)
                                                    {
                                                        if (THelperValidate.TIsNullOrEmpty(DFact.PuestoI) == false)
                                                        {
                                                            status = printer.TextoNoFiscal(DFact.PuestoI + "");
                                                            Log("Serial de Puesto de Venta Fiscal: " + status.ToString());
                                                        }
                                                        foreach (SASEPRFAC serial1 in oFact.SERIALES.Where(seri => seri.CodItem == DFact.CodItem & seri.NroLinea == DFact.NroLinea).ToList())
                                                        {
                                                            status = printer.TextoNoFiscal(serial1.NroSerial + "");
                                                            Log("Serial Puesto de Venta Fiscal: " + status.ToString());
                                                        }    
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }

                                    }

                                    // The global discount, subtotal and payments run only if no
                                    // item failed; the extra-line replies never reach this check.
                                    if (iRetorno == (int)tRet.Ok)
                                    {
                                        ///Descuento global fiscal
                                        if (oFact.Descuentos > 0)
                                        {
                                            // Splits the global discount by its share of Monto:
                                            // Descuentos 10 on Monto 100 gives 0.1, so TGravable
                                            // 80 yields 8 and TExento 20 yields 2, sent as
                                            // "0000000000000200" exempt and "0000000000000800"
                                            // taxed, followed by two zero amounts. A Monto of zero
                                            // throws and ends in the catch.
                                            decimal porcDesc = oFact.Descuentos / oFact.Monto;
                                            decimal sDescuentoG = oFact.TGravable > 0 ? (oFact.TGravable * porcDesc) : 0;
                                            decimal sDescuentoE = oFact.TExento > 0 ? (oFact.TExento * porcDesc) : 0;

                                            status = printer.DescuentoCF(
                                                "Descuento",
                                                formatNumberFenvaLix(sDescuentoE, 16),
                                                formatNumberFenvaLix(sDescuentoG, 16),
                                                formatNumberFenvaLix(Convert.ToDecimal("0.00"), 16),
                                                formatNumberFenvaLix(Convert.ToDecimal("0.00"), 16),
                                             "");
                                            if (status > (uint)tRet.Ok)
                                            {
                                                SetResult((int)tRet.ErrorPrinter, Message.ErrorImpresora);
                                                status = printer.Cancelar();
                                                Log("Error al Imprimir Descuento Global : " + sErrorstring);
                                                Close();
                                            }
                                        }

                                        // The subtotal is sent only while no earlier step has
                                        // stored an error; failed extra text lines do not stop it.
                                        if (iRetorno == (int)tRet.Ok)
                                        {
                                            // With IGTFAmount above zero the subtotal command
                                            // carries that amount as 16 digits; otherwise the
                                            // plain Subtotal is sent.
                                            if (oFact.IGTFAmount > 0)
                                            {
                                                //igtf
                                                string montoigtf = formatNumberFenvaLix(oFact.IGTFAmount, 16);
                                                Log("total + igtf: " + montoigtf.ToString());
                                                status = printer.SubtotalT_sinRetorno(montoigtf);
                                            }
                                            else
                                            {
                                                Log("sin igtf");
                                                status = printer.Subtotal();
                                            }
                                            if (status > (uint)tRet.Ok)
                                            {
                                                SetResult((int)tRet.ErrorPrinter, Message.ErrorImpresora);
                                                status = printer.Cancelar();
                                                Log("Error al Imprimir SubTotal : " + sErrorstring);
                                                Close();
                                            }
                                            else
                                            {
                                                // Payments need the subtotal reply to equal tRet.Ok
                                                // exactly; the else branch above only ruled out
                                                // replies greater than it.
                                                if ((int)status == (int)tRet.Ok)
                                                {
                                                    // Each payment amount goes as 10 digits with two
                                                    // implied decimals, so 150.75 becomes "0000015075".
                                                    // Cash, advance and cheque are each sent only while
                                                    // still Ok and only for a positive amount, using the
                                                    // payment codes from oConfig.iPag.
                                                    if (oFact.CancelE > 0)//Pagos Fiscal Efectivo IE
                                                    {
                                                        status = printer.PagoCF(formatNumberFenvaLix(oFact.CancelE, 10), oConfig.iPag.Efectivo, 0);
                                                        if (status > (uint)tRet.Ok)
                                                        {
                                                            SetResult((int)tRet.ErrorPrinter, "Error al Imprimir Pago " + oConfig.iPag.Efectivo);
                                                            status = printer.Cancelar();
                                                            Log("Pago KO : " + sErrorstring);
                                                            Close();
                                                        }
                                                    }

                                                    if ((iRetorno == (int)tRet.Ok) & (oFact.CancelA > 0))//Pagos Fiscal Adelanto IF
                                                    {
                                                        status = printer.PagoCF(formatNumberFenvaLix(oFact.CancelA, 10), oConfig.iPag.Adelando, 0);
                                                        if (status > (uint)tRet.Ok)
                                                        {
                                                            SetResult((int)tRet.ErrorPrinter, "Error al Imprimir Pago " + oConfig.iPag.Adelando);
                                                            status = printer.Cancelar();
                                                            Log("Pago KO : " + sErrorstring);
                                                            Close();
                                                        }
                                                    }

                                                    if ((iRetorno == (int)tRet.Ok) & (oFact.CancelC > 0))//Pagos Fiscal Cheque IC
                                                    {
                                                        status = printer.PagoCF(formatNumberFenvaLix(oFact.CancelC, 10), oConfig.iPag.Cheque, 0);
                                                        if (status > (uint)tRet.Ok)
                                                        {
                                                            SetResult((int)tRet.ErrorPrinter, "Error al Imprimir Pago " + oConfig.iPag.Cheque);
                                                            status = printer.Cancelar();
                                                            Log("Pago KO : " + sErrorstring);
                                                            Close();
                                                        }
                                                    }

                                                    // CancelT only gates the card step; the amounts and
                                                    // descriptions sent come from each IPAVTA entry, and
                                                    // the first failure cancels, closes and stops the
                                                    // loop.
                                                    if ((iRetorno == (int)tRet.Ok) & (oFact.CancelT > 0))//Pagos Fiscal Tarjeta|Biopago IT
                                                    {
                                                        foreach (SAIPAVTA tarjeta in oFact.IPAVTA)
                                                        {
                                                              
                                                            status = printer.PagoCF(formatNumberFenvaLix(tarjeta.Monto, 10), tarjeta.DescripPag, 0);
                                                            if (status > (uint)tRet.Ok)
                                                            {
                                                                SetResult((int)tRet.ErrorPrinter, "Error al Imprimir Pago " + tarjeta.DescripPag);
                                                                status = printer.Cancelar();
                                                                Log("Pago KO : " + sErrorstring);
                                                                Close();
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    // Only when every payment printed are this line, the
                                                    // footer lines, Cerrar and Close reached.
                                                    if (iRetorno == (int)tRet.Ok)
                                                    {
                                                        // The NumeroD line starts the footer; its reply is
                                                        // only logged.
                                                        status = printer.TextoNoFiscal("Factura: " + oFact.NumeroD);
                                                        Log("Numero de Factura: " + status.ToString());
                                                        // Footer lines follow the active options in order:
                                                        // 7004 client code, 7005 Direc2, 7006 to 7008 the
                                                        // three notes, 7013 user and seller codes; the other
                                                        // listed ids print nothing.
                                                        foreach (Imprimir Campo in LImp)
                                                        {
                                                            switch (Campo.id)
                                                            {
                                                                case "7000":
                                                                    break;
                                                                case "7001":
                                                                    break;
                                                                case "7002":
                                                                    break;
                                                                case "7003":
                                                                    break;
                                                                case "7004":
                                                                    if (THelperValidate.TIsNullOrEmpty(oFact.CodClie) == false)
                                                                    {
                                                                        status = printer.TextoNoFiscal(oFact.CodClie);
                                                                        Log("Codigo del Cliente: " + status.ToString());
                                                                    }
                                                                    break;
                                                                case "7005":
                                                                    if (THelperValidate.TIsNullOrEmpty(oFact.Direc2) == false)
                                                                    {
                                                                        status = printer.TextoNoFiscal(oFact.Direc2);
                                                                        Log("Direccion D2: " + status.ToString());
                                                                    }
                                                                    break;
                                                                case "7006":
                                                                    if (THelperValidate.TIsNullOrEmpty(oFact.Notas1) == false)
                                                                    {
                                                                        status = printer.TextoNoFiscal(oFact.Notas1);
                                                                        Log("Descripción N1: " + status.ToString());
                                                                    }
                                                                    break;
                                                                case "7007":
                                                                    if (THelperValidate.TIsNullOrEmpty(oFact.Notas2) == false)
                                                                    {
                                                                        status = printer.TextoNoFiscal(oFact.Notas2);
                                                                        Log("Descripción N2: " + status.ToString());
                                                                    }
                                                                    break;
                                                                case "7008":
                                                                    if (THelperValidate.TIsNullOrEmpty(oFact.Notas3) == false)
                                                                    {
                                                                        status = printer.TextoNoFiscal(oFact.Notas3);
                                                                        Log("Descripción N3: " + status.ToString());
                                                                    }
                                                                    break;
                                                                case "7009":
                                                                    break;
                                                                case "7010":
                                                                    break;
                                                                case "7011":
                                                                    break;
                                                                case "7012":
                                                                    break;
                                                                case "7013":
                                                                    status = printer.TextoNoFiscal(oFact.CodUsua + " " + oFact.CodVend);
                                                                    Log("Codigo de Usuario y Vendendor: " + status.ToString());
                                                                    break;
                                                            }
                                                            // Tests the last reply held in status, which for ids
                                                            // that print nothing is the reply of the previous
                                                            // line; a KO is only logged and the footer
                                                            // continues.
                                                            if (status > (uint)tRet.Ok)
                                                            {
                                                                Log("KO al imprimir "+Campo.id);
                                                            }
                                                        }

                                                        // Cerrar finishes the fiscal document; if it fails
                                                        // the local result becomes ErrorPrinter with
                                                        // ErrorCerrarFactura and Cancelar is sent.
                                                        status = printer.Cerrar();
                                                        if (status > (uint)tRet.Ok)
                                                        {
                                                            SetResult((int)tRet.ErrorPrinter, Message.ErrorCerrarFactura);
                                                            status = printer.Cancelar();
                                                            Log("Cerrar KO : " + sErrorstring);
                                                        }
                                                        else
                                                        {
                                                            // On success sz gets the machine serial and sCierre
                                                            // the last Z number plus one, both read by Serial
                                                            // before the document opened; on every failure path
                                                            // they stay empty.
                                                            sz = retesta.sSerial;
                                                            sCierre = retesta.Numero.ToString();
                                                        }
                                                        // The port is closed after Cerrar whichever way it
                                                        // went.
                                                        Close();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Serial failed: its result is already in the locals, so only the
                                // port is closed.
                                Close();
                            }
                        }
                        else
                        {
                            // A ticket not reported as closed ends as ErrorPrinter with the status
                            // text.
                            SetResult((int)tRet.ErrorPrinter, retstatus.sErrorstring);
                            Close();
                        }
                    }
                    else
                    {
                        // Status's first element was not Ok; only the port is closed.
                        Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from any stage, such as a null LImp or a zero Monto, end as
                // tRet.Exception and the port is closed; Cancelar is not sent here.
                SetResult((int)tRet.Exception, e.Message);
                Close();
            }
            finally
            {
                // The finally block runs before the return below, so these summary lines are part
                // of the sMSG that Print returns, on success and on failure alike.
                Log("status:" + iRetorno.ToString());
                Log("MSG : " + sErrorstring);
                Log("CIERRE : " + sCierre);
                Log("Z : " + sz);
                Log("SERIAL : " + serial);
            }

            return (iRetorno, sErrorstring, sCierre, sz, serial, sMSG);
        }
        #endregion

        /// <summary>
        /// Appends the date and time straight onto the message, with no space, and writes it
        /// through THelperLog.LogWrite to the file named by sFileName, "Pnp" by default; any
        /// exception is swallowed.
        /// </summary>
        public void OnTrace(string sMessage, string sFileName = "Pnp")
        {
            try { sMessage = sMessage + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"); THelperLog.LogWrite(sFileName, sMessage, true, true, "", "IMP"); } catch { ;}
        }

        /// <summary>
        /// Formats with the given pattern, drops the dot and left-pads with zeros. For example, 2.5
        /// gives "2.50", then "250", then "0000000000000250" for length 16, and 1234.5 with length
        /// 10 gives "0000123450". The pattern rounds to two decimals. ToString uses the invariant
        /// culture, so "." is always the decimal separator. A value longer than
        /// iLen is not cut, and any exception yields an empty string.
        /// </summary>
        public string formatNumberFenvaLix(decimal sValue,int iLen, string sToString= "0.00")
        {
            // A negative value keeps its sign inside the padding: -2.5 gives "-250" and, for
            // length 16, "000000000000-250".
            try { return sValue.ToString(sToString, System.Globalization.CultureInfo.InvariantCulture).Replace(".", "").PadLeft(iLen, '0'); } catch { return ""; }
        }

        /// <summary>
        /// The finalizer sends nothing to the printer.
        /// </summary>
        ~TFenvalix_BLL() { }
    }
}
