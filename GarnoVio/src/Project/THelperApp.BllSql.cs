using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using GarnoVio.Project.Model;
using Microsoft.Extensions.Configuration;

namespace GarnoVio.Project
{
    /// <summary>
    /// Members of THelperApp that its callers use and none of the other pieces holds: result and
    /// error helpers of the SQLite pieces, message texts, settings and the T-SQL text of the BLLs.
    /// </summary>
    public static partial class THelperApp
    {
        #region Result codes and flags

        /// <summary>Flags and codes of the MasterSP and sales-book pieces.</summary>
        internal static class CS
        {
            public const bool iYes = true;
            public const int iCero = 0;
            /// <summary>The code THelperSQLite reports when a step fails (E0300).</summary>
            public const int iError = 300;
        }

        /// <summary>Codes of the sale, merchant and interface pieces (cast to int / ExtBDSqlite).</summary>
        internal enum Cs
        {
            False = 0,
            True = 1,
            SaleTypeSQLite = (int)ExtBDSqlite.Sqlite,
            Error = 300,
            ErrorCatch = 500
        }

        /// <summary>Result of the interface-file line parser (THelperApp.RefundParsing).</summary>
        internal enum Error
        {
            SinError = 0,
            Error = 1
        }

        /// <summary>Stages of a stored sale, in the order the service reaches them.</summary>
        internal enum TStatusSale
        {
            OffLine = 1,
            Send = 2,
            Homologated = 3,
            SendIF = 4,
            End = 5
        }

        /// <summary>Date format of the sale JSON copied into the interface queue.</summary>
        internal static class SQLMessages
        {
            public const string Sales = "yyyy-MM-dd HH:mm:ss";
        }

        /// <summary>Bool answers of the notification BLL, compared with TIsNull/TIsNullOrEmpty.</summary>
        public static bool Yes { get { return true; } }
        public static bool No { get { return false; } }

        /// <summary>Row count of an empty result.</summary>
        public static int EmptyList { get { return 0; } }

        /// <summary>Pairs the error code and message of a database step.</summary>
        public static (int Error, string Mensaje) TGetResultDB(int nError, string sMensaje)
        {
            return (nError, nError == 0 ? "" : sMensaje);
        }

        /// <summary>
        /// Takes the result of one step into the running result: its code replaces the running
        /// code, and a failing step adds its message.
        /// </summary>
        public static void TValideError(int nErrorStep, string sMensajeStep, ref int nError, ref string sMensaje)
        {
            nError = nErrorStep;
            if (nErrorStep != 0 && !string.IsNullOrEmpty(sMensajeStep))
            {
                sMensaje = string.IsNullOrEmpty(sMensaje) ? sMensajeStep : sMensaje + " | " + sMensajeStep;
            }
        }

