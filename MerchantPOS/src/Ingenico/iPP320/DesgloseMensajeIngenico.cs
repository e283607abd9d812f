/*
 * Parses a hex-encoded response frame from the PIN pad and copies its fields into the ISO message
 * sent to the host. The constructor strips the 4-character length and 2-character status header
 * and keeps the status. Every parse method then reads the remaining payload through the shared
 * cursor posicion, so each one starts where the previous one left it. Compras, Cierre_Chip and
 * ObtenerPinData return statuses mapped through Formateo, while configuracionPinPad and
 * OtrasRespuestas return the raw status.
 */
using System;
using MerchantPOS.Modo_Captura;
using MerchantPOS.Properties;
using MerchantPOS.Trazas;
using OpenIsoBanesco;

namespace MerchantPOS.Ingenico.iPP320
{
    internal class DesgloseMensajeIngenico
    {
        /// <summary>
        /// EMV tag reference that starts at TAGS.T4F and is passed by ref to TagEMV.DesgloseChip,
        /// which may change it.
        /// </summary>
        private TAGS tags;
        /// <summary>
        /// Cursor into traza, in hex characters, counted from after the 6-character header removed
        /// in the constructor.
        /// </summary>
        private int posicion;
        /// <summary>
        /// Number of payload hex characters left after the header; the chip parsers read from
        /// posicion up to this value.
        /// </summary>
        private int longitud;
        private string traza;
        private string codigoRespuesta;
        private char lecturaDispositivo;
        private string delimitador;
        private string iniciador;
        /// <summary>
        /// Characters skipped at the start of the track 1 block: 2 for a stripe read and 0
        /// otherwise, with the slice shortened so the block stays 162 characters.
        /// </summary>
        private int desplazamiento;
        private static string Ksn { get; set; }
        private Mensaje_Mercury irHost { get; set; } = new Mensaje_Mercury();
        private EsquemaTarjeta esquema { get; set; } = new EsquemaTarjeta();
        private DetalleRecibo detalle { get; set; } = new DetalleRecibo();

        internal DesgloseMensajeIngenico(string __traza, string __codigo)
        {
            tags = TAGS.T4F;
            delimitador = "";
            iniciador = "";
            lecturaDispositivo = 'C';
            posicion = 0;
            traza = __traza;
            // The first 4 hex characters give the frame length in bytes; doubling gives hex
            // characters and adding 4 counts the length field itself. Example: "0010" is 16 bytes,
            // so 16*2+4 = 36.
            longitud = (int.Parse(__traza.Substring(0, 4), System.Globalization.NumberStyles.HexNumber) * 2) + 4;
            codigoRespuesta = __traza.Substring(4, 2);

            // Removing the header and subtracting 6 keeps posicion and longitud on the same
            // origin, leaving 30 characters in the example. Input under 6 characters makes
            // Substring throw, and a non-hex prefix makes int.Parse throw.
            traza = traza.Remove(0, 6);
            longitud -= 6;

            // Status 06 marks a magnetic stripe read. It switches to mode 'B', sets the ';' and
            // '?' track sentinels and becomes 00 so the success paths run.
            if (codigoRespuesta.Equals("06"))
            {
                delimitador = "?";
                iniciador = ";";
                desplazamiento = 2;
                codigoRespuesta = "00";
                lecturaDispositivo = 'B';
            }
        }

        // Otros
        internal string configuracionPinPad(ref MensajeISO __datosVpos, ref string __p)
        {
            string _identificador = string.Empty;
            string _serial = string.Empty;
            // Every "CF0" in the caller's command code becomes "LWK", which OtrasRespuestas then
            // maps to the next step.
            __p = __p.Replace("CF0", "LWK");
            if (codigoRespuesta.Equals("00"))
            {
                // The serial is the 8 characters after a 4-character skip, and the cursor then
                // moves 12 past both.
                Principal.SerialTerminal = traza.Substring(posicion + 4, 8);
                posicion += 12;
                // 40 hex characters decode to 20 characters; any characters left before longitud
                // are decoded the same way.
                _identificador = Utilidades.StringHexToIntToChar(traza.Substring(posicion, 40));
                posicion += 40;

                if (longitud - posicion > 0)
                {
                    _serial = Utilidades.StringHexToIntToChar(traza.Substring(posicion, longitud - posicion));
                }
            }
            
            return codigoRespuesta;
        }

