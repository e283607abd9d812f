/*
 * Sends item-return lines and subtotal requests to a serial device through one shared message
 * sequence. Each exchange calls NewMessage, appends fields with AddMessageField, sends with
 * SendSerialMessage, polls GetCommunicationState while it reports 4360, and then takes
 * GetLastCommError as the status. ItemDev first sends the description in chunked messages, then
 * one item message holding a quantity-times-price text and a 12-digit amount. Subtotal and
 * SubtotalT_sinRetorno store the device's reply in the shared _RetornoSubtotal fields. An
 * exception makes a method return 65535, and each public method also serves the matching explicit
 * _FenvalixComClass member.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        /// <summary>
        /// Returns 0 on success, the first nonzero send or communication status, or 65535 on an
        /// exception. The item message is sent only after every description chunk succeeds, and iCW
        /// sets the chunk width.
        /// </summary>
        public uint ItemDev(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40)
        {
            uint uiRet = 65535u;
            const string value = "";
            var an = 0L;
            var ao = "";
            var v = "";

            // An empty price or quantity becomes "0", so the later double conversion and
            // zero-padding still work; the amount is then 0 and the second item branch is used.
            if (string.Compare(sPrecio, value, false) == 0)
            {
                sPrecio = "0";
            }

            if (string.Compare(sCantidad, value, false) == 0)
            {
                sCantidad = "0";
            }

            uint result;

            try
            {
                // The description is sent in (Length - 1)/iCW + 1 passes. For 85 characters at iCW 40,
                // that is 3 passes of 40, 40 and 5 characters. An iCW of 0 throws here and the
                // method returns 65535.
                var iPasses = (sDescripcion.Length - 1)/iCW;
                // An empty description gives -1/iCW, which C# integer division truncates to 0, so
                // one pass is still sent.
                iPasses += 1;
                var iLastPass = iPasses;
                var j = 1;

                int iPass;
                while (true)
                {
                    iPass = j;
                    if (iPass > iLastPass)
                    {
                        break;
                    }

                    NewMessage();
                    var sField = "3";
                    AddMessageField(ref sField, 1u);

                    sField = Left(sDescripcion, iCW);
                    AddMessageField(ref sField, checked((uint) Left(sDescripcion, iCW).Length));

                    if (sDescripcion.Length > iCW)
                    {
                        // Removing the sent chunk lets the next pass's Left take the following iCW
                        // characters; after the last chunk no further pass reads the text.
                        sDescripcion = sDescripcion.Remove(0, iCW);
                    }

                    uiRet = SendSerialMessage();

                    // A nonzero status leaves the loop with uiRet nonzero, so the item line is
                    // skipped and that status is returned.
                    if (uiRet > 0u)
                    {
                        break;
                    }

                    // This spins while the state is 4360, with no delay or limit, and the error
                    // code read afterwards is the message's status.
                    do
                    {
                        uiRet = GetCommunicationState();
                    } while (uiRet == 4360u);

                    uiRet = GetLastCommError();
                    if (uiRet > 0u)
                    {
                        break;
                    }

                    j++;
                }

                if (uiRet == 0u)
                {
                    // The round trip through double normalizes the text before padding, so
                    // "002000" becomes "2000".
                    sCantidad = Convert.ToString(Convert.ToDouble(sCantidad));
                    sPrecio = Convert.ToString(Convert.ToDouble(sPrecio));

                    // Quantity is read in thousandths, so quantity "2000" and price "150" give
                    // 2000/1000*150 = 300. Math.Round uses banker's rounding at midpoints.
                    an = checked((long) Math.Round(Convert.ToDouble(sCantidad)/1000.0*Convert.ToDouble(sPrecio)));
                    // For a non-negative amount, Truncate(an + 0.5) returns an unchanged.
                    an = checked((long) Math.Round(Math.Truncate(an + 0.5)));

                    if (an > 0L)
                    {
                        // The amount is sent as 12 digits, so 300 becomes "000000000300".
                        ao = Convert.ToString(an).PadLeft(12, '0');

                        if (sPrecio.Length < 8)
                        {
                            sPrecio = "00000000".Substring(0, checked(8 - sPrecio.Length)) + sPrecio;
                        }

                        if (sCantidad.Length < 8)
                        {
                            sCantidad = "00000000".Substring(0, checked(8 - sCantidad.Length)) + sCantidad;
                        }

                        // Padding to 8 characters keeps Length - 3 and Length - 2 valid. "2000"
                        // and "150" give "00002.000x000001.50".
                        var v2 = sCantidad.Substring(0, checked(sCantidad.Length - 3)) + "." + sCantidad.Substring(checked(sCantidad.Length - 3)) + "x" +
                                 sPrecio.Substring(0, checked(sPrecio.Length - 2)) + "." + sPrecio.Substring(checked(sPrecio.Length - 2));

                        v = v2;
                        // This text is at least 19 characters long, so only its last 14 are kept,
                        // and the example becomes ".000x000001.50".
                        v = v.Length > 14 ? v2.Substring(v.Length - 14) : v2.PadRight(14);

                        NewMessage();

                        var sField = "\u0001";
                        AddMessageField(ref sField, 1u);

                        // sTipo and sImpuesto must be non-empty, because Substring(0, 1) on an
                        // empty string throws and the method then returns 65535.
                        sField = sTipo.Substring(0, 1);
                        AddMessageField(ref sField, 1u);

                        var ff = AddMessageField(ref v, (uint) v.Length);

                        var uiMontoRet = AddMessageField(ref ao, 0xCu);

                        sField = sImpuesto.Substring(0, 1);
                        var uiImpuestoRet = AddMessageField(ref sField, 1u);
                    }
                    else
                    {
                        // For a negative amount the sign is padded as well, so -5 gives
                        // "0000000000-5".
                        ao = Convert.ToString(an).PadLeft(12, '0');

                        if (sPrecio.Length < 8)
                        {
                            sPrecio = "00000000".Substring(0, checked(8 - sPrecio.Length)) + sPrecio;
                        }

                        if (sCantidad.Length < 8)
                        {
                            sCantidad = "00000000".Substring(0, checked(8 - sCantidad.Length)) + sCantidad;
                        }

                        v = sCantidad.Substring(0, checked(sCantidad.Length - 3)) + "." + sCantidad.Substring(checked(sCantidad.Length - 3)) + "x" +
                            sPrecio.Substring(0, checked(sPrecio.Length - 2)) + "." + sPrecio.Substring(checked(sPrecio.Length - 2));
                        v = v.Length > 14 ? v.Substring(v.Length - 14) : v.PadRight(14);

                        NewMessage();

                        var sField = "3\u0001";
                        var uiCodigoRet = AddMessageField(ref sField, 2u);

                        sField = sTipo.Substring(0, 1);
                        var uiTipoRet = AddMessageField(ref sField, 1u);

                        AddMessageField(ref v, (uint) v.Length);

                        var uiMontoRet = AddMessageField(ref ao, 0xCu);

                        sField = sImpuesto.Substring(0, 1);
                        var uiImpuestoRet = AddMessageField(ref sField, 1u);
                    }

                    // The item message uses the same send-and-poll sequence, and its final status
                    // is returned directly.
                    uiRet = SendSerialMessage();

                    if (uiRet > 0u)
                    {
                        return uiRet;
                    }

                    do
                    {
                        uiRet = GetCommunicationState();
                    } while (uiRet == 4360u);

                    return GetLastCommError();
                }

                // This is reached only when the description loop stopped with a nonzero status.
                result = uiRet;
            }
            catch (Exception ex)
            {
                // Any failure, including a bad number conversion or an iCW of 0, maps to 65535.
                // The ProjectData calls set and then clear the Visual Basic error state.
                ProjectData.SetProjectError(ex);
                uiRet = 65535u;
                ProjectData.ClearProjectError();
                result = uiRet;
            }

            return result;
        }

        uint _FenvalixComClass.ItemDev(string sDescripcion, string sCantidad, string sPrecio, string sAliCGT, string sTipo, int iCW)
        {
            return ItemDev(sDescripcion, sCantidad, sPrecio, sAliCGT, sTipo, iCW);
        }

        /// <summary>
        /// Sends the single-byte command "2". On success it reads response field 10 into
        /// _RetornoSubtotal and returns the communication status.
        /// </summary>
        public uint Subtotal()
        {
            byte[] aField = new byte[256];
            // Marshal.SizeOf of a byte is 1, so uiLength starts at 10 and is passed by reference
            // to GetResponseField.
            uint uiLength = (uint) Marshal.SizeOf(aField[0])*10u;
            // Both results are cleared first, so a failed exchange leaves them at zero.
            _RetornoSubtotal.llSubtotal = 0.0;
            _RetornoSubtotal.uiSubtotal = 0u;

            uint result;

            try
            {
                NewMessage();
                var sField = "2";
                AddMessageField(ref sField, 1u);

                var uiRet = SendSerialMessage();
                if (uiRet > 0u)
                {
                    return uiRet;
                }

                do
                {
                    uiRet = GetCommunicationState();
                } while (uiRet == 4360u);

                uiRet = GetLastCommError();

                if (uiRet == 0u)
                {
                    var uiFieldRet = GetResponseField(aField, ref uiLength, 10u);
                    // The buffer starts as zero bytes, and Trim('\0') strips the unused ones
                    // before parsing. Text that does not parse throws, and the method returns
                    // 65535.
                    _RetornoSubtotal.llSubtotal = Convert.ToDouble(Encoding.ASCII.GetString(aField).Trim('\0'));
                    if (!(_RetornoSubtotal.llSubtotal <= 0.0))
                    {
                        // uiSubtotal is set only for a positive subtotal. Text with a decimal
                        // point such as "12.50" makes ToUInt32 throw, so the method returns 65535
                        // with llSubtotal already set to 12.5.
                        _RetornoSubtotal.uiSubtotal = Convert.ToUInt32(Encoding.ASCII.GetString(aField).Trim('\0'));
                        return uiRet;
                    }

                    return uiRet;
                }

                result = uiRet;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = 65535u;
                ProjectData.ClearProjectError();
            }

            return result;
        }

        uint _FenvalixComClass.Subtotal()
        {
            return Subtotal();
        }

        /// <summary>
        /// Works like Subtotal, but sends command "5" followed by sMontoPago as a 12-byte field,
        /// and parses the reply in the same way.
        /// </summary>
        public uint SubtotalT_sinRetorno(string sMontoPago)
        {
            byte[] aField = new byte[256];
            uint uiLength = (uint) Marshal.SizeOf(aField[0])*10u;
            _RetornoSubtotal.llSubtotal = 0.0;
            _RetornoSubtotal.uiSubtotal = 0u;

            uint result;

            try
            {
                NewMessage();
                var sField = "5";
                var uiRet = AddMessageField(ref sField, 1u);

                uiRet = AddMessageField(ref sMontoPago, 12u);

                uiRet = SendSerialMessage();

                if (uiRet > 0u)
                {
                    return uiRet;
                }

                do
                {
                    uiRet = GetCommunicationState();
                } while (uiRet == 4360u);

                uiRet = GetLastCommError();

                if (uiRet == 0u)
                {
                    // Field 10 is read only after a zero status. On a nonzero status both stored
                    // results stay at zero and that status is returned.
                    var uiFieldRet = GetResponseField(aField, ref uiLength, 10u);
                    _RetornoSubtotal.llSubtotal = Convert.ToDouble(Encoding.ASCII.GetString(aField).Trim('\0'));
                    if (!(_RetornoSubtotal.llSubtotal <= 0.0))
                    {
                        _RetornoSubtotal.uiSubtotal = Convert.ToUInt32(Encoding.ASCII.GetString(aField).Trim('\0'));
                        return uiRet;
                    }
                    return uiRet;
                }

                result = uiRet;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                result = 65535u;
                ProjectData.ClearProjectError();
            }

            return result;
        }

        uint _FenvalixComClass.SubtotalT_sinRetorno(string sMontoPago)
        {
            return SubtotalT_sinRetorno(sMontoPago);
        }
    }
}
