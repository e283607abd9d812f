using System.Collections.Generic;

namespace GarnoVio.PerPelvavexPos.Model
{
    /// <summary>
    /// Formato para transformar una estructura JSON y convertirla en un dto de <see cref="T_Fact_Cabecera"/> y <see cref="T_Fact_Detalle"/>
    /// </summary>
    public class TFormatTrans
    {
        /// <summary>
        /// Codigo del vendedor
        /// </summary>
        public string seller { get; set; }

        /// <summary>
        /// Codigo del cliente
        /// </summary>
        public string clientId { get; set; }

        /// <summary>
        /// Nombre del cliente
        /// </summary>
        public string client { get; set; }

        /// <summary>
        /// Numero de factura asigando por el back
        /// </summary>
        public string saleId { get; set; }

        /// <summary>
        /// Frm: odt de la Orden/Presupuesto - frt: odt de la factura - ter:  odt del Ticket
        /// </summary>
        public string salesType { get; set; }

        /// <summary>
        /// Codigo de la sucursal
        /// </summary>
        public string bOffice { get; set; }

        /// <summary>
        /// Lista de items
        /// </summary>
        public List<TListItem_FormatTrans> items { get; set; }

        /// <summary>
        /// Lista de pagos
        /// </summary>
        public List<TListPayFormatTrans> pays { get; set; }

        /// <summary>
        /// Subtotal de los items
        /// </summary>
        public decimal subTotal { get; set; }

        /// <summary>
        /// Impuesto de la factura
        /// </summary>
        public decimal impuesto { get; set; }

        /// <summary>
        /// Monto pagado por el cliente
        /// </summary>
        public decimal pagado { get; set; }

        /// <summary>
        /// Cambio
        /// </summary>
        public decimal cambio { get; set; }

        /// <summary>
        /// Total de la factura
        /// </summary>
        public decimal total { get; set; }

        /// <summary>
        /// Newtonsoft.Json matches these lower-case property names to JSON keys without regard to
        /// case by default. Any key that is not in the JSON keeps the type default: null for
        /// strings and lists, 0 for decimals.
        /// </summary>
        ~TFormatTrans()
        {
        }
    }
    /// <summary>
    /// Define los items del formato 
    /// </summary>
    public class TListItem_FormatTrans
    {
        /// <summary>
        /// Codigo del articulo
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Descripcion del articulo
        /// </summary>
        public string item { get; set; }

        /// <summary>
        /// Cantidad vendida
        /// </summary>
        public decimal cant { get; set; }

        /// <summary>
        /// Precio de venta del articulo
        /// </summary>
        public decimal amount { get; set; }

        /// <summary>
        /// Importe 
        /// </summary>
        public decimal importe { get; set; }

        /// <summary>The line as the no-fiscal ticket prints it (item name and price).</summary>
        public string desc { get; set; }

        /// <summary>
        /// cant times amount is not worked out here. importe holds whatever the JSON sends, for
        /// example 2 × 1.50 arrives as 3.00 only if the sender puts it there.
        /// </summary>
        ~TListItem_FormatTrans()
        {
        }
    }
    /// <summary>
    /// Define los objetos que contendran la lista de pagos realizados
    /// </summary>
    public class TListPayFormatTrans
    {
        /// <summary>
        /// Nombre de la forma de pago realizada
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Monto recibido
        /// </summary>
        public decimal amount { get; set; } 

        // The payment as the no-fiscal ticket lists it (SalesDAL.NonFiscalPrint): its name, amount, payment type
        // and the document type that payment type belongs to.
        public string pagoDes { get; set; }
        public decimal pagoMonto { get; set; }
        public string paymentTypeId { get; set; }
        public string tipoDoc { get; set; }

        /// <summary>
        /// A list can hold one payment name more than once. Each entry keeps its own amount, and
        /// the entries are not merged.
        /// </summary>
        ~TListPayFormatTrans()
        {
        }
    }
}
