using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using MerchantPOS.Generalidades_PinPad;
using MerchantPOS.Comunicacion;
using MerchantPOS.Trazas;
using MerchantPOS.Properties;

namespace MerchantPOS.Generalidades_PinPad
{
    /// <summary>
    /// Holds the per-make command codes for a pin pad and drives the utility operations (connection
    /// test, clean, restart, serial, key loads) over a serial port.
    /// </summary>
    public class DetalleDispositivos
    {
        internal Fabricante idFabricante;

        public enum Fabricante
        {
            BBPos,
            Ingenico,
            NewPOS,
            Verifone
        }

        internal string codigoInicio,
                        codigoCierreChip,
                        codigoCierreBanda,
                        codigoLimpiar,
                        reiniciarPinPad;

        private string codigoConexPinPad;

        /// <summary>
        /// These are static, so every instance shares them; each constructor call replaces the port
        /// and both ISO messages for all instances.
        /// </summary>
        private static SerialPort puerto;
        private static MensajeISO isoMerchant;
        private static OpenIsoBanesco.Iso8583 isoMultiComercio;
        private ConexionUSB comPinPad;

        private string idOperacion,
                       idPuerto,
                       respuesta,
                       codigoClave,
                       llaveTrabajo;

        /// <summary>
        /// Constructor que inicializa el puerto serial y los mensajes ISO
        /// </summary>
        public DetalleDispositivos()
        {
            puerto = new SerialPort();
            isoMerchant = new MensajeISO();
            isoMultiComercio = new OpenIsoBanesco.Iso8583();

            idOperacion = string.Empty;
            idPuerto = string.Empty;
            respuesta = string.Empty;
        }

        /// <summary>
        /// Método que contiene la definición de las trazas a los pinpads Verifone e Ingenico
        /// </summary>        
        /// 
        /// <param name="__detalles">Objeto instanciado que guarda las trazas del pinpad</param>
        internal void OperacionInicialPinPad(ref DetalleDispositivos __detalles)
        {
            // The static fabricante is set before the lookup so the key-loading code reads the
            // same make the filter below uses.
            LlavesPinPad.fabricante = __detalles.idFabricante;

            // Only Verifone and Ingenico have code sets; for BBPos or NewPOS the filtered list is
            // empty and __detalles is left unchanged.
            List<KeyValuePair<Fabricante, DetalleDispositivos>> comunicacionLista =
                new Dictionary<Fabricante, DetalleDispositivos>()
                {
                    {                                                                    
                        Fabricante.Verifone,
                        new DetalleDispositivos()
                        {
                            codigoInicio = Principal.financiero ? Settings.Default.idInicioVx : "V06",
                            codigoCierreChip = "E03",
                            codigoCierreBanda = "Z3",
                            codigoConexPinPad = "V11",
                            codigoLimpiar = "Z3",
                            reiniciarPinPad = "C03",
                            codigoClave = "E06",
                            llaveTrabajo = "V08"
                        }
                    },
                    {
                        Fabricante.Ingenico,
                        new DetalleDispositivos
                        {
                            codigoInicio = Principal.financiero ? Settings.Default.idInicioIg : "CF0",
                            codigoCierreChip = "IC1",
                            codigoCierreBanda = "DSP",
                            codigoConexPinPad = "CF1",
                            codigoLimpiar = "RMV",
                            reiniciarPinPad = " ",
                            codigoClave = "KEY",
                            llaveTrabajo = "LWK"
                        }
                    }
                }.Where(l => l.Key.Equals(LlavesPinPad.fabricante)).ToList();

            // The filter leaves at most one entry, so this loop replaces __detalles once with the
            // fresh code set and copies the make onto it.
            foreach (var c in comunicacionLista.Select(l => new { l.Key, l.Value }))
            {
                __detalles = c.Value;
                __detalles.idFabricante = c.Key;
            }
        }

        /// <summary>
        /// Método que cierra conexión paralela a la inicial
        /// </summary>        
        /// 
        /// <param name="__port">Puerto serial en el cual se transmitirán las trazas al pinpad</param>
        /// <param name="__comunicacion">Conexión utilizada en la transmisión con el pinpad</param>
        internal static void CierreSesion(SerialPort __port, ConexionUSB __comunicacion)
        {
            // Only Verifone gets a closing "Z1" command, sent after a 300 ms pause, before the
            // port is closed; other makes only close the port.
            if (LlavesPinPad.fabricante.Equals(Fabricante.Verifone))
            {
                Thread.Sleep(300);
                string codigo = "Z1";
                __comunicacion.ConexionPinPad(ref codigo, ref isoMerchant, ref __port, ref isoMultiComercio);
            }
            __port.Close();
        }

        /// <summary>
        /// Método que retorna la respuesta a la operación solicitada por el pinpad
        /// </summary>        
        /// 
        /// <param name="__solicitud">Código de solicitud generado automáticamente por el pinpad</param>
        /// 
        /// <returns>Cadena con el código correspondiente al requerimiento del pinpad</returns>
        internal string CodigoOperacionDebito(string __solicitud)
        {
            // An unknown request code leaves respuesta unchanged, so the previous reply held by
            // this instance is returned.
            switch (__solicitud)
            {
                case "VB":
                    respuesta = "Z62";
                    break;
                case "VC":
                    respuesta = "E02";
                    break;
                case "IB":
                    respuesta = "PIN";
                    break;
            }
            return respuesta;
        }

