/*
 * Builds the byte payloads of device commands: each one is assembled as a single hex string and
 * turned into bytes by Utilidades.HexToByteArray. The constructor prepares display texts that ICA
 * and Mostrar use. CF0 packs settings and prompts, and ICA packs the amount and DE056 of an ISO
 * message. IC1 reduces an authorization response to an event, a result and an approval code. ICA
 * and IC1 both overwrite the static FechaHoraTxn and TLV, so readers see whichever ran last.
 */
using System;
using MerchantPOS.Trazas;

namespace MerchantPOS.Ingenico.iPP320
{
    class ConstruirMensajeIngenico
    {
        /// <summary>
        /// mensaje1 is kept already hex-encoded because ICA concatenates it straight into a hex
        /// payload, while mensaje2 to mensaje4 stay plain text until Mostrar encodes them. RFU is
        /// rewritten by each builder with a run of zeros of the width that command needs.
        /// </summary>
        string mensaje1, mensaje2, mensaje3, mensaje4, RFU;

        public static string FechaHoraTxn { get; set; }
        public static string OperacionesDeValidacion { get; set; }
        public static string TLV { get; set; }

        internal ConstruirMensajeIngenico()
        {
            mensaje1 = Utilidades.StringToHexa("Inserte tarjeta Monto:          ");
            mensaje2 = "  TRANSACCION       COMPLETADA";
            mensaje3 = " Retire Tarjeta";
            mensaje4 = " Terminal Listo               ";
        }

        /// <summary>
        /// Utilizado para inicializar el dispositivo ingenico
        /// </summary>
        /// <param name="__p">Usado para descartar el codigo de funcion <see cref="InicializacionIngenico"/>.</param>
        /// <returns>Un conjunto de datos para la inicializacion del dispositivo Ingenico <see cref="OperacionIngenico"/>.</returns>
        internal byte[] CF0(bool __p)
        {
            if (__p)
            {
                string strCommand = "0937";
                string header = Utilidades.StringToHexa("Bs ");
                string optionOne = "6000F0F040";
                // The eight Op1 settings are joined from bit 7 down to bit 0, so their order here
                // fixes the bit layout, and the result is padded to two hex digits, one byte.
                string optionTwo = Utilidades.BinToHex(Properties.Settings.Default.Op1b7 + Properties.Settings.Default.Op1b6 + Properties.Settings.Default.Op1b5 + Properties.Settings.Default.Op1b4
                                                       + Properties.Settings.Default.Op1b3 + Properties.Settings.Default.Op1b2 + Properties.Settings.Default.Op1b1 + Properties.Settings.Default.Op1b0, 4)
                                                       .PadLeft(2, '0');

                // Convert.ToString(value, 16) gives unpadded lowercase hex, so 30 becomes "1e".
                // Each setting must stay within 0 to 255, because a larger one yields three or
                // more digits and shifts every later field.
                string timeoutFallback = Convert.ToString(Properties.Settings.Default.TimeoutFallback, 16).PadLeft(2, '0'); ;
                string timeoutWaitInsertCard = Convert.ToString(Properties.Settings.Default.TimeoutWaitInsertCard, 16).PadLeft(2, '0');
                string timeoutToCapture = Convert.ToString(Properties.Settings.Default.TimeoutToCapture, 16).PadLeft(2, '0');
                string target = Convert.ToString(Properties.Settings.Default.Target, 16).PadLeft(2, '0');
                string maxTarget = Convert.ToString(Properties.Settings.Default.MaxTarget, 16).PadLeft(2, '0');
                string rfuOpciones = Convert.ToString(0).PadLeft(12, '0');
                string debugControl = Properties.Settings.Default.DebugControl.PadLeft(2, '0');
                // Each prompt is padded to 16 characters and the signature message to 32, so
                // changing a text's length moves every field after it.
                string espera = Utilidades.StringToHexa("Espere...       ");
                string inserteTarjeta = Utilidades.StringToHexa("Inserte Tarjeta ");
                string ingrPIN = Utilidades.StringToHexa("Ingrese PIN:    ");
                string ultIntento = Utilidades.StringToHexa("Ultimo Intento  ");
                string firmaEl = Utilidades.StringToHexa("FIRM.ELECTRONICA   INCORRECTA   ");
                string intentos = Convert.ToString(1).PadLeft(2, '0');
                string optionthree = Utilidades.BinToHex(Properties.Settings.Default.Op2b1 + Properties.Settings.Default.Op2b0, 2)
                                                       .PadLeft(2, '0');
                RFU = Convert.ToString(0).PadLeft(60, '0');

                return Utilidades.HexToByteArray(strCommand + header + optionOne + optionTwo + timeoutFallback + timeoutWaitInsertCard + timeoutToCapture + target + maxTarget
                                                + rfuOpciones + debugControl + espera + inserteTarjeta + ingrPIN + ultIntento +
                                                firmaEl + intentos + optionthree +
                                                RFU);
            }
            return new byte[0];
        }

