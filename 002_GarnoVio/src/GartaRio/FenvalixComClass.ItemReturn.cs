using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;

namespace GartaRio
{
    public partial class FenvalixComClass : FenvalixComClass._FenvalixComClass
    {
        /// <summary>
        /// Sends a returned item: the description goes in iCW-character chunks, then one line with
        /// quantity, price, amount, type and tax code. It returns 0 on success, the first nonzero
        /// status otherwise, or 65535 on any exception.
        /// </summary>
        public uint ItemDev(string sDescripcion, string sCantidad, string sPrecio, string sImpuesto, string sTipo, int iCW = 40)
        {
            uint num = 65535u;
            const string value = "";
            var an = 0L;
            var ao = "";
            var v = "";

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
                var num3 = (sDescripcion.Length - 1)/iCW;
                num3 += 1;
                var num4 = num3;
                var j = 1;

                int num6;
                while (true)
                {
                    num6 = j;
                    if (num6 > num4)
                    {
                        break;
                    }

                    NewMessage();
                    var text = "3";
                    AddMessageField(ref text, 1u);

                    text = Left(sDescripcion, iCW);
                    AddMessageField(ref text, checked((uint) Left(sDescripcion, iCW).Length));

                    // The last chunk is left in place; every earlier one is removed after it is
                    // sent.
                    if (sDescripcion.Length > iCW)
                    {
                        sDescripcion = sDescripcion.Remove(0, iCW);
                    }

                    num = SendSerialMessage();

                    // A nonzero status leaves the loop with num nonzero, so the item line is
                    // skipped and that status is returned.
                    if (num > 0u)
                    {
                        break;
                    }

                    // This keeps polling for as long as the status is 4360. There is no retry
                    // limit.
                    do
                    {
                        num = GetCommunicationState();
                    } while (num == 4360u);

                    num = GetLastCommError();
                    if (num > 0u)
                    {
                        break;
                    }

                    j++;
                }

                if (num == 0u)
                {
                    sCantidad = Convert.ToString(Convert.ToDouble(sCantidad));
                    sPrecio = Convert.ToString(Convert.ToDouble(sPrecio));

                    // sCantidad is in thousandths. A quantity of 1500 at price 250 gives
                    // 1500/1000*250 = 375.
                    an = checked((long) Math.Round(Convert.ToDouble(sCantidad)/1000.0*Convert.ToDouble(sPrecio)));
                    an = checked((long) Math.Round(Math.Truncate(an + 0.5)));

                    if (an > 0L)
                    {
                        // The amount is sent as exactly 12 digits, so 375 becomes "000000000375".
                        ao = Convert.ToString(an).PadLeft(12, '0');

                        // Padding to at least 8 digits keeps the Substring offsets below from
                        // going negative. For example, "250" becomes "00000250".
                        if (sPrecio.Length < 8)
                        {
                            sPrecio = "00000000".Substring(0, checked(8 - sPrecio.Length)) + sPrecio;
                        }

                        if (sCantidad.Length < 8)
                        {
                            sCantidad = "00000000".Substring(0, checked(8 - sCantidad.Length)) + sCantidad;
                        }

                        // Shows the quantity with 3 decimals and the price with 2, joined by "x".
                        var v2 = sCantidad.Substring(0, checked(sCantidad.Length - 3)) + "." + sCantidad.Substring(checked(sCantidad.Length - 3)) + "x" +
                                 sPrecio.Substring(0, checked(sPrecio.Length - 2)) + "." + sPrecio.Substring(checked(sPrecio.Length - 2));

                        v = v2;
                        // The field is always 14 characters: longer text keeps its rightmost 14
                        // and shorter text is padded on the right.
                        v = v.Length > 14 ? v2.Substring(v.Length - 14) : v2.PadRight(14);

                        NewMessage();

                        var text2 = "\u0001";
                        AddMessageField(ref text2, 1u);

                        // sTipo and sImpuesto must each be at least one character. Otherwise
                        // Substring throws and the result is 65535.
                        text2 = sTipo.Substring(0, 1);
                        AddMessageField(ref text2, 1u);

                        var ff = AddMessageField(ref v, (uint) v.Length);

                        var num18 = AddMessageField(ref ao, 0xCu);

                        text2 = sImpuesto.Substring(0, 1);
                        var num19 = AddMessageField(ref text2, 1u);
                    }
                    else
                    {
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

                        var text2 = "3\u0001";
                        var num20 = AddMessageField(ref text2, 2u);

                        text2 = sTipo.Substring(0, 1);
                        var num21 = AddMessageField(ref text2, 1u);

                        AddMessageField(ref v, (uint) v.Length);

                        var num22 = AddMessageField(ref ao, 0xCu);

                        text2 = sImpuesto.Substring(0, 1);
                        var num23 = AddMessageField(ref text2, 1u);
                    }

                    num = SendSerialMessage();

                    if (num > 0u)
                    {
                        return num;
                    }

                    do
                    {
                        num = GetCommunicationState();
                    } while (num == 4360u);

                    return GetLastCommError();
                }

                result = num;
            }
            catch (Exception ex)
            {
                // Every exception, including parse failures of sCantidad or sPrecio, is reported
                // as 65535.
                ProjectData.SetProjectError(ex);
                num = 65535u;
                ProjectData.ClearProjectError();
                result = num;
            }

