namespace GarnoVio.Project
{
    /// <summary>
    /// Message texts of the free-form, fingerprint and Z-report BLLs.
    /// </summary>
    public static class THelperMessage
    {
        public const string MSG_SUCCESS = "Operación exitosa.";
        public const string MSG_ERROR_CONNECTION = "Error de conexión con la base de datos.";
        public const string MSG_EMPTY_PARAMETERS = "Faltan parámetros en la solicitud.";
        public const string FORM_SUCESS_DEFAULT = "Forma libre generada con éxito.";
        public const string FORM_EMPTY = "La forma libre no tiene datos.";
        public const string ExtractZNotFoundPrint = "No se encontró la impresora fiscal para extraer el reporte Z.";
        public const string ErrorModelPrintBrand = "Modelo o marca de impresora fiscal no soportado.";
        public const string ErrorArchitectureFiscalPrinter = "La arquitectura de la impresora fiscal no es soportada.";
        public const string ErrorLastZPrinter = "No se pudo leer el último reporte Z de la impresora fiscal.";
    }
}
