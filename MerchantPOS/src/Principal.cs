/*
 * Coordinates a pinpad transaction in two calls to inicio, linked by the static continuar flag.
 * The first call clears EMV tags, copies the ISO fields it needs, finds a known pinpad among the
 * USB devices and runs the start operation through llamadosPinPad. If a HOST or DEB step answers
 * "00", continuar stays true and the session is left open. The next call then sends the host's
 * authorization and response fields (plus chip data) with the closing code for chip or stripe. All
 * state is static, so every call shares it.
 */
using System.IO.Ports;
using System;
using System.Collections.Generic;
using OpenIsoBanesco;
using MerchantPOS.Comunicacion;
using MerchantPOS.Modo_Captura;
using MerchantPOS.Generalidades_PinPad;
using MerchantPOS.Trazas;

namespace MerchantPOS
{
    public class Principal
    {

        /// <summary>
        /// Created on each first pass for the detected manufacturer and reused in the closing pass.
        /// </summary>
        internal static ConexionUSB comunicacion;
        public static bool financiero { get; set; }
        /// <summary>
        /// Set from DE022. It decides whether the closing pass sends DE055 and which closing code
        /// it uses.
        /// </summary>
        public static bool chip;
        public static string SerialTerminal;
        /// <summary>
        /// Set true only when HOST or DEB returns "00". It is reset before each pinpad exchange and
        /// picks which branch of inicio runs.
        /// </summary>
        public static bool continuar;
        public static RedIso Servidor { get; set; }
        internal static DetalleDispositivos detalles;
        internal static MensajeISO IsoMerchant;
        public static DetalleDispositivos.Fabricante Dispositivo { get; private set; }

        internal static SerialPort puerto;
        /// <summary>
        /// Last pinpad return code, and the value inicio returns. It is "01" when no pinpad port
        /// was found.
        /// </summary>
        private static string resultado;
        /// <summary>
        /// Operation name recorded at the last "00" reply. It is cleared at the start of each
        /// inicio call.
        /// </summary>
        private static string operacionAuxiliar;

        public static bool Reverso;

