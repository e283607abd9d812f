/*
 * Sends a request over a serial message exchange, optionally carrying a Z number, and parses the
 * pipe-delimited reply into the _RetornoMF2 fields. The message is built with NewMessage and
 * AddMessageField, sent with SendSerialMessage, then GetCommunicationState is polled until nonzero
 * before GetLastCommError decides whether response field 1 is read. Monetary values arrive as
 * whole hundredths and are divided by 100. Any exception becomes status 1003; otherwise the
 * communication status is returned.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        /// <summary>
        /// An empty sNumZ sends only the ";" field. A null sNumZ throws on Length and yields 1003.
        /// </summary>
        public ushort ObtenerReporteMf2(string sNumZ)
        {
            // The buffer size matches the 7408 passed as uiLength to GetResponseField, so the
            // response cannot be given more room than the array holds.
            byte[] aField = new byte[7408];
            uint result;
            try
            {
                NewMessage();
                if (sNumZ.Length == 0)
                {
                    string sField = ";";
                    _ = AddMessageField(ref sField, 1u);
                }
                else
                {
                    string sField2 = ";";
                    _ = AddMessageField(ref sField2, 1u);
                    // The number is left-padded with zeros to 10 characters, so "123" is sent as
                    // "0000000123".
                    sField2 = sNumZ.PadLeft(10, '0');
                    _ = AddMessageField(ref sField2, 10u);
                }

                result = SendSerialMessage();
                // A send result above 5 is returned at once as the status, without polling or
                // parsing. The checked cast throws for values above 65535, but that happens inside
                // the try, so such a result becomes 1003.
                if (result > 5)
                {
                    return checked((ushort)result);
                }

                // Busy-waits with no delay or timeout. The returned state only ends the loop and
                // is then overwritten by GetLastCommError.
                do
                {
                    result = GetCommunicationState();
                }
                while (result == 0);

                result = GetLastCommError();
                // Only a zero error leads to parsing. A nonzero error is returned unchanged as the
                // status.
                if (result == 0)
                {
                    uint uiLength = 7408u;
                    _ = GetResponseField(aField, ref uiLength, 1u);
                    // Trim('\0') strips the zero bytes left in the unused tail of the buffer, and
                    // any at the start, before the length check.
                    _RetornoMF2.sData = global::System.Text.Encoding.ASCII.GetString(aField).Trim('\0');
                    // A reply of 2048 characters or fewer, after whitespace trimming, is not
                    // parsed. Status 0 is still returned, and only sData is updated while the
                    // other _RetornoMF2 fields keep their previous values.
                    if (_RetornoMF2.sData.Trim().Length > 2048)
                    {
                        char[] separator = new char[1] { '|' };
                        // Empty fields are kept, so every value stays at its own index. Every
                        // index from 0 to 52 is read, so fewer than
                        // 53 fields throws and gives status 1003, as does any field Convert cannot
                        // parse.
                        string[] aFields = _RetornoMF2.sData.Split(separator, StringSplitOptions.None);
                        _RetornoMF2.uiUltNumZ = Convert.ToUInt16(aFields[0]);
                        _RetornoMF2.sFechaHoraUltNumZ = aFields[1];
                        _RetornoMF2.llBiVenta_E = Convert.ToDouble(aFields[2]) / 100.0;
                        _RetornoMF2.llBiVenta_G = Convert.ToDouble(aFields[3]) / 100.0;
                        _RetornoMF2.llBiVenta_R = Convert.ToDouble(aFields[4]) / 100.0;
                        _RetornoMF2.llBiVenta_A = Convert.ToDouble(aFields[5]) / 100.0;
                        _RetornoMF2.llIvaVenta_G = Convert.ToDouble(aFields[6]) / 100.0;
                        _RetornoMF2.llIvaVenta_R = Convert.ToDouble(aFields[7]) / 100.0;
                        _RetornoMF2.llIvaVenta_A = Convert.ToDouble(aFields[8]) / 100.0;
                        _RetornoMF2.llBiDev_E = Convert.ToDouble(aFields[9]) / 100.0;
                        _RetornoMF2.llBiDev_G = Convert.ToDouble(aFields[10]) / 100.0;
                        _RetornoMF2.llBiDev_R = Convert.ToDouble(aFields[11]) / 100.0;
                        _RetornoMF2.llBiDev_A = Convert.ToDouble(aFields[12]) / 100.0;
                        _RetornoMF2.llIvaDev_G = Convert.ToDouble(aFields[13]) / 100.0;
                        _RetornoMF2.llIvaDev_R = Convert.ToDouble(aFields[14]) / 100.0;
                        _RetornoMF2.llIvaDev_A = Convert.ToDouble(aFields[15]) / 100.0;
                        _RetornoMF2.llBiDes_E = Convert.ToDouble(aFields[16]) / 100.0;
                        _RetornoMF2.llBiDes_G = Convert.ToDouble(aFields[17]) / 100.0;
                        _RetornoMF2.llBiDes_R = Convert.ToDouble(aFields[18]) / 100.0;
                        _RetornoMF2.llBiDes_A = Convert.ToDouble(aFields[19]) / 100.0;
                        _RetornoMF2.llIvaDes_G = Convert.ToDouble(aFields[20]) / 100.0;
                        _RetornoMF2.llIvaDes_R = Convert.ToDouble(aFields[21]) / 100.0;
                        _RetornoMF2.llIvaDes_A = Convert.ToDouble(aFields[22]) / 100.0;
                        _RetornoMF2.llAlicuota_G = Convert.ToDouble(aFields[23]) / 100.0;
                        _RetornoMF2.llAlicuota_R = Convert.ToDouble(aFields[24]) / 100.0;
                        _RetornoMF2.llAlicuota_A = Convert.ToDouble(aFields[25]) / 100.0;
                        _RetornoMF2.uiTotalFacturasEmitidas = Convert.ToUInt32(aFields[26]);
                        _RetornoMF2.sFechaHoraUltFactura = aFields[27];
                        _RetornoMF2.uiTotalFacturasDiarias = Convert.ToUInt32(aFields[28]);
                        _RetornoMF2.uiTotalNfDiarias = Convert.ToUInt32(aFields[29]);
                        _RetornoMF2.uiUltimoNf = Convert.ToUInt32(aFields[30]);
                        _RetornoMF2.sFechaHoraUltNf = aFields[31];
                        _RetornoMF2.uiTotalFacturasAnulDiarias = Convert.ToUInt32(aFields[32]);
                        _RetornoMF2.uiUltimaFacturaAnulada = Convert.ToUInt32(aFields[33]);
                        _RetornoMF2.uiTotalNcDiarias = Convert.ToUInt32(aFields[34]);
                        _RetornoMF2.uiTotalNcEmitidas = Convert.ToUInt32(aFields[35]);
                        _RetornoMF2.sFechaHoraUltNc = aFields[36];
                        _RetornoMF2.uiTotalNcAnulDiarias = Convert.ToUInt32(aFields[37]);
                        _RetornoMF2.uiUltimaNcAnulada = Convert.ToUInt32(aFields[38]);
                        _RetornoMF2.uiTotalRmf = Convert.ToUInt32(aFields[39]);
                        _RetornoMF2.uiUltimoRmf = Convert.ToUInt32(aFields[40]);
                        _RetornoMF2.sFechaHoraUltRmf = aFields[41];
                        // These two values are fixed here rather than read from the reply, and no
                        // reply field is skipped for them: index 42 directly follows 41.
                        _RetornoMF2.uiNumDecimales = 2u;
                        _RetornoMF2.sAbreviacionMoneda = "Bs.";
                        _RetornoMF2.sSerial = aFields[42];
                        _RetornoMF2.sFechaHoraActual = aFields[43];
                        _RetornoMF2.llTotPercibidoFc = Convert.ToDouble(aFields[44]) / 100.0;
                        _RetornoMF2.llTotPercibidoNc = Convert.ToDouble(aFields[45]) / 100.0;
                        _RetornoMF2.llPagoDivisas = Convert.ToDouble(aFields[46]) / 100.0;
                        _RetornoMF2.sEstadoEnvio = aFields[47];
                        _RetornoMF2.llTasaIGTF = Convert.ToDouble(aFields[48]) / 100.0;
                        _RetornoMF2.llBaseIGTFFactura = Convert.ToDouble(aFields[49]) / 100.0;
                        _RetornoMF2.llImpuestoIGTFFactura = Convert.ToDouble(aFields[50]) / 100.0;
                        _RetornoMF2.llBaseIGTFNC = Convert.ToDouble(aFields[51]) / 100.0;
                        _RetornoMF2.llImpuestoIGTFNC = Convert.ToDouble(aFields[52]) / 100.0;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // Index, parse and overflow errors from anywhere in the exchange all collapse into
                // this one status. SetProjectError and ClearProjectError record and then reset the
                // Visual Basic error state.
                result = 1003u;
                ProjectData.ClearProjectError();
            }
            // Here the status is either 0 or the nonzero value from GetLastCommError, both of
            // which came from the device exchange.
            return checked((ushort)result);
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the public method, so both call paths
        /// behave the same way.
        /// </summary>
        ushort _FenvalixComClass.ObtenerReporteMf2(string sNumZ)
        {
            return ObtenerReporteMf2(sNumZ);
        }
    }
}
