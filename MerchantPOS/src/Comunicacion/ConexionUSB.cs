/*
 * Runs one request and reply exchange with a PinPad over a serial port. ConexionPinPad has
 * ControladorPinPad build the outgoing frame and opens the port through Conexion. It then loops,
 * writing dataPinPadSnd and reading the acknowledgement and reply, until seguirProceso turns
 * false, and writes the last frame once more after the loop. The port, interaccionPP, intentos and
 * control are static, so every instance and call shares them; control is created only by the
 * constructor, and infoUSB.ambiente is set only by infoUSB.ObtenerInfoUSB, so both must run before
 * an acknowledgement is handled. Results are two-character codes in interaccionPP.codigoRespuesta,
 * and "00" means the exchange can continue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Management;
using System.Threading;
using MerchantPOS.Generalidades_PinPad;
using MerchantPOS.Trazas;
using OpenIsoBanesco;

/// <summary>
/// Clase de conexión hacia el PinPaD
/// </summary>
namespace MerchantPOS.Comunicacion
{
    internal class ConexionUSB
    {
        /// <summary>
        /// Objeto de tipo Serial Port
        /// </summary>
        static SerialPort puertoCom;

        /// <summary>
        /// Parámetro que recibe la operación con la que se inicio la conexión con el PinPad
        /// </summary>
        static string operacionSolicitada;

        /// <summary>
        /// Id del proveedor que atiende el PinPad
        /// </summary>
        internal static DetalleDispositivos.Fabricante idProveedor { get; set; }

        /// <summary>
        /// State of the exchange in progress, recreated at the start of each ConexionPinPad call.
        /// </summary>
        static InteraccionPinPad interaccionPP { get; set; }

        static ControladorPinPad solicitudVpos { get; set; }

        /// <summary>
        /// Cantidad de intentos que se han realizado para completar una transacción con el PinPad
        /// </summary>
        static int intentos { get; set; }

        /// <summary>
        /// Per-operation settings: Condicion, Espera, Datos, EsperaAdicional and MismoPuerto are
        /// read only after tipoOperacion has been called with the operation.
        /// </summary>
        static ControlOperaciones control { get; set; }

        /// <summary>
        /// Id del texto o imagen que se mostrará en el publicitario del PinPad
        /// </summary>
        internal static int tipoTexto { get; set; }

        /// <summary>
        /// Constructor de la clase de conexión hacia el PinPaD
        /// </summary>
        /// <param name="idFabricante">Id del proveedor que atiende el PinPaD</param>
        public ConexionUSB(DetalleDispositivos.Fabricante idFabricante)
        {
            // These are static fields, so creating a new instance replaces the maker and
            // controller for every instance.
            idProveedor = idFabricante;
            control = new ControlOperaciones();
        }

        /// <summary>
        /// Método que recibe como parámetro la solicitūd que se realizara al PinPad para determinar el estado de la conexión
        /// </summary>
        /// <param name="operacionSolicitada">Solicitud a la que se le determinará el codigo de respuesta de la conexión</param>
        private static string Conexion(string operacionSolicitada)
        {
            // Loads the settings first, so that MismoPuerto reflects this operation when the port
            // is already open.
            control.tipoOperacion(operacionSolicitada);
            string __codRsp;

            if (!puertoCom.IsOpen)
            {
                puertoCom.Close();
                // The port is configured only while closed, with fixed settings: 1200 baud, no
                // parity, 8 data bits, 1 stop bit, 5-second read and write timeouts, ASCII text.
                puertoCom.BaudRate = 1200;
                puertoCom.Parity = (Parity)Enum.Parse(typeof(Parity), "None", true);
                puertoCom.DataBits = int.Parse("8".ToUpperInvariant());
                puertoCom.StopBits = (StopBits)(Enum.Parse(typeof(StopBits), "1", true));
                puertoCom.WriteTimeout = 5000;
                puertoCom.ReadTimeout = 5000;
                puertoCom.Encoding = System.Text.Encoding.ASCII;
                try
                {
                    puertoCom.Open();
                    __codRsp = "00";
                }
                catch (UnauthorizedAccessException)
                {
                    __codRsp = "03";
                }
                catch (ArgumentException)
                {
                    __codRsp = "04";
                }
                catch (System.IO.IOException)
                {
                    __codRsp = "04";
                }
            } else
            {
               	// An already open port is reused ("00") only when control.MismoPuerto allows it;
               	// otherwise the call returns "05" without touching the port.
               	if (!control.MismoPuerto) return "05";
               	return "00";
            }
            // Codes: "00" opened, "03" access denied (port held elsewhere), "04" invalid or
            // unavailable port, or invalid settings.
            return __codRsp;
        }

        /// <summary>
        /// Writes the whole buffer and maps the listed exceptions to codes ("C5", "C6" after the
        /// 5-second write timeout, "C9", "06"); any code other than "00" makes the caller end its
        /// loop.
        /// </summary>
        private static string Escribir(Byte[] __trazaEnviar)
        {
            // Adds a 1300 ms pause before every write when both the Solicitud_CargaPk setting and
            // Principal.financiero are true.
            if (Properties.Settings.Default.Solicitud_CargaPk && Principal.financiero) Thread.Sleep(1300);

            try
            {
                puertoCom.Write(__trazaEnviar, 0, __trazaEnviar.Length);
                return "00";
            }
            catch (ArgumentNullException)
            {
                return "C5";
            }
            catch (TimeoutException)
            {
                return "C6";
            }
            catch (InvalidOperationException)
            {
                return "C9";
            }
            catch (NullReferenceException)
            {
                return "06";
            }
        }

        /// <summary>
        /// Busy-waits until at least __data bytes are buffered (returns false) or __tiempo ms pass
        /// (returns true). On timeout it sets code "07", queues frame "0604" and stops the
        /// exchange. With __data 0 it returns false at once.
        /// </summary>
        private static bool SolicitudExpirada(int __tiempo, int __data)
        {
            if (Properties.Settings.Default.ActivarTrazas) Console.WriteLine("TIEMPO ESPERA = > " + __tiempo);
            bool __rsp = false;

            Stopwatch __espera = new Stopwatch();
            __espera.Start();
            while (!__rsp)
            {
                if (puertoCom.BytesToRead >= __data) break;
                if (__espera.ElapsedMilliseconds >= __tiempo)
                {
                    if (Properties.Settings.Default.ActivarTrazas) Console.WriteLine("SUPERO TIEMPO = > " + __tiempo + " -> " + __espera.ElapsedMilliseconds);
                    interaccionPP.codigoRespuesta = "07";
                    interaccionPP.dataPinPadSnd = Utilidades.HexToByteArray("0604");
                    interaccionPP.seguirProceso = false;
                    __rsp = true;
                }
            }
            return __rsp;
        }

        private static void Recibir(string operacionSolicitada, bool __validarAckPinpad)
        {
            // Waits up to 2.5 s for one byte, even when that byte will not be read.
            if (!SolicitudExpirada(2500, 1))
            {
                // The byte is formatted in decimal, padded to two digits: byte 6 gives "06" and
                // byte 21 gives "21". When intentosRcv is false nothing is read and "15" is used
                // instead.
                ValidacionEntrada(( __validarAckPinpad ? puertoCom.ReadByte().ToString().PadLeft(2, '0') : "15"), operacionSolicitada, false);
            }
        }

        /// <summary>
        /// Stores the code and turns it into the next frame by parsing it as hex, so "06" becomes
        /// the single byte 0x06. Codes coming from the reply parser (__rspControlador true) skip
        /// the switch and end the exchange.
        /// </summary>
        private static void ValidacionEntrada(string __respuestaAck, string operacionSolicitada, bool __rspControlador)
        {
            interaccionPP.codigoRespuesta = __respuestaAck;
            interaccionPP.dataPinPadSnd = Utilidades.HexToByteArray(__respuestaAck);
            if (__rspControlador)
		              RespuestaControlador(interaccionPP.codigoRespuesta);
            else
            {
	            	if (Properties.Settings.Default.ActivarTrazas) Console.WriteLine("RSP ACK = > " + __respuestaAck);
            	switch (__respuestaAck)
            	{
            			case "06":
            				control.tipoOperacion(operacionSolicitada);
            				// An accepted acknowledgement becomes "00", and control.Condicion
            				// decides whether the loop continues.
            				interaccionPP.codigoRespuesta = "00";
            				interaccionPP.seguirProceso = control.Condicion;
            				// On Unix, when EsperaAdicional is set, the wait before reading the
            				// reply is doubled.
            				if (infoUSB.ambiente.ToString().Equals("Unix") && control.EsperaAdicional) control.Espera *= 2;
            				Thread.Sleep(Convert.ToInt32(control.Espera));
            				
            				// An operation that ends and expects no data queues the single byte
            				// 0x04, which ConexionPinPad writes after its loop.
            				if (!interaccionPP.seguirProceso && control.Datos == 0)
            				{
            					interaccionPP.dataPinPadSnd = Utilidades.HexToByteArray("04");
            				} else
            				{
            					// Waits up to 25 s for control.Datos bytes, then reads everything
            					// buffered, which may be more than Datos.
            					if (!SolicitudExpirada(25000, control.Datos))
            					{
            						interaccionPP.dataPinPadRcv = new Byte[puertoCom.BytesToRead];
            						puertoCom.Read(interaccionPP.dataPinPadRcv, 0, interaccionPP.dataPinPadRcv.Length);
            						if (Properties.Settings.Default.ActivarTrazas) Console.WriteLine(operacionSolicitada + " RSP => " + BitConverter.ToString(interaccionPP.dataPinPadRcv).Replace("-", ""));
            						// For Z62, a one-byte reply is reported as "77" and ends the
            						// exchange.
            						if ((interaccionPP.dataPinPadRcv.Length == 1) && (operacionSolicitada.Equals("Z62")))
            						{
            							interaccionPP.codigoRespuesta = "77";
            							interaccionPP.seguirProceso = false;
            						}
            					}
            				}
            				break;
            			case "15": case "21":
            				// intentos starts at 1, so the third failure ends the exchange with
            				// "08". Trace for "15": the count goes 1→2 and then 2→3, and the next
            				// pass gives up.
            				if (intentos == 3)
		            			{
		            				interaccionPP.dataPinPadSnd = Utilidades.HexToByteArray("04");
		            				interaccionPP.seguirProceso = false;
		            				interaccionPP.codigoRespuesta = "08";
		            			}
            				else
            				{
            					// For "21", the code and the 0x21 frame set above are left as they
            					// are.
            					if (__respuestaAck == "15")
            					{
            						interaccionPP.codigoRespuesta = "00";
            						// Queues bytes 0x06 0x15 and clears intentosRcv, so later
            						// passes skip reading the byte and are counted as "15" again
            						// until the limit.
            						interaccionPP.dataPinPadSnd = Utilidades.HexToByteArray("06" + __respuestaAck);
            						Thread.Sleep(175);
            						interaccionPP.intentosRcv = false;
            					}
            					intentos++;
            				}
            				break;
            			default:
            				// Any other byte ends the exchange with frame "0604", because the code
            				// is not "00".
            				RespuestaControlador(interaccionPP.codigoRespuesta);
            				break;
            	}
            }
        }

        private static void RespuestaControlador(string __codigo)
        {
            // "00" queues 0x06; any other code queues 0x06 0x04. Either way the loop stops.
            interaccionPP.dataPinPadSnd = Utilidades.HexToByteArray(__codigo.Equals("00") ? "06" : "0604");
            interaccionPP.seguirProceso = false;
            Thread.Sleep(100);
        }

        /// <summary>
        /// p1 is in and out: it is replaced by idCierrePinPad or idColeccion when those are
        /// non-empty. puerto becomes the shared static port. Both ISO messages go to the frame
        /// builder and the reply parser. The method returns the final code.
        /// </summary>
        internal string ConexionPinPad(ref string p1, ref MensajeISO __trazaEntrada_VPOS, ref SerialPort puerto, ref Iso8583 __trazaSalida_VPOS)
        {
            string idColeccion = string.Empty;
            interaccionPP = new InteraccionPinPad();
            operacionSolicitada = p1;
            puertoCom = puerto;
            solicitudVpos = new ControladorPinPad(operacionSolicitada);
            // If the controller rejects the operation, its code is returned and the port is never
            // opened.
            if (solicitudVpos.evaluacionCodigo.Equals("00"))
            {
                solicitudVpos.texto = tipoTexto;
                interaccionPP.dataPinPadSnd = solicitudVpos.solicitudOperacion(__trazaEntrada_VPOS);
				// Only the caller's p1 changes; the operation used for this exchange stays the one
				// received.
				if (solicitudVpos.idCierrePinPad != "") p1 = solicitudVpos.idCierrePinPad;
                interaccionPP.codigoRespuesta = Conexion(operacionSolicitada);
            }
            else interaccionPP.codigoRespuesta = solicitudVpos.evaluacionCodigo;

            if (interaccionPP.codigoRespuesta == "00")
            {
                // The retry count restarts with each exchange.
                intentos = 1;
                while (interaccionPP.seguirProceso)
                {
                	if (Properties.Settings.Default.ActivarTrazas) Console.WriteLine(operacionSolicitada + " REQ => " + BitConverter.ToString(interaccionPP.dataPinPadSnd).Replace("-", ""));
                    // E03 frames are printed whether or not ActivarTrazas is set.
                    if (operacionSolicitada.Equals("E03")) Console.WriteLine("Cierre EMV => " + BitConverter.ToString(interaccionPP.dataPinPadSnd).Replace("-", ""));
                    interaccionPP.codigoRespuesta = Escribir(interaccionPP.dataPinPadSnd);
                    if (interaccionPP.codigoRespuesta == "00")
                    {
                        Recibir(operacionSolicitada, interaccionPP.intentosRcv);
                        if (Properties.Settings.Default.ActivarTrazas) Console.WriteLine("RSP COD = > " + interaccionPP.codigoRespuesta);

                        if (interaccionPP.seguirProceso && interaccionPP.codigoRespuesta == "00")
                        {
                            ReceptorPinPad __pinpadRsp = new ReceptorPinPad(idProveedor);
							// Replies of 4 bytes or fewer are not parsed, and the loop continues,
							// resending the 0x06 frame set during acknowledgement handling.
							if (interaccionPP.dataPinPadRcv.Length > 4)
							{
								// Passing true routes the parser's code straight to
								// RespuestaControlador, so a parsed reply always ends the loop.
								ValidacionEntrada(__pinpadRsp.leerTrazaPinPad(interaccionPP.dataPinPadRcv, ref __trazaEntrada_VPOS, ref __trazaSalida_VPOS, ref idColeccion), idColeccion, true);
							}
							if (Properties.Settings.Default.ActivarTrazas) Console.WriteLine("SOL ADD = > " + idColeccion);
										
							if (idColeccion != "") p1 = idColeccion;
                            // Clears the buffer so a later pass does not parse the same reply
                            // again.
                            interaccionPP.dataPinPadRcv = new Byte[0];
                        }
                    } else
                    {
                    	// A failed write ends the loop and keeps the write's error code as the
                    	// result.
                    	interaccionPP.seguirProceso = false;
                    }
                }
                // Sends the closing frame left by the last pass. Its result is ignored, so the
                // returned code does not change.
                Escribir(interaccionPP.dataPinPadSnd);
            }
            return interaccionPP.codigoRespuesta;

        }
    }

    /// <summary>
    /// Mutable state of one exchange: the next frame, the last reply, the current code, whether to
    /// continue, and whether to read the acknowledgement byte.
    /// </summary>
    class InteraccionPinPad
    {
        public Byte[] dataPinPadSnd { get; set; }
        public Byte[] dataPinPadRcv { get; set; }
        public string codigoRespuesta { get; set; }
        public bool seguirProceso { get; set; }
        /// <summary>
        /// When false, Recibir uses "15" instead of reading the byte.
        /// </summary>
        public bool intentosRcv { get; set; }

        public InteraccionPinPad()
        {
            codigoRespuesta = String.Empty;
            seguirProceso = true;
            intentosRcv = true;
            dataPinPadRcv = new Byte[0];
        }

    }

    public class infoUSB
    {
        /// <summary>
        /// Set by ObtenerInfoUSB and read in ValidacionEntrada to choose the Unix wait rule.
        /// </summary>
        public static string ambiente { get; private set; }
        public string IdDispositivo { get; private set; }
        public string Descripcion { get; private set; }
        public string IdPuerto { get; private set; }

        public infoUSB(String deviceID, String description, String caption)
        {
            this.IdDispositivo = deviceID;
            this.Descripcion = description;
            this.IdPuerto = caption;
        }


        /// <summary>
        /// On Unix it returns exactly one entry, built from settings. Elsewhere it returns one
        /// entry for each Plug and Play device whose caption contains "(COM".
        /// </summary>
        public static List<infoUSB> ObtenerInfoUSB()
        {
            List<infoUSB> usbs = new List<infoUSB>();
            ambiente = Environment.OSVersion.Platform.ToString();

            if (ambiente.Equals("Unix"))
            {
                string deviceId = string.Empty;
                // An unrecognised ModeloPinPad leaves the device id empty.
                switch (Properties.Settings.Default.ModeloPinPad)
                {
                    case "Vx810":
                        deviceId = Properties.Settings.Default.idVx810;
                        break;
                    case "Vx820":
                        deviceId = Properties.Settings.Default.idVx820;
                        break;
                    case "iPP320":
                        deviceId = Properties.Settings.Default.idIpp320;
                        break;
                }
                // The description is the literal "1", and the port name comes from PuertoUnix.
                usbs.Add(new infoUSB(deviceId, "1", Properties.Settings.Default.PuertoUnix));
            } else
            {
                ManagementObjectCollection devices;
                using (ManagementObjectSearcher USBDevices = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption like '%(COM%'"))
                {
                    devices = USBDevices.Get();
                }

                foreach (ManagementBaseObject device in devices)
                {
                    usbs.Add(new infoUSB((string)device.GetPropertyValue("DeviceID"), (string)device.GetPropertyValue("Description"), (string)device.GetPropertyValue("Caption")));
                }
                // The collection is disposed only after every device has been copied into the
                // list.
                devices.Dispose();
            }
            return usbs;
        }
    }
}
