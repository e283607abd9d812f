using System;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass: FenvalixComClass._FenvalixComClass
    {
        /// <summary>
        /// Sends an X report request when sNumZ is empty, otherwise a Z report request for that
        /// number, then parses the reply into TramaZ. Returns 0 on success, the driver error code
        /// on failure, or 65516 if anything throws. TramaZ is only partly updated when an exception
        /// stops parsing midway.
        /// </summary>
        public ushort ObtenerReporteMf(string sNumZ)
        {
            byte[] pFieldData = new byte[5001];
            string str = "";
            uint result;
            try
            {
                NewMessage();
                if (sNumZ.Length == 0)
                {
                    str = 'X'.ToString();

                    AddMessageField(ref str, 1u);
                }
                else
                {
                    str = 'Z'.ToString();

                    AddMessageField(ref str, 1u);
                    // The Z number is always sent as 12 digits, for example "57" becomes
                    // "000000000057". A value longer than 12 characters is not truncated.
                    str = sNumZ.PadLeft(12, '0');

                    uint num = AddMessageField(ref str, 12u);
                }

                result = SendSerialMessage(500);
                if (result > 0u)
                {
                    // A non-zero send result is returned as is. The checked cast throws if the
                    // code exceeds 65535, and this happens inside the try, so it becomes 65516.
                    return checked((ushort)result);
                }
                // Waits until the communication state leaves 1. There is no timeout, so this spins
                // for as long as the driver reports 1.
                do
                {
                    result = GetCommunicationState();
                }
                while (result == 1u);
                result = GetLastCommError();
                if (result == 0u)
                {
                    uint num = 10926u;
                    GetResponseField(pFieldData, ref num, 1u);
                    // Unused buffer bytes stay zero, so trimming '\0' leaves only the response
                    // text.
                    str = System.Text.Encoding.ASCII.GetString(pFieldData).Trim('\0');
                    if (str.Trim().Length > 0)
                    {
                        int num2 = 0;
                        // Most fields end with the 0x1C separator. If one is missing, IndexOf
                        // returns -1 and Substring throws, which yields 65516.
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiUltNumZ = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        // The date/time fields have no separator and are read as exactly 12
                        // characters.
                        TramaZ.sFechaHoraUltNumZ = str.Substring(0, 12);
                        str = str.Remove(0, 12);
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotVenta_E = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotVenta_G = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotVenta_R = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotVenta_A = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotDev_E = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotDev_G = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotDev_R = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotDev_A = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotDes_E = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotDes_G = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotDes_R = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotDes_A = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        // The alicuota values are parsed as unsigned and then cast to int. A value
                        // above int.MaxValue throws under checked.
                        TramaZ.uiAlicuota_G = checked((int)Convert.ToUInt32(str.Substring(0, num2)));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiAlicuota_R = checked((int)Convert.ToUInt32(str.Substring(0, num2)));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiAlicuota_A = checked((int)Convert.ToUInt32(str.Substring(0, num2)));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotalFacturasEmitidas = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        TramaZ.sFechaHoraUltFactura = str.Substring(0, 12);
                        str = str.Remove(0, 12);
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotalFacturasDiarias = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        num2 = str.IndexOf((char)28);
                        TramaZ.uiTotalNCDiarias = Convert.ToUInt32(str.Substring(0, num2));
                        str = str.Remove(0, checked(num2 + 1));
                        // From here the fields are fixed-width with no separators: 1 decimal-count
                        // digit, 3 currency letters, a 20-character serial and 12 characters of
                        // current date/time, 36 characters in all.
                        TramaZ.uiNumDecimales = Convert.ToUInt32(str.Substring(0, 1));
                        str = str.Remove(0, 1);
                        TramaZ.sAbreviacionMoneda = str.Substring(0, 3);
                        str = str.Remove(0, 3);
                        TramaZ.sSerial = str.Substring(0, 20);
                        str = str.Remove(0, 20);
                        TramaZ.sFechaHoraActual = str.Substring(0, 12);
                        str = str.Remove(0, 12);
                        // The IGTF and foreign-currency block is optional. If the reply ends after
                        // the current date/time, these fields keep their previous values.
                        if ((str ?? "") != "")
                        {
                            num2 = str.IndexOf((char)28);
                            TramaZ.uiTotPercibidoFc = Convert.ToUInt32(str.Substring(0, num2));
                            str = str.Remove(0, checked(num2 + 1));
                            num2 = str.IndexOf((char)28);
                            TramaZ.uiTotPercibidoNc = Convert.ToUInt32(str.Substring(0, num2));
                            str = str.Remove(0, checked(num2 + 1));
                            num2 = str.IndexOf((char)28);
                            TramaZ.uiPagoDivisas = Convert.ToUInt32(str.Substring(0, num2));
                            str = str.Remove(0, checked(num2 + 1));
                            // This field is skipped and its value is not stored.
                            num2 = str.IndexOf((char)28);
                            str = str.Remove(0, checked(num2 + 1));
                            num2 = str.IndexOf((char)28);
                            TramaZ.llTasaIGTF = Convert.ToDouble(str.Substring(0, num2));
                            str = str.Remove(0, checked(num2 + 1));
                            num2 = str.IndexOf((char)28);
                            TramaZ.llBaseIGTFFactura = Convert.ToDouble(str.Substring(0, num2));
                            str = str.Remove(0, checked(num2 + 1));
                            num2 = str.IndexOf((char)28);
                            TramaZ.llImpuestoIGTFFactura = Convert.ToDouble(str.Substring(0, num2));
                            str = str.Remove(0, checked(num2 + 1));
                            num2 = str.IndexOf((char)28);
                            TramaZ.llBaseIGTFNC = Convert.ToDouble(str.Substring(0, num2));
                            str = str.Remove(0, checked(num2 + 1));
                            // The last field has no trailing separator, so the rest of the string
                            // is parsed whole.
                            TramaZ.llImpuestoIGTFNC = Convert.ToDouble(str);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // Any parse or communication exception is reported through this single code, and
                // the error is cleared from the VB project state.
                result = 65516u;
                ProjectData.ClearProjectError();
            }
            return checked((ushort)result);
        }

        ushort _FenvalixComClass.ObtenerReporteMf(string sNumZ)
        {
            return ObtenerReporteMf(sNumZ);
        }
    }
}
