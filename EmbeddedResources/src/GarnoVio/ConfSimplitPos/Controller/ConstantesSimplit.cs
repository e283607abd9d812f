using System.IO;

namespace GarnoVio.ConfSimplitPos.Controller
{
    /// <summary>
    /// SQL and paths for the service's SQLite config: the single row of tblconfigapipos
    /// (port, password, domain) that the service reads at start. The callers put the value in
    /// place of the placeholder (quotes doubled), so each script makes the table and its row when
    /// missing, then updates one column.
    /// </summary>
    public static class ConstantesSimplit
    {
        public const string XXPASSWORD_XX = "XXPASSWORD_XX";
        public const string XXDOMAIN_XX = "XXDOMAIN_XX";

        private const string KCfgRow = "CREATE TABLE IF NOT EXISTS tblconfigapipos(port INTEGER, password TEXT, domain TEXT); "
            + "INSERT INTO tblconfigapipos(port) SELECT NULL WHERE NOT EXISTS (SELECT 1 FROM tblconfigapipos); ";

        public const string JADBCfgPluginT = KCfgRow + "UPDATE tblconfigapipos SET password = '" + XXPASSWORD_XX + "';";
        public const string JADBCfgPluginDom = KCfgRow + "UPDATE tblconfigapipos SET domain = '" + XXDOMAIN_XX + "';";
        public const string JAChangePort = KCfgRow + "UPDATE tblconfigapipos SET port = '<PORT_XXXX>';";
        public const string GKlb_Value = "select password from tblconfigapipos";

        // The configurator runs from a folder inside the service's folder; removing KEBin from its
        // own folder gives the service's.
        public static readonly string KEBin = "bin" + Path.DirectorySeparatorChar;
        public static readonly string KACertificates = "Certificates" + Path.DirectorySeparatorChar;
        public const string KIPLocal = "localhost";

        // Traza_Escribir arguments: message, file name and extension of the trace file.
        public const string KTConfiguration = "GenerateCertLocal";
        public const string KMessageConfiguration = "Configurador";
        public const string KLineConfiguration = ".txt";
    }
}
