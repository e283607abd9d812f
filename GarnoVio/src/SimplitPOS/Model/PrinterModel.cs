namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// Only a container; the nested types are named as PrinterModel.GetPrinter and
    /// PrinterModel.GetPrinProd.
    /// </summary>
    public class PrinterModel
    {
        /// <summary>
        /// Detalle de Impresoras
        /// </summary>
        public class GetPrinter
        {
            /// <summary>
            /// Identificador de la Impresora
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Nombre de la Impresora
            /// </summary>
            public string name { get; set; }
        }

        /// <summary>
        /// Pairs a product item with a comment; either string stays null when the payload omits it.
        /// </summary>
        public class GetPrinProd
        {
            public string idItem { get; set; }
            public string coment { get; set; }
        }
    }
}
