namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>Trace labels written by PermissonDAL when a method starts and ends.</summary>
    public static class Modo
    {
        public const string Modo_Function_In = "Function In";
        public const string Modo_Function_Out = "Function Out";
    }

    /// <summary>Trace labels written by ConfigUserDAL.</summary>
    public static class LOGMessage
    {
        public const string STARTMethod = "Start method";
        public const string EXMessage = "Exception: ";
        public const string EXITMethod = "Exit method";
    }

    /// <summary>
    /// Text constants of the drugstore order files read by OrderDAL: field separator, record markers and the
    /// quote forms ("H" is the doubled form a quote takes inside a field or a SQL literal).
    /// </summary>
    public static class Utils14
    {
        public const string consComillaDoble = "\"";
        public const string consComillaDobleH = "\"\"";
        public const string consComillaSimpleH = "''";
        public const string consSimboloPuntoComa = ";";
        public const string consEnter = "\r\n";
        public const string consBarraEner = "\n";
        public const string consMembMaestro = "M";
        public const string consMembDetalle = "D";
    }

    /// <summary>Values shared by OperationTypeDAL and PaymentMethodDAL.</summary>
    public static class TConstantesGenerales
    {
        /// <summary>HResult of System.ArgumentException (COR_E_ARGUMENT), answered as a bad request.</summary>
        public const int ExceptionHResult = -2147024809;
        public const string BadArgumentException = "Argumento invalido";
        public const string NotFound = "No encontrado";
        /// <summary>A percent sign in a filter is matched literally inside LIKE.</summary>
        public const string PorCentoSimple = "%";
        public const string PorCento = "[%]";
    }

    /// <summary>Error code set with the bad-request answer of OperationTypeDAL and PaymentMethodDAL.</summary>
    public static class QLogs
    {
        public const int EXCEPCION_ARGUMENTO = 400;
    }

    /// <summary>Error code of a failed SQL Server read in OperationTypeDAL and PaymentMethodDAL.</summary>
    public static class SQLServer
    {
        public const int ExceptionCatchSQLServerException = 35;
    }

    /// <summary>Placeholders that OperationTypeQuery and PaymentMethodQuery carry for their filters.</summary>
    public static class TDataQuery
    {
        public const string TextBindingByFilter = "@@filter";
    }

    public static class TSDQuery
    {
        public const string NameBindingDBByCommpany = "@@boffice";
    }

    public static class TFilterQuery
    {
        public const string IDBinding = "@@id";
    }

    /// <summary>Placeholder for the assembly name in the InitAssembler scripts run by InitDBDAL.</summary>
    public static class ConstantAssemblyName
    {
        public const string _nameAssemb = "_NAMEASSEMB_";
    }

    /// <summary>Result code of a saved database configuration (ConfigDBDAL).</summary>
    public enum TypeErrorSniff
    {
        SUCCESS = 0
    }

    /// <summary>Status of a station in the licence's station list; an available one is marked in the ERP.</summary>
    public static class TipoEstatusStation
    {
        public const int DISPONIBLE = 1;
    }

    /// <summary>SQLite result code that CommandDAL compares with TDBMSQLite.Error.</summary>
    public enum EnumSqlError
    {
        SQLITE_OK = 0
    }

    /// <summary>Server environment of the back office; 0 is the default one.</summary>
    public static class cnfServer
    {
        public static int ambiente = 0;
    }

    /// <summary>Notice codes of SheetDAL: no error, no data or not found, and an internal error.</summary>
    public static class TNetError
    {
        public const int NO_ERROR = 0;
        public const int NotData = 404;
        public const int NotFound = 404;
        public const int InternalServerError = 500;
    }

    /// <summary>Codes CommandDAL answers with: no rows and an internal error.</summary>
    public enum TConstantsHttpCodes
    {
        SIN_REGISTROS = 0,
        INTERNAL_SERVER_ERROR = 500
    }

    /// <summary>Error states of the local database checks in ConfigStationDAL (0 is no error).</summary>
    public static class TErrorCtrl
    {
        public const int NO_HAY_ERROR_CONTROLADO = 0;
        public const int ERROR_CONTROLADO = 1;
        public const int AVISO_CONTROLADO = 2;
        public const int ERROR_NO_CONTROLADO = 3;
    }

    /// <summary>Label TurnDAL writes before an exception message in its trace.</summary>
    public enum QError
    {
        Exception
    }

    /// <summary>Log file of the offline document check (SalesDAL.CheckDocsOffline).</summary>
    public static class TConstantesSpooler
    {
        public const string LogCheckDocPth = "Spooler_";

        public static class TypeLog4Net
        {
            public const string CheckDocsOffline = "CheckDocsOffline";
        }
    }

    /// <summary>Writes a trace line to the named log file through THelperLog.</summary>
    public static class TLOGFile
    {
        public static void TraceFile(string sFile, bool bIsAddFechaHoraAlMensaje, string sMensaje)
        {
            GarnoVio.Package.UTIL.THelperLog.LogWrite(sFile, sMensaje, false, bIsAddFechaHoraAlMensaje);
        }
    }

    /// <summary>Placeholders of the ConfigUserQuery texts: {0} is the user (Select_ConfigUser), {1} the stored object.</summary>
    public static class KEY
    {
        public const string IDOBJCAB = "{0}";
        public const string IDOBJTRAN = "{1}";
    }

    /// <summary>Defaults of ConfigUserDAL: the language of its messages and the status of a read.</summary>
    public static class APPKEYS
    {
        public const string LANGUAGE_APPLICATION_DEFAULT = "ES";
        public const int OK = 200;
    }

    /// <summary>Kind of statement ConfigUserDAL runs.</summary>
    public enum TTypeQuery
    {
        Select = 0,
        Insert = 1,
        Update = 2
    }

    /// <summary>Kind of the error notices of DocumentLoadDAL.</summary>
    public static class TypeMessage
    {
        public const GarnoVio.Package.TTypeError ERROR = GarnoVio.Package.TTypeError.Error;
    }

    /// <summary>Error numbers UserPermissionDAL answers with.</summary>
    public static class TError
    {
        public const int CustomError = 1;
        public const int BadRequestError = 400;
        public const int UnauthorizedError = 401;
    }

    /// <summary>Key CashBoxDAL reads the turn control configuration with.</summary>
    public static class ConfigSp
    {
        public const string KeyControlTurn = "ControlTurn";
    }

    /// <summary>Configuration record read for the business hours (GetConfigSP reads the whole configuration).</summary>
    public static class TEnumsApp
    {
        public static class ConfigSp
        {
            public const int businessHour = 0;
        }
    }

    /// <summary>Trace text of InitDBDAL.</summary>
    public static class TMessageTempra
    {
        public const string SuccessfulOperation = "Operacion: ";
    }

    /// <summary>Whether InitDBDALV2 logs each script it runs (off).</summary>
    public static class THelper_conf
    {
        public const bool Logger_use = false;
    }

    /// <summary>
    /// Status ConfigSpDAL answers a configuration read with. Its readers test IsOK, which is true only
    /// for 200, so the read answers 200.
    /// </summary>
    public static class GlobalConfig
    {
        public const int sSTATUS_CREATED = 200;
    }

    /// <summary>Time stamps of the CommandDAL traces.</summary>
    public static class TConstantes
    {
        public const string DATETIME_FORMAT_Y_M_D_HMSms = "yyyy-MM-dd HH:mm:ss.fff";
        public const string DATETIME_FORMAT_Y_M_D_HMSms_TICKS = "yyyy-MM-dd HH:mm:ss.fffffff";
    }
}
