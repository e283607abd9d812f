/*
 * Builds three command messages, sends them with SendSerialMessage and, for the subtotal command,
 * reads the reply fields back into the shared StRetornando record. Each method follows the same
 * order: NewMessage starts a message, AddMessageField appends text fields in sequence,
 * SendSerialMessage sends it, GetCommunicationState is polled until it turns nonzero, and
 * GetLastCommError gives the status returned. SubtotalT first resets the StRetornando totals and,
 * on a zero status, fills them from numbered response fields. DescuentoCF and RecargoCF send the
 * same field layout behind different command codes and return only the status. Each public method
 * is also reachable through the _FenvalixComClass interface by a forwarding member.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

using System.Management;
using System.IO.Ports;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        public uint SubtotalT(string sMontoPago)
        {
            // One buffer is reused for every response field read below.
            byte[] Respuesta = new byte[6000 + 1];
            uint uiLength = (uint)Respuesta.Length;
            string sAux = "";
            // Totals are zeroed before sending, so if the send or the status check fails, callers
            // see zeros rather than the previous call's values.
            StRetornando.llSubtotal = 0.0;
            StRetornando.llTotAlicuotaA = 0.0;
            StRetornando.llTotAlicuotaG = 0.0;
            StRetornando.llTotAlicuotaR = 0.0;
            StRetornando.llTotIGTF = 0.0;
            StRetornando.llTotVenta_A = 0.0;
            StRetornando.llTotVenta_E = 0.0;
            StRetornando.llTotVenta_G = 0.0;
            StRetornando.llTotVenta_P = 0.0;
            StRetornando.llTotVenta_R = 0.0;
            StRetornando.uiCantidadItems = 0;
            // Amounts of up to 11 characters are zero-filled to 12, for example "1500" becomes
            // "000000001500".
            if ((sMontoPago.Length <= 11))
            {
                sMontoPago = sMontoPago.PadLeft(12, '0');
            }
            else
            {
                // PadLeft never shortens, so an amount of 12 or more characters goes out
                // unchanged.
                sMontoPago = sMontoPago.PadLeft(10, ' ');
            }

            try
            {
                // Fields are appended in the order of the AddMessageField calls: the first comes
                // from character code 89, then "C", then the amount.
                NewMessage();
                string argresp = Conversions.ToString(Convert.ToChar(89));
                var sNumero = AddMessageField(ref argresp, 1);

                argresp = "C";
                var sAmount = AddMessageField(ref argresp, 1);
                // Both branches append the padded amount as the third field.
                if ((sMontoPago.Length == 10))
                {
                    var sDescriptionL2 = AddMessageField(ref sMontoPago, 1);
                }
                else
                {
                    var aa = AddMessageField(ref sMontoPago, 1);
                }

                // A positive result from the send is returned at once, and nothing is polled or
                // read.
                var lRetSend = SendSerialMessage(0);
                if ((lRetSend > 0))
                {
                    return lRetSend;
                }
                else
                {
                    // Busy-waits with no timeout or delay until GetCommunicationState reports a
                    // nonzero state.
                    do
                    {
                        lRetSend = GetCommunicationState();

                    }
                    while (lRetSend == 0);
                    lRetSend = GetLastCommError();
                    // Response fields are read only when the last communication error is zero;
                    // otherwise that error code is returned and the totals stay zeroed.
                    if (lRetSend == 0)
                    {
                        // Each field id is read into Respuesta and its text, with NUL padding
                        // trimmed from both ends, is parsed into the matching StRetornando member.
                        GetResponseField(Respuesta, ref uiLength, 1502);
                        StRetornando.llSubtotal = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        // Only the first four bytes are cleared before the next field is read into
                        // the same buffer.
                        Array.Clear(Respuesta, 0, 4);
                        GetResponseField(Respuesta, ref uiLength, 5002);
                        StRetornando.llTotVenta_E = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        Array.Clear(Respuesta, 0, 4);
                        uint ret = GetResponseField(Respuesta, ref uiLength, 5032);
                        StRetornando.llTotVenta_G = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        Array.Clear(Respuesta, 0, 4);
                        GetResponseField(Respuesta, ref uiLength, 508);
                        StRetornando.llTotAlicuotaG = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        Array.Clear(Respuesta, 0, 4);
                        uint err_ = GetResponseField(Respuesta, ref uiLength, 5062);
                        StRetornando.llTotVenta_R = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        Array.Clear(Respuesta, 0, 4);
                        GetResponseField(Respuesta, ref uiLength, 507);
                        StRetornando.llTotAlicuotaR = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        Array.Clear(Respuesta, 0, 4);
                        uint err = GetResponseField(Respuesta, ref uiLength, 5001);
                        StRetornando.llTotVenta_A = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        Array.Clear(Respuesta, 0, 4);
                        uint resa = GetResponseField(Respuesta, ref uiLength, 5003);
                        StRetornando.llTotVenta_P = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        Array.Clear(Respuesta, 0, 4);
                        GetResponseField(Respuesta, ref uiLength, 5034);
                        // The item count is parsed as an unsigned integer, so a negative or
                        // fractional value throws and ends in the catch.
                        StRetornando.uiCantidadItems = Convert.ToUInt32(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        Array.Clear(Respuesta, 0, 4);
                        uint resu = GetResponseField(Respuesta, ref uiLength, 506);
                        StRetornando.llTotIGTF = Convert.ToDouble(Encoding.ASCII.GetString(Respuesta).Trim('\0'));
                        // Returns the zero status after all ten fields have been stored.
                        return lRetSend;
                    }
                    else
                    {
                        return lRetSend;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported as 2147483647, the class's shared failure value.
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                var result = 2147483647u;
                ProjectData.ClearProjectError();

                return result;
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to the public SubtotalT.
        /// </summary>
        uint _FenvalixComClass.SubtotalT(string sMontoPago)
        {
            return SubtotalT(sMontoPago);
        }

        /// <summary>
        /// Sends command "085" with a description and four or five amounts, and returns the device
        /// status.
        /// </summary>
        public uint DescuentoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP = "")
        {
            // Fits the description to exactly 35 characters: a 40-character text keeps its first
            // 35, and "Promo" gets 30 trailing spaces.
            if (sDescripcion.Length > 35)
            {
                sDescripcion = sDescripcion.Substring(0, 35);
            }
            else if (sDescripcion.Length < 35)
            {
                sDescripcion = sDescripcion.PadRight(35);
            }

            // Amounts are zero-filled to 10 characters, for example "250" becomes "0000000250".
            // Longer strings stay as they are. These steps run outside the try, so a null
            // description or amount throws to the caller instead of returning a code.
            sMontoE = sMontoE.PadLeft(10, '0');
            sMontoG = sMontoG.PadLeft(10, '0');
            sMontoR = sMontoR.PadLeft(10, '0');
            sMontoA = sMontoA.PadLeft(10, '0');
            // The optional fifth amount is padded and sent only when it is neither null nor empty.
            if ((sMontoP ?? "") != "")
            {
                sMontoP = sMontoP.PadLeft(10, '0');
            }

            try
            {
                NewMessage();

                string argsResp = "085";
                uint uiNFiscal = AddMessageField(ref argsResp, 1);
                uint uiSDESC = AddMessageField(ref sDescripcion, 1);
                uint uiSMONTO_E = AddMessageField(ref sMontoE, 1);
                uint uiSMONTO_G = AddMessageField(ref sMontoG, 1);
                uint uiSMONTO_R = AddMessageField(ref sMontoR, 1);
                uint uiSMONTO_A = AddMessageField(ref sMontoA, 1);
                if ((sMontoP ?? "") != "")
                {
                    uint uiSMONTO_P = AddMessageField(ref sMontoP, 1);
                }

                // A positive send result is returned at once; otherwise the state is polled and
                // the last communication error becomes the result.
                var lRetSend = SendSerialMessage(0);
                if (lRetSend > 0)
                {
                    return lRetSend;
                }
                else
                {
                    do
                    {
                        lRetSend = GetCommunicationState();

                    }
                    while (lRetSend == 0);

                    return GetLastCommError();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                // Any exception inside the try returns 0, unlike SubtotalT, which returns
                // 2147483647.
                var result = (uint)0;
                ProjectData.ClearProjectError();

                return result;
            }
        }

        /// <summary>
        /// Explicit interface member that forwards all six arguments to DescuentoCF.
        /// </summary>
        uint _FenvalixComClass.DescuentoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP)
        {
            return DescuentoCF(sDescripcion, sMontoE, sMontoG, sMontoR, sMontoA, sMontoP);
        }

        /// <summary>
        /// Same layout and padding as DescuentoCF, but sends command "066".
        /// </summary>
        public uint RecargoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP = "")
        {
            // The description is cut or space-padded to 35 characters, as in DescuentoCF.
            if (sDescripcion.Length > 35)
            {
                sDescripcion = sDescripcion.Substring(0, 35);
            }
            else if (sDescripcion.Length < 35)
            {
                sDescripcion = sDescripcion.PadRight(35);
            }

            sMontoE = sMontoE.PadLeft(10, '0');
            sMontoG = sMontoG.PadLeft(10, '0');
            sMontoR = sMontoR.PadLeft(10, '0');
            sMontoA = sMontoA.PadLeft(10, '0');
            // A null or empty fifth amount is left out of the message altogether.
            if ((sMontoP ?? "") != "")
            {
                sMontoP = sMontoP.PadLeft(10, '0');
            }

            try
            {
                NewMessage();

                string argsResp = "066";
                uint uiNFiscal = AddMessageField(ref argsResp, 1);
                AddMessageField(ref sDescripcion, 1);
                AddMessageField(ref sMontoE, 1);
                uint uiSMONTO_G = AddMessageField(ref sMontoG, 1);
                uint uiSMONTO_R = AddMessageField(ref sMontoR, 1);
                uint uiSMONTO_A = AddMessageField(ref sMontoA, 1);
                if ((sMontoP ?? "") != "")
                {
                    uint uiSMONTO_P = AddMessageField(ref sMontoP, 1);
                }

                // The send, the polling and the returned status behave as in DescuentoCF.
                var lRetSend = SendSerialMessage(0);
                if (lRetSend > 0)
                {
                    return lRetSend;
                }
                else
                {
                    do
                    {
                        lRetSend = GetCommunicationState();

                    }
                    while (lRetSend == 0);

                    return GetLastCommError();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                // Exceptions inside the try also return 0 here.
                var result = (uint)0;
                ProjectData.ClearProjectError();

                return result;
            }
        }
        /// <summary>
        /// Explicit interface member that forwards to RecargoCF.
        /// </summary>
        uint _FenvalixComClass.RecargoCF(string sDescripcion, string sMontoE, string sMontoG, string sMontoR, string sMontoA, string sMontoP)
        {
            return RecargoCF(sDescripcion, sMontoE, sMontoG, sMontoR, sMontoA, sMontoP);
        }
    }
}