        /// <summary>
        /// Recibe la respuesta de la limpieza del dispositivo
        /// </summary>
        /// 
        /// <returns>True si el procedimiento fue satisfactorio, false si existió error</returns>
        public bool LimpiarDispositivo()
        {
            // Any reply other than "00", including an empty one when no port is found, counts as
            // failure.
            if (!UtilsDispositivo(2).Equals("00"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Recibe la respuesta de la prueba de conexión realizada al dispositivo
        /// </summary>
        /// 
        /// <returns>True si el procedimiento fue satisfactorio, false si existió error</returns>
        public bool PruebaConexion()
        {
            if (!UtilsDispositivo(0).Equals("00"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Método que obtiene las operaciones entre GUI y pinpad
        /// </summary>        
        /// 
        /// <param name="__solicitud">Entero que determina operación del pinpad a ejecutar</param>
        /// 
        /// <returns>Cadena con el resultado de la operación delegada</returns>
        private string UtilsDispositivo(int __solicitud)
        {
            // A fresh DetalleDispositivos is filled by the port lookup; constructing it also
            // replaces the shared static port and ISO messages.
            DetalleDispositivos detalles = new DetalleDispositivos();
            // financiero is forced to false so the start codes are the fixed "V06"/"CF0" values,
            // not the configured ones.
            Principal.financiero = false;
            Principal.DetallesPuertoUniversal(infoUSB.ObtenerInfoUSB(), ref detalles, ref idPuerto);
            // With no port found nothing is sent and an empty respuesta is returned.
            respuesta = string.Empty;
            if (!idPuerto.Equals(string.Empty))
            {
                puerto = Principal.seteo(idPuerto);
                comPinPad = new ConexionUSB(detalles.idFabricante);
                // This pre-selection is overwritten by the switch for 0 to 5; it only survives for
                // other request numbers.
                idOperacion = __solicitud.Equals(0) ? detalles.codigoConexPinPad : detalles.codigoInicio;
                switch (__solicitud)
                {
                    case 0:
                        idOperacion = detalles.codigoConexPinPad;
                        break;
                    case 1:
                        idOperacion = detalles.codigoInicio;
                        break;
                    case 2:
                        idOperacion = detalles.codigoLimpiar;
                        break;
                    case 3:
                        idOperacion = detalles.reiniciarPinPad;
                        break;
                    // Request 4 sends the key command code; 5 also copies the stored working key
                    // into field 56 before sending.
                    case 4:
                        idOperacion = detalles.codigoClave;
                        break;
                    case 5:
                        idOperacion = detalles.llaveTrabajo;
                        isoMerchant.DE056 = LlavesPinPad.llaveWk;
                        break;
                    default:
                        break;
                }
                respuesta = comPinPad.ConexionPinPad(ref idOperacion, ref isoMerchant, ref puerto, ref isoMultiComercio);
                System.Console.WriteLine(respuesta);
                // The session is closed after each request, and the 500 ms pause gives the pad
                // time before the next command.
                CierreSesion(puerto, comPinPad);
                System.Threading.Thread.Sleep(500);
            }
            return respuesta;
        }

        /// <summary>
        /// Método que inicia conexión con pinpad y gestiona número serial del mismo
        /// </summary>
        /// 
        /// <returns>Cadena con el número serial del pinpad</returns>
        public string NumeroSerialTerminal()
        {
            if (!UtilsDispositivo(1).Equals("00"))
            {
                // On failure returns ten zeros, "0000000000", in place of a serial.
                return "0".PadRight(10, '0');
            }
            return Principal.SerialTerminal;
        }

        /// <summary>
        /// Metodo que realiza acción de reinicio de pinpad y los valida
        /// </summary>        
        /// 
        /// <param name="__indicador">Indicador que determina el cierre de puerto serial</param>
        /// 
        /// <returns>True, si acción fue satisfactoria. False, en caso contrario</returns>
        internal bool ReiniciarPinPad(bool __indicador)
        {
            // When true, the session held by Principal is closed first so the restart does not
            // compete with it for the port.
            if (__indicador)
                CierreSesion(Principal.puerto, Principal.comunicacion);
            if (!UtilsDispositivo(3).Equals("00"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Método que gestiona creación de lista PublicKey y actualización de la misma en pinpad
        /// </summary>
        /// 
        /// <returns>Cadena respuesta código generado en proceso de carga de llave al pinpad</returns>
        public string Capk()
        {
            // detalles1 is published to Principal before the lookup fills it; the lookup may
            // replace the reference, so the closing-band code is copied again below.
            DetalleDispositivos detalles1 = new DetalleDispositivos();
            Principal.detalles = detalles1;
            Principal.financiero = false;
            Principal.DetallesPuertoUniversal(infoUSB.ObtenerInfoUSB(), ref detalles1, ref idPuerto);
            // If no port is found, portPinPad keeps its earlier value and the key load still runs
            // on it.
            if (!idPuerto.Equals(string.Empty))
            {
                LlavesPinPad.portPinPad = Principal.seteo(idPuerto);
            }
            Principal.detalles.codigoCierreBanda = detalles1.codigoCierreBanda;
            LlavesPinPad.comPinPad = new MerchantPOS.Comunicacion.ConexionUSB(detalles1.idFabricante);
            return LlavesPinPad.CargaActualizacionLlaves(detalles1.codigoClave);
        }

        /// <summary>
        /// Método que gestiona información de actualización de LlaveTrabajo en pinpad
        /// </summary>
        /// 
        /// <returns>Cadena respuesta código generado en proceso de carga al pinpad</returns>          
        public string LlaveTrabajo()
        {
            return UtilsDispositivo(5);
        }
    }
}
