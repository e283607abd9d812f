namespace GarnoVio.Project
{
    /// <summary>
    /// Commands, sizes and names of the fiscal-memory extraction (TU4FC_BLL).
    /// </summary>
    public static class Constantes
    {
        public const int iZero = 0;
        public const int iOne = 1;
        public const int iTwo = 2;

        /// <summary>File beside the executable with the invoice and return ranges to extract.</summary>
        public const string U4FC = "U4FC.json";
        /// <summary>Printer commands: invoices and returns (credit notes).</summary>
        public const string U4FC_NF = "NF";
        public const string U4FC_NDV = "NDV";
        /// <summary>Document numbers are sent left-padded with zeros to this width.</summary>
        public const int U4FC_ncRifPrefix = 8;
        public const char chequeoInicial = '0';
        /// <summary>Code page of the printer's answer files.</summary>
        public const int U4FC_TextEncoding = 1252;
        /// <summary>Printer payment codes of cash in bolivars and in dollars.</summary>
        public const string U4FC_MP_Efectivo_BS = "01";
        public const string U4FC_MP_Efectivo_USD = "20";
        /// <summary>UTC offset of the fiscal dates (Venezuela).</summary>
        public const string U4FC_sFechaF_minus4 = "-04:00";

        /// <summary>Values of the points-only loyalty payment row (SalesQuery.PostAdvcIpavta): the
        /// logical "on" of its numeric flag columns, the generic client code and the points-only card code.</summary>
        public const string LOGICO_ACTIVO = "1";
        public const string Producto_Generico = "GENERICO";
        public const string OPERTYPE_SOLO_PUNTOS = "PUNTOS";

        /// <summary>Configuration lookups take the default (national) configuration.</summary>
        public const bool IsNationalConfig = true;
    }

    /// <summary>
    /// Options of the fiscal-memory extraction's SQL calls (no SQL template).
    /// </summary>
    public static class Globals
    {
        public const bool ValReturn = false;
    }

    /// <summary>
    /// Message texts and the date format of the fiscal-memory extraction.
    /// </summary>
    public static class MensajeU4FC
    {
        public const string U4FC_FECHA_STR = "yyyy-MM-dd HH:mm:ss";
        public const string NORECORDS = "No hay documentos para extraer.";
        public const string FILE_NO_FOUND = "El archivo de documentos a extraer está vacío.";
        public const string IMAGE_NO_FOUND = "No se encontró el archivo de documentos a extraer.";
        public const string SYSTEM_ERROR = "Error del sistema: ";
        public const string ERROR_INTERNO_U4FC = "Error interno extrayendo la memoria fiscal.";
    }
}
