/*
 * Each method runs one request and reply over the serial message layer. It clears the pending
 * message, appends the command text and any arguments as fields in order, sends, and polls the
 * communication state until it stops reading 4. It then checks the last communication error. Only
 * when that error is 0 are reply fields read back, by zero-based index, into preallocated
 * NUL-filled buffers and converted into the matching _Retorno structure held on the instance. The
 * uint each method returns is the caller's status code.
 */
namespace DfiscalCom {
    using System;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using Constants = A.cd693e574c368c436d0d4810cfdb997df;
    
    public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass {
        
        /// <summary>
        /// Reads reply fields 0 through 27 into bParam1 to bParam28 in order, so field index n
        /// always lands in bParam(n+1). The return value is the GetLastCommError value when that is
        /// non-zero. Otherwise it is whatever the last GetMessageField call (index 27) returned,
        /// since each read overwrites result and it is never reset to 0.
        /// </summary>
        public uint ObtenerConfigFormato() {
            uint result = default(uint);
            uint sendResult = default(uint);
            // Purging first means only the fields added below go out with this request.
            PurgeMessage();
            // The command text comes from the Constants lookup by numeric key and is added as the
            // first field, using its own length.
            string command = Constants.c11bf5b83f0170dfff4e7631a3e738baf(16054);
            result = AddMessageField(ref command, ((uint)(command.Length)));
            sendResult = SendSerialMessage();
            // The loop has no timeout or delay: it exits only when GetCommunicationState returns
            // something other than 4, so a state that stays at 4 blocks the caller.
            do {
                result = GetCommunicationState();
            }
            while ((result == 4));
            // This overwrites the polled state, so from here result carries the communication
            // error. A non-zero value skips all reply parsing and is returned as it is.
            result = GetLastCommError();
            if ((result == 0)) {
                // Fifty NUL characters give GetMessageField a buffer to fill. responseLength goes
                // in as the capacity and comes back by reference as the number of characters in
                // the field.
                string response = new string(((char)(0)), 50);
                uint responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, ((uint)(0)));
                if ((responseLength > 0)) {
                    // Strings.Mid takes the first responseLength characters and Conversions.ToByte
                    // parses them, so "12" becomes 12. Text that is not a number, or is outside 0
                    // to 255, throws here, and this method has no catch. When the length comes
                    // back 0, the member keeps its previous value.
                    this._RetornoConfigFormato.bParam1 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                // responseLength is reset to the buffer size before each later call, so the
                // capacity passed in does not depend on the length the previous field returned.
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 1);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam2 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 2);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam3 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 3);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam4 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 4);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam5 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 5);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam6 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 6);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam7 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 7);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam8 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 8);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam9 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 9);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam10 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 10);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam11 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 11);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam12 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 12);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam13 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 13);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam14 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 14);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam15 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 15);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam16 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 16);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam17 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 17);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam18 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 18);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam19 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 19);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam20 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 20);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam21 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 21);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam22 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 22);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam23 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 23);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam24 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 24);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam25 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 25);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam26 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 26);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam27 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                responseLength = ((uint)(50));
                result = GetMessageField(ref response, ref responseLength, 27);
                if ((responseLength > 0)) {
                    this._RetornoConfigFormato.bParam28 = Conversions.ToByte(Strings.Mid(response, 1, ((int)(responseLength))));
                }
                else {
                    // Only bParam28 is set to 0 when its field is empty; the other 27 members keep
                    // whatever they held before this call.
                    this._RetornoConfigFormato.bParam28 = ((byte)(0));
                }
            }
            return result;
        }
        
        /// <summary>
        /// Sends a command with no arguments and reads one numeric reply field, using a
        /// 250-character buffer, into usEstadoMecanismo.
        /// </summary>
        public uint ObtenerEstadoMecanismo() {
            uint result = default(uint);
            uint sendResult = default(uint);
            PurgeMessage();
            string command = Constants.c11bf5b83f0170dfff4e7631a3e738baf(16057);
            result = AddMessageField(ref command, ((uint)(command.Length)));
            sendResult = SendSerialMessage();
            do {
                result = GetCommunicationState();
            }
            while ((result == 4));
            result = GetLastCommError();
            if ((result == 0)) {
                string response = new string(Convert.ToChar(0), 250);
                uint responseLength = 250;
                result = GetMessageField(ref response, ref responseLength, ((uint)(0)));
                if ((responseLength > 0)) {
                    try {
                        // Parsing goes through a signed 16-bit value and then a checked cast, so
                        // only 0 to 32767 get through. "-1" parses, but the cast throws
                        // OverflowException, and "40000" overflows inside ToShort; both end in the
                        // catch.
                        this._RetornoObtenerEstadoMecanismo.usEstadoMecanismo = checked((ushort)Conversions.ToShort(Strings.Mid(response, 1, ((int)(responseLength)))));
                    }
                    catch (Exception exception) {
                        // A parse failure is recorded in the Visual Basic error state and then
                        // cleared, and the status is set to 0. The caller therefore sees 0 both
                        // for a failed parse and for a reported 0.
                        ProjectData.SetProjectError(exception);
                        this._RetornoObtenerEstadoMecanismo.usEstadoMecanismo = 0;
                        ProjectData.ClearProjectError();
                    }
                }
                // After an exchange with no communication error, the method reports 0 whether or
                // not the field was present or parsed, and GetMessageField's own result is
                // dropped.
                result = 0;
            }
            return result;
        }
        
        /// <summary>
        /// The request is built field by field in this order: command, bTipo, sSucursal, sCaja, the
        /// substituted sRazonSocial, sRuc, usDv, sFacturaReferencia, sFechaReferencia,
        /// sSerialReferencia, usLogo. Reordering these calls changes the message that is sent.
        /// </summary>
        public uint AbrirCF(byte bTipo, string sSucursal, string sCaja, string sRazonSocial, string sRuc, ushort usDv, string sFacturaReferencia, string sFechaReferencia, string sSerialReferencia, ushort usLogo) {
            uint result = default(uint);
            uint sendResult = default(uint);
            // ObtenerConfigFuente runs before the purge, so its own exchange completes before this
            // message is assembled. Its result is overwritten by the next AddMessageField and
            // never checked.
            result = ObtenerConfigFuente();
            // CharSubstitution writes into this 41-character NUL buffer, and the buffer is sent in
            // place of sRazonSocial.
            string razonSocialBuffer = new string(((char)(0)), 41);
            PurgeMessage();
            string command = Constants.c11bf5b83f0170dfff4e7631a3e738baf(16060);
            result = AddMessageField(ref command, ((uint)(command.Length)));
            // bTipo goes out as decimal text, so a value of 3 is sent as "3" with length 1.
            command = Convert.ToString(bTipo);
            result = AddMessageField(ref command, ((uint)(command.Length)));
            // Strings.Len returns 0 for a null string, so a null string argument here is added
            // with length 0 instead of throwing.
            result = AddMessageField(ref sSucursal, ((uint)(Strings.Len(sSucursal))));
            result = AddMessageField(ref sCaja, ((uint)(Strings.Len(sCaja))));
            CharSubstitution(ref sRazonSocial, ref razonSocialBuffer);
            // The length passed is taken from the unsubstituted sRazonSocial, not from the
            // 41-character buffer. For a 10-character name, the buffer is added with length 10.
            result = AddMessageField(ref razonSocialBuffer, ((uint)(Strings.Len(sRazonSocial))));
            result = AddMessageField(ref sRuc, ((uint)(Strings.Len(sRuc))));
            // usDv, and usLogo below, are turned into text by ToString with a format string from
            // the Constants lookup before being added.
            command = usDv.ToString(Constants.c11bf5b83f0170dfff4e7631a3e738baf(16063));
            result = AddMessageField(ref command, ((uint)(command.Length)));
            result = AddMessageField(ref sFacturaReferencia, ((uint)(Strings.Len(sFacturaReferencia))));
            result = AddMessageField(ref sFechaReferencia, ((uint)(Strings.Len(sFechaReferencia))));
            result = AddMessageField(ref sSerialReferencia, ((uint)(Strings.Len(sSerialReferencia))));
            command = usLogo.ToString(Constants.c11bf5b83f0170dfff4e7631a3e738baf(16068));
            result = AddMessageField(ref command, ((uint)(command.Length)));
            // Nothing is sent until every field has been added. Completion is judged only by the
            // polling loop and GetLastCommError that follow.
            sendResult = SendSerialMessage();
            do {
                result = GetCommunicationState();
            }
            while ((result == 4));
            result = GetLastCommError();
            if ((result == 0)) {
                // A 20-character buffer receives reply field 0, which is parsed as the document
                // number.
                string response = new string(((char)(0)), 20);
                uint responseLength = ((uint)(20));
                result = GetMessageField(ref response, ref responseLength, ((uint)(0)));
                if ((responseLength > 0)) {
                    try {
                        // Conversions.ToInteger and then a checked cast to uint: "125" gives 125.
                        // A negative reply such as "-5" throws on the cast and, like non-numeric
                        // text, is caught and stored as 0.
                        this._RetornoAbrirCF.uiNumeroDocumento = checked((uint)Conversions.ToInteger(Strings.Mid(response, 1, ((int)(responseLength)))));
                    }
                    catch (Exception exception) {
                        ProjectData.SetProjectError(exception);
                        this._RetornoAbrirCF.uiNumeroDocumento = 0;
                        ProjectData.ClearProjectError();
                    }
                }
                // As in ObtenerEstadoMecanismo, a clean exchange returns 0 whether or not the
                // number parsed, so any non-zero return from this method is the communication
                // error.
                result = 0;
            }
            return result;
        }
    }
}
