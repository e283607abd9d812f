/*
 * Turns status codes from the pinpad and the capture flow into Spanish messages for the user.
 * Numeric codes go through Genericos. Two-character codes go through statusOperacionVx. Both can
 * include the account type and the text fragments set by the constructor. The type-taking
 * constructor is the one that fills those fragments. After the parameterless one they stay null,
 * and C# concatenation treats null as empty, so the messages that use them lose that text.
 */
using System.Collections.Generic;
using System.Linq;

namespace MerchantPOS
{
    class Excepciones
    {
        /// <summary>
        /// Printed by name in the debit failure message (27) and the account mismatch message (39).
        /// It defaults to Ahorro when the parameterless constructor is used.
        /// </summary>
        private Objetos.TipoCuenta tipoCuenta;

        /// <summary>
        /// Texto2 and Texto3 are spliced into several messages below. Texto3 is the contact
        /// sentence appended to reading errors.
        /// </summary>
        private string Texto1;
        private string Texto2;
        private string Texto3;
        /// <summary>
        /// Stores the account type and fills the fragments that Genericos and statusOperacionVx
        /// concatenate into their results.
        /// </summary>
        public Excepciones(Objetos.TipoCuenta tipoCuenta)
        {
            this.tipoCuenta = tipoCuenta;
            Texto1 = "Lo sentimos no se puede procesar la operación solicitada. ";
            Texto2 = "ERROR DE LECTURA CON LA TARJETA CHIP. Estatus => ";
            Texto3 = "De continuar con el inconveniente, por favor contáctenos a través del correo electronico soporte@pasarela.example";

        }

        /// <summary>
        /// Leaves tipoCuenta at its default (Ahorro) and the three text fields null.
        /// </summary>
        public Excepciones()
        {
        }

        /// <summary>
        /// Many codes share one text. Most error texts end in "Estatus =&gt; " plus the code so the
        /// user can report it. For example, Genericos(12) gives the chip reading error ending
        /// "Estatus =&gt; 12. " followed by Texto3.
        /// </summary>
        internal string Genericos(int __id)
        {
            switch (__id)
            {
                case 1: return "El pinpad no se encuentra conectado al equipo. Verifique la conexion e intente nuevamente.";
                case 2: return "Operación Invalida. Por favor verifique el tipo de transacción solicitada y vuelva a intentar. Estatus => " + __id;
                // Codes 3 to 6 give the same restart message as the default branch.
                case 3:
                case 4:
                case 5
                    : case 6: return "Lo sentimos no se puede ejecutar la operación solicitada, debe reiniciar la aplicación de Caja y Dispositivo. Estatus => " + __id;
                case 7: return "Tiempo Expirado para el proceso de lectura de la tarjeta. ";
                case 8: case 9: return "Lo sentimos no se puede ejecutar la operación solicitada, Favor intente nuevamente. Estatus => " + __id;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 17:
                case 29:
                // Codes 10–14, 17, 29 and 32 are all chip reading failures and append the contact
                // sentence.
                case 32: return "Error de lectura en la tarjeta chip. Favor intente nuevamente. Estatus => " + __id + ". " + Texto3;
                case 15: return "Transacción Cancelada desde el terminal...";
                case 16: return "Tarjeta extraída del lector inteligente...";
                case 18: return "Transacción Cancelada por vencimiento del tiempo en la espera del ingreso del Pin...";
                case 19: case 20: return "Transacción Negada por la Tarjeta";
                case 21: return "Lo sentimos no se puede ejecutar la operación solicitada. Error de Formato...";
                case 22:
                case 23:
                case 25:
                // Codes 22, 23, 25 and 28 are magnetic stripe failures with the same layout as the
                // chip case.
                case 28: return "Error de lectura de Banda Magnética. Favor intente nuevamente. Estatus => " + __id + ". " + Texto3;
                case 24: return "Tiempo Expirado, PinPad no responde la solicitud de compra...";
                case 26: return "Lo sentimos no se puede ejecutar la operación solicitada. Error en el monto de la transacción...";
                case 27: return "No se ha podido procesar su solicitud de pago para tarjeta de DEBITO cuenta de " + tipoCuenta.ToString() + " . FAVOR intentar de nuevo...";
                // Built from the fragments. Code 30 gives Texto2, then "30.", then Texto3, with no
                // space before the contact text.
                case 30: case 31: return Texto2 + __id + "." + Texto3;
                case 33: return "Falla en la ejecución del Fallback. Estatus => " + __id + " . FAVOR intentar de nuevo...";
                // Codes 34 and 35 report an outcome rather than an error.
                case 34: return "Transacción Aprobada";
                case 35: return "Transacción Rechazada";
                case 36: return "Error de lectura con entrada manual (número de cuenta inválido). Estatus => " + __id;
                case 37: return "Error de lectura con entrada manual (últimos 4 dígitos incorrecto). Estatus => " + __id;
                case 38: return "Operación no Soportada. Por favor verifique el tipo de transacción solicitada e intente nuevamente.";
                case 39: return "No se pudo procesar la transacción. El tipo de cuenta " + tipoCuenta.ToString() + " no coincide con la tarjeta utilizada.";
                // Any other value, including 0 or a negative number, gets the restart message with
                // the code shown.
                default: return "Lo sentimos no se puede ejecutar la operación solicitada, debe reiniciar la aplicación de Caja y Dispositivo. Estatus => " + __id;
            }



        }


