// Hidden values: the printer command ids. The other DfiscalComClass commands read their ids from
// the hidden string table (A.cd693e574c368c436d0d4810cfdb997df). These ids are hidden too and not
// decoded, so every id is "".
namespace DfiscalCom
{
    internal static class modCommandsId
    {
        public static readonly string CMD_ABRIR_CAJON_MONEY = "";
        public static readonly string CMD_AVANZAR_PAPEL = "";
        public static readonly string CMD_COLA_LINEAS_GET = "";
        public static readonly string CMD_COLA_LINEAS_SET = "";
        public static readonly string CMD_CONFIG_FUENTE = "";
        public static readonly string CMD_CONFIG_FUENTE_READ = "";
        public static readonly string CMD_ENCABEZADO_GET = "";
        public static readonly string CMD_EXPULSAR_PAPEL = "";
        public static readonly string CMD_INICIAR_CARGA_PAPEL = "";
    }
}