        internal byte[] LWK(MensajeISO __mensaje)
        {
            // A missing DE056 is replaced by sixteen zero bytes, so the block keeps its fixed
            // length.
            if (__mensaje.DE056 == null)
                return Utilidades.HexToByteArray("00000000000000000000000000000000");
            else
                return Utilidades.HexToByteArray(__mensaje.DE056);
        }

        /// <summary>
        /// Texto picks the text, StringToHexa encodes it and HexToByteArray turns it back, so the
        /// result is the text's characters as bytes.
        /// </summary>
        internal byte[] Mostrar(int ind)
        {
            // El String está en Hexadecimal
            return Utilidades.HexToByteArray(Utilidades.StringToHexa(Texto(ind)));
        }

        internal byte[] OtrasSolicitudes(MensajeISO __mensaje)
        {
            // The amount is left-padded to twelve digits, six bytes, so "1500" is sent as
            // "000000001500".
            return Utilidades.HexToByteArray(__mensaje.DE004.PadLeft(12, '0'));
        }

        /// <summary>
        /// Index 1 gives the completed-transaction text and 2 the remove-card text. Index 3, 0,
        /// negatives and anything above 3 all give mensaje4, and mensaje1 is never returned here.
        /// </summary>
        string Texto(int __p)
        {
            switch (__p)
            {
                case 1: return mensaje2;
                case 2: return mensaje3;
                case 3:
                default: return mensaje4;
            }
        }

        internal byte[] ICA(MensajeISO __mensaje)
        {
            FechaHoraTxn = Utilidades.TiempoTxn();
            string ForeignCardService = 0.ToString().PadLeft(12, '0');
            string ForceOnline = Properties.Settings.Default.ForzarEnLinea.PadLeft(2, '0');
            OperacionesDeValidacion = Utilidades.BinToHex(Properties.Settings.Default.OpVb1 + Properties.Settings.Default.OpVb0, 2).PadLeft(2, '0');
            RFU = Convert.ToString(0).PadLeft(62, '0');

            // The leading 002E is the byte count of the tag ids after it: eight one-byte and
            // nineteen two-byte tags make 46, or 0x2E, so adding or removing a tag means updating
            // it.
            TLV = "002E9F395F245F348A5F2A578284959A9B9C9F029F039F099F109F1A9F1E9F269F279F339F349F359F369F379F409F41";

            string MountSign = "03"; //Longitud del Campo
            string MountSignDecimal = "01"; //Longitud del Campo
            string MountUtlDecimal = "16"; //Longitud del Campo

            // C# concatenation treats a null string as empty, so a null DE056 drops out here
            // instead of being zero-filled as in LWK.
            return Utilidades.HexToByteArray(mensaje1 + FechaHoraTxn + __mensaje.DE004 + ForeignCardService + ForceOnline + OperacionesDeValidacion + RFU + TLV +
                                             MountSign + MountSignDecimal + MountUtlDecimal + __mensaje.DE056);
        }

        internal byte[] IC1(MensajeISO __mensaje)
        {
            TAGS Tag_ResultadoTransaccion = TAGS.T4F;
            string Evento = "00";
            // Only "00" unpacks DE055. "90" gives event "01", "91", "96" and "97" give "02", and
            // every other code keeps "00".
            switch (__mensaje.DE039)
            {
                case "00":
                    if (__mensaje.DE055 != null && __mensaje.DE055 != "")
                    {
                        // The chip data is prefixed with its length as three decimal digits, so an
                        // 84-character DE055 is passed as "084" followed by the data.
                        TagEMV.DesgloseChip(0, __mensaje.DE055.Length.ToString().PadLeft(3, '0') + __mensaje.DE055, ref Tag_ResultadoTransaccion, 'V');
                    }
                    break;
                case "90":
                    Evento = "01";
                    break;
                case "91":
                case "96":
                case "97":
                    Evento = "02";
                    break;
                default:
                    break;
            }

            // Any code other than "00" is sent as "XX", so all declines look alike in the payload.
            // A null DE039 throws at this Equals.
            string ResultadoTxn = Utilidades.StringToHexa(__mensaje.DE039.Equals("00") ? __mensaje.DE039 : "XX");
            FechaHoraTxn = Utilidades.TiempoTxn();
            RFU = "0".PadLeft(64, '0');
            // 0009 counts four two-byte tags and one one-byte tag.
            TLV = "00099F269F27959F369F41";
            // A missing DE038 becomes six '0' characters, which keeps that field six bytes wide.
            return Utilidades.HexToByteArray(Evento + ResultadoTxn + Utilidades.StringToHexa(__mensaje.DE038 == null ? "000000" : __mensaje.DE038) + FechaHoraTxn + RFU + TLV);
        }
    }
}
