/*
 * Checks and sets up a product license and exposes the outcome through read-only public
 * properties. The constructor reads the debug-log flag from a JSON config file, creating the file
 * if it is absent. It then checks the connection data and API key, keeps the database settings
 * and, unless offline, runs database commands through TBase_ExecScript_DAL. The constructor
 * records problems through SetError, and callers read them from Error, Mensaje and IsClose.
 * CheckConnection, DetectCountry and DecodeChunks are private helpers. CheckConnection relies on
 * the web request that the constructor creates.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using App.Data;
using BraneNix.DAL;
using BraneNix.DTO;
using GarnoVio.Web.TotalCoin.DTO;

namespace BraneNix
{
    public partial class TaLicense
    {
        /// <summary>
        /// Every text setting is read from StringResources by numeric key when an instance is
        /// created.
        /// </summary>
        readonly string ServiceUrl = StringResources.ReadString(17461);
        readonly string ServiceUrlV2 = StringResources.ReadString(17564);
        string licenseUrl = StringResources.ReadString(17663);
        /// <summary>
        /// Created in the constructor from licenseUrl with a timeout. It stays null if that step
        /// throws, and CheckConnection then fails into its general catch.
        /// </summary>
        WebRequest licenseRequest;
        readonly string logSource = StringResources.ReadString(17740);
        readonly string logCategory = StringResources.ReadString(17785);
        readonly string moduleName = StringResources.ReadString(17816);
        /// <summary>
        /// These fields start empty or zero and are filled in by the constructor or by other
        /// members of this partial class.
        /// </summary>
        string AccessToken = "";
        string ScriptName = "";
        string DatabaseName = "";
        string DatabaseUser = "";
        string DatabasePassword = "";
        string dbPassword = "";
        string AppVersion = "";
        string AppId = "";
        string AppName = "";
        string LicenseKey = "";
        string BranchCode = "";
        string BranchName = "";
        string CompanyName = "";
        string PartnerCode = "";
        string CompanyId = "";
        int LicenseStatus = 0;
        string AppPrefix = "";
        string ConfigPath = "";
        string DatabaseGuid = "";
        string InstallKey = "";
        string LastBranchCode = "";
        string LastLicenseKey = "";
        string activationCode = "";
        string StoreCode = "";
        string PendingLicense = "";
        int ErrorCount = 0;
        string errorMessage = "";
        bool DebugLogEnabled = false;
        bool isOfflineMode = false;
        int daysRemaining = 0;
        DateTime expirationDate2;
        bool isDemoLicense = false;
        bool HasError = false;
        bool IsServiceEnabled = false;
        bool connectionFailed = false;
        string feValue = "";
        string SimplitData = "";
        string countryName = "";
        /// <summary>
        /// These three objects are created only after the connection array and API key pass their
        /// checks. If the constructor returns early, they stay null.
        /// </summary>
        TLicencia_DTO LicenseData = null;
        TLicenciamiento_DTO LicenseRequest = null;
        TBase_ExecScript_DAL ExecScript = null;
        List<TSucursalDTO> branchList = null;
        bool AllowOffline = false;
        bool IsSimplitEnabled = false;
        string registrationDate;
        string expirationDate;
        bool isLicensed = false;
        bool ForceValidation = false;
        bool isSuspended = false;
        int LicenseType = 0;
        string configFilePath = StringResources.ReadString(18080);
        bool canPostOffline = false;
        DateTime registrationDate2;
        string licenseCountry;
        string branchCode;
        string branchName;
        int stationCount = 0;
        /// <summary>
        /// This field backs StationList. The constructor sets it through the property to a new
        /// empty list, and addonItems is set the same way through Addons.
        /// </summary>
        List<TStationDTO> stationItems = null;
        List<TAddonsDTO> addonItems = null;
        bool hashKeyEnabled = false;
        /// <summary>
        /// Reports whether the license endpoint answers. Each outcome returns its own flag read
        /// from PayloadReader: success, a WebException, or any other exception.
        /// </summary>
        private bool CheckConnection() {
            Logger.AppendLine(logSource, StringResources.ReadString(4), PayloadReader.ReadInt(16) != 0, "", StringResources.ReadString(23));
            try {
                if (DebugLogEnabled) Logger.AppendLine(logSource, StringResources.ReadString(32), PayloadReader.ReadInt(20) != 0, "", StringResources.ReadString(23));
                // Closing the response right away releases the connection, because only
                // reachability matters here.
                licenseRequest.GetResponse().Close();
            } catch (WebException webException) {
                if (DebugLogEnabled) {
                    Logger.AppendLine(logSource, StringResources.ReadString(168), PayloadReader.ReadInt(24) != 0, "", StringResources.ReadString(23));
                    Logger.AppendLine(logSource, StringResources.ReadString(217) + webException.Message, PayloadReader.ReadInt(28) != 0, "", StringResources.ReadString(23));
                }
                // A WebException covers timeouts and HTTP error statuses from the request, so its
                // result is kept apart from other failures.
                return PayloadReader.ReadInt(32) != 0;
            } catch (Exception exception) {
                if (DebugLogEnabled) {
                    Logger.AppendLine(logSource, StringResources.ReadString(232), PayloadReader.ReadInt(36) != 0, "", StringResources.ReadString(23));
                    Logger.AppendLine(logSource, StringResources.ReadString(217) + exception.Message, PayloadReader.ReadInt(40) != 0, "", StringResources.ReadString(23));
                }
                return PayloadReader.ReadInt(44) != 0;
            }
            if (DebugLogEnabled) Logger.AppendLine(logSource, StringResources.ReadString(281), PayloadReader.ReadInt(48) != 0, "", StringResources.ReadString(23));
            return PayloadReader.ReadInt(52) != 0;
        }
        /// <summary>
        /// Downloads country information as JSON and stores its countryCode in countryName. The
        /// return value is one of two resource strings, chosen by comparing the code with a fixed
        /// value.
        /// </summary>
        private string DetectCountry() {
            string result = string.Empty;
            LicenseWebClient client = new LicenseWebClient();
            try {
                string response = client.DownloadString(StringResources.ReadString(336));
                CountryInfo country = new CountryInfo();
                country = Newtonsoft.Json.JsonConvert.DeserializeObject<CountryInfo>(response);
                countryName = country.countryCode;
                if (country.countryCode != StringResources.ReadString(381)) {
                    result = StringResources.ReadString(386);
                } else result = StringResources.ReadString(381);
            } catch (Exception) {
                countryName = StringResources.ReadString(393);
                result = StringResources.ReadString(393);
            }
            return result;
        }
        /// <summary>
        /// Builds a string from fixed-length slices of text. The slices start at one index and move
        /// forward by the sum of two step values until the index passes an upper bound. For
        /// example, with start 0, steps totaling 3, slice length 2 and bound 6, the slices at 0, 3
        /// and 6 give six characters. If text is too short, Substring throws, and nothing here
        /// catches it.
        /// </summary>
        private string DecodeChunks(string text) {
            string result = string.Empty;
            for (int index = PayloadReader.ReadInt(56); index <= PayloadReader.ReadInt(72); index += PayloadReader.ReadInt(64), index += PayloadReader.ReadInt(68)) {
                result += text.Substring(index, PayloadReader.ReadInt(60));
            }
            return result;
        }
        /// <summary>
        /// Stores the code and message that Error and Mensaje return. A log entry is written only
        /// when writeLog is set.
        /// </summary>
        private void SetError(int code, string message, bool writeLog = false, string logText = "") {
            ErrorCount = code;
            errorMessage = message;
            if (writeLog) Logger.AppendLine(logSource, logText, PayloadReader.ReadInt(76) != 0, "", StringResources.ReadString(23));
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="DatosConex">DatosConex(0)=SERVER_NAME, DatosConex(1)=DB_NAME, DatosConex(2)=USER_ID, DatosConex(3)=Password</param>
        /// <param name="ApiKey">Clave para uso de la API</param>
        public TaLicense(string[] DatosConex, string ApiKey, string HashKey = "", bool isOffline = false) {
            // Every field that a public property returns is reset first, so callers see defined
            // values even if the constructor returns early.
            isDemoLicense = PayloadReader.ReadInt(3540) != 0;
            feValue = "";
            SimplitData = "";
            countryName = "";
            licenseCountry = "";
            branchCode = "";
            branchName = "";
            isOfflineMode = isOffline;
            // Any exception from creating the request or handling the config file is only logged,
            // and construction goes on with the current debug flag.
            try {
                DebugLogEnabled = PayloadReader.ReadInt(3544) != 0;
                licenseRequest = WebRequest.Create(licenseUrl);
                licenseRequest.Timeout = PayloadReader.ReadInt(3548);
                TAJsonConfig config = new TAJsonConfig();
                // On first run the file is created with the current debug flag serialized as JSON.
                // Later runs let the file's log value replace the flag read above.
                if (!File.Exists(configFilePath))
                {
                    using(FileStream stream=File.Create(configFilePath)){config.log=DebugLogEnabled;Byte[]bytes=new UTF8Encoding(PayloadReader.ReadInt(3552)!=0).GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(config));stream.Write(bytes,PayloadReader.ReadInt(3556),bytes.Length);}
                }
                else
                {
                    config=Newtonsoft.Json.JsonConvert.DeserializeObject<TAJsonConfig>(File.ReadAllText(configFilePath));DebugLogEnabled=config.log;}
            } catch (Exception) {
                Logger.AppendLine(logSource, StringResources.ReadString(18125), PayloadReader.ReadInt(3560) != 0, "", StringResources.ReadString(23));
            }
            if (DebugLogEnabled) Logger.AppendLine(logSource, StringResources.ReadString(18222), PayloadReader.ReadInt(3564) != 0, "", StringResources.ReadString(23));
            // The connection array must have exactly the expected number of entries. Otherwise the
            // error is set, IsClose reports it, and nothing else is initialized.
            if (DatosConex.Length != PayloadReader.ReadInt(3568)) {
                SetError(PayloadReader.ReadInt(3572), StringResources.ReadString(18285), PayloadReader.ReadInt(3576) != 0, "");
                HasError = PayloadReader.ReadInt(3580) != 0;
                return;
            }
            // ValidateText returns non-empty text when the key is rejected, and the constructor
            // then stops before storing it.
            if (TextChecks.HasContent(ValidateText(ApiKey, StringResources.ReadString(18437), PayloadReader.ReadInt(3584), ""))) {
                return;
            } else AccessToken = ApiKey;
            SetIdentifier(ApiKey);
            LicenseData = new TLicencia_DTO();
            ExecScript = new TBase_ExecScript_DAL();
            LicenseRequest = new TLicenciamiento_DTO();
            StationList = new List<TStationDTO>();
            Addons = new List<TAddonsDTO>();
            // The four connection entries are read by index, and the database name is upper-cased
            // before use.
            ScriptName = DatosConex[PayloadReader.ReadInt(3588)].ToString();
            DatabaseUser = DatosConex[PayloadReader.ReadInt(3592)].ToString();
            DatabasePassword = DatosConex[PayloadReader.ReadInt(3596)].ToString();
            DatabaseName = DatosConex[PayloadReader.ReadInt(3600)].ToString().ToUpper();
            // In offline mode no database work is done, and construction ends here with no error
            // set.
            if (!isOfflineMode) {
                if (ExecScript.ExecuteScript(ScriptName, DatabaseName, DatabaseUser, DatabasePassword)) {
                    // These three commands run only after ExecuteScript succeeds, and then the
                    // constructor returns.
                    ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildHeaderText(), PayloadReader.ReadInt(3604) != 0);
                    ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildTrailerText(), PayloadReader.ReadInt(3608) != 0);
                    ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildFooterText(), PayloadReader.ReadInt(3612) != 0);
                    return;
                } else {
                    // When ExecuteScript fails, the constructor records an error and sets the flag
                    // returned by IsClose.
                    SetError(PayloadReader.ReadInt(3616), StringResources.ReadString(9238), PayloadReader.ReadInt(3620) != 0, "");
                    HasError = PayloadReader.ReadInt(3624) != 0;
                }
            }
        }
        /// <summary>
        /// Error: 
        /// 0 = sin errores
        /// 1 = Error de metodo, vea la propiedad Mensaje.
        /// 2 = Error de Base de datos o sea error en la transaccion de la DB.
        /// 20 = Demo expirada
        /// 30 = API vencida
        /// 40 = Sucursal Bloqueada!
        /// 50 = Estacion Bloqueada!
        /// 60 = Licencia de store procedures Vencida
        /// </summary>
        public int Error { get { return ErrorCount; } internal set { ErrorCount = value; } }
        /// <summary>
        /// Mensaje
        /// </summary>
        public string Mensaje { get { return errorMessage; } internal set { errorMessage = value; } }
        /// <summary>
        /// Indica si la licencia es válida
        /// </summary>
        public string Licencia { get { return PendingLicense; } internal set { PendingLicense = value; } }     

        /// <summary>
        /// Like every property here, this one is public to read, but only code in the same assembly
        /// can assign it.
        /// </summary>
        public int DiasLicencia { get { return daysRemaining; } internal set { daysRemaining = value; } }
        public DateTime FechaVenc { get { return expirationDate2; } internal set { expirationDate2 = value; } }
        public DateTime FechaReg { get { return registrationDate2; } internal set { registrationDate2 = value; } }
        public bool IsDemo { get { return isDemoLicense; } internal set { isDemoLicense = value; } }
        public string RazonSocial { get { return CompanyName; } internal set { CompanyName = value; } }
        public string TaData { get { return SimplitData; } internal set { SimplitData = value; } }
        public string Country { get { return countryName; } internal set { countryName = value; } }
        /// <summary>
        /// Returns HasError, which is set when the connection array has the wrong length or when
        /// the database script fails.
        /// </summary>
        public bool IsClose { get { return HasError; } internal set { HasError = value; } }
        public string CodSucu { get { return branchCode; } internal set { branchCode = value; } }
        public string NameSucu { get { return branchName; } internal set { branchName = value; } }
        public int StationQty { get { return stationCount; } internal set { stationCount = value; } }
        /// <summary>
        /// The constructor sets this to an empty list once the API key is accepted. Before that
        /// point, or after an early return, it is null.
        /// </summary>
        public List<TStationDTO> StationList { get { return stationItems; } internal set { stationItems = value; } }
        public List<TAddonsDTO> Addons { get { return addonItems; } internal set { addonItems = value; } }
        public bool HashKey { get { return hashKeyEnabled; } internal set { hashKeyEnabled = value; } }

        /// <summary>
        /// Set to an empty string by the constructor. Only other members of the class or assembly
        /// can change it.
        /// </summary>
        public string LicCountry { get { return licenseCountry; } internal set { licenseCountry = value; } }
    }
}
