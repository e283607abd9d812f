/*
 * Builds report and closing commands and sends them over a serial link. Every method follows the
 * same steps: PurgeMessage clears the outgoing message, AddMessageField appends the command text
 * and any parameters, SendSerialMessage sends it, and GetCommunicationState is polled until it
 * leaves one compared value. GetLastCommError then decides the outcome. Where it returns zero,
 * several methods read one reply field with GetMessageField and parse it into a number held in a
 * _Retorno member on the instance. The four Iniciar methods all write the same
 * _RetornoIniciarReporte.uiCantidadRegistros.
 */
using static Microsoft.VisualBasic.Strings;

namespace DfiscalCom {
    
    
    public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass {
        
        /// <summary>
        /// Sends the command text below. When the link reports no error, it stores the number
        /// parsed from the reply in _RetornoCerrarCNF.uiNumeroDocumento. It returns the nonzero
        /// communication error code, or on success the value assigned at the end of the success
        /// branch.
        /// </summary>
        public uint CerrarCNF() {
            // Clears the previous message content so fields from an earlier command are not sent
            // along with this one.
            PurgeMessage();
            string sMensaje = "01001401CNF00F";
            // The status from AddMessageField, and then from SendSerialMessage, is overwritten
            // before anything checks it, so only GetLastCommError and the later steps decide what
            // is returned.
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5716))));
            uiEstado = SendSerialMessage();
            // Busy-waits with no pause or limit. The loop polls at least once and ends only when
            // the state differs from the compared value, so a link that stays in that state blocks
            // the caller.
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5720)));
            // Zero means the exchange completed. Any other code is returned unchanged and the
            // reply is not read.
            uiEstado = GetLastCommError();
            if ((uiEstado == 0u)) {
                // A pre-sized buffer passed by ref to GetMessageField together with uiLongitud.
                // After that call the code treats uiLongitud as the length of the reply text.
                string sRetorno = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5724), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5728));
                uint uiLongitud = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5732)));
                uiEstado = GetMessageField(ref sRetorno, ref uiLongitud, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5736))));
                // If the reported length does not exceed the threshold, uiNumeroDocumento keeps
                // whatever value it held from an earlier call.
                if ((uiLongitud > A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5740))) {
                    try {
                        // Mid is 1-based and takes at most uiLongitud characters from the start
                        // position. ToInteger throws on non-numeric text, and the checked cast
                        // throws OverflowException on a negative number: "-5" becomes -5 and then
                        // fails the cast.
                        this._RetornoCerrarCNF.uiNumeroDocumento = checked((uint)(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Mid(sRetorno, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5744), checked((int)(uiLongitud))))));
                    }
                    catch (System.Exception ex) {
                        // Records the exception in the Visual Basic Err object, then clears it
                        // once the fallback value is stored, so Err is left empty after the catch.
                        Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                        this._RetornoCerrarCNF.uiNumeroDocumento = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5748)));
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }
                }
                // Replaces the status returned by GetMessageField, so a failure there never
                // reaches the caller.
                uiEstado = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5752)));
            }
            return uiEstado;
        }
        /// <summary>
        /// Same sequence as CerrarCNF with its own command text. The parsed reply goes to
        /// _RetornoReporteZ.uiNumeroReporte.
        /// </summary>
        public uint ReporteZ() {
            PurgeMessage();
            string sMensaje = "01001401RDZ00F";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5756))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5760)));
            // As in CerrarCNF, a nonzero code here skips the reply and is returned as is.
            uiEstado = GetLastCommError();
            if ((uiEstado == 0u)) {
                string sRetorno = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5764), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5768));
                uint uiLongitud = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5772)));
                uiEstado = GetMessageField(ref sRetorno, ref uiLongitud, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5776))));
                // When the length is not above the threshold, uiNumeroReporte keeps its earlier
                // value.
                if ((uiLongitud > A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5780))) {
                    try {
                        this._RetornoReporteZ.uiNumeroReporte = checked((uint)(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Mid(sRetorno, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5784), checked((int)(uiLongitud))))));
                    }
                    catch (System.Exception ex) {
                        Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                        // Fallback stored when the reply text cannot be converted or is negative.
                        this._RetornoReporteZ.uiNumeroReporte = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5788)));
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }
                }
                // Overwrites the GetMessageField status, as in CerrarCNF.
                uiEstado = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5792)));
            }
            return uiEstado;
        }
        /// <summary>
        /// Sends its command and returns only the communication error code. No reply field is read.
        /// </summary>
        public uint ReporteX() {
            PurgeMessage();
            string sMensaje = "01001401RX00F";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5796))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5800)));
            uiEstado = GetLastCommError();
            return uiEstado;
        }
        /// <summary>
        /// Starts a report selected by a date range and stores the reply count in
        /// _RetornoIniciarReporte.uiCantidadRegistros. That field is shared with the other three
        /// Iniciar methods, so each call that gets a long enough reply replaces the value left by
        /// the previous one.
        /// </summary>
        public uint IniciarReporteMfRangoFechas(byte bTipo, string sFechaInicio, string sFechaFin) {
            PurgeMessage();
            string sMensaje = "02A0110101";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5804))));
            // bTipo becomes decimal text, so 3 gives "3" and 200 gives "200". The length passed
            // next is a fixed argument, not the length of that text.
            sMensaje = System.Convert.ToString(bTipo);
            uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5808))));
            // The date strings go by ref straight into AddMessageField. Because they are value
            // parameters, any change that call makes stays inside this method.
            uiEstado = AddMessageField(ref sFechaInicio, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5812))));
            uiEstado = AddMessageField(ref sFechaFin, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5816))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5820)));
            uiEstado = GetLastCommError();
            if ((uiEstado == 0u)) {
                string sRetorno = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5824), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5828));
                uint uiLongitud = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5832)));
                uiEstado = GetMessageField(ref sRetorno, ref uiLongitud, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5836))));
                if ((uiLongitud > A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5840))) {
                    // There is no try block here, unlike CerrarCNF, so a non-numeric or negative
                    // reply throws out of the method to the caller.
                    this._RetornoIniciarReporte.uiCantidadRegistros = checked((uint)(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Mid(sRetorno, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5844), checked((int)(uiLongitud))))));
                }
                uiEstado = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5848)));
            }
            return uiEstado;
        }
        /// <summary>
        /// Same as IniciarReporteMfRangoFechas, except the range is given by two report numbers,
        /// each sent as decimal text with its own length.
        /// </summary>
        public uint IniciarReporteMfRangoCierresZ(ushort usNumeroInicio, ushort usNumeroFin) {
            PurgeMessage();
            string sMensaje = "02A0110103";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5852))));
            sMensaje = System.Convert.ToString(usNumeroInicio);
            // The length is the character count of the decimal text: 7 gives length 1, 1234 gives
            // 4, and 65535 gives the maximum of 5.
            uiEstado = AddMessageField(ref sMensaje, checked((uint)(Len(System.Convert.ToString(usNumeroInicio)))));
            sMensaje = System.Convert.ToString(usNumeroFin);
            uiEstado = AddMessageField(ref sMensaje, checked((uint)(Len(System.Convert.ToString(usNumeroFin)))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5856)));
            uiEstado = GetLastCommError();
            if ((uiEstado == 0u)) {
                string sRetorno = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5860), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5864));
                uint uiLongitud = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5868)));
                uiEstado = GetMessageField(ref sRetorno, ref uiLongitud, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5872))));
                if ((uiLongitud > A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5876))) {
                    // No try block here either, so conversion and overflow exceptions propagate to
                    // the caller.
                    this._RetornoIniciarReporte.uiCantidadRegistros = checked((uint)(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Mid(sRetorno, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5880), checked((int)(uiLongitud))))));
                }
                uiEstado = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5884)));
            }
            return uiEstado;
        }
        /// <summary>
        /// Sends its command and returns the communication error code without reading a reply.
        /// </summary>
        public uint ObtenerDatosReporteMf() {
            PurgeMessage();
            string sMensaje = "01001401RMF00F";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5888))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5892)));
            uiEstado = GetLastCommError();
            return uiEstado;
        }
        public uint FinalizarReporteMf() {
            PurgeMessage();
            // Sends the same command text as ObtenerDatosReporteMf. The two calls differ only in
            // the length argument passed to AddMessageField.
            string sMensaje = "01001401RMF00F";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5896))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5900)));
            uiEstado = GetLastCommError();
            return uiEstado;
        }
        /// <summary>
        /// Starts a report over a date range with a numeric filter. If the reply cannot be parsed,
        /// the catch stores a fallback count instead of throwing.
        /// </summary>
        public uint IniciarReporteMaRangoFechas(string sFechaInicio, string sFechaFin, ulong usFiltroTransacciones) {
            PurgeMessage();
            string sMensaje = "02A0120101";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5904))));
            uiEstado = AddMessageField(ref sFechaInicio, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5908))));
            uiEstado = AddMessageField(ref sFechaFin, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5912))));
            sMensaje = System.Convert.ToString(usFiltroTransacciones);
            // The filter is a ulong sent as decimal text, so its length runs from 1 for zero up to
            // 20 for ulong.MaxValue.
            uiEstado = AddMessageField(ref sMensaje, checked((uint)(Len(System.Convert.ToString(usFiltroTransacciones)))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5916)));
            uiEstado = GetLastCommError();
            if ((uiEstado == 0u)) {
                string sRetorno = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5920), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5924));
                uint uiLongitud = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5928)));
                uiEstado = GetMessageField(ref sRetorno, ref uiLongitud, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5932))));
                if ((uiLongitud > A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5936))) {
                    try {
                        // The checked cast of uiLongitud throws OverflowException when the length
                        // exceeds int.MaxValue, and this catch absorbs that as well.
                        this._RetornoIniciarReporte.uiCantidadRegistros = checked((uint)(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Mid(sRetorno, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5940), checked((int)(uiLongitud))))));
                    }
                    catch (System.Exception ex) {
                        Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                        this._RetornoIniciarReporte.uiCantidadRegistros = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5944)));
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }
                }
                uiEstado = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5948)));
            }
            return uiEstado;
        }
        /// <summary>
        /// Like IniciarReporteMfRangoCierresZ, with a transaction filter appended as a third
        /// decimal field and the parse guarded by a try block.
        /// </summary>
        public uint IniciarReporteMaRangoCierresZ(ushort usNumeroInicio, ushort usNumeroFin, ulong usFiltroTransacciones) {
            PurgeMessage();
            string sMensaje = "02A0120103";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5952))));
            sMensaje = System.Convert.ToString(usNumeroInicio);
            uiEstado = AddMessageField(ref sMensaje, checked((uint)(Len(System.Convert.ToString(usNumeroInicio)))));
            sMensaje = System.Convert.ToString(usNumeroFin);
            uiEstado = AddMessageField(ref sMensaje, checked((uint)(Len(System.Convert.ToString(usNumeroFin)))));
            sMensaje = System.Convert.ToString(usFiltroTransacciones);
            // The filter length follows its text, as in IniciarReporteMaRangoFechas.
            uiEstado = AddMessageField(ref sMensaje, checked((uint)(Len(System.Convert.ToString(usFiltroTransacciones)))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5956)));
            uiEstado = GetLastCommError();
            if ((uiEstado == 0u)) {
                string sRetorno = new string((char)A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5960), A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5964));
                uint uiLongitud = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5968)));
                uiEstado = GetMessageField(ref sRetorno, ref uiLongitud, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5972))));
                if ((uiLongitud > A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5976))) {
                    try {
                        this._RetornoIniciarReporte.uiCantidadRegistros = checked((uint)(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Mid(sRetorno, A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5980), checked((int)(uiLongitud))))));
                    }
                    catch (System.Exception ex) {
                        Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                        // Fallback count used when the reply cannot be converted.
                        this._RetornoIniciarReporte.uiCantidadRegistros = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5984)));
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }
                }
                // Overwrites the GetMessageField status, as in the other Iniciar methods.
                uiEstado = ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5988)));
            }
            return uiEstado;
        }
        /// <summary>
        /// Sends its command and returns only the communication error code.
        /// </summary>
        public uint ObtenerDatosReporteMa() {
            PurgeMessage();
            string sMensaje = "01001401RMA00F";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5992))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(5996)));
            uiEstado = GetLastCommError();
            return uiEstado;
        }
        public uint FinalizarReporteMa() {
            PurgeMessage();
            // Same command text as ObtenerDatosReporteMa. Only the length argument passed to
            // AddMessageField differs.
            string sMensaje = "01001401RMA00F";
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(6000))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(6004)));
            uiEstado = GetLastCommError();
            return uiEstado;
        }
        /// <summary>
        /// Builds a message from one leading character and three parameters, sends it, and returns
        /// the communication error code without reading a reply.
        /// </summary>
        public uint BusquedaReimpresionMa(byte bModo, byte bTipo, uint uiNumDoc) {
            PurgeMessage();
            // ConvertFromUtf32 turns the code point into a one-character string, or a surrogate
            // pair above U+FFFF. It throws ArgumentOutOfRangeException for surrogate or
            // out-of-range code points.
            string sMensaje = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(System.Char.ConvertFromUtf32(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(6008)));
            uint uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(6012))));
            sMensaje = System.Convert.ToString(bModo);
            uiEstado = AddMessageField(ref sMensaje, checked((uint)(Len(System.Convert.ToString(bModo)))));
            // bTipo is sent as lowercase hexadecimal with no padding: 10 gives "a" and 255 gives
            // "ff". Its length is a fixed argument, unlike bModo and uiNumDoc, whose lengths
            // follow their text.
            sMensaje = System.Convert.ToString(bTipo, 16);
            uiEstado = AddMessageField(ref sMensaje, ((uint)(A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(6016))));
            sMensaje = System.Convert.ToString(uiNumDoc);
            // uiNumDoc goes out as decimal text of 1 to 10 characters, with its length taken from
            // that text.
            uiEstado = AddMessageField(ref sMensaje, checked((uint)(Len(System.Convert.ToString(uiNumDoc)))));
            uiEstado = SendSerialMessage();
            do {
                uiEstado = GetCommunicationState();
            } while (((int)uiEstado == A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(6020)));
            uiEstado = GetLastCommError();
            return uiEstado;
        }
    }
}
