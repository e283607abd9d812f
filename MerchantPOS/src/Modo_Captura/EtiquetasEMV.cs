/*
 * Helpers used while reading a card. A fresh EtiquetadoEmv dictionary lists chip tags with include
 * flags, and once its values are filled, ValidarEmv.Objeto serializes it into tag-length-value
 * text for DE55. Track splits a magnetic stripe trace into ISO fields and a static service code.
 * ValidacionBanda then uses that code to set operation codes or to classify the card through
 * EsquemaTarjeta's range lookup, so DesgloseBanda must run first for the same card.
 */
using System.Collections.Generic;
using MerchantPOS.Trazas;
using System.Linq;
using System;
using System.Text;

namespace MerchantPOS.Modo_Captura
{
    class EtiquetadoEmv
    {
        public bool Flag { get; set; }
        public string Valor { get; set; }

        /// <summary>
        /// A new dictionary is built on each call, so values filled in for one card don't carry
        /// over. Keys carry a leading 'T' that Objeto strips, and entries flagged false are never
        /// emitted, whatever their value.
        /// </summary>
        public static Dictionary<string, EtiquetadoEmv> Etiquetas()
        {
            return new Dictionary<string, EtiquetadoEmv>
                {
                    {"T5F2A", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T5F24", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T5F34", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T82", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T84", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T4F", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T95", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9A", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9C", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F02", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F03", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F09", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F10", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F1A", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F1E", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F26", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F27", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F33", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F34", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F35", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F36", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F37", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F53", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T50", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T57", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T71", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T72", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T8A", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T91", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9B", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T5F28", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F06", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T9F07", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T9F0D", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T9F0E", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T9F0F", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T9F12", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T9F21", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T9F39", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F40", new EtiquetadoEmv{Flag = true, Valor = null}},
                    {"T9F41", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T9F5B", new EtiquetadoEmv{Flag = false, Valor = null}},
                    {"T87", new EtiquetadoEmv{Flag = true, Valor = null}},
                };
        }
    }

    class Track
    {
        /// <summary>
        /// Static and shared by all callers: DesgloseBanda writes it, ValidacionBanda reads it, and
        /// a failed parse leaves 0, which routes to the default case.
        /// </summary>
        internal static int CodigoServicio { get; set; }

        internal static void DesgloseBanda(string __traza, ref MensajeISO __datosVpos)
        {
            string Track1 = string.Empty;
            int intCero = 0, intUno = 0, intDos = 0, intPrimerSeparador = 0, intSegundoSeparador = 0;

            // Any exception during parsing is swallowed and sets CodigoServicio to 0. Fields
            // assigned before the failure keep their new values.
            try
            {
                if (__traza.Contains('%') || __traza.Contains('B'))
                {
                    intPrimerSeparador = __traza.IndexOf('^');
                    intSegundoSeparador = __traza.LastIndexOf('^');

                    // When '#' is missing or comes before the last '^', control and punctuation
                    // characters become '?', NUL becomes ';' and '=' becomes 'D'. Otherwise only
                    // '#' is replaced. A trace with no '^' takes the second branch, since -1 is
                    // not less than -1.
                    Track1 = __traza.IndexOf('#') < intSegundoSeparador ?
                        __traza.Replace("'", "?").Replace("$", "?").Replace("\u001a", "?").Replace("\u001d", "?").Replace("\u001f", "?").Replace("\u0002", "?").Replace("\u0003", "?").Replace("\u0012", "?").Replace("]", "?").Replace("\"", "?").Replace("\0", ";").Replace("=", "D")
                        :
                        __traza.Replace("#", "?");

                    // Worked trace: "%B1234^AB^2512?;1234=2512101?" becomes
                    // "%B1234^AB^2512?;1234D2512101?". The first '?' is at index 14, so DE045 is
                    // "B1234^AB^2512", and the text between ';' and the last '?' gives DE035
                    // "1234D2512101".
                    intUno = Track1.IndexOf(';') + 1;
                    intCero = Track1.IndexOf('?');
                    intDos = Track1.LastIndexOf('?');


                    __datosVpos.DE045 = Track1.Substring(1, intCero - 1);
                    __datosVpos.DE035 = Track1.Substring(intUno, intDos - intUno);

                    __datosVpos.DE045.Substring(intPrimerSeparador, (intSegundoSeparador - 1) - intPrimerSeparador);
                }
                else
                {
                    // A trace with neither '%' nor 'B' gets an empty DE035 here. The split below
                    // then finds no 'D' and throws, so CodigoServicio ends as 0.
                    __datosVpos.DE035 = Track1.Substring(0, intCero);
                }

                // An odd-length DE035 is padded with 'F' to whole bytes, so 13 characters become
                // 14.
                __datosVpos.DE035 = __datosVpos.DE035.Length % 2 == 1 ? __datosVpos.DE035 + "F" : __datosVpos.DE035;

                // Continuing the trace, 'D' is at index 4, so DE002 is "1234". The next four
                // characters, "2512", go to DE014, and the three after them, "101", become
                // CodigoServicio 101.
                intPrimerSeparador = __datosVpos.DE035.IndexOf('D');
                __datosVpos.DE002 = __datosVpos.DE035.Substring(0, intPrimerSeparador);
                __datosVpos.DE014 = __datosVpos.DE035.Substring(intPrimerSeparador + 1, 4);
                CodigoServicio = Convert.ToInt32(__datosVpos.DE035.Substring(intPrimerSeparador + 5, 3));
                __datosVpos.DE035.Substring(intPrimerSeparador + 8, __datosVpos.DE035.Length - (intPrimerSeparador + 8));
            }
            catch (Exception){ CodigoServicio = 0; }
        }

        /// <summary>
        /// Only the ref arguments change. 101, 121, 502 and 520 to 522 classify the card by its
        /// number, and 100, 120, 500 and 501 take the debit operation code. The 2xx and 6xx codes
        /// below depend on the Fallback setting. Any other code, including 0, sets codigoOperacion
        /// to "78".
        /// </summary>
        internal static void ValidacionBanda(ref MensajeISO __datosVpos, ref string codigoOperacion, ref string __tipoOperacion, Mensaje_Mercury irHost, char __terminal)
        {
            switch (CodigoServicio)
            {
                case 101:
                case 121:
                case 502:
                case 520:
                case 521:
                case 522:
                    InformacionComplementaria(irHost, ref __datosVpos, ref __tipoOperacion);
                    break;

                case 200:
                case 201:
                case 220:
                case 221:
                case 600:
                case 601:
                case 620:
                case 621:
                    // DE022 is set before the Fallback check, so both branches send "921".
                    __datosVpos.DE022 = "921";
                    if (Properties.Settings.Default.Fallback)
                    {
                        codigoOperacion = "F2";
                    }
                    else
                    {
                        // Char plus string concatenates, so terminal 'A' asks for the code of
                        // "AB". Only 220 takes this path, and the other 2xx and 6xx codes classify
                        // the card by its number.
                        if(CodigoServicio.Equals(220))
                            __tipoOperacion = new Generalidades_PinPad.DetalleDispositivos().CodigoOperacionDebito(__terminal + "B");
                        else
                            InformacionComplementaria(irHost, ref __datosVpos, ref __tipoOperacion);
                    }
                    break;

                case 100:
                case 120:
                case 500:
                case 501:
                    __tipoOperacion = new Generalidades_PinPad.DetalleDispositivos().CodigoOperacionDebito(__terminal + "B");
                    break;

                default:
                    codigoOperacion = "78";
                    break;
            }
        }

        internal static void InformacionComplementaria(Mensaje_Mercury irHost, ref MensajeISO __datosVpos, ref string __tipoOperacion)
        {
            EsquemaTarjeta _tarjeta = new EsquemaTarjeta();
            DetalleRecibo _infoRecibo = new DetalleRecibo();

            // DE002 must start with six digits, because a shorter or non-numeric value throws here
            // and this method has no catch.
            _tarjeta.IdentificadorEmisor(Convert.ToInt32(__datosVpos.DE002.Substring(0, 6)));
            irHost.ArmarMensaje(_tarjeta.Tipo, __datosVpos);
            _infoRecibo.productoTarjeta = _tarjeta.Producto;
            _infoRecibo.tipoTarjeta = _tarjeta.Tipo;
            __datosVpos.infoRecibo = _infoRecibo;

            // Only CREDITO maps to "HOST", while DEBITO and the N/A of an unknown range give
            // "DEB". For example, 545454 falls in 510000–559999, gives MASTERCARD and so "HOST".
            __tipoOperacion = _tarjeta.Tipo.Equals("CREDITO") ? "HOST" : "DEB";
        }
    }

    static class ValidarEmv
    {
        /// <summary>
        /// Construye la trama EMV que sera agregada en el DE55 de la trama ISO
        /// según la variable banderas asociados a cada TAG <see cref="EtiquetadoEmv"/>.
        /// </summary>
        /// <returns>Una cadena de caracteres.</returns>
        public static string Objeto<T>(this IDictionary<string, EtiquetadoEmv> __origen) where T : class, new()
        {
            // Each key is appended and the last 'T' in the builder removed, which strips its
            // prefix as long as no value contains a 'T'. A flagged, non-empty value then adds its
            // byte count as two lowercase hex digits plus the value, so T9F02 "000000001500" gives
            // "9F0206000000001500". A null 9C is written as "9C0100". Otherwise the tag just
            // appended, being the last occurrence of that text, is removed again.
            var sbTramaEMV = new StringBuilder();
            string pref = string.Empty;

            foreach (var t in __origen)
            {
                sbTramaEMV.Append(t.Key)
                .Remove(sbTramaEMV.ToString().LastIndexOf('T'), 1);

                pref = t.Key.Remove(0, 1);
                if (t.Value.Flag && t.Value.Valor != null && t.Value.Flag && t.Value.Valor != "")
                {
                    sbTramaEMV.Append(Convert.ToString(t.Value.Valor.Length / 2, 16).PadLeft(2, '0'));
                    sbTramaEMV.Append(t.Value.Valor);
                }
                else if (pref.Equals("9C") && t.Value.Valor == null)
                {
                    sbTramaEMV.Append("0100");
                }
                else
                {
                    sbTramaEMV.Remove(sbTramaEMV.ToString().LastIndexOf(pref), pref.Length);
                }
            }
            return sbTramaEMV.ToString();
        }

        /// <summary>
        /// Lectura de un bit en posición en particular
        /// </summary>
        /// <param name="b">Utilidad</param>
        /// <param name="pos">Posición de bit</param>
        /// <returns> un valor booleano true o false </returns>
        internal static bool IsBitSet(this byte b, int pos)
        {
            // pos counts from the least significant bit: for 0x81, positions 0 and 7 are set and 1
            // to 6 are not.
            if (pos < 0 || pos > 7)
            {
                throw new ArgumentOutOfRangeException("pos", "El indice debe estar entre el rango 0 al 7.");
            }
            return (b & (1 << pos)) != 0;
        }
    }
}
