/*
 * Holds the shared data shapes of the POS layer. These are response envelopes, extra sale data, a
 * host reply, a sale request and the enums for account, operation and administrative types. The
 * static using brings REST's nested types into scope, so SolvaTiaResponse resolves without a
 * prefix.
 */
using static MerchantPOS.POS.REST;

namespace MerchantPOS
{
    public class Objetos
    {
        /// <summary>
        /// Response envelope whose package is a parsed SolvaTiaResponse. DataBlockSolvaTia below
        /// has the same fields but keeps the package as a raw string.
        /// </summary>
        public class RespuestaSolvaTia
        {
            public string Mensaje { get; set; }
            public bool Exito { get; set; }
            public SolvaTiaResponse Paquete { get; set; }
            public int CodigoRespuesta { get; set; }

        }

        public class DataBlockSolvaTia

        {
            public string Mensaje { get; set; }
            public bool Exito { get; set; }
            public string Paquete { get; set; }
            /// <summary>
            /// Numeric result code. Utilidades.ValidaCuenta sets it to 4 when the account does not
            /// match.
            /// </summary>
            public int CodigoRespuesta { get; set; }

        }

        public class DatosAdicionales
        {
            public int Operacion { get; set; }
            public string Tarjeta { get; set; }
            public string CVV2 { get; set; }
            public decimal Propina { get; set; }
            public string Autorizacion { get; set; }
            public long NumeroTransaccion { get; set; }
            public long NumeroReferencia { get; set; }
            public int TicketVenta { get; set; }
            public int FechaExpiracion { get; set; }
            public string Filler { get; set; }
        }

        public class RespuestaHost
        {
            public bool success { get; set; }
            public string codeHost { get; set; }
            public string descripcion { get; set; }
            public string data { get; set; }
        }

        /// <summary>
        /// Values are explicit, so the numbers stay stable if members are reordered. Excepciones
        /// prints the member names through ToString.
        /// </summary>
        public enum TipoCuenta
        {
            Ahorro = 0, Corriente = 1, FAL = 2, Credito = 3, Alimentacion = 4, TodoTicket = 5, Especial = 6, Lealtad = 7, Otros = 8

        }

        public enum TipoOperacion
        {
            Venta = 1, CheckIn = 2, CheckOut = 3, AjustePropina = 4, Anulacion = 5, Consulta = 6, Reverso = 7

        }

        /// <summary>
        /// Sale request. Account type and operation are kept as plain ints here, not as the enums
        /// above.
        /// </summary>
        public class Merchant
        {
            public decimal Monto { get; set; }
            public int TipoCuenta { get; set; }
            public string Terminal { get; set; }
            public int Operacion { get; set; }
            public string Tarjeta { get; set; }
            public string Expiracion { get; set; }
            public decimal MontoAdicional { get; set; }
            public bool banda { get; set; }
        }

        /// <summary>
        /// Administrative pinpad tasks numbered 1 to 7.
        /// </summary>
        public enum Administrativo
        {
            EchoTest = 1,
            Inicialización = 2,
            TelecargaBines = 3,
            TelecargaAIDs = 4,
            TelecargaLlavesPublicas = 5,
            Confirmación = 6,
            Cierre = 7
        }


    }

    
}