        /// <summary>
        /// Adds the result of one step to the running result: a failing step sets the code and adds
        /// its message (also written to the console), a successful one leaves both as they are.
        /// </summary>
        public static void TShowAndAddError(int nErrorStep, string sMensajeStep, ref int nError, ref string sMensaje)
        {
            if (nErrorStep == 0)
            {
                return;
            }
            nError = nErrorStep;
            if (!string.IsNullOrEmpty(sMensajeStep))
            {
                sMensaje = string.IsNullOrEmpty(sMensaje) ? sMensajeStep : sMensaje + " | " + sMensajeStep;
                Console.WriteLine($"THelperApp: {nErrorStep} {sMensajeStep}");
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Value of a setting: the environment variable GARNOVIO_&lt;NAME&gt; (upper case) when it is
        /// set, else the key of appsettings.json beside the executable; "" when absent.
        /// </summary>
        public static string GetAppsetting(string sName)
        {
            string sEnvironment = Environment.GetEnvironmentVariable("GARNOVIO_" + sName.ToUpperInvariant());
            if (!string.IsNullOrEmpty(sEnvironment))
            {
                return sEnvironment;
            }
            try
            {
                IConfigurationRoot oConfig = new ConfigurationBuilder()
                    .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                    .AddJsonFile("appsettings.json", optional: true)
                    .Build();
                return oConfig[sName] ?? oConfig["AppSettings:" + sName] ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>True when the application parameter is set to 1/true (e.g. "_TRAZA_QUERYS").</summary>
        public static bool CheckParameter(string sName)
        {
            string sValue = GetAppsetting(sName).Trim();
            return sValue == "1" || sValue.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>1 when the setting "LocalHost" asks for the local SQL template, else 0.</summary>
        public static int TLocalHost()
        {
            return CheckParameter("LocalHost") ? 1 : 0;
        }

        /// <summary>Base URL of the notification API (setting GARNOVIO_NOTIFICATION_URL).</summary>
        public static string ArmUrlNotification()
        {
            string sUrl = GetAppsetting("Notification_Url");
            return sUrl.EndsWith("/") || sUrl.Length == 0 ? sUrl : sUrl + "/";
        }

        /// <summary>MD5 of the text as lowercase hex (SiTef token and password).</summary>
        public static string EncryptToMD5(string sValue)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] aHash = md5.ComputeHash(Encoding.UTF8.GetBytes(sValue ?? ""));
                return string.Concat(aHash.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>Adds the row to the document's detail list when it is not already there.</summary>
        public static void TAddTableDoc<T>(List<T> oList, T oItem)
        {
            if (oList != null && !oList.Contains(oItem))
            {
                oList.Add(oItem);
            }
        }

        #endregion

        #region Texts

        public static string TraceIn { get { return "Begin"; } }
        public static string TraceOut { get { return "End"; } }
        public static string ErrorInDB_EN { get { return "Database error."; } }
        public static string OkMsg { get { return "Successful operation."; } }
        public static string MsgErrorException { get { return "Exception: "; } }
        public static string MsgErrorDescrip { get { return " Description: "; } }
        public static string ErrMsgParametros_01 { get { return "Invalid or missing parameters."; } }

        /// <summary>Record of the SP configuration read by the IP/name migration (the first one).</summary>
        public static int ProgConf { get { return 0; } }

        /// <summary>Name of the staging table of the Z-report bulk copy (the model's name).</summary>
        public static string TClassName { get { return nameof(TExtractZ_Model); } }

        /// <summary>Report kind, PDF format and company of the sales-book PDF.</summary>
        public static string k_TProp_TipoImageModel_Sales_PDF { get { return "PDF"; } }
        public static string k_TProp_PrinterName_PDF_Letter_Landscape { get { return "PDF_Letter_Landscape"; } }
        public static string k_RPT_IDEmpresaFiscal { get { return "1"; } }

        /// <summary>Detail state and price-list conditions of the restaurant document detail.</summary>
        public static string STD_Status { get { return "0"; } }
        public static string WhereContableTypePV { get { return "AND TB.PRICE_LIST = 1"; } }
        public static string WhereContableType { get { return "AND TB.CONTABLE_TYPE = 1"; } }

        #endregion

        #region Local sales (SQLite)

        /// <summary>
        /// Sales of the history store recorded on the given date (all of them when the date does
        /// not parse); 200 with the list, or the store's error code and message.
        /// </summary>
        public static (int intReg, string Mensaje, List<TSale_Model> ltObj) TGetHistorySale(string sDate)
        {
            var oResult = TGetSalesSQLite(_DBGarnoVioHistorySale, "select * from TSale_Model");
            if (oResult.Error != 0)
            {
                return (oResult.Error, oResult.Mensaje, new List<TSale_Model>());
            }
            List<TSale_Model> ltSales = oResult.Val;
            if (DateTime.TryParse(sDate, out DateTime dtDate))
            {
                ltSales = ltSales.Where(x => x.DateRecords.Date == dtDate.Date).ToList();
            }
            return (THttp_StatusCode.OK, "", ltSales);
        }

        /// <summary>Stored sales whose DApp number is in the list (numbers already quoted, comma separated).</summary>
        public static (int OK, string Mensaje, List<TSale_Model> Val) TGetALLSaleByNumberD(string sNumbersD)
        {
            if (string.IsNullOrWhiteSpace(sNumbersD))
            {
                return (0, "", new List<TSale_Model>());
            }
            var oResult = TGetSalesSQLite(_DBGarnoVioSale, $"select * from TSale_Model where NumberDApp in ({sNumbersD})");
            return (oResult.Error, oResult.Mensaje, oResult.Val);
        }

        /// <summary>Deletes the stored sales whose ids are in the list (comma separated numbers).</summary>
        public static (int OK, string Mensaje) TDeleteSaleById(string sIds)
        {
            string sList = string.Join(",", (sIds ?? "").Split(',').Select(x => x.Trim()).Where(x => long.TryParse(x, out _)));
            if (sList.Length == 0)
            {
                return (0, "");
            }
            TDBMSQLite oDB = new TDBMSQLite();
            oDB.ExecuteTran(_DBGarnoVioSale, $"delete from TSale_Model where Id in ({sList});", false);
            return TGetResultDB(oDB.Error, oDB.Mensaje);
        }

        /// <summary>Stored sales recorded between both dates (inclusive); 200 with the list, or 500.</summary>
        public static (int, string, List<TSale_Model>) TGetALLSaleByDate(DateTime dtSince, DateTime dtUntil)
        {
            var oResult = TGetSalesSQLite(_DBGarnoVioSale, "select * from TSale_Model");
            if (oResult.Error != 0)
            {
                return (THttp_StatusCode.InternalServerError, oResult.Mensaje, new List<TSale_Model>());
            }
            return (THttp_StatusCode.OK, "", oResult.Val.Where(x => x.DateRecords.Date >= dtSince.Date && x.DateRecords.Date <= dtUntil.Date).ToList());
        }

        private static (int Error, string Mensaje, List<TSale_Model> Val) TGetSalesSQLite(string sDB, string sSql)
        {
            try
            {
                TDBMSQLite oDB = new TDBMSQLite();
                if (!System.IO.File.Exists(sDB))
                {
                    return (0, "", new List<TSale_Model>());
                }
                List<TSale_Model> ltSales = oDB.GetList<TSale_Model>(sDB, sSql, false) ?? new List<TSale_Model>();
                return (oDB.Error, oDB.Mensaje, ltSales);
            }
            catch (Exception ex)
            {
                return ((int)Cs.ErrorCatch, ex.Message, new List<TSale_Model>());
            }
        }

        #endregion

        #region Print formats (TFormat_BLL): &P0 branch, &P1 id or date, &P2 description, &P3 name or data, &P4 data

        public static string ChkFormats
        {
            get
            {
                return "IF OBJECT_ID(N'dbo.TaSpFormats', N'U') IS NULL " +
                       "CREATE TABLE dbo.TaSpFormats (id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, boffice NVARCHAR(20) NOT NULL, name NVARCHAR(100) NOT NULL DEFAULT(''), " +
                       "descrip NVARCHAR(250) NOT NULL DEFAULT(''), data NVARCHAR(MAX) NULL, dateUpd DATETIME NOT NULL DEFAULT(GETDATE()));";
            }
        }

        public static string GetTaSpFormats
        {
            get { return "SELECT id, name, descrip, data FROM dbo.TaSpFormats WHERE boffice = '&P0' ORDER BY id;"; }
        }

        public static string GetTaSpFormatsOffline
        {
            get { return "SELECT id, name, descrip, data FROM dbo.TaSpFormats WHERE boffice = '&P0' AND dateUpd >= CONVERT(DATETIME, '&P1', 120) ORDER BY id;"; }
        }

        public static string PutTaSpFormats
        {
            get { return "UPDATE dbo.TaSpFormats SET descrip = '&P2', data = '&P3', dateUpd = GETDATE() WHERE boffice = '&P0' AND id = &P1;"; }
        }

        public static string PostTaSpFormats
        {
            get { return "INSERT INTO dbo.TaSpFormats (boffice, descrip, name, data) VALUES ('&P0', '&P2', '&P3', '&P4');"; }
        }

        #endregion

        #region Station IP names (IpMaskedName_BLL)

        public static string TaSpIpName
        {
            get { return "SELECT [Id] AS id, [Nombre] AS name, [Ip] AS ip, CASE WHEN [NoEjecutar] = 'N' THEN 1 ELSE 0 END AS active FROM [TA_SPIP] ORDER BY [Id]"; }
        }

        #endregion

        #region Service charge (ConfigSPRest_BLL)

        public static string GetConfigSPGRest
        {
            get { return "SELECT TOP 1 codServ, useServPercent, percentage, isExempt, mesaPorMesonero, personalize, environmentId FROM TA_CONFIGSERVREST"; }
        }

        #endregion

        #region Contingency (TContingeny_BLL)

        /// <summary>Local store of the contingency jobs and of the files loaded from them.</summary>
        public static string _DBGarnoVioContingency = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracion", "DBGarnoVioContingency.db");

        /// <summary>Stores the data of one contingency method (compressed and encrypted JSON).</summary>
        public static (int, string) TInsertContingency(TContingency_OffLine_Model oJob)
        {
            return TInsertContingencySQLite(oJob);
        }

        /// <summary>Records the file of a contingency load (user, station, file name, date).</summary>
        public static (int, string) TInsertLoadContingency(TLoad_Model oLoad)
        {
            return TInsertContingencySQLite(oLoad);
        }

        /// <summary>The last data stored for the method; 404 when there is none.</summary>
        public static (int, string, TContingency_OffLine_Model) TGetContingency_OffLine(string sMethod)
        {
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_DBGarnoVioContingency));
                TDBMSQLite oDB = new TDBMSQLite();
                oDB.CreateTable<TContingency_OffLine_Model>(_DBGarnoVioContingency, false);
                if (oDB.Error != 0)
                {
                    return (THttp_StatusCode.InternalServerError, oDB.Mensaje, null);
                }
                var ltJobs = oDB.GetList<TContingency_OffLine_Model>(_DBGarnoVioContingency,
                    $"SELECT * FROM TContingency_OffLine_Model WHERE Method = '{sMethod?.Replace("'", "''")}' ORDER BY Id DESC LIMIT 1", false);
                if (oDB.Error != 0)
                {
                    return (THttp_StatusCode.InternalServerError, oDB.Mensaje, null);
                }
                return ltJobs == null || ltJobs.Count == 0
                    ? (404, $"No hay datos de contingencia para {sMethod}.", null)
                    : (0, "", ltJobs[0]);
            }
            catch (Exception ex)
            {
                return (THttp_StatusCode.InternalServerError, ex.Message, null);
            }
        }

        /// <summary>T-SQL that returns the master tables of the branch for the contingency download.</summary>
        public static string TGetMasterContingency(string sBOffice, string sDate, string sCountry)
        {
            return $"EXEC dbo.spGetMasterContingency '{sBOffice?.Replace("'", "''")}', '{sDate?.Replace("'", "''")}', '{sCountry?.Replace("'", "''")}'";
        }

        private static (int, string) TInsertContingencySQLite<T>(T oRecord) where T : class
        {
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_DBGarnoVioContingency));
                TDBMSQLite oDB = new TDBMSQLite();
                oDB.CreateTable<T>(_DBGarnoVioContingency, false);
                if (oDB.Error == 0)
                {
                    oDB.Insert(_DBGarnoVioContingency, oRecord, false);
                }
                return (oDB.Error, oDB.Mensaje);
            }
            catch (Exception ex)
            {
                return (THttp_StatusCode.InternalServerError, ex.Message);
            }
        }

