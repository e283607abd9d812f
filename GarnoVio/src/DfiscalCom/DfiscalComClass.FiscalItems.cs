/*
 * Sends item, subtotal and discount commands to a fiscal printer and copies the numeric fields of
 * each reply into response records kept on the instance. Each method closes the port with
 * CerrarPuerto, builds a frame through successive AgregarTramaEncabezado calls (the command name
 * first, then each field), reads the fiscal machine's correlative, and sends the frame with
 * EnviarTramaCF, repeating while the printer reports busy. RecuperarRespuestaCF then fetches the
 * reply. Only when it returns 0 are fields read one by one with RecuperarValorRespuestaCF and
 * parsed into gstRespuestaCF, gttRespuestaCF or gstRespuestaDescuentoCF. A field that fails to
 * parse is stored as 0, and a nonzero reply code is returned unchanged.
 */
using QRCoder;
using System;
using System.IO.Ports;

namespace DfiscalCom
{
    public partial class DfiscalComClass : DfiscalComClass._DfiscalComClass
    {
        /// <summary>
        /// Registers one item line and returns 0 once the reply has been read, or the code from
        /// RecuperarRespuestaCF otherwise. On success, gstRespuestaCF holds the item count, the
        /// item total and the printed line count. Quantity and price are passed as unsigned
        /// integers and sent as plain digits.
        /// </summary>
        public uint ItemCF(
            ushort usTipoItem,
            string sDescripcionItem,
            string sCodigoItem,
            uint uiCantidadItem,
            string sUnidades,
            uint uiPrecioItem,
            byte bTipoImpuesto,
            string sDecCantidad = "",
            string sDecPrecio = "")
        {
            // EscogerCadenaSize receives this 40-character buffer of '0' together with the
            // description, and sTemp, not sDescripcionItem, is what goes into the frame.
            string sTemp = new string('0', 40);
            CerrarPuerto();
            string sTransmitir = null;
            uint ret = 0;

            sTransmitir = "ITEM";
            // Later calls pass either a field constant or the length of the value being added as
            // the second argument.
            ret = AgregarTramaEncabezado(ref sTransmitir, ComandoMasComando_ITEM);
            // The "#.00" format always adds two decimals, and a zero integer part disappears: 2
            // becomes "2.00" and 0 becomes ".00".
            sTransmitir = usTipoItem.ToString("#.00");
            ret = AgregarTramaEncabezado(ref sTransmitir, Campo_ITEM_TIPO_PRODUCTO);
            EscogerCadenaSize(ref sDescripcionItem, ref sTemp);
            // The length passed is that of the caller's description, not of the 40-character sTemp
            // being sent.
            ret = AgregarTramaEncabezado(ref sTemp, (uint)Len(sDescripcionItem));
            ret = AgregarTramaEncabezado(ref sCodigoItem, (uint)Len(sCodigoItem));
            sTransmitir = uiCantidadItem.ToString();
            // The digits are sent without a decimal point. For example, 1500 becomes "1500" with
            // length 4.
            ret = AgregarTramaEncabezado(ref sTransmitir, (uint)Len(uiCantidadItem.ToString()));
            sTemp = new string('0', 3);
            // Units get a 3-character '0' buffer in the same way the description got a
            // 40-character one.
            EscogerCadenaSize(ref sUnidades, ref sTemp);
            ret = AgregarTramaEncabezado(ref sTemp, (uint)Len(sUnidades));
            sTransmitir = uiPrecioItem.ToString();
            ret = AgregarTramaEncabezado(ref sTransmitir, (uint)Len(uiPrecioItem.ToString()));
            sTransmitir = bTipoImpuesto.ToString();
            ret = AgregarTramaEncabezado(ref sTransmitir, Campo_ITEM_TIPO_IMPUESTO);
            // sDecCantidad and sDecPrecio default to "", in which case each is added with a length
            // of 0.
            ret = AgregarTramaEncabezado(ref sDecCantidad, (uint)Len(sDecCantidad.ToString()));
            sTransmitir = sDecPrecio.ToString();
            ret = AgregarTramaEncabezado(ref sTransmitir, (uint)Len(sDecPrecio.ToString()));
            uint ultimoID = RecuperarCorrelativoMaquinaFiscal();

            // Any return other than Retorno_ImpresoraFiscal_Ocupada ends the loop, including an
            // error code. There is no pause between attempts.
            do
            {
                ret = EnviarTramaCF();
            } while (ret == Retorno_ImpresoraFiscal_Ocupada);

            // ret is overwritten here, so the code from EnviarTramaCF is not checked on its own.
            ret = RecuperarRespuestaCF();

            // On a nonzero reply nothing is parsed, and the fields of gstRespuestaCF keep whatever
            // earlier calls stored.
            if (ret == 0)
            {
                //Cantidad Items
                sTemp = new string('0', 40);
                // iLen is passed by ref and comes back as the field's length, so it is set to
                // ECR_LEN again before each later call.
                uint iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_CANTIDAD_ITEM);

                // A length of 0 means the field was not returned, and the stored value is left as
                // it was rather than reset.
                if (iLen > 0)
                {
                    try
                    {
                        // Only iLen characters are parsed. Convert.ToInt16 throws on non-digits or
                        // values above 32767, and the checked cast throws on negatives. For
                        // example, "12" gives 12, while "-1" and "40000" both end in the catch and
                        // store 0.
                        gstRespuestaCF.usCantidadItems = checked((ushort)Convert.ToInt16(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gstRespuestaCF.usCantidadItems = 0;
                    }
                }

                //Monto Total Items
                sTemp = new string('0', 40);
                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_TOTAL_ITEM);

                if (iLen > 0)
                {
                    try
                    {
                        // Convert.ToUInt16 accepts 0 to 65535, so "40000" fits here even though it
                        // would fail for the count fields. Non-digits or larger values store 0.
                        gstRespuestaCF.usTotalItem = Convert.ToUInt16(Mid(sTemp, 1, (int)iLen));
                    }
                    catch (Exception e)
                    {
                        gstRespuestaCF.usTotalItem = 0;
                    }
                }

                //Cantidad Lineas Impresas
                sTemp = new string('0', 40);
                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_CANT_LINEAS_IMPRESAS);

                if (iLen > 0)
                {
                    try
                    {
                        gstRespuestaCF.usCantLineasImpresas = checked((ushort)Convert.ToInt16(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gstRespuestaCF.usCantLineasImpresas = 0;
                    }
                }
                // ret from the last field lookup is discarded, so a missing field never changes
                // what the caller gets back.
                ret = 0;
            }

            return ret;
        }

        /// <summary>
        /// Sends SUBTOTAL with a mode byte. On a 0 reply, it fills gttRespuestaCF with the exempt
        /// amount, five sale and tax amount pairs, the total, the item count and the printed line
        /// count, then returns 0. Otherwise it returns the reply code.
        /// </summary>
        public uint SubtotalCF(byte bModo)
        {
            CerrarPuerto();
            string sTransmitir = null;
            uint ret = 0;

            sTransmitir = "SUBTOTAL";
            ret = AgregarTramaEncabezado(ref sTransmitir, ComandoMasComando_SUBTOTAL);
            // The mode goes out as decimal digits, for example 1 becomes "1", under the
            // Campo_SUBTOTAL_MODO field constant.
            sTransmitir = bModo.ToString();
            ret = AgregarTramaEncabezado(ref sTransmitir, Campo_SUBTOTAL_MODO);

            uint ultimoID = RecuperarCorrelativoMaquinaFiscal();

            do
            {
                ret = EnviarTramaCF();
            } while (ret == Retorno_ImpresoraFiscal_Ocupada);

            ret = RecuperarRespuestaCF();

            if (ret == 0)
            {
                // sTemp is filled once and reused for every field below. Only iLen is reset before
                // each read, and only the first iLen characters are parsed.
                string sTemp = new string('0', 40);
                uint iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_EXENTO);

                if (iLen > 0)
                {
                    try
                    {
                        // Each amount goes through Convert.ToInt32 and a checked cast to uint.
                        // "123456" gives 123456. "-5" overflows the cast, and anything above
                        // 2147483647 overflows ToInt32; both store 0.
                        gttRespuestaCF.uiMontoExento = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoExento = 0;
                    }
                }

                iLen = ECR_LEN;
                // Sale and tax amounts are read in pairs, 1 through 5, each with the same reset,
                // length check and fallback to 0.
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_VENTA1);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoVenta1 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoVenta1 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_IMPUESTO1);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoImpuesto1 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoImpuesto1 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_VENTA2);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoVenta2 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoVenta2 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_IMPUESTO2);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoImpuesto2 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoImpuesto2 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_VENTA3);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoVenta3 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoVenta3 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_IMPUESTO3);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoImpuesto3 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoImpuesto3 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_VENTA4);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoVenta4 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoVenta4 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_IMPUESTO4);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoImpuesto4 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoImpuesto4 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_VENTA5);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoVenta5 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoVenta5 = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_IMPUESTO5);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoImpuesto5 = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoImpuesto5 = 0;
                    }
                }

                iLen = ECR_LEN;
                // The total is parsed the same way, so it is also limited to 2147483647.
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_MONTO_TOTAL);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiMontoTotal = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiMontoTotal = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_CANTIDAD_ITEMS);

                if (iLen > 0)
                {
                    try
                    {
                        // Counts go through Convert.ToInt16, so values above 32767 store 0 even
                        // though the field is a wider type.
                        gttRespuestaCF.uiCantidadItems = checked((ushort)Convert.ToInt16(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiCantidadItems = 0;
                    }
                }

                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_CANT_LINEAS_IMPRESORAS);

                if (iLen > 0)
                {
                    try
                    {
                        gttRespuestaCF.uiCantLineasImpresoras = checked((ushort)Convert.ToInt16(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gttRespuestaCF.uiCantLineasImpresoras = 0;
                    }
                }

                // As in ItemCF, a failed lookup on the last field does not reach the caller.
                ret = 0;
            }

            return ret;
        }

        /// <summary>
        /// Sends a DESCUENTO command with a type byte, a description and a percentage. On a 0
        /// reply, it stores the partial subtotal and the printed line count in
        /// gstRespuestaDescuentoCF and returns 0. Otherwise it returns the reply code.
        /// </summary>
        public uint DescuentoCF(byte bTipoDescuento, string sDescripcionDescuento, ushort usPorcentajeDescuento)
        {
            string sTemp = new string('0', 40);
            CerrarPuerto();
            string sTransmitir = null;
            uint ret = 0;

            sTransmitir = "DESCUENTO";
            ret = AgregarTramaEncabezado(ref sTransmitir, ComandoMasComando_DESCUENTO);
            sTransmitir = bTipoDescuento.ToString();
            ret = AgregarTramaEncabezado(ref sTransmitir, Campo_DESCUENTO_TIPO_DESCUENTO);
            // The description goes through the 40-character '0' buffer just as in ItemCF, and its
            // own length is passed with it.
            EscogerCadenaSize(ref sDescripcionDescuento, ref sTemp);
            ret = AgregarTramaEncabezado(ref sTemp, (uint)Len(sDescripcionDescuento));
            // The percentage is an integer formatted with two decimals. For example, 15 gives
            // "15.00", and the length passed is that of this formatted text, 5.
            sTransmitir = usPorcentajeDescuento.ToString("#.00");
            ret = AgregarTramaEncabezado(ref sTransmitir, (uint)Len(sTransmitir));
            uint ultimoID = RecuperarCorrelativoMaquinaFiscal();

            do
            {
                // This retry loop works the same way as in ItemCF: it repeats only on the busy
                // code.
                ret = EnviarTramaCF();
            } while (ret == Retorno_ImpresoraFiscal_Ocupada);

            ret = RecuperarRespuestaCF();

            if (ret == 0)
            {
                sTemp = new string('0', 40);
                uint iLen = ECR_LEN;
                // The partial subtotal is parsed through Convert.ToInt32 and a checked uint cast.
                // Negatives, values above 2147483647 and non-digits store 0.
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_SUBTOTAL_PARCIAL);

                if (iLen > 0)
                {
                    try
                    {
                        gstRespuestaDescuentoCF.uiSubtotalParcial = checked((uint)Convert.ToInt32(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gstRespuestaDescuentoCF.uiSubtotalParcial = 0;
                    }
                }

                // The buffer is refilled and iLen set back to ECR_LEN before the next read.
                sTemp = new string('0', 40);
                iLen = ECR_LEN;
                ret = RecuperarValorRespuestaCF(ref sTemp, ref iLen, RESP_CANT_LINEAS_IMPRESAS);

                if (iLen > 0)
                {
                    try
                    {
                        // The line count is limited to 0 through 32767 by Convert.ToInt16 and the
                        // checked cast. Outside that range, or on a format error, 0 is stored.
                        gstRespuestaDescuentoCF.usCantLineasImpresas = checked((ushort)Convert.ToInt16(Mid(sTemp, 1, (int)iLen)));
                    }
                    catch (Exception e)
                    {
                        gstRespuestaDescuentoCF.usCantLineasImpresas = 0;
                    }
                }

                // The result of the last field read is dropped, so a successful reply always
                // returns 0.
                ret = 0;
            }

            return ret;
        }
    }
}
