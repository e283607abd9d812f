using MerchantPOS.Comunicacion;
using MerchantPOS.Trazas;

namespace MerchantPOS.Generalidades_PinPad
{
    /// <summary>
    /// Builds pin pad frames through one shared Mensaje_PinPad, so each call overwrites the fields
    /// set by the previous one.
    /// </summary>
    class Metodos
    {
        Mensaje_PinPad construir;

        /// <summary>
        /// Constructor que instancia el constructor de Mensaje_PinPad
        /// </summary>
        internal Metodos()
        {
            construir = new Mensaje_PinPad();
        }

        /// <summary>
        /// Método que construye la trama de las funciones del pinpad
        /// </summary>        
        /// 
        /// <param name="p1">Cabecera (false = sin cabecera, true = con cabecera)</param>
        /// <param name="p2">Código de identificación del mensaje</param>
        /// <param name="p4">Si comumicación contiene únicamente 2 campos (false = con datos, true = sin datos)</param>
        /// <param name="p5">Atributo utilizado para identificar las funciones del pinpad</param>
        /// <param name="__codigo">Código asociado a la funcionalidad del pinpad</param>
        /// <param name="__metodo">Bytes pertenecientes a la trama</param>
        /// 
        /// <returns>Arreglo de bytes con la trama del pinpad</returns>
        internal byte[] Funciones_PinPad(bool p1, string p2, string p3, bool p4, char p5, string __codigo, byte[] __metodo)
        {
            construir.Cabecera = p1;
            construir.InicioMensaje = p2;
            construir.FinMensaje = p3;
            construir.SinDatos = p4;
            construir.Terminal = p5;
            // The command code is sent as its ASCII bytes.
            construir.Tipo = Utilidades.HexToByteArray(Utilidades.StringToHexa(__codigo));
            construir.Data = __metodo;

            return construir.Mensaje_de_Solicitud();
        }
    }
}