        #endregion

        #region Fingerprints (TFingerprintCap_BLL)

        private const string CreateFingerprintCap =
            "IF OBJECT_ID(N'dbo.GarnoVioFingerprintCap', N'U') IS NULL " +
            "CREATE TABLE dbo.GarnoVioFingerprintCap (id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, CodClie NVARCHAR(20) NOT NULL, Template NVARCHAR(MAX) NULL, " +
            "TemplateSize INT NOT NULL DEFAULT(0), EnrollQuality INT NOT NULL DEFAULT(0), DateRecords DATETIME NOT NULL DEFAULT(GETDATE())); ";

        private const string SelectFingerprintCap = "SELECT id, CodClie, Template, TemplateSize, EnrollQuality, DateRecords FROM dbo.GarnoVioFingerprintCap ";

        /// <summary>Stores a captured print; takes @codClie, @template, @templateSize and @enrollQuality.</summary>
        public static string TInsert_GarnoVioFingerprintCap
        {
            get
            {
                return CreateFingerprintCap +
                    "INSERT INTO dbo.GarnoVioFingerprintCap (CodClie, Template, TemplateSize, EnrollQuality) VALUES (@codClie, @template, @templateSize, @enrollQuality);";
            }
        }

        public static string TSelectALL_GarnoVioFingerprintCap()
        {
            return CreateFingerprintCap + SelectFingerprintCap + "ORDER BY id;";
        }

