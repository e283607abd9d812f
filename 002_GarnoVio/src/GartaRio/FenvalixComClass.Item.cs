using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        public uint Item(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40)
        {
            uint num = 3u;
            string text = "".PadRight(3);
            uint num2 = 0u;
            double num3 = 0.0;
            string text2 = "";
            string text3 = "";
            if (Operators.CompareString(sPrecio, "", TextCompare: false) == 0)
            {
                sPrecio = "1";
            }
            if (Operators.CompareString(sCantidad, "", TextCompare: false) == 0)
            {
                sCantidad = "1";
            }
            try
            {
                int num4 = sDescripcion.Length - 1;
                num4 /= iCW;
                // The number of description passes is (length - 1) / iCW + 1, with at least one
                // pass. For example, 85 characters at iCW 40 give 3 passes. The text is only
                // shortened while it is longer than iCW, so the last pass sends the remaining tail.
                num4 += 1;
                int num5 = num4;
                for (int i = 1; i <= num5; i++)
                {
                    // Each description pass sends a field "7" followed by the current
                    // printer-width slice of the text.
                    NewMessage();
                    string sMessageField = "7";
                    num2 = AddMessageField(ref sMessageField, 1u);
                    sMessageField = Truncar(sDescripcion, iCW);
                    num2 = AddMessageField(ref sMessageField, (uint)Truncar(sDescripcion, iCW).Length);
                    if (sDescripcion.Length > iCW)
                    {
                        // This drops the slice just sent, so the next pass sends the following iCW
                        // characters.
                        sDescripcion = sDescripcion.Remove(0, iCW);
                    }
                    num = SendSerialMessage();
                    // A nonzero status ends the description loop early, and the item field is then
                    // skipped.
                    if (num > 0u)
                    {
                        break;
                    }
                    // The wait repeats for as long as the status stays at 1.
                    do
                    {
                        num = GetCommunicationState();
                    }
                    while (num == 1u);
                    num = GetLastCommError();
                    if (num > 0u)
                    {
                        break;
                    }
                }
                if (num == 0u)
                {
                    // The round trip through double normalizes the digits, so "0012" becomes "12".
                    // Input that is not numeric throws here and ends in error code 11.
                    sCantidad = Convert.ToString(Convert.ToDouble(sCantidad));
                    sPrecio = Convert.ToString(Convert.ToDouble(sPrecio));
                    // The total is quantity times price, with the quantity given in thousandths.
                    num3 = Convert.ToDouble(sCantidad) / 1000.0 * Convert.ToDouble(sPrecio);
                    // Adding 0.5 before truncating rounds a positive total half up, so 7.5 becomes
                    // 8.
                    num3 = Math.Truncate(num3 + 0.5);
                    // A total above zero is sent with field "5". A zero or negative total is sent
                    // with field "8".
                    if (num3 > 0.0)
                    {
                        text3 = Convert.ToString(num3).PadLeft(8, '0');
                        if (sPrecio.Length < 8)
                        {
                            // The price is left-padded to at least 8 digits. Its last 2 digits are
                            // shown as decimals, so "1250" becomes "000012.50".
                            sPrecio = "00000000".Substring(0, 8 - sPrecio.Length) + sPrecio;
                        }
                        if (sCantidad.Length < 6)
                        {
                            // The quantity is left-padded to at least 6 digits. Its last 3 digits
                            // are shown as decimals, so "1500" becomes "001.500".
                            sCantidad = "000000".Substring(0, 6 - sCantidad.Length) + sCantidad;
                        }
                        text2 = sCantidad.Substring(0, sCantidad.Length - 3) + "." + sCantidad.Substring(sCantidad.Length - 3, 3) + "x" + sPrecio.Substring(0, sPrecio.Length - 2) + "." + sPrecio.Substring(sPrecio.Length - 2, 2);
                        // Text of up to 20 characters is padded to exactly 20. Longer text keeps
                        // everything from its eighth character on.
                        text2 = (text2.Length <= 20) ? text2.PadRight(20, ' ') : text2.Substring(7);
                        NewMessage();
                        string sMessageField = "5";
                        num2 = AddMessageField(ref sMessageField, 1u);
                        sMessageField = sTipo.Substring(0);
                        num = AddMessageField(ref sMessageField, 1u);
                        // The fields go out in a fixed order: the code, the type, the 20-character
                        // quantity-times-price text, the 8-digit total, and then the tax.
                        num2 = AddMessageField(ref text2, 20u);
                        num2 = AddMessageField(ref text3, 8u);
                        sMessageField = sImpuesto.Substring(0);
                        num = AddMessageField(ref sMessageField, 1u);
                    }
                    else
                    {
                        text3 = Convert.ToString(num3).PadLeft(8, '0');
                        if (sPrecio.Length < 8)
                        {
                            sPrecio = "00000000".Substring(0, 8 - sPrecio.Length) + sPrecio;
                        }
                        if (sCantidad.Length < 6)
                        {
                            sCantidad = "000000".Substring(0, 6 - sCantidad.Length) + sCantidad;
                        }
                        text2 = sCantidad.Substring(0, sCantidad.Length - 3) + "." + sCantidad.Substring(sCantidad.Length - 3, 3) + "x" + sPrecio.Substring(0, sPrecio.Length - 2) + "." + sPrecio.Substring(sPrecio.Length - 2, 2);
                        text2 = (text2.Length <= 20) ? text2.PadRight(20, ' ') : text2.Substring(7);
                        NewMessage();
                        string sMessageField = "8";
                        num = AddMessageField(ref sMessageField, 1u);
                        sMessageField = sTipo.Substring(0);
                        num = AddMessageField(ref sMessageField, 1u);
                        num2 = AddMessageField(ref text2, 20u);
                        num2 = AddMessageField(ref text3, 8u);
                        sMessageField = sImpuesto.Substring(0);
                        num = AddMessageField(ref sMessageField, 1u);
                    }
                    num = SendSerialMessage();
                    if (num > 0u)
                    {
                        // A nonzero status is returned as soon as it appears, without waiting on
                        // the printer.
                        return num;
                    }
                    do
                    {
                        num = GetCommunicationState();
                    }
                    while (num == 1u);
                    return GetLastCommError();
                }
                // This returns the nonzero status that ended the description loop.
                return num;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                // Any exception, including a bad number or a null argument, is reported as code
                // 11.
                num = 11u;
                ProjectData.ClearProjectError();
                return num;
            }
        }

        uint _FenvalixComClass.Item(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW)
        {
            return this.Item(sDescripcion, sCantidad, sPrecio, sImpuesto, sTipo, iCW);
        }
    }
}