        /// <summary>
        /// Takes a two-character code such as "01" or "A1". The dictionary is rebuilt on every call
        /// so the values can embed the given code. Every result ends with the contact sentence,
        /// whether the code is known or not.
        /// </summary>
        public string statusOperacionVx(string __id)
        {

            string contacto = "De continuar con el inconveniente, por favor contáctenos a través del correo electronico soporte@pasarela.example";

            var lista = new Dictionary<string, string>{

                    { "01",  "Error de lectura con la tarjeta chip. Estatus => " + __id},
                    { "02",  "Error de lectura con la tarjeta chip. Estatus => " + __id},
                    { "03",  "Error de lectura con la tarjeta chip. Estatus => " + __id},
                    { "05",  "Transacción Cancelada desde el terminal..."},
                    { "06",  "Tarjeta extraída del lector inteligente..."},
                    { "08",  "Error de lectura con la tarjeta chip . Estatus => " + __id},
                    { "09",  "Transacción Cancelada por vencimiento del tiempo en la espera del ingreso del Pin fuera de línea..."},
                    { "70",  "Error de Formato..."},
                    { "71",  "Error de lectura de Banda Magnética. Estatus => " + __id},
                    { "72",  "Error de lectura de Banda Magnética. Estatus => " + __id},
                    { "73",  "Tiempo Expirado, PinPad no responde la solicitud de compra..."},
                    { "74",  "Error de lectura de Banda Magnética. Estatus => " + __id},
                    { "76",  "Error en el monto de la transacción..."},
                    { "77",  "No se ha podido procesar su solicitud de pago para tarjeta de DEBITO, FAVOR intentar de nuevo..."},
                    { "80",  "Error de lectura con la tarjeta chip. Estatus => " + __id},
                    { "A1",  Texto2 +__id +"."+ Texto3},
                    { "A3",  Texto2 +__id +"."+ Texto3},
                    { "B1",  "Tarjeta CHIP se encuentra Restringida..."},
                    { "F1",  "Falla en la ejecución del Fallback. Estatus => "+__id},

            };

            // Exact, case-sensitive key match. "71" finds the magnetic stripe entry, but "1" does
            // not match "01", and a null code matches nothing.
            if (lista.Where(b => b.Key.Equals(__id)).Count() > 0)
            {
                return lista.Where(b => b.Key.Equals(__id)).First().Value + contacto;
            }

            // Fallback for any code that is not in the table.
            return "No se pudo procesar la transacción. Por favor intente nuevamente..." + contacto;



        }






    }
}
