/*
 * Requests a report over a serial message exchange and unpacks the reply into the shared TramaZ
 * fields. ObtenerReporteMf builds a one- or two-field request and sends it. It then polls the
 * communication state until it leaves 1, checks the last communication error, and reads response
 * field 1 as ASCII text. That text is walked left to right, cutting off each value as it is read.
 * Values either end with character 28 or have fixed widths, and a trailing block is parsed only
 * when text remains. The explicit interface member forwards to the public method.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass: FenvalixComClass._FenvalixComClass
    {
        /// <summary>
        /// Returns 0 on success. A nonzero send result is returned as is, and a nonzero last
        /// communication error is returned without parsing. Any exception, including a null sNumZ
        /// or a missing separator, yields 65516. TramaZ fields assigned before a failing parse keep
        /// their new values.
        /// </summary>
        public ushort ObtenerReporteMf(string sNumZ)
        {
            // Receives the raw bytes of response field 1. Unused trailing bytes stay zero and are
            // trimmed after decoding.
            byte[] pFieldData = new byte[5001];
            string sReply = "";
            uint result;
            try
            {
                // Begins the request that the following AddMessageField calls fill.
                NewMessage();
                // An empty number sends only the single-character field X. Otherwise Z is sent,
                // followed by the number.
                if (sNumZ.Length == 0)
                {
                    sReply = 'X'.ToString();

                    AddMessageField(ref sReply, 1u);
                }
                else
                {
                    sReply = 'Z'.ToString();

                    AddMessageField(ref sReply, 1u);
                    // Left-pads to 12 characters, so "45" becomes "000000000045". PadLeft does not
                    // shorten a longer number.
                    sReply = sNumZ.PadLeft(12, '0');

                    uint uiFieldRet = AddMessageField(ref sReply, 12u);
                }

                // A nonzero result from sending ends the call at once with that code.
                result = SendSerialMessage(500);
                if (result > 0u)
                {
                    return checked((ushort)result);
                }
                // Loops with no delay or limit until the state is no longer 1.
                do
                {
                    result = GetCommunicationState();
                }
                while (result == 1u);
                // Only a zero last error leads to reading the reply. Any other value is returned
                // as the result.
                result = GetLastCommError();
                if (result == 0u)
                {
                    uint uiLength = 10926u;
                    GetResponseField(pFieldData, ref uiLength, 1u);
                    // Decodes as ASCII and drops the zero padding left in the buffer.
                    sReply = System.Text.Encoding.ASCII.GetString(pFieldData).Trim('\0');
                    // A reply of only whitespace leaves TramaZ untouched and still returns 0.
                    if (sReply.Trim().Length > 0)
                    {
                        // Each separated value follows the same pattern: find character 28,
                        // convert the text before it, then remove that text and the separator. For
                        // "123" followed by character 28, IndexOf gives 3, Substring(0, 3) is
                        // "123", and Remove(0, 4) drops the separator too.
                        int iSep = 0;
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiUltNumZ = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        // This is a fixed 12-character field with no separator after it, so the
                        // next value starts right after it.
                        TramaZ.sFechaHoraUltNumZ = sReply.Substring(0, 12);
                        sReply = sReply.Remove(0, 12);
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotVenta_E = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotVenta_G = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotVenta_R = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotVenta_A = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotDev_E = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotDev_G = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotDev_R = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotDev_A = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotDes_E = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotDes_G = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotDes_R = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotDes_A = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        // The value is read as unsigned, then cast to int with overflow checking.
                        // A value above int.MaxValue throws and ends in 65516.
                        TramaZ.uiAlicuota_G = checked((int)Convert.ToUInt32(sReply.Substring(0, iSep)));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiAlicuota_R = checked((int)Convert.ToUInt32(sReply.Substring(0, iSep)));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiAlicuota_A = checked((int)Convert.ToUInt32(sReply.Substring(0, iSep)));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotalFacturasEmitidas = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        TramaZ.sFechaHoraUltFactura = sReply.Substring(0, 12);
                        sReply = sReply.Remove(0, 12);
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotalFacturasDiarias = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        iSep = sReply.IndexOf((char)28);
                        TramaZ.uiTotalNCDiarias = Convert.ToUInt32(sReply.Substring(0, iSep));
                        sReply = sReply.Remove(0, checked(iSep + 1));
                        // From here the fields are fixed-width, with no separators: 1 digit, then
                        // 3, 20 and 12 characters, 36 in total.
                        TramaZ.uiNumDecimales = Convert.ToUInt32(sReply.Substring(0, 1));
                        sReply = sReply.Remove(0, 1);
                        TramaZ.sAbreviacionMoneda = sReply.Substring(0, 3);
                        sReply = sReply.Remove(0, 3);
                        TramaZ.sSerial = sReply.Substring(0, 20);
                        sReply = sReply.Remove(0, 20);
                        TramaZ.sFechaHoraActual = sReply.Substring(0, 12);
                        sReply = sReply.Remove(0, 12);
                        // Text left after the fixed fields means the extended block is present.
                        // Without it, this call does not change those TramaZ values.
                        if ((sReply ?? "") != "")
                        {
                            iSep = sReply.IndexOf((char)28);
                            TramaZ.uiTotPercibidoFc = Convert.ToUInt32(sReply.Substring(0, iSep));
                            sReply = sReply.Remove(0, checked(iSep + 1));
                            iSep = sReply.IndexOf((char)28);
                            TramaZ.uiTotPercibidoNc = Convert.ToUInt32(sReply.Substring(0, iSep));
                            sReply = sReply.Remove(0, checked(iSep + 1));
                            iSep = sReply.IndexOf((char)28);
                            TramaZ.uiPagoDivisas = Convert.ToUInt32(sReply.Substring(0, iSep));
                            sReply = sReply.Remove(0, checked(iSep + 1));
                            // This separated value is skipped: it is removed without being stored.
                            iSep = sReply.IndexOf((char)28);
                            sReply = sReply.Remove(0, checked(iSep + 1));
                            iSep = sReply.IndexOf((char)28);
                            TramaZ.llTasaIGTF = Convert.ToDouble(sReply.Substring(0, iSep));
                            sReply = sReply.Remove(0, checked(iSep + 1));
                            iSep = sReply.IndexOf((char)28);
                            TramaZ.llBaseIGTFFactura = Convert.ToDouble(sReply.Substring(0, iSep));
                            sReply = sReply.Remove(0, checked(iSep + 1));
                            iSep = sReply.IndexOf((char)28);
                            TramaZ.llImpuestoIGTFFactura = Convert.ToDouble(sReply.Substring(0, iSep));
                            sReply = sReply.Remove(0, checked(iSep + 1));
                            iSep = sReply.IndexOf((char)28);
                            TramaZ.llBaseIGTFNC = Convert.ToDouble(sReply.Substring(0, iSep));
                            sReply = sReply.Remove(0, checked(iSep + 1));
                            // The last value has no trailing separator, so the whole remainder is
                            // converted.
                            TramaZ.llImpuestoIGTFNC = Convert.ToDouble(sReply);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in building, sending or parsing is turned into code 65516, and the
                // Visual Basic error state is cleared again.
                ProjectData.SetProjectError(ex);
                result = 65516u;
                ProjectData.ClearProjectError();
            }
            return checked((ushort)result);
        }

        /// <summary>
        /// Calls made through the interface get the same behaviour as the public method.
        /// </summary>
        ushort _FenvalixComClass.ObtenerReporteMf(string sNumZ)
        {
            return ObtenerReporteMf(sNumZ);
        }
    }
}
