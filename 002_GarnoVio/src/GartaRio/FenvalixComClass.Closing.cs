using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        public ushort PagoCF(string sMontoPago, string sDescripcionPago, int sTipo)
        {
            // The description always goes out as exactly 40 characters. Longer text is cut to its
            // first 40 characters and shorter text is padded on the right with spaces, so the 40u
            // length passed below always matches the string.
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
            // An amount of up to 10 characters is right-aligned with spaces to exactly 10. A
            // longer amount is left unchanged, because PadLeft never shortens a string, so its
            // length stays above 10 and the else branch below handles it.
            sMontoPago = sMontoPago.Length <= 10 ? sMontoPago.PadLeft(10, ' ') : sMontoPago.PadLeft(10, (char)11);
            uint num;
            try
            {
                NewMessage();
                // The branch depends only on the amount length set above: exactly 10 takes this
                // path, and anything longer takes the other path.
                if (sMontoPago.Length == 10)
                {
                    string a = "02\x001c";
                    uint num2 = AddMessageField(ref a, 1u);
                    // The first two characters of the decimal form of sTipo are sent. A
                    // single-digit sTipo is sent as its one digit.
                    a = Conversions.ToString(sTipo).Substring(0, Math.Min(2, Conversions.ToString(sTipo).Length));
                    uint num3 = AddMessageField(ref a, 1u);
                    num2 = AddMessageField(ref sDescripcionPago, 40u);
                    num2 = AddMessageField(ref sMontoPago, 10u);
                }
                else
                {
                    string a = "02\u001c2";
                    uint num4 = AddMessageField(ref a, 1u);
                    // Only the first character of sTipo is sent on this path.
                    a = Conversions.ToString(sTipo).Substring(0, 1);
                    uint num5 = AddMessageField(ref a, 1u);
                    num4 = AddMessageField(ref sDescripcionPago, 40u);
                    num4 = AddMessageField(ref sMontoPago, 10u);
                }
                // Any nonzero result here ends the call at once and is returned as the status,
                // without the polling that follows.
                num = SendSerialMessage();
                if (num > 0)
                {
                    return checked((ushort)num);
                }
                // Polling repeats for as long as the call returns 1. Any other value ends the
                // wait, and the final status is read afterwards.
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // Every exception inside the try, including a null argument, is reported as
                // 2147483647, returned as the largest ushort, instead of being thrown to the caller.
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num > ushort.MaxValue ? ushort.MaxValue : (ushort)num;
        }

        /// <summary>
        /// Interface members forward to the public methods, so callers through either path get the
        /// same behaviour.
        /// </summary>
        ushort _FenvalixComClass.PagoCF(string sMontoPago, string sDescripcionPago, int sTipo)
        {
            return PagoCF(sMontoPago, sDescripcionPago, sTipo);
        }

        /// <summary>
        /// Every operation below follows the same steps as PagoCF: prepare, send the command and
        /// its fields, check for an immediate nonzero result, poll while the result is 1, then read
        /// the final status.
        /// </summary>
        public uint Cancelar()
        {
            uint num;
            try
            {
                NewMessage();
                string text = "4";
                uint num2 = AddMessageField(ref text, 1u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // 2147483647 is the shared failure value that every method returns when an
                // exception is caught.
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.Cancelar()
        {
            return Cancelar();
        }

        public uint Cerrar()
        {
            uint num;
            try
            {
                NewMessage();
                string text = "5";
                uint num2 = AddMessageField(ref text, 1u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.Cerrar()
        {
            return Cerrar();
        }

        public uint ReimprimirDocumento(string sTipo, string sNumero)
        {
            uint num;
            try
            {
                NewMessage();
                // The command and the document type are separated by backslash characters that are
                // sent as their own fields.
                string text = "6\\";
                uint num2 = AddMessageField(ref text, 1u);
                num2 = AddMessageField(ref sTipo, 1u);
                text = "\\";
                num2 = AddMessageField(ref text, 1u);
                // The document number is left-padded with null characters to 8 characters. A
                // number longer than 8 is not shortened.
                text = sNumero.PadLeft(8, Conversions.ToChar(Constants.vbNullChar));
                num2 = AddMessageField(ref text, 8u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.ReimprimirDocumento(string sTipo, string sNumero)
        {
            return ReimprimirDocumento(sTipo, sNumero);
        }

        /// <summary>
        /// This sends a command with no fields. CerrarDNF sends the matching "81" command.
        /// </summary>
        public uint AbrirDNF()
        {
            uint num;
            try
            {
                NewMessage();
                string text = "80";
                uint num2 = AddMessageField(ref text, 1u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.AbrirDNF()
        {
            return AbrirDNF();
        }

        public uint CerrarDNF()
        {
            uint num;
            try
            {
                NewMessage();
                string text = "81";
                uint num2 = AddMessageField(ref text, 1u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.CerrarDNF()
        {
            return CerrarDNF();
        }

        /// <summary>
        /// The length sent is the line's own length, so the text is passed on with no padding or
        /// truncation.
        /// </summary>
        public uint TextoNoFiscal(string sLinea)
        {
            uint num;
            try
            {
                NewMessage();
                string text = "8";
                uint num2 = AddMessageField(ref text, 1u);
                // A null sLinea throws on .Length and is reported as 2147483647.
                num2 = AddMessageField(ref sLinea, checked((uint)sLinea.Length));
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.TextoNoFiscal(string sLinea)
        {
            return TextoNoFiscal(sLinea);
        }

        /// <summary>
        /// This sends the same "8" command as TextoNoFiscal, followed by a single option character
        /// that defaults to "0". A longer sOption is still declared with length 1.
        /// </summary>
        public uint AbrirGavetaDinero(string sOption = "0")
        {
            uint num;
            try
            {
                NewMessage();
                string text = "8";
                uint num2 = AddMessageField(ref text, 1u);
                num2 = AddMessageField(ref sOption, 1u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.AbrirGavetaDinero(string sOption)
        {
            return AbrirGavetaDinero(sOption);
        }

        /// <summary>
        /// X and Z reports differ only in the letter of the command string.
        /// </summary>
        public uint ReporteX()
        {
            uint num;
            try
            {
                NewMessage();
                string text = "9X";
                uint num2 = AddMessageField(ref text, 1u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.ReporteX()
        {
            return ReporteX();
        }

        public uint ReporteZ()
        {
            uint num;
            try
            {
                NewMessage();
                string text = "9Z";
                uint num2 = AddMessageField(ref text, 1u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.ReporteZ()
        {
            return ReporteZ();
        }

        /// <summary>
        /// Both report numbers are zero-padded on the left to 4 digits, so "12" becomes "0012".
        /// Input longer than 4 characters is not shortened.
        /// </summary>
        public uint ReporteMfNumZ(string sNumZini, string sNumZfin)
        {
            uint num;
            try
            {
                NewMessage();
                string text = "9IJN";
                uint num2 = AddMessageField(ref text, 1u);
                text = sNumZini.PadLeft(4, Conversions.ToChar("0"));
                num2 = AddMessageField(ref text, 4u);
                text = sNumZfin.PadLeft(4, Conversions.ToChar("0"));
                num2 = AddMessageField(ref text, 4u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.ReporteMfNumZ(string sNumZini, string sNumZfin)
        {
            return ReporteMfNumZ(sNumZini, sNumZfin);
        }

        /// <summary>
        /// Only "/" and "-" are stripped from the dates, so "01/02/03" becomes "010203". The length
        /// sent is always 8, whatever length remains after stripping.
        /// </summary>
        public uint ReporteMfFecha(string sFechaZini, string sFechaZfin)
        {
            uint num;
            try
            {
                NewMessage();
                string text = "9IJF";
                uint num2 = AddMessageField(ref text, 1u);
                text = sFechaZini.Replace("/", "").Replace("-", "");
                num2 = AddMessageField(ref text, 8u);
                text = sFechaZfin.Replace("/", "").Replace("-", "");
                num2 = AddMessageField(ref text, 8u);
                num = SendSerialMessage();
                if (num > 0)
                {
                    return num;
                }
                do
                {
                    num = GetCommunicationState();
                }
                while (num == 1);
                num = GetLastCommError();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                num = 2147483647u;
                ProjectData.ClearProjectError();
            }
            return num;
        }

        uint _FenvalixComClass.ReporteMfFecha(string sFechaZini, string sFechaZfin)
        {
            return ReporteMfFecha(sFechaZini, sFechaZfin);
        }
    }
}