        public static string TSelect_GarnoVioFingerprintCap(string sCodClie)
        {
            return CreateFingerprintCap + SelectFingerprintCap + $"WHERE CodClie = '{sCodClie?.Replace("'", "''")}' ORDER BY id;";
        }

        /// <summary>Prints stored since the date (yyyy-MM-dd), for the offline copy.</summary>
        public static string GarnoVio_TGR_FingerPrints(string sDate)
        {
            return CreateFingerprintCap + SelectFingerprintCap + $"WHERE DateRecords >= CONVERT(DATETIME, '{sDate?.Replace("'", "''")}', 120) ORDER BY id;";
        }

        #endregion

        #region Z reports (TExtractZ_BLL)

        /// <summary>Local store of the Z reports read while offline.</summary>
        public static string _DBGarnoVioExtractZ = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configuracion", "DBGarnoVioExtractZ.db");

        private const string SAZRPColumns = "Model, NAH, NroZ, DateZ, TVenEx, TVenA, TVenB, TVenC, VImpA, VImpB, VImpC, TDevEx, TDevA, TDevB, TDevC, DImpA, DImpB, DImpC, AntCF, UltCF, AntNF, UltNF, Bsf, DateIn, Tipo, AntNC, UltNC, Cambio, Error, TVenBaseIGTF, TDevBaseIGTF, TVenIGTF, TDevIGTF";

