namespace GarnoVio.SimplitPOS.Error
{
    /// <summary>
    /// The spooler's error codes (TPublic.ReportZ): each name carries its number and a message taken
    /// from the name.
    /// </summary>
    public sealed class TError
    {
        public static readonly TError AA000001_FABRICANTE_IMPRESORA_INCORRECTO = new TError(1, "Fabricante de impresora incorrecto");
        public static readonly TError AA000003_FABRICANTE_PAIS_NULL = new TError(3, "No se ha configurado el fabricante o el pais");
        public static readonly TError AA000004_PUBLIC_PRINT_INFORME_Z = new TError(4, "Error al imprimir el informe Z");
        public static readonly TError AA000012_PUBLIC_ANULAR_ULT_FACTURA = new TError(12, "Error al anular la ultima factura");
        public static readonly TError AA000022_PUBLIC_RETORNAR_DEVOLUCION = new TError(22, "Error al retornar la devolucion");
        public static readonly TError AA000030_PUBLIC_GET_INFO_LAST_REPORT_Z = new TError(30, "Error al obtener la informacion del ultimo reporte Z");

        private readonly int _nValue;
        private readonly string _sMessage;

        private TError(int nValue, string sMessage)
        {
            _nValue = nValue;
            _sMessage = sMessage;
        }

        public int TValue() => _nValue;

        public string TMessage() => _sMessage;

        public GarnoVio.Package.TTypeError TTypeError() => GarnoVio.Package.TTypeError.PrinterFiscal;
    }
}