        /// <summary>
        /// Función principal que se encarga de recibir y direccionar los diferentes mensajes que van dirigidos hacia el Pinpad
        /// </summary>
        public static string inicio(ref Iso8583 msgISO_VPOS, ref string Operacion, ref Modo_Captura.DetalleRecibo infoAdicional, bool __flag)
        {
            string __puerto = string.Empty;
            resultado = string.Empty;
            operacionAuxiliar = string.Empty;
            // When true, a "00" reply does not end the exchange loop, so chained financial steps
            // keep running.
            financiero = __flag;
            if (!continuar)
            {
                detalles = new DetalleDispositivos();
                IsoMerchant = new MensajeISO();
                // A new sale starts with no EMV tags left from the previous card.
                foreach (var __propiedad in typeof(TagEMV).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                    __propiedad.SetValue(null, null, null);

                IsoMerchant.DE003 = msgISO_VPOS[3];
                IsoMerchant.DE004 = msgISO_VPOS[4];
                IsoMerchant.DE041 = msgISO_VPOS[41];
                IsoMerchant.DE054 = msgISO_VPOS[54];
                IsoMerchant.DE056 = msgISO_VPOS[56];

                // Leaves __puerto empty when no USB device matches a configured pinpad id.
                DetallesPuertoUniversal(infoUSB.ObtenerInfoUSB(), ref detalles, ref __puerto);

                comunicacion = new ConexionUSB(detalles.idFabricante);
                Dispositivo = detalles.idFabricante;

                if (!__puerto.Equals(""))
                {
                    puerto = seteo(__puerto);
                    // Starts with the manufacturer's start code. llamadosPinPad changes it by
                    // reference as the pinpad moves through steps.
                    Operacion = detalles.codigoInicio;
                    llamadosPinPad(ref IsoMerchant, ref msgISO_VPOS, ref Operacion);
                    // Empty when no step returned "00". Operacion then keeps the last value left
                    // by the loop.
                    if (!operacionAuxiliar.Equals(""))
                        Operacion = operacionAuxiliar;

                }
                else
                {
                    resultado = "01";
                }
            }
            else
            {
                // Closing pass: the host's DE038 and DE039 go back to the pinpad.
                IsoMerchant.DE038 = msgISO_VPOS[38];
                IsoMerchant.DE039 = msgISO_VPOS[39];
                if (chip)
                {
                    IsoMerchant.DE055 = msgISO_VPOS[55];
                    Operacion = detalles.codigoCierreChip;
                    // ConexionUSB reads this static value: 2 for chip closing, 1 for stripe
                    // closing.
                    ConexionUSB.tipoTexto = 2;
                }
                else
                {
                    ConexionUSB.tipoTexto = 1;
                    Operacion = detalles.codigoCierreBanda;
                }
                llamadosPinPad(ref IsoMerchant, ref msgISO_VPOS, ref Operacion);
                infoAdicional = IsoMerchant.infoRecibo;

                // Because operacionAuxiliar was cleared at the start, a closing pass without any
                // "00" leaves Operacion empty.
                Operacion = operacionAuxiliar;
            }
            return resultado;
        }

        /// <summary>
        /// Función interna que realiza el llamado para captura de tarjetas, mientras la operación se procese por chip
        /// </summary>
        private static void llamadosPinPad(ref MensajeISO mVpos, ref Iso8583 msgISO_VPOS, ref string __operacion)
        {
            // The outer loop handles chained "*" operations. The inner loop exchanges messages
            // while ControlOperaciones says to continue.
            ControlOperaciones control = new ControlOperaciones();
            while (true)
            {
                control.tipoOperacion(__operacion);
                while (control.Seguir)
                {

                    continuar = false;
                    resultado = comunicacion.ConexionPinPad(ref __operacion, ref mVpos, ref puerto, ref msgISO_VPOS);
                    // Re-evaluated because ConexionPinPad can replace the operation name by
                    // reference.
                    control.tipoOperacion(__operacion);
                    switch (resultado)
                    {
                        case "77":
                            // Reply "77" switches to V08. The next exchange runs it if Seguir is
                            // still true.
                            __operacion = "V08"; break;
                        case "00":

                            if (__operacion.Equals("HOST") || __operacion.Equals("DEB"))
                            {
                                // For example, DE022 "051" makes chip true and "021" makes it
                                // false. A field shorter than two characters throws here.
                                chip = msgISO_VPOS[22].ToString().Substring(0, 2) == "05" ? true : false;
                                continuar = true;
                            }
                            operacionAuxiliar = __operacion;
                            if (!financiero)
                            {
                                control.Seguir = false;
                            }

                            break;
                        // Any code other than "00" or "77" ends the inner loop.
                        default: control.Seguir = false; break;

                    }
                }

                // Skips CierreSesion so the port stays open for the closing pass.
                if (continuar) break;

                DetalleDispositivos.CierreSesion(puerto, comunicacion);

                // A "*" prefix on the operation chains a follow-up. Key loading runs only when the
                // Solicitud_CargaPk setting is on. Without key loading the loop ends with the
                // stored operation.
                if (resultado.Equals("00") && !financiero)
                {
                    __operacion = operacionAuxiliar;
                    if (Properties.Settings.Default.Solicitud_CargaPk == true && __operacion.Contains("*"))
                    {
                        LlavesPinPad.comPinPad = comunicacion;
                        LlavesPinPad.portPinPad = puerto;
                        LlavesPinPad.isoMerchant = mVpos;
                        LlavesPinPad.isoToMercury = msgISO_VPOS;
                        // Passes the operation without its "*" and replaces resultado with the key
                        // loading result.
                        resultado = LlavesPinPad.CargaActualizacionLlaves(__operacion.Remove(0, 1));
                        break;
                    }
                    break;
                }

                // After a failure or a financial run, a "*"-prefixed operation is retried without
                // the prefix. "*X" runs again as "X", and the next pass ends because the prefix is
                // gone.
                if (__operacion.Contains("*"))
                {
                    __operacion = __operacion.Remove(0, 1);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Seteo de los puertos USB 
        /// </summary>
        internal static SerialPort seteo(string caption)
        {

            // Only builds the SerialPort with the given port name. Opening it is left to the
            // caller.
            return new SerialPort(caption);

        }

        /// <summary>
        /// Walks the USB list in order and compares each device id with the three configured pinpad
        /// ids by substring. The first match sets the manufacturer and the port, and the search
        /// stops. OperacionInicialPinPad runs even when nothing matched.
        /// </summary>
        public static void DetallesPuertoUniversal(List<infoUSB> lista, ref DetalleDispositivos __dispositivos, ref string __puerto)
        {
            bool __verificaPuerto = false;
            var dispositivos = new Dictionary<string, DetalleDispositivos.Fabricante>{
                {Properties.Settings.Default.idVx810, DetalleDispositivos.Fabricante.Verifone},
                {Properties.Settings.Default.idVx820, DetalleDispositivos.Fabricante.Verifone},
                {Properties.Settings.Default.idIpp320, DetalleDispositivos.Fabricante.Ingenico } };

            foreach (var pintpad in lista)
            {
                if (__verificaPuerto) break;

                foreach (var pinpad in dispositivos)
                {
                    if (pintpad.IdDispositivo.Contains(pinpad.Key))
                    {
                        __dispositivos.idFabricante = pinpad.Value;

                        if (!infoUSB.ambiente.Equals("Unix"))
                        {
                            // Outside Unix the port name sits between the first "(" and ")", so
                            // "USB Serial Device (COM5)" gives "COM5".
                            __puerto = pintpad.IdPuerto.Substring(pintpad.IdPuerto.IndexOf('(') + 1,
                                (pintpad.IdPuerto.IndexOf(')') - (pintpad.IdPuerto.IndexOf('(') + 1)));
                        }
                        else
                        {
                            // On Unix the whole port identifier is used as the port name.
                            __puerto = pintpad.IdPuerto;
                        }

                        __verificaPuerto = true;
                        break;
                    }
                }
            };
            __dispositivos.OperacionInicialPinPad(ref __dispositivos);

        }

    }


}