        internal string OtrasRespuestas(ref string __codigoAdicional)
        {
            // LWK becomes *KEY, or FIN with Principal.financiero set when key loading is off. KEY
            // becomes aid, RMV becomes FIN, and any other code is left unchanged.
            switch (__codigoAdicional)
            {
                case "LWK":
                    if (Settings.Default.Solicitud_CargaPk == true)
                        __codigoAdicional = "*KEY";
                    else
                    {
                        Principal.financiero = true;
                        __codigoAdicional = "FIN";
                    }
                    break;
                case "KEY":
                    __codigoAdicional = "aid";
                    break;
                case "RMV":
                    __codigoAdicional = "FIN";
                    break;
                default:
                    break;
            }
            return codigoRespuesta;
        }

        // COMPRA
        internal string Compras(bool __noSolicitoPIN, Track __banda, ref MensajeISO __datosVpos, ref Iso8583 __trazaToMercury, ref string __tipoOperacion)
        {
            if (__noSolicitoPIN)
            {
                if (codigoRespuesta == "00")
                {
                    if (Settings.Default.ActivarTrazas)
                        Console.WriteLine("TRAZA => " + traza);

                    // The fixed layout is 2 characters of cryptogram info, 16 of counter, 20 of
                    // PAN, then a 42-character track 2 block whose 37 data characters start 2 in,
                    // then 162 characters of track 1.
                    string _infoCriptograma = traza.Substring(posicion, 2);
                    posicion += 2;
                    string contadorAPP = traza.Substring(posicion, 16);
                    posicion += 16;
                    // Trim removes 'F' padding from both ends of the PAN.
                    __datosVpos.DE002 = traza.Substring(posicion, 20).Trim('F');
                    posicion += 20;
                    string _track2 = traza.Substring(posicion + 2, 37);
                    // The 'D' separator becomes '='; in chip mode iniciador and delimitador are
                    // empty, so only the separator changes.
                    __datosVpos.DE035 = iniciador + _track2.Replace('D', '=') + delimitador;
                    posicion += 42;
                    // NUL padding in the decoded track 1 becomes '?' in stripe mode and is removed
                    // in chip mode.
                    __datosVpos.DE045 = Utilidades.StringHexToIntToChar(traza.Substring(posicion + desplazamiento, 162 - desplazamiento)).Replace("\0", delimitador);
                    posicion += 162;

                    if (lecturaDispositivo.Equals('B'))
                    {
                        // Track 1 is cut after its first '?' before it is joined with track 2 and
                        // parsed as stripe data.
                        int t1 = __datosVpos.DE045.IndexOf(delimitador);

                        if (t1 >= 0)
                            __datosVpos.DE045 = __datosVpos.DE045.Remove(t1 + 1);

                        __datosVpos.DE022 = "020";
                        Track.DesgloseBanda(__datosVpos.DE045 + __datosVpos.DE035, ref __datosVpos);
                        Track.ValidacionBanda(ref __datosVpos, ref codigoRespuesta, ref __tipoOperacion, irHost, 'I');
                        __trazaToMercury = irHost.messageIso_VPOS;
                    }
                    else if (__tipoOperacion.Equals("ICB"))
                    {
                        // This branch runs only when the operation is already ICB; otherwise the
                        // final else just sets ICB and the formatted status is returned.
                        string contadorTransacciones = traza.Substring(posicion, 10);
                        posicion += 10;
                        string atc = traza.Substring(posicion, 2);
                        posicion += 2;
                        __datosVpos.DE052 = traza.Substring(posicion, 16);
                        posicion += 16;

                        // The rest of the payload up to longitud is parsed as EMV TLV data. On a
                        // non-00 result, the EMV code is mapped by Formateo and returned at once.
                        if (TagEMV.DesgloseChip(1, traza.Substring(posicion, longitud - posicion), ref tags, 'I').Equals("00"))
                        {
                            // The PAN is tag 57 up to its first 'D', and the expiry is the 4
                            // digits after its last 'D'. Field 7 joins characters 2-5 of tag 9A
                            // (month and day of YYMMDD) with the time from 9F21.
                            __datosVpos.DE002 = TagEMV.T57.Substring(0, TagEMV.T57.IndexOf("D"));
                            __datosVpos.DE007 = TagEMV.T9A.Substring(2, 4) + TagEMV.T9F21;
                            __datosVpos.DE014 = TagEMV.T57.Substring(TagEMV.T57.LastIndexOf("D") + 1, 4).PadLeft(4, '0');
                            __datosVpos.DE022 = TagEMV.T9F39 + "1";
                            __datosVpos.DE023 = TagEMV.T5F34 != null ? TagEMV.T5F34.PadLeft(3, '0') : "0".PadLeft(3, '0');

                            __datosVpos.DE035 = TagEMV.T57;
                            if (TagEMV.T84 != "A0000000043060")
                                if (__datosVpos.DE035.Length < 38)
                                    __datosVpos.DE035 = TagEMV.T57.Replace("F", "").PadRight(37, '0') + "F";
                            __datosVpos.DE055 = ValidarEmv.Objeto<EtiquetadoEmv>(TagEMV.lista);

                            if (Settings.Default.ActivarTrazas)
                            {
                                Console.WriteLine("InfoCriptograma => " + _infoCriptograma);
                                Console.WriteLine("ID APP => " + TagEMV.T84);
                            }

                            // A missing AID becomes ten zeros so the comparisons and
                            // IdentificadorTarjeta receive a non-null string.
                            if (TagEMV.T84 == null)
                                TagEMV.T84 = "0".PadLeft(10, '0');

                            // A host message is built only for cryptogram info 80 (an EMV online
                            // authorization request) or the AID above. Otherwise the outputs stay
                            // untouched and 00 is returned.
                            if (_infoCriptograma.Equals("80") || TagEMV.T84 == "A0000000043060")
                            {
                                esquema.IdentificadorTarjeta(TagEMV.T84);

                                if (Settings.Default.ActivarTrazas)
                                    Console.WriteLine("ESQUEMA => " + esquema.Tipo + " - " + esquema.Producto);

                                irHost.ArmarMensaje(esquema.Tipo, __datosVpos);
                                __trazaToMercury = irHost.messageIso_VPOS;
                                // Debit schemes are routed as DEB, and every other scheme as HOST.
                                __tipoOperacion = esquema.Tipo.Equals("DEBITO") ? "DEB" : "HOST";
                            }
                        }
                        else
                            return Formateo(TagEMV.respuestaEmv);
                    }
                    else
                        __tipoOperacion = "ICB";
                }
            }
            else
            {
                if (traza.Length > 0)
                {
                    // On the PIN path, the 16 characters at the cursor become field 52. An empty
                    // payload becomes status 14, which Formateo turns into 24.
                    __datosVpos.DE052 = ObtenerPinData();
                    Track.InformacionComplementaria(irHost, ref __datosVpos, ref __tipoOperacion);
                    __trazaToMercury = irHost.messageIso_VPOS;
                }
                else
                    codigoRespuesta = "14";
            }

            return Formateo(codigoRespuesta);
        }

