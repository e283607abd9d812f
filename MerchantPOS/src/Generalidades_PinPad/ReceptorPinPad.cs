using OpenIsoBanesco;
using MerchantPOS.Modo_Captura;
using MerchantPOS.Trazas;
using System.Collections.Generic;
using System.Linq;

namespace MerchantPOS.Generalidades_PinPad
{
    /// <summary>
    /// Checks a frame read from the pad and passes it to ControladorPinPad.
    /// </summary>
    class ReceptorPinPad
    {
        internal TagEMV __tagemv;
        internal Track __banda;
        private int CaracteresPorLeer;
        private DetalleDispositivos.Fabricante terminal;

        internal ReceptorPinPad(DetalleDispositivos.Fabricante __terminal)
        {
            __tagemv = new TagEMV();
            __banda = new Track();
            // Starts at three characters of message id; IdMensaje sets it back to three on each
            // call and may then change it to 2 or 0 for that frame.
            CaracteresPorLeer = 3;
            terminal = __terminal;
        }

        /// <summary>
        /// Método que convierte la cadena del campo54 o campo55 de entrada en formato hexa a entero concatenado a caracter para enmascarar traza perteneciente al pinpad Verifone
        /// </summary>        
        /// 
        /// <param name="__valor">Traza a evaluar</param>
        internal void TrazaVerix(ref string __valor)
        {
            // The hex text is turned into characters and the leading id characters are removed,
            // leaving the message body.
            __valor = Utilidades.StringHexToIntToChar(__valor).Remove(0, CaracteresPorLeer);
        }

        /// <summary>
        /// Método que concatena a 54 o 55 el código encaso de Verifone, o valida encriptación en codigoRespuesta de 55 en caso de Ingenico
        /// </summary>        
        /// 
        /// <param name="__traza">Traza a evaluar o concatenar</param>
        /// 
        /// <returns>Cadena evaluada o modificada en su exterior</returns>
        internal string IdMensaje(ref string __traza)
        {
            char cod = ' ';
            CaracteresPorLeer = 3;
            string variable = __traza;
            // Frames of four characters or fewer have no id; CaracteresPorLeer becomes 0 and only
            // the code character is returned.
            if (__traza.Length > 4)
            {
                string getTarjeta = __traza.Substring(0, 4);
                switch (terminal)
                {
                    case DetalleDispositivos.Fabricante.BBPos:
                        break;
                    case DetalleDispositivos.Fabricante.Verifone:
                        // Verifone frames not starting with one of these prefixes use a
                        // two-character id, marked with a leading 'V'.
                        if (!getTarjeta.Equals("4330") && !getTarjeta.Equals("4331") && !getTarjeta.Equals("4531") &&
                        !getTarjeta.Equals("4B30") && !getTarjeta.Equals("5A34") &&
                        !getTarjeta.Equals("5A35") && !getTarjeta.Equals("5A39"))
                        {
                            CaracteresPorLeer = 2;
                            cod = 'V';
                        }
                        TrazaVerix(ref __traza);
                        break;
                    case DetalleDispositivos.Fabricante.Ingenico:
                        // Ingenico removes the id in hex, two hex characters per id character.
                        __traza = __traza.Remove(0, CaracteresPorLeer * 2);
                        break;
                }
            }
            else
            {
                CaracteresPorLeer = 0;
            }
            return string.Concat(cod.ToString(), Utilidades.StringHexToIntToChar(variable).Substring(0, CaracteresPorLeer));
        }

        /// <summary>
        /// Método que contiene lista predeterminada para validaciones de diseño de trama y suma de comparación en prueba de encriptación de llaves
        /// </summary>        
        /// 
        /// <param name="__arreglo">Texto en forma de arreglo a validar</param>
        /// 
        /// <returns>Valor entero del recorrido del arreglo de bytes</returns>
        private int ValidaArreglo(int[] __arreglo)
        {
            // Counts how many of the first two bytes are among these values; that many leading
            // bytes are skipped before the checksum check.
            List<int> exitoso = new List<int>() { 2, 4, 6, 15 };
            return exitoso.Intersect(__arreglo).Count();
        }

        /// <summary>
        /// Método que gestiona traza generada por el pinpad para ser recibida por el GUI
        /// </summary>        
        /// 
        /// <param name="traza">Respuesta del mensaje emitido por el pinpad</param>
        /// <param name="__trazaEntrada_VPOS">Trama recibida del pinpad al GUI</param>
        /// <param name="__trazaSalida_VPOS">Trama de salida hacia el pinpad</param>
        /// <param name="__solicitudAdicional">Cadena que indica lo que el pinpad espera recibir al GUI</param>
        /// 
        /// <returns>Resultado de la transacción</returns>
        internal string leerTrazaPinPad(byte[] traza, ref MensajeISO __trazaEntrada_VPOS,
                                        ref OpenIsoBanesco.Iso8583 __trazaSalida_VPOS, ref string __solicitudAdicional)
        {
            // The last byte is the checksum; it is compared with the LRC computed over the
            // remaining frame.
            int checksum = traza[traza.Length - 1],
                validaMensajes = ValidaArreglo(new int[] { traza[0], traza[1] });
            byte[] temporal = new byte[traza.Length - validaMensajes];
            System.Array.Copy(traza, validaMensajes, temporal, 0, traza.Length - validaMensajes);
            string mensaje = System.BitConverter.ToString(temporal).Replace("-", "");

            if (checksum == System.Convert.ToInt32(Utilidades.ValidaLrcRcv(ref mensaje)))
            {
                ControladorPinPad flujo = new ControladorPinPad(IdMensaje(ref mensaje));
                if (!flujo.evaluacionCodigo.Equals("00"))
                {
                    return flujo.evaluacionCodigo;
                }
                return flujo.respuestaOperacion(mensaje, ref __trazaEntrada_VPOS, ref __trazaSalida_VPOS,
                                                          ref __solicitudAdicional, __tagemv, __banda);
            }
            // "09" is returned when the checksum does not match.
            return "09";
        }
    }
}
