/*
 * Turns a status code into a Spanish user message with a support-contact sentence appended.
 */
namespace MerchantPOS.Generalidades_PinPad
{
    using System.Collections.Generic;
    using System.Linq;
    class Excepciones
    {
        public string Concepto(string __id)
        {
            string correo = "De continuar con el inconveniente, por favor contáctenos a través del correo electronico soporte@pagos.example";
            IEnumerable<KeyValuePair<string, string>> ingreso = new Dictionary<string, string>
            {
                { "01", "El pinpad no se encuentra conectado al equipo. Verifique la conexion e intente nuevamente."},
                { "02", "Operación Invalida. Por favor verifique el tipo de transacción solicitada y vuelva a intentar. Estatus => " + __id},
                { "03", "Lo sentimos no se puede ejecutar la operación solicitada, debe reiniciar la aplicación de Caja y Dispositivo. Estatus => " + __id},
            }.Where(i => i.Key.Equals(__id));

            // Keys match ordinally and case-sensitively, so "1", null or any other code gets the
            // generic retry message. Only "02" and "03" echo __id after "Estatus => ".
            if (ingreso.Count() <= 0)
            {
                return "No se pudo procesar la transacción. Por favor intente nuevamente..." + correo;
            }
                        
            return ingreso.First().Value + correo;
        }
    }
}