            return result;
        }

        /// <summary>
        /// In this interface signature sAliCGT is passed on as sImpuesto. Callers going through the
        /// interface must supply iCW themselves.
        /// </summary>
        uint _FenvalixComClass.ItemDev(string sDescripcion, string sCantidad, string sPrecio, string sAliCGT, string sTipo, int iCW)
        {
            return ItemDev(sDescripcion, sCantidad, sPrecio, sAliCGT, sTipo, iCW);
        }

        /// <summary>
        /// Requests the running subtotal and stores it in llSubtotal and uiSubtotal. It returns the
        /// printer status, or 65535 on any exception.
        /// </summary>
        public uint Subtotal()
        {
            byte[] array = new byte[256];
            // The read length is 1 byte times 10, so 10. It is passed by reference.
            uint num2 = (uint) Marshal.SizeOf(array[0])*10u;
            // Both stored values are reset first, so any failed call leaves them at 0.
            _RetornoSubtotal.llSubtotal = 0.0;
            _RetornoSubtotal.uiSubtotal = 0u;

            uint result;

            try
            {
                NewMessage();
                var text = "2";
                AddMessageField(ref text, 1u);

                var num3 = SendSerialMessage();
                if (num3 > 0u)
                {
                    return num3;
                }

                do
                {
                    num3 = GetCommunicationState();
                } while (num3 == 4360u);

                num3 = GetLastCommError();

                if (num3 == 0u)
                {
                    var num4 = GetResponseField(array, ref num2, 10u);
                    // The reply is read as ASCII with the NUL padding trimmed. An empty reply
                    // throws and the method returns 65535.
                    _RetornoSubtotal.llSubtotal = Convert.ToDouble(Encoding.ASCII.GetString(array).Trim('\0'));
                    if (!(_RetornoSubtotal.llSubtotal <= 0.0))
                    {
                        // uiSubtotal is set only for a positive value. Text that is not a whole
                        // number throws here after llSubtotal has already been set.
                        _RetornoSubtotal.uiSubtotal = Convert.ToUInt32(Encoding.ASCII.GetString(array).Trim('\0'));
                        return num3;
                    }

                    return num3;
                }

                result = num3;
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

        public uint SubtotalT_sinRetorno(string sMontoPago)
        {
            byte[] array = new byte[256];
            uint num2 = (uint) Marshal.SizeOf(array[0])*10u;
            _RetornoSubtotal.llSubtotal = 0.0;
            _RetornoSubtotal.uiSubtotal = 0u;

            uint result;

            try
            {
                NewMessage();
                var text = "5";
                var num3 = AddMessageField(ref text, 1u);

                // The length is fixed at 12 whatever the length of sMontoPago.
                num3 = AddMessageField(ref sMontoPago, 12u);

                num3 = SendSerialMessage();

                if (num3 > 0u)
                {
                    return num3;
                }

                do
                {
                    num3 = GetCommunicationState();
                } while (num3 == 4360u);

                num3 = GetLastCommError();

                if (num3 == 0u)
                {
                    var num4 = GetResponseField(array, ref num2, 10u);
                    _RetornoSubtotal.llSubtotal = Convert.ToDouble(Encoding.ASCII.GetString(array).Trim('\0'));
                    if (!(_RetornoSubtotal.llSubtotal <= 0.0))
                    {
                        _RetornoSubtotal.uiSubtotal = Convert.ToUInt32(Encoding.ASCII.GetString(array).Trim('\0'));
                        return num3;
                    }
                    return num3;
                }

                result = num3;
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
