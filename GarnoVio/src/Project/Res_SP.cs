namespace GarnoVio.Project
{
    /// <summary>
    /// Result codes and messages of the Zinli BLL.
    /// </summary>
    public static class Res_SP
    {
        public const int T_ERROR_DESERIALIZE = 3;
        public const int T_ERROR_CATCH = 2;
        public const string T_NULL = "El objeto es nulo o no tiene el identificador de la venta.";
        public const string T_ERROR_OFFLINE_DB = "No hay información de configuración en la base de datos local.";
        public const string T_ERROR_CONFIG_ZINLI = "No hay configuración de Zinli.";
        public const string T_ERROR_FILE_JSON = "Error leyendo el archivo de bancos: ";
        public const string T_ERROR_ZELLE_GUARDAR_INFO = "Error guardando la información del pago. ";
    }
}
