/*
 * Sends one item line to a device over a serial link: the description goes out in iCW-character
 * pieces, each as its own message, and then one message carries the type, quantity-times-price
 * text, total and tax code. Each message is built with NewMessage and AddMessageField and sent
 * with SendSerialMessage. GetCommunicationState is then polled while it returns 1, and
 * GetLastCommError gives the result. The first nonzero result stops the sequence and is returned,
 * and any exception yields 11.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        /// <summary>
        /// Returns 0 when every send and GetLastCommError report 0. iCW must be positive, because
        /// zero throws in the division below and so returns 11.
        /// </summary>
        public uint Item(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40)
        {
            uint uiRet = 3u;
            string sBlank = "".PadRight(3);
            uint uiFieldRet = 0u;
            double dTotal = 0.0;
            string sCantidadXPrecio = "";
            string sTotal = "";
            // CompareString treats null like an empty string, so a missing price or quantity
            // defaults to 1.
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
                // A null description throws here and is caught below as 11. An empty one gives -1,
                // and integer division truncates that toward zero.
                int iPasses = sDescripcion.Length - 1;
                iPasses /= iCW;
                // The number of description passes is (length - 1) / iCW + 1, with at least one
                // pass. For example, 85 characters at iCW 40 give 3 passes. The text is only
                // shortened while it is longer than iCW, so the last pass sends the remaining tail.
                iPasses += 1;
                int iLastPass = iPasses;
                for (int i = 1; i <= iLastPass; i++)
                {
                    NewMessage();
                    string sMessageField = "7";
                    // Each description message is the one-character code 7 followed by the current
                    // head of the text.
                    uiFieldRet = AddMessageField(ref sMessageField, 1u);
                    sMessageField = Truncar(sDescripcion, iCW);
                    uiFieldRet = AddMessageField(ref sMessageField, (uint)Truncar(sDescripcion, iCW).Length);
                    if (sDescripcion.Length > iCW)
                    {
                        sDescripcion = sDescripcion.Remove(0, iCW);
                    }
                    uiRet = SendSerialMessage();
                    if (uiRet > 0u)
                    {
                        break;
                    }
                    // Status 1 means the send is still in progress, so the loop spins until it
                    // changes. The last error then decides whether the next pass runs.
                    do
                    {
                        uiRet = GetCommunicationState();
                    }
                    while (uiRet == 1u);
                    uiRet = GetLastCommError();
                    if (uiRet > 0u)
                    {
                        break;
                    }
                }
                // A failed description pass skips the line message and returns that pass's error
                // at the end.
                if (uiRet == 0u)
                {
                    // Converting through double normalizes the text, so "0150" becomes "150"
                    // before padding. Text that does not parse throws and yields 11.
                    sCantidad = Convert.ToString(Convert.ToDouble(sCantidad));
                    sPrecio = Convert.ToString(Convert.ToDouble(sPrecio));
                    // The total is quantity times price, with the quantity given in thousandths.
                    dTotal = Convert.ToDouble(sCantidad) / 1000.0 * Convert.ToDouble(sPrecio);
                    // Adding 0.5 and then truncating rounds halves upward for non-negative totals,
                    // so 374.5 becomes 375. Negative totals move toward zero.
                    dTotal = Math.Truncate(dTotal + 0.5);
                    // A positive total is sent with code 5. Zero or negative totals use code 8
                    // with the same fields.
                    if (dTotal > 0.0)
                    {
                        sTotal = Convert.ToString(dTotal).PadLeft(8, '0');
                        if (sPrecio.Length < 8)
                        {
                            sPrecio = "00000000".Substring(0, 8 - sPrecio.Length) + sPrecio;
                        }
                        if (sCantidad.Length < 6)
                        {
                            sCantidad = "000000".Substring(0, 6 - sCantidad.Length) + sCantidad;
                        }
                        // The quantity is shown with three decimals and the price with two. For
                        // example, quantity 1500 and price 250 become 001.500x000002.50, which is
                        // 17 characters and is padded to 20. The total, 1500 / 1000 * 250 = 375,
                        // goes out as 00000375.
                        sCantidadXPrecio = sCantidad.Substring(0, sCantidad.Length - 3) + "." + sCantidad.Substring(sCantidad.Length - 3, 3) + "x" + sPrecio.Substring(0, sPrecio.Length - 2) + "." + sPrecio.Substring(sPrecio.Length - 2, 2);
                        // Text over 20 characters loses its first seven characters instead of
                        // being padded.
                        sCantidadXPrecio = (sCantidadXPrecio.Length <= 20) ? sCantidadXPrecio.PadRight(20, ' ') : sCantidadXPrecio.Substring(7);
                        NewMessage();
                        string sMessageField = "5";
                        uiFieldRet = AddMessageField(ref sMessageField, 1u);
                        sMessageField = sTipo.Substring(0);
                        uiRet = AddMessageField(ref sMessageField, 1u);
                        uiFieldRet = AddMessageField(ref sCantidadXPrecio, 20u);
                        uiFieldRet = AddMessageField(ref sTotal, 8u);
                        sMessageField = sImpuesto.Substring(0);
                        uiRet = AddMessageField(ref sMessageField, 1u);
                    }
                    else
                    {
                        sTotal = Convert.ToString(dTotal).PadLeft(8, '0');
                        if (sPrecio.Length < 8)
                        {
                            sPrecio = "00000000".Substring(0, 8 - sPrecio.Length) + sPrecio;
                        }
                        if (sCantidad.Length < 6)
                        {
                            sCantidad = "000000".Substring(0, 6 - sCantidad.Length) + sCantidad;
                        }
                        sCantidadXPrecio = sCantidad.Substring(0, sCantidad.Length - 3) + "." + sCantidad.Substring(sCantidad.Length - 3, 3) + "x" + sPrecio.Substring(0, sPrecio.Length - 2) + "." + sPrecio.Substring(sPrecio.Length - 2, 2);
                        sCantidadXPrecio = (sCantidadXPrecio.Length <= 20) ? sCantidadXPrecio.PadRight(20, ' ') : sCantidadXPrecio.Substring(7);
                        NewMessage();
                        string sMessageField = "8";
                        uiRet = AddMessageField(ref sMessageField, 1u);
                        sMessageField = sTipo.Substring(0);
                        uiRet = AddMessageField(ref sMessageField, 1u);
                        uiFieldRet = AddMessageField(ref sCantidadXPrecio, 20u);
                        uiFieldRet = AddMessageField(ref sTotal, 8u);
                        sMessageField = sImpuesto.Substring(0);
                        uiRet = AddMessageField(ref sMessageField, 1u);
                    }
                    // The line message uses the same send-and-poll sequence, and its
                    // GetLastCommError result becomes the method's result.
                    uiRet = SendSerialMessage();
                    if (uiRet > 0u)
                    {
                        return uiRet;
                    }
                    do
                    {
                        uiRet = GetCommunicationState();
                    }
                    while (uiRet == 1u);
                    return GetLastCommError();
                }
                return uiRet;
            }
            catch (Exception ex)
            {
                // ProjectData records and then clears the error state kept by the Visual Basic
                // runtime. The exception itself is not passed on to the caller.
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                uiRet = 11u;
                ProjectData.ClearProjectError();
                return uiRet;
            }
        }

        /// <summary>
        /// Calls through the interface always pass iCW explicitly, so the default of 40 applies
        /// only to calls made directly on the class.
        /// </summary>
        uint _FenvalixComClass.Item(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW)
        {
            return this.Item(sDescripcion, sCantidad, sPrecio, sImpuesto, sTipo, iCW);
        }
    }
}