        private static string CreateSAZRPTable(string sTable)
        {
            return $"IF OBJECT_ID(N'dbo.{sTable}', N'U') IS NULL CREATE TABLE dbo.{sTable} (Id BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY, " +
                   "Model NVARCHAR(60) NULL, NAH NVARCHAR(60) NULL, NroZ INT NOT NULL DEFAULT(0), DateZ DATETIME NULL, TVenEx FLOAT NULL, TVenA FLOAT NULL, TVenB FLOAT NULL, TVenC FLOAT NULL, VImpA FLOAT NULL, VImpB FLOAT NULL, VImpC FLOAT NULL, TDevEx FLOAT NULL, TDevA FLOAT NULL, TDevB FLOAT NULL, TDevC FLOAT NULL, DImpA FLOAT NULL, DImpB FLOAT NULL, DImpC FLOAT NULL, AntCF INT NULL, UltCF INT NULL, AntNF INT NULL, UltNF INT NULL, Bsf INT NULL, DateIn DATETIME NULL, Tipo INT NULL, AntNC INT NULL, UltNC INT NULL, Cambio INT NULL, Error BIT NULL, TVenBaseIGTF FLOAT NULL, TDevBaseIGTF FLOAT NULL, TVenIGTF FLOAT NULL, TDevIGTF FLOAT NULL); ";
        }

        /// <summary>Creates the Z table (GarnoVio_SAZRP) and the staging table the bulk copy fills (TClassName).</summary>
        public static string TCreateTable_SAZRP
        {
            get { return CreateSAZRPTable("GarnoVio_SAZRP") + CreateSAZRPTable(TClassName); }
        }

        /// <summary>Creates the historical Z table and the staging table.</summary>
        public static string GarnoVioHistoricalSAZRP
        {
            get { return CreateSAZRPTable("GarnoVioHistorical_SAZRP") + CreateSAZRPTable(TClassName); }
        }

        /// <summary>Drops the old update procedure and empties the staging table before a load.</summary>
        public static string TCreateSpUpdateSAZRP
        {
            get
            {
                return "IF OBJECT_ID(N'dbo.GarnoVio_SpUpdateSAZRP', N'P') IS NOT NULL DROP PROCEDURE dbo.GarnoVio_SpUpdateSAZRP; " +
                       $"IF OBJECT_ID(N'dbo.{TClassName}', N'U') IS NOT NULL DELETE FROM dbo.{TClassName};";
            }
        }

        /// <summary>Removes from the staging table the Z reports already loaded for the same printer.</summary>
        public static string TClearDuplicateZ
        {
            get
            {
                return $"DELETE S FROM dbo.{TClassName} S WHERE EXISTS (SELECT 1 FROM dbo.GarnoVio_SAZRP Z WHERE Z.NAH = S.NAH AND Z.NroZ = S.NroZ);";
            }
        }

        /// <summary>Moves the staged Z reports into GarnoVio_SAZRP.</summary>
        public static string TInsertTable_SAZRP
        {
            get
            {
                return $"INSERT INTO dbo.GarnoVio_SAZRP ({SAZRPColumns}) SELECT {SAZRPColumns} FROM dbo.{TClassName}; DELETE FROM dbo.{TClassName};";
            }
        }

        /// <summary>Last Z loaded for the printer whose serial replaces @model (0 when none).</summary>
        public static string TLastZ
        {
            get { return "SELECT ISNULL(MAX(NroZ), 0) AS LastZ FROM dbo.GarnoVio_SAZRP WHERE NAH = '@model';"; }
        }

