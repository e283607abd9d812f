/*
 * Each public method builds one command message and sends it over a serial link. It calls
 * NewMessage, appends fields with AddMessageField in a fixed order, then calls SendSerialMessage.
 * A nonzero send result is returned at once. Otherwise the method polls GetCommunicationState
 * until it stops returning 1 and returns GetLastCommError. Any exception inside the try becomes
 * the code 2147483647. Each public method is paired with an explicit implementation of the nested
 * _FenvalixComClass interface that only forwards to it.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        /// <summary>
        /// Sends a description fixed at 40 characters, a type taken from sTipo's digits and an
        /// amount, then squeezes the uint result into a ushort. sDescripcionPago and sMontoPago are
        /// read before the try, so a null in either throws NullReferenceException to the caller
        /// instead of becoming the error code.
        /// </summary>
        public ushort PagoCF(string sMontoPago, string sDescripcionPago, int sTipo)
        {
            // A 45-character description keeps its first 40 characters, and a 12-character one
            // gets 28 trailing spaces. Exactly 40 is left as is, so the field always matches the
            // 40u length used below.
            if (sDescripcionPago.Length > 40)
            {
                sDescripcionPago = sDescripcionPago.Substring(0, 40);
            }
            else
            {
                if (sDescripcionPago.Length < 40)
                {
                    sDescripcionPago = sDescripcionPago.PadRight(40);
                }
            }
            // An amount of 10 characters or fewer is right-aligned with leading spaces, so "1500"
            // becomes six spaces then "1500". A longer amount comes back unchanged because PadLeft
            // never shortens a string, so its length stays above 10.
            sMontoPago = sMontoPago.Length <= 10 ? sMontoPago.PadLeft(10, ' ') : sMontoPago.PadLeft(10, (char)11);
            uint uiRet;
            try
            {
                NewMessage();
                // Length is exactly 10 only for amounts padded above. Anything longer takes the
                // else branch, which starts with a different header and sends only one character
                // of sTipo.
                if (sMontoPago.Length == 10)
                {
                    // C# reads up to four hex digits after \x, so \x001c is a single character
                    // with code 0x1C and this header is three characters long.
                    string a = "02\x001c";
                    uint uiFieldRet = AddMessageField(ref a, 1u);
                    // The first two characters of the decimal form of sTipo are sent. A
                    // single-digit sTipo is sent as its one digit.
                    a = Conversions.ToString(sTipo).Substring(0, Math.Min(2, Conversions.ToString(sTipo).Length));
                    uint uiTipoRet = AddMessageField(ref a, 1u);
                    uiFieldRet = AddMessageField(ref sDescripcionPago, 40u);
                    uiFieldRet = AddMessageField(ref sMontoPago, 10u);
                }
                else
                {
                    // Same three characters as the other branch's header plus a trailing '2', four
                    // in all.
                    string a = "02\u001c2";
                    uint uiFieldRet = AddMessageField(ref a, 1u);
                    // Only the first character of sTipo's decimal text is sent: 12 gives "1" and
                    // -5 gives "-". An int's text is never empty, so Substring cannot fail here.
                    a = Conversions.ToString(sTipo).Substring(0, 1);
                    uint uiTipoRet = AddMessageField(ref a, 1u);
                    uiFieldRet = AddMessageField(ref sDescripcionPago, 40u);
                    uiFieldRet = AddMessageField(ref sMontoPago, 10u);
                }
                // A nonzero send result is returned at once, without polling.
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    // The checked cast throws OverflowException for results above 65535. The catch
                    // below turns that into 2147483647, and the final clamp then returns 65535.
                    return checked((ushort)uiRet);
                }
                // Loops with no delay or iteration limit while the state is 1. The value that ends
                // the loop is overwritten on the next line.
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                // The value reported after polling comes from GetLastCommError, not from the final
                // state.
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // Every exception inside the try, including a null argument, is reported as
                // 2147483647, returned as the largest ushort, instead of being thrown to the caller.
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            // Clamps instead of casting, so a result of 70000 becomes 65535, and so does the
            // 2147483647 error code.
            return uiRet > ushort.MaxValue ? ushort.MaxValue : (ushort)uiRet;
        }

        /// <summary>
        /// Explicit interface implementation that only forwards, so behaviour changes belong in the
        /// public method above.
        /// </summary>
        ushort _FenvalixComClass.PagoCF(string sMontoPago, string sDescripcionPago, int sTipo)
        {
            return PagoCF(sMontoPago, sDescripcionPago, sTipo);
        }

        /// <summary>
        /// Sends the single field "4" with the same send-then-poll steps as PagoCF. It returns the
        /// full uint, so an exception gives 2147483647 unclamped.
        /// </summary>
        public uint Cancelar()
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "4";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.Cancelar()
        {
            return Cancelar();
        }

        /// <summary>
        /// Same steps as Cancelar, but the single field is "5".
        /// </summary>
        public uint Cerrar()
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "5";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.Cerrar()
        {
            return Cerrar();
        }

        /// <summary>
        /// Sends four fields in order: "6" with a backslash (the literal "6\\" is two characters),
        /// sTipo, a lone backslash, and sNumero padded to 8.
        /// </summary>
        public uint ReimprimirDocumento(string sTipo, string sNumero)
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "6\\";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                uiFieldRet = AddMessageField(ref sTipo, 1u);
                sField = "\\";
                uiFieldRet = AddMessageField(ref sField, 1u);
                // Conversions.ToChar takes the first character of vbNullChar, so "123" becomes
                // five NUL characters then "123". A number longer than 8 is left as is. A null
                // sNumero throws here and is returned as 2147483647.
                sField = sNumero.PadLeft(8, Conversions.ToChar(Constants.vbNullChar));
                uiFieldRet = AddMessageField(ref sField, 8u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.ReimprimirDocumento(string sTipo, string sNumero)
        {
            return ReimprimirDocumento(sTipo, sNumero);
        }

        /// <summary>
        /// Sends the single field "80", and CerrarDNF below differs only in sending "81".
        /// </summary>
        public uint AbrirDNF()
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "80";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.AbrirDNF()
        {
            return AbrirDNF();
        }

        public uint CerrarDNF()
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "81";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.CerrarDNF()
        {
            return CerrarDNF();
        }

        /// <summary>
        /// Sends "8" followed by the caller's line, passing the line's own length as the field
        /// length.
        /// </summary>
        public uint TextoNoFiscal(string sLinea)
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "8";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                // A null sLinea throws on Length and is reported as 2147483647. The checked cast
                // cannot overflow, since a string length is a non-negative int.
                uiFieldRet = AddMessageField(ref sLinea, checked((uint)sLinea.Length));
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.TextoNoFiscal(string sLinea)
        {
            return TextoNoFiscal(sLinea);
        }

        /// <summary>
        /// Sends "8" followed by the one-character option, which defaults to "0" when called
        /// directly on the class.
        /// </summary>
        public uint AbrirGavetaDinero(string sOption = "0")
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "8";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                uiFieldRet = AddMessageField(ref sOption, 1u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.AbrirGavetaDinero(string sOption)
        {
            return AbrirGavetaDinero(sOption);
        }

        /// <summary>
        /// Sends the single field "9X", and ReporteZ below differs only in sending "9Z".
        /// </summary>
        public uint ReporteX()
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "9X";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.ReporteX()
        {
            return ReporteX();
        }

        public uint ReporteZ()
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "9Z";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.ReporteZ()
        {
            return ReporteZ();
        }

        /// <summary>
        /// Sends "9IJN" then the first and last numbers, each left-padded with zeros to 4, so "7"
        /// becomes "0007". A value longer than 4 passes unchanged, and a null one ends in
        /// 2147483647.
        /// </summary>
        public uint ReporteMfNumZ(string sNumZini, string sNumZfin)
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "9IJN";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                sField = sNumZini.PadLeft(4, Conversions.ToChar("0"));
                uiFieldRet = AddMessageField(ref sField, 4u);
                sField = sNumZfin.PadLeft(4, Conversions.ToChar("0"));
                uiFieldRet = AddMessageField(ref sField, 4u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.ReporteMfNumZ(string sNumZini, string sNumZfin)
        {
            return ReporteMfNumZ(sNumZini, sNumZfin);
        }

        /// <summary>
        /// Sends "9IJF" then both dates with every slash and hyphen removed. A dd/MM/yyyy value
        /// becomes ddMMyyyy, eight characters matching the 8u length. Nothing pads or checks the
        /// result, so other formats pass through as given.
        /// </summary>
        public uint ReporteMfFecha(string sFechaZini, string sFechaZfin)
        {
            uint uiRet;
            try
            {
                NewMessage();
                string sField = "9IJF";
                uint uiFieldRet = AddMessageField(ref sField, 1u);
                sField = sFechaZini.Replace("/", "").Replace("-", "");
                uiFieldRet = AddMessageField(ref sField, 8u);
                sField = sFechaZfin.Replace("/", "").Replace("-", "");
                uiFieldRet = AddMessageField(ref sField, 8u);
                uiRet = SendSerialMessage();
                if (uiRet > 0)
                {
                    return uiRet;
                }
                do
                {
                    uiRet = GetCommunicationState();
                }
                while (uiRet == 1);
                uiRet = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                uiRet = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return uiRet;
        }

        uint _FenvalixComClass.ReporteMfFecha(string sFechaZini, string sFechaZfin)
        {
            return ReporteMfFecha(sFechaZini, sFechaZfin);
        }
    }
}
