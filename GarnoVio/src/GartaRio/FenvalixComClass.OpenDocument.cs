/*
 * Sends single commands to a serial device and reads back some of its replies. Every exchange
 * follows the same order: NewMessage starts a message, AddMessageField adds the fields, and
 * SendSerialMessage(500) sends it. A nonzero send status is returned at once. Otherwise
 * GetCommunicationState is polled until it leaves 2, and GetLastCommError gives the final status.
 * ObtenerInfoSD and AbrirCF parse reply fields from GetResponseField into the shared
 * _RetornoObtenerInfoSD and _RetornoAbrirFactura members. Any exception becomes status 5004, and
 * the explicit _FenvalixComClass members simply forward to the public methods.
 */
using System;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using GarnoVio.Package.UTIL;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        // Methods
        public uint ObtenerInfoSD()
        {
            // The buffer has 4208 bytes, but only iLength (2000) is passed to GetResponseField as
            // the maximum. The value written back through the ref parameter is treated as the
            // reply length.
            byte[] aField = new byte[4208];
            var iLength = 2000;
            uint result;
            try
            {
                // NewMessage must come before AddMessageField so the fields go into a fresh
                // message and not into the previous command's message.
                NewMessage();
                var sMsg = "ZI";
                AddMessageField(ref sMsg, 1u);
                // A nonzero status from the send is returned as is. No polling is done and the
                // reply fields stay untouched.
                var uiRet = SendSerialMessage(500);
                if (uiRet > 0u)
                {
                    result = uiRet;
                    return result;
                }
                // The loop spins while the state is 2 and only ends when it changes. The last
                // error is read after that, so it describes the finished exchange.
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 2u);
                uiRet = GetLastCommError();
                // Reply parsing is attempted only when the exchange ended with error 0. Any other
                // code is returned through result.
                if (uiRet == 0u)
                {
                    // Both conversions are checked, so a value out of range throws
                    // OverflowException. The catch below then turns that into 5004.
                    var iMaxLength = checked((uint)iLength);
                    GetResponseField(aField, ref iMaxLength, 5u);
                    iLength = checked((int)iMaxLength);
                    // A reply length of zero skips parsing. The method still returns 0 and leaves
                    // the previous _RetornoObtenerInfoSD values in place.
                    if (iLength > 0)
                    {
                        // The whole buffer is decoded as ASCII, trailing and leading NULs are
                        // stripped, and then whitespace is trimmed. The offsets below read a
                        // fixed-width layout: 12 characters, 10 characters, 4 digits at offset 22,
                        // 8 digits at offset 26, and the rest from offset 34.
                        var sReply = Encoding.ASCII.GetString(aField).Trim('\0').Trim();
                        // A reply shorter than 34 characters makes one of these Substring calls
                        // throw ArgumentOutOfRangeException. That surfaces as status 5004, and any
                        // fields already assigned keep their new values.
                        _RetornoObtenerInfoSD.sSerial = sReply.Substring(0, 12);
                        _RetornoObtenerInfoSD.sRif = sReply.Substring(12, 10);
                        // The TryParse result is ignored. On non-numeric text such as "12A4", uiID
                        // is set to 0 instead of throwing.
                        uint.TryParse(sReply.Substring(22, 4), out _RetornoObtenerInfoSD.uiID);
                        uint.TryParse(sReply.Substring(26, 8), out _RetornoObtenerInfoSD.uiEspacio);
                        // The remaining text from offset 34 onward is trimmed again, because it
                        // may end with padding that the earlier Trim did not reach.
                        _RetornoObtenerInfoSD.sTamaño = sReply.Substring(34).Trim();
                        // uiRet is 0 on this path, so success is reported as 0.
                        return uiRet;
                    }
                    return uiRet;
                }
                else
                {
                    // The nonzero last error is returned, and _RetornoObtenerInfoSD keeps whatever
                    // it held before.
                    result = uiRet;
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded in and then cleared from the Visual Basic Err state.
                // The caller only sees 5004.
                ProjectData.SetProjectError(ex);
                result = 5004u;
                ProjectData.ClearProjectError();
            }
            return result;
        }

        /// <summary>
        /// The interface member forwards to the public method, so calls through the interface and
        /// direct calls share one implementation and one result.
        /// </summary>
        uint _FenvalixComClass.ObtenerInfoSD()
        {
            return this.ObtenerInfoSD();
        }

        /// <summary>
        /// Sends the one-field command "ZK" and reports the last communication error once the
        /// exchange finishes. No reply field is read.
        /// </summary>
        public uint Reset()
        {
            uint result;
            try
            {
                NewMessage();
                var sMsg = "ZK";
                AddMessageField(ref sMsg, 1u);
                var uiRet = SendSerialMessage(500);
                if (uiRet > 0u)
                {
                    result = uiRet;
                    return result;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 2u);
                // The status is whatever GetLastCommError reports after polling, with 0 meaning
                // the exchange finished without error.
                result = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = 5004u;
                ProjectData.ClearProjectError();
            }
            return result;
        }

        uint _FenvalixComClass.Reset()
        {
            return this.Reset();
        }

        /// <summary>
        /// Sends the one-field command "F" using the same send, poll and last-error sequence as
        /// Reset.
        /// </summary>
        public uint AvanzarLinea()
        {
            uint result;
            try
            {
                NewMessage();
                var sMsg = "F";
                AddMessageField(ref sMsg, 1u);
                var uiRet = SendSerialMessage(500);
                if (uiRet > 0u)
                {
                    result = uiRet;
                    return result;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 2u);
                result = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = 5004u;
                ProjectData.ClearProjectError();
            }
            return result;
        }

        uint _FenvalixComClass.AvanzarLinea()
        {
            return this.AvanzarLinea();
        }

        /// <summary>
        /// Sends "S" followed by the drawer number as a second field. The result is the last
        /// communication error, or 5004 on an exception.
        /// </summary>
        public uint AbrirCajonDinero(byte bCajon)
        {
            uint result;
            try
            {
                NewMessage();
                var sMsg = "S";
                AddMessageField(ref sMsg, 1u);
                // The byte is written as unpadded decimal digits, so bCajon 1 gives "1" and bCajon
                // 12 gives "12".
                var sMsg2 = bCajon.ToString();
                AddMessageField(ref sMsg2, 2u);
                var uiRet = SendSerialMessage(500);
                if (uiRet > 0u)
                {
                    result = uiRet;
                    return result;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 2u);
                result = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = 5004u;
                ProjectData.ClearProjectError();
            }
            return result;
        }

        uint _FenvalixComClass.AbrirCajonDinero(byte bCajon)
        {
            return this.AbrirCajonDinero(bCajon);
        }

        /// <summary>
        /// Sends a chain of messages in a fixed order. First comes a header of "_", "@" and sTipo.
        /// Next, sRazonSocial is split over several lines of width iCw, then "&amp;" plus sRif is
        /// sent. When sTipo is numerically 0, the "Y", sNCD, sFecha and SMaquina fields follow. A
        /// line of iCw spaces ends the chain. Each step runs only if the previous one ended with
        /// error 0, and the first nonzero status is returned.
        /// </summary>
        public uint AbrirCF(string sRazonSocial, string sRif, string sTipo, string sNCD, string SMaquina, string sFecha, string sHora, int iCw = 0x28)
        {
            // The reply buffer and uiLength both start at 256, so GetResponseField can fill at
            // most the whole buffer.
            byte[] aField = new byte[0x100];
            var sReply = "";
            uint uiLength = 256u;
            uint uiResult;
            try
            {
                NewMessage();
                var sMsg = "_";
                AddMessageField(ref sMsg, 1u);
                sMsg = "@";
                AddMessageField(ref sMsg, 2u);
                // Substring(0) returns the whole sTipo string. A null sTipo throws here, and the
                // catch turns that into 5004.
                sMsg = Conversions.ToString(sTipo.Substring(0));
                AddMessageField(ref sMsg, 4u);
                var uiRet = SendSerialMessage(500);
                if (uiRet > 0u)
                {
                    uiResult = uiRet;
                }
                else
                {
                    do
                    {
                        uiRet = GetCommunicationState();
                    }
                    while (uiRet == 2u);
                    uiRet = GetLastCommError();
                    int num3;
                    if (uiRet == 0u)
                    {
                        // The reply is read only on success. A failure here does not stop
                        // printing, because uiRet is reassigned by the loop that follows.
                        GetResponseField(aField, ref uiLength, 8u);
                        sReply = Encoding.ASCII.GetString(aField).Trim('\0');
                        // The reply is split at the first "/". For example, "125/7" sets
                        // uiNumeroFactura to 125 and uiUltNumeroCancelado to 7.
                        num3 = sReply.IndexOf("/");
                        // A reply with no "/" or with "/" as its first character leaves both
                        // _RetornoAbrirFactura fields unchanged. Non-numeric text around the slash
                        // makes Convert.ToUInt32 throw, which ends the method with 5004.
                        if (num3 > 0)
                        {
                            _RetornoAbrirFactura.uiNumeroFactura = Convert.ToUInt32(sReply.Substring(0, num3));
                            _RetornoAbrirFactura.uiUltNumeroCancelado = Convert.ToUInt32(sReply.Substring(checked(num3 + 1)));
                        }
                    }
                    // The line count uses integer division. With a 50-character name and iCw 40,
                    // (40 + 50) / 40 = 2, plus 2 gives 4 lines. An iCw of 0 throws
                    // DivideByZeroException, which becomes 5004.
                    num3 = checked(40 + sRazonSocial.Length);
                    num3 /= iCw;
                    num3 = checked(num3 + 2);
                    var iLines = num3;
                    // Each pass builds and sends its own message: a "\n" field followed by the
                    // next chunk of the name. A failed send or a nonzero last error ends the loop
                    // early.
                    for (var i = 1; i <= iLines; i++)
                    {
                        NewMessage();
                        sMsg = Conversions.ToString('\n');
                        AddMessageField(ref sMsg, 3u);
                        if (i == 1)
                        {
                            // The first line carries a one-character prefix and only iCw - 7 name
                            // characters, for example 33 when iCw is 40. That is why the field
                            // size passed is the Truncar result length plus 1.
                            sMsg = Strings.Trim(Conversions.ToString('\r')) + Truncar(sRazonSocial, checked(iCw - 7));
                            AddMessageField(ref sMsg, checked((uint)(Truncar(sRazonSocial, checked(iCw - 7)).Length + 1)));
                            // The consumed part of the name is removed only when more text remains
                            // beyond this line. The next pass then starts from the unprinted
                            // remainder.
                            if (sRazonSocial.Length > checked(iCw - 7))
                            {
                                sRazonSocial = sRazonSocial.Remove(0, checked(iCw - 7));
                            }
                        }
                        else
                        {
                            // Lines after the first have no prefix and use the full width iCw. The
                            // field size is exactly the Truncar result length.
                            sMsg = Truncar(sRazonSocial, iCw);
                            AddMessageField(ref sMsg, checked((uint)Truncar(sRazonSocial, iCw).Length));
                            if (sRazonSocial.Length > iCw)
                            {
                                sRazonSocial = sRazonSocial.Remove(0, iCw);
                            }
                        }
                        uiRet = SendSerialMessage(500);
                        if (uiRet > 0u)
                        {
                            // A failed wait ends the loop with uiRet nonzero. The check below then
                            // skips the remaining steps and returns that status.
                            break;
                        }
                        do
                        {
                            uiRet = GetCommunicationState();
                        }
                        while (uiRet == 2u);
                        uiRet = GetLastCommError();
                        if (uiRet > 0u)
                        {
                            break;
                        }
                    }
                    // uiRet is 0 here only when every name line was sent and finished without
                    // error. Otherwise the else branch at the end returns the failing status.
                    if (uiRet == 0u)
                    {
                        NewMessage();
                        sMsg = Conversions.ToString('\n');
                        AddMessageField(ref sMsg, 3u);
                        // The tax id is prefixed with "&", so the field size is sRif.Length + 1.
                        sMsg = "&" + sRif;
                        AddMessageField(ref sMsg, checked((uint)(sRif.Length + 1)));
                        uiRet = SendSerialMessage(500);
                        if (uiRet > 0u)
                        {
                            uiResult = uiRet;
                        }
                        else
                        {
                            do
                            {
                                uiRet = GetCommunicationState();
                            }
                            while (uiRet == 2u);
                            uiRet = GetLastCommError();
                            // sTipo is converted to a number. Text such as "0" or "0.0" selects
                            // the longer branch, and non-numeric text throws InvalidCastException,
                            // which becomes 5004.
                            if (Conversions.ToDouble(sTipo) == 0.0)
                            {
                                if (uiRet == 0u)
                                {
                                    // Sends a "\n" field and the single character "Y" before the
                                    // document-specific lines.
                                    NewMessage();
                                    sMsg = Conversions.ToString('\n');
                                    AddMessageField(ref sMsg, 3u);
                                    sMsg = Conversions.ToString('Y');
                                    AddMessageField(ref sMsg, 1u);
                                    uiRet = SendSerialMessage(500);
                                    if (uiRet > 0u)
                                    {
                                        uiResult = uiRet;
                                    }
                                    else
                                    {
                                        do
                                        {
                                            uiRet = GetCommunicationState();
                                        }
                                        while (uiRet == 2u);
                                        uiRet = GetLastCommError();
                                        if (uiRet == 0u)
                                        {
                                            NewMessage();
                                            sMsg = Conversions.ToString('\n');
                                            AddMessageField(ref sMsg, 3u);
                                            // Each of the next three steps prefixes its value with
                                            // one letter ("I", "i" and "M"). The size passed is
                                            // therefore the value length plus 1.
                                            sMsg = "I" + sNCD;
                                            AddMessageField(ref sMsg, checked((uint)(sNCD.Length + 1)));
                                            uiRet = SendSerialMessage(500);
                                            if (uiRet > 0u)
                                            {
                                                uiResult = uiRet;
                                            }
                                            else
                                            {
                                                do
                                                {
                                                    uiRet = GetCommunicationState();
                                                }
                                                while (uiRet == 2u);
                                                uiRet = GetLastCommError();
                                                if (uiRet == 0u)
                                                {
                                                    NewMessage();
                                                    sMsg = Conversions.ToString('\n');
                                                    AddMessageField(ref sMsg, 3u);
                                                    sMsg = "i" + sFecha;
                                                    AddMessageField(ref sMsg, checked((uint)(sFecha.Length + 1)));
                                                    uiRet = SendSerialMessage(500);
                                                    if (uiRet > 0u)
                                                    {
                                                        uiResult = uiRet;
                                                    }
                                                    else
                                                    {
                                                        do
                                                        {
                                                            uiRet = GetCommunicationState();
                                                        }
                                                        while (uiRet == 2u);
                                                        uiRet = GetLastCommError();
                                                        if (uiRet == 0u)
                                                        {
                                                            NewMessage();
                                                            sMsg = Conversions.ToString('\n');
                                                            AddMessageField(ref sMsg, 3u);
                                                            sMsg = "M" + SMaquina;
                                                            AddMessageField(ref sMsg, checked((uint)(SMaquina.Length + 1)));
                                                            uiRet = SendSerialMessage(500);
                                                            if (uiRet > 0u)
                                                            {
                                                                uiResult = uiRet;
                                                            }
                                                            else
                                                            {
                                                                do
                                                                {
                                                                    uiRet = GetCommunicationState();
                                                                }
                                                                while (uiRet == 2u);
                                                                uiRet = GetLastCommError();
                                                                if (uiRet == 0u)
                                                                {
                                                                    // The final message of the longer branch is a "\n"
                                                                    // field followed by iCw spaces, with the field size
                                                                    // set to iCw.
                                                                    NewMessage();
                                                                    sMsg = Conversions.ToString('\n');
                                                                    AddMessageField(ref sMsg, 3u);
                                                                    sMsg = Strings.Space(iCw);
                                                                    AddMessageField(ref sMsg, checked((uint)iCw));
                                                                    uiRet = SendSerialMessage(500);
                                                                    if (uiRet > 0u)
                                                                    {
                                                                        uiResult = uiRet;
                                                                    }
                                                                    else
                                                                    {
                                                                        do
                                                                        {
                                                                            uiRet = GetCommunicationState();
                                                                        }
                                                                        while (uiRet == 2u);
                                                                        // The overall result on this branch is the last
                                                                        // error of the closing blank line, since every
                                                                        // earlier step had already ended with 0.
                                                                        uiResult = GetLastCommError();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Each else in this chain returns the status of the
                                                                    // step that failed, so the messages after it are
                                                                    // never sent.
                                                                    uiResult = uiRet;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            uiResult = uiRet;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    uiResult = uiRet;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            uiResult = uiRet;
                                        }
                                    }
                                }
                                else
                                {
                                    uiResult = uiRet;
                                }
                            }
                            else
                            {
                                // When sTipo is not zero, only the line of iCw spaces is sent
                                // after the tax id.
                                NewMessage();
                                sMsg = Conversions.ToString('\n');
                                AddMessageField(ref sMsg, 3u);
                                sMsg = Strings.Space(iCw);
                                AddMessageField(ref sMsg, checked((uint)iCw));
                                uiRet = SendSerialMessage(500);
                                if (uiRet > 0u)
                                {
                                    uiResult = uiRet;
                                }
                                else
                                {
                                    do
                                    {
                                        uiRet = GetCommunicationState();
                                    }
                                    while (uiRet == 2u);
                                    // The result for a nonzero sTipo is the last error of this
                                    // closing line.
                                    uiResult = GetLastCommError();
                                }
                            }
                        }
                    }
                    else
                    {
                        uiResult = uiRet;
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one logs the exception message before returning
                // 5004, using the file name passed here.
                OnTrace(ex.Message, "Zkteco");
                ProjectData.SetProjectError(ex);
                uiResult = 5004u;
                ProjectData.ClearProjectError();
            }
            return uiResult;
        }

        /// <summary>
        /// Builds the log text by adding a space and the local time in dd/MM/yy HH:mm:ss form. For
        /// example, "Timeout" becomes "Timeout 05/03/24 14:07:09". The text is then passed to
        /// THelperLog.LogWrite with sFileName.
        /// </summary>
        public void OnTrace(string sMessage, string sFileName = "Pnp")
        {
            try
            {
                sMessage += DateTime.Now.ToString(" dd/MM/yy HH:mm:ss");
                // Any exception from the logger is swallowed, so OnTrace never throws into callers
                // such as AbrirCF's catch block.
                THelperLog.LogWrite(sFileName, sMessage, true, true, "", "0");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Forwards every argument, including iCw, to the public AbrirCF, so both entry points run
        /// the same message chain.
        /// </summary>
        uint _FenvalixComClass.AbrirCF(string sRazonSocial, string sRif, string sTipo, string sNCD, string SMaquina, string sFecha, string sHora, int iCw = 0x28)
        {
            return this.AbrirCF(sRazonSocial, sRif, sTipo, sNCD, SMaquina, sFecha, sHora, iCw);
        }
    }
}