        /// <summary>Keeps the Z reports read while offline.</summary>
        public static (int, string) TInsertExtractZ(TExtractZ_OffLine_Model oExtractZ)
        {
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_DBGarnoVioExtractZ));
                TDBMSQLite oDB = new TDBMSQLite();
                oDB.CreateTable<TExtractZ_OffLine_Model>(_DBGarnoVioExtractZ, false);
                if (oDB.Error == 0)
                {
                    oDB.Insert(_DBGarnoVioExtractZ, oExtractZ, false);
                }
                return (oDB.Error, oDB.Mensaje);
            }
            catch (Exception ex)
            {
                return ((int)TypeWarning.Application_Exception, ex.Message);
            }
        }

        /// <summary>The last Z reports stored for the printer; DataNull when there are none.</summary>
        public static (int, string, TExtractZ_OffLine_Model) TGetLastExtractZ(string ModelPrinter, string NAH)
        {
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_DBGarnoVioExtractZ));
                TDBMSQLite oDB = new TDBMSQLite();
                oDB.CreateTable<TExtractZ_OffLine_Model>(_DBGarnoVioExtractZ, false);
                if (oDB.Error != 0)
                {
                    return (oDB.Error, oDB.Mensaje, null);
                }
                var ltExtractZ = oDB.GetList<TExtractZ_OffLine_Model>(_DBGarnoVioExtractZ,
                    $"SELECT * FROM TExtractZ_OffLine_Model WHERE Model = '{ModelPrinter?.Replace("'", "''")}' AND NAH = '{NAH?.Replace("'", "''")}' ORDER BY LastZ DESC LIMIT 1", false);
                if (oDB.Error != 0)
                {
                    return (oDB.Error, oDB.Mensaje, null);
                }
                return ltExtractZ == null || ltExtractZ.Count == 0
                    ? ((int)TypeResult.DataNull, "", null)
                    : (TResult.Ok, "", ltExtractZ[0]);
            }
            catch (Exception ex)
            {
                return ((int)TypeWarning.Application_Exception, ex.Message, null);
            }
        }

        #endregion

        #region Correlative configuration (ConfigCorrelative_BLL)

        /// <summary>Debug-trace separators and the names of the correlative tables.</summary>
        public static class C
        {
            public const string TD_2 = "\n  ";
            public const string TD_8 = "[DEBUG] ";
            public const string TTb_TConfigCorrelative = "TConfigCorrelative";
            public const string TTbTemp_TConfigCorrelative = "TmpConfigCorrelative";
            public const string TTbTemp_TConfigCorrelative_Documents = "TmpConfigCorrelative_Documents";
            public const string TTbTemp_TConfigCorrelative_Depo = "TmpConfigCorrelative_Depo";
            public const string TTbTemp_TConfigCorrelative_User = "TmpConfigCorrelative_User";
            public const string TTbTemp_TConfigCorrelative_Station = "TmpConfigCorrelative_Station";
        }

        private const string CorrelativeTables =
            "IF OBJECT_ID(N'dbo.TConfigCorrelative', N'U') IS NULL CREATE TABLE dbo.TConfigCorrelative (corrName NVARCHAR(60) NOT NULL PRIMARY KEY, pref NVARCHAR(10) NULL, lenValue INT NOT NULL DEFAULT(0), dateUpd DATETIME NOT NULL DEFAULT(GETDATE())); " +
            "IF OBJECT_ID(N'dbo.TConfigCorrelative_Documents', N'U') IS NULL CREATE TABLE dbo.TConfigCorrelative_Documents (corrName NVARCHAR(60) NOT NULL, doc NVARCHAR(10) NOT NULL, start INT NOT NULL DEFAULT(0), pref NVARCHAR(10) NULL, active BIT NOT NULL DEFAULT(1)); " +
            "IF OBJECT_ID(N'dbo.TConfigCorrelative_Depo', N'U') IS NULL CREATE TABLE dbo.TConfigCorrelative_Depo (corrName NVARCHAR(60) NOT NULL, codUbic NVARCHAR(20) NULL, depo NVARCHAR(20) NULL, active BIT NOT NULL DEFAULT(1)); " +
            "IF OBJECT_ID(N'dbo.TConfigCorrelative_User', N'U') IS NULL CREATE TABLE dbo.TConfigCorrelative_User (corrName NVARCHAR(60) NOT NULL, codUser NVARCHAR(20) NOT NULL); " +
            "IF OBJECT_ID(N'dbo.TConfigCorrelative_Station', N'U') IS NULL CREATE TABLE dbo.TConfigCorrelative_Station (corrName NVARCHAR(60) NOT NULL, codEsta NVARCHAR(60) NOT NULL); ";

        /// <summary>The correlatives with their documents, deposits, users and stations, and the
        /// document and deposit codes in use (seven result sets, in this order).</summary>
        public static string GetConfigCorrel
        {
            get
            {
                return CorrelativeTables +
                       "SELECT corrName, pref, lenValue FROM dbo.TConfigCorrelative ORDER BY corrName; " +
                       "SELECT corrName, doc, start, pref, active FROM dbo.TConfigCorrelative_Documents ORDER BY corrName, doc; " +
                       "SELECT corrName, codUbic, depo, active FROM dbo.TConfigCorrelative_Depo ORDER BY corrName; " +
                       "SELECT corrName, codUser FROM dbo.TConfigCorrelative_User ORDER BY corrName; " +
                       "SELECT corrName, codEsta FROM dbo.TConfigCorrelative_Station ORDER BY corrName; " +
                       "SELECT DISTINCT doc FROM dbo.TConfigCorrelative_Documents WHERE active = 1 ORDER BY doc; " +
                       "SELECT DISTINCT depo FROM dbo.TConfigCorrelative_Depo WHERE active = 1 ORDER BY depo;";
            }
        }

        /// <summary>The active documents of the correlatives assigned to the station #stationid#.</summary>
        public static string GetConfigCorrerByStation
        {
            get
            {
                return CorrelativeTables +
                       "SELECT C.corrName, C.pref AS corrPref, C.lenValue, D.doc, D.start, D.pref FROM dbo.TConfigCorrelative C " +
                       "INNER JOIN dbo.TConfigCorrelative_Station S ON S.corrName = C.corrName " +
                       "INNER JOIN dbo.TConfigCorrelative_Documents D ON D.corrName = C.corrName AND D.active = 1 " +
                       "WHERE S.codEsta = '#stationid#' ORDER BY C.corrName, D.doc;";
            }
        }

        /// <summary>Staging tables the bulk copies fill before the merge.</summary>
        public static string CreateTable_Temp_Config_Correlative
        {
            get
            {
                return CorrelativeTables + DropTable_Temp_Config_Correlative +
                       $"CREATE TABLE dbo.{C.TTbTemp_TConfigCorrelative} (corrNameOld NVARCHAR(60) NULL, corrName NVARCHAR(60) NOT NULL, pref NVARCHAR(10) NULL, lenValue INT NOT NULL); " +
                       $"CREATE TABLE dbo.{C.TTbTemp_TConfigCorrelative_Documents} (corrName NVARCHAR(60) NULL, doc NVARCHAR(10) NULL, start INT NULL, pref NVARCHAR(10) NULL, tsCreated DATETIME NULL, tsModified DATETIME NULL, csCreated NVARCHAR(60) NULL, csModified NVARCHAR(60) NULL, active BIT NULL); " +
                       $"CREATE TABLE dbo.{C.TTbTemp_TConfigCorrelative_Depo} (corrName NVARCHAR(60) NULL, codUbic NVARCHAR(20) NULL, depo NVARCHAR(20) NULL, blockLabel NVARCHAR(60) NULL, csCreated NVARCHAR(60) NULL, csModified NVARCHAR(60) NULL, active BIT NULL); " +
                       $"CREATE TABLE dbo.{C.TTbTemp_TConfigCorrelative_User} (corrName NVARCHAR(60) NULL, codUser NVARCHAR(20) NULL, csCreated NVARCHAR(60) NULL, csModified NVARCHAR(60) NULL); " +
                       $"CREATE TABLE dbo.{C.TTbTemp_TConfigCorrelative_Station} (corrName NVARCHAR(60) NULL, codEsta NVARCHAR(60) NULL, csCreated NVARCHAR(60) NULL, csModified NVARCHAR(60) NULL);";
            }
        }

        public static string DropTable_Temp_Config_Correlative
        {
            get
            {
                return $"IF OBJECT_ID(N'dbo.{C.TTbTemp_TConfigCorrelative}', N'U') IS NOT NULL DROP TABLE dbo.{C.TTbTemp_TConfigCorrelative}; " +
                       $"IF OBJECT_ID(N'dbo.{C.TTbTemp_TConfigCorrelative_Documents}', N'U') IS NOT NULL DROP TABLE dbo.{C.TTbTemp_TConfigCorrelative_Documents}; " +
                       $"IF OBJECT_ID(N'dbo.{C.TTbTemp_TConfigCorrelative_Depo}', N'U') IS NOT NULL DROP TABLE dbo.{C.TTbTemp_TConfigCorrelative_Depo}; " +
                       $"IF OBJECT_ID(N'dbo.{C.TTbTemp_TConfigCorrelative_User}', N'U') IS NOT NULL DROP TABLE dbo.{C.TTbTemp_TConfigCorrelative_User}; " +
                       $"IF OBJECT_ID(N'dbo.{C.TTbTemp_TConfigCorrelative_Station}', N'U') IS NOT NULL DROP TABLE dbo.{C.TTbTemp_TConfigCorrelative_Station}; ";
            }
        }

        /// <summary>
        /// Merges the staged correlative into the real tables. The first result set is the status
        /// (0 saved, 1 rejected) and its message; a rejection also returns the rejected rows, the
        /// correlative found under the new name and the documents in conflict.
        /// </summary>
        public static string Exec_Temp_Config_Correlative
        {
            get
            {
                return "SET NOCOUNT ON; DECLARE @corrName NVARCHAR(60), @corrNameOld NVARCHAR(60); " +
                       $"SELECT TOP 1 @corrName = corrName, @corrNameOld = ISNULL(NULLIF(corrNameOld, ''), corrName) FROM dbo.{C.TTbTemp_TConfigCorrelative}; " +
                       "IF @corrName <> @corrNameOld AND EXISTS (SELECT 1 FROM dbo.TConfigCorrelative WHERE corrName = @corrName) BEGIN " +
                       "SELECT 1 AS status, 'El nombre del correlativo ya existe' AS message; " +
                       $"SELECT * FROM dbo.{C.TTbTemp_TConfigCorrelative}; SELECT * FROM dbo.TConfigCorrelative WHERE corrName = @corrName; " +
                       "SELECT * FROM dbo.TConfigCorrelative_Documents WHERE corrName = @corrName; RETURN; END; " +
                       "BEGIN TRAN; " +
                       "DELETE FROM dbo.TConfigCorrelative_Documents WHERE corrName IN (@corrName, @corrNameOld); " +
                       "DELETE FROM dbo.TConfigCorrelative_Depo WHERE corrName IN (@corrName, @corrNameOld); " +
                       "DELETE FROM dbo.TConfigCorrelative_User WHERE corrName IN (@corrName, @corrNameOld); " +
                       "DELETE FROM dbo.TConfigCorrelative_Station WHERE corrName IN (@corrName, @corrNameOld); " +
                       "DELETE FROM dbo.TConfigCorrelative WHERE corrName IN (@corrName, @corrNameOld); " +
                       $"INSERT INTO dbo.TConfigCorrelative (corrName, pref, lenValue) SELECT corrName, pref, lenValue FROM dbo.{C.TTbTemp_TConfigCorrelative}; " +
                       $"INSERT INTO dbo.TConfigCorrelative_Documents (corrName, doc, start, pref, active) SELECT @corrName, doc, ISNULL(start, 0), pref, ISNULL(active, 1) FROM dbo.{C.TTbTemp_TConfigCorrelative_Documents}; " +
                       $"INSERT INTO dbo.TConfigCorrelative_Depo (corrName, codUbic, depo, active) SELECT @corrName, codUbic, depo, ISNULL(active, 1) FROM dbo.{C.TTbTemp_TConfigCorrelative_Depo}; " +
                       $"INSERT INTO dbo.TConfigCorrelative_User (corrName, codUser) SELECT @corrName, codUser FROM dbo.{C.TTbTemp_TConfigCorrelative_User}; " +
                       $"INSERT INTO dbo.TConfigCorrelative_Station (corrName, codEsta) SELECT @corrName, codEsta FROM dbo.{C.TTbTemp_TConfigCorrelative_Station}; " +
                       "COMMIT TRAN; SELECT 0 AS status, 'OK' AS message;";
            }
        }

        #endregion
    }
}