        private string Formateo(string codigoRespuesta)
        {
            // Several success codes collapse to 00; for example, 14 becomes 24, and any unlisted
            // code becomes 99.
            switch (codigoRespuesta)
            {
                case "00":
                case "04":
                case "05":
                case "06":
                case "08":
                case "90":
                    return "00";
                case "01":
                    return "17";
                case "02":
                    return "16";
                case "03":
                    return "15";
                case "07":
                    return "28";
                case "09":
                    return "36";
                case "10":
                    return "37";
                case "11":
                case "12":
                case "13":
                    return "27";
                case "14":
                    return "24";
                case "15":
                case "16":
                case "17":
                case "99":
                    return "09";
                case "18":
                    return "20";
                default:
                    return "99";
            }
        }

        internal string Cierre_Chip(MensajeISO __ingresoVPOS, TagEMV datosEmv, ref string __codigoAdicional)
        {
            if (codigoRespuesta.Equals("00"))
            {
                string contadorAPP = traza.Substring(posicion, 2);
                posicion += 2;
                traza.Substring(posicion, 16);
                posicion += 16;
                // This overrides the 18 characters advanced above, so EMV data is read from offset
                // 84, and the parse result is not checked.
                posicion = 84;
                TagEMV.DesgloseChip(1, traza.Substring(posicion, longitud - posicion), ref tags, 'I');
                // RMV makes OtrasRespuestas move on to FIN.
                __codigoAdicional = "RMV";
                // The AID from tag 84 is copied into tag 4F, and the card scheme is then
                // identified for the receipt.
                esquema.IdentificadorTarjeta(TagEMV.T4F = TagEMV.T84);
                __ingresoVPOS.infoRecibo = detalle.detalleRecibo(detalle, datosEmv, esquema);
            }
            return Formateo(codigoRespuesta);
        }

        internal string ObtenerPinData()
        {
            // Reads at the current cursor, which is still 0 when Compras calls it; fewer than 16
            // remaining characters make Substring throw.
            return traza.Substring(posicion, 16);
        }
    }
}
