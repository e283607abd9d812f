/*
 * Holds the process-wide paths, connection settings, message texts and SQL templates that the rest
 * of the point-of-sale code reads, and decodes the encrypted keys that carry a client's database,
 * back office and licence. A key is turned back by THelper_Encrypt_Compress.TDecrypting and split
 * on '#', with field 1 the database name, field 3 the back office and field 4 the licence number.
 * SQL Server server, user and password come from the first row of a local SQLite file and are kept
 * in the shared static ConexBD. SetConexDB loads it only when it is empty, and GetConexDB,
 * ObjConect and GetConexFormatLicense read it after that. ConexBDRest is filled the same way from
 * a second SQLite file.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using TfhkaNet.IF;
using GarnoVio.Package;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Package.DTO;
using System.Drawing;
using System.IO;
using QRCoder;
using System.Net.NetworkInformation;
using System.Linq;
using GarnoVio.Project;
using Microsoft.VisualBasic;
using System.Xml.Serialization;
using GarnoVio.Project.Controllers;
using System.Diagnostics;

namespace GarnoVio.SimplitPOS {
	public static partial class TFuncSP {
		/// <summary>
		/// Every database path here is fixed once, when the class is first used, under the BD
		/// folder of the AppDomain base directory; _sBD and BDSQLITE name the same file.
		/// </summary>
		public static string BDSQLITE_LOGS = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "Logs.s3db");
		public static string X_Mashape_Key = "YOUR_RAPIDAPI_KEY";
		public static string X_Mashape_Host = "trueway-matrix.p.rapidapi.com";
		/// <summary>
		/// The SimplitPOS.s3db file at _sBD is the one SetConexDB reads its server, user and
		/// password from.
		/// </summary>
		public static string _sBD_namesqlite = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "GarnoVio.SimplitPOS.Service.s3db");
		public static string _sBD = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "SimplitPOS.s3db");
		public static string _sBDRest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "RestSimplitPOS.s3db");
		public static string _sBAssemb = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "Assemblies.s3db");
		public static string _sDateSaConfQuery = "select servidor,usuario,pass,bd from B_BDla";
		/// <summary>
		/// Starts as an empty DTO, so the first SetConexDB call finds no Server and loads the
		/// settings.
		/// </summary>
		static TDatosConex_DTO conexBD = new TDatosConex_DTO();
		static TDatosConex_DTO conexBDRest = new TDatosConex_DTO();
		public static string BDSQLITE = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "SimplitPOS.s3db");
		public static string _sBDCommands = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "COMMANDS.s3db");
		public static string _sBDSpooler = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "PRINTER.s3db");
		public static string _sBDBackup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD", "BACKUP.s3db");
		public static string _sGarnoVioLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOG") + Path.DirectorySeparatorChar;
		/// <summary>
		/// A path relative to the working directory, not rooted at any base folder.
		/// </summary>
		public static string JsonConfigSitef { get { return "" + @"SimpliRest/Web_SSE/ConfigSitef.json"; } }
		public static string defaultPermisson { get { return Path.Combine("BD", "permission.lic"); } }
		public static string spwebfilespath() {
			// Uses the folder of the running executable, which can differ from
			// AppDomain.CurrentDomain.BaseDirectory used by the fields above; the result ends in
			// '/'.
			return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + @"/";
		}
		public static string filespath() {
			return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
		}
		/// <summary>
		///Obtiene la Cadena de Conexion
		/// </summary>
		/// <returns>string</returns>
		public static string StringCnxProvider(string sKey) {
			// Decodes the key into server, database, user and password, then hands them to the
			// provider-style connection builder.
			TDatosConex_DTO oConex = StringCnxToObject(sKey);
			return THelper.CnxStringSqlServer_Provider(oConex.Server, oConex.DB, oConex.User, oConex.Pass);
		}

		public static string GetDBName(string sCnx) {
			string sbd = "";
			try {
				// Takes the fourth ';'-separated part and strips its prefix, e.g. "a;b;c;Initial
				// Catalog=Ventas" gives "Ventas"; a string with fewer parts, or any other failure,
				// gives "".
				string[] s = THelper.TSplit(sCnx, ";");
				sbd = s[3].Replace("Initial Catalog=", "");
			} catch {
			}
			return sbd;
		}
		/// <param name="sKey">
		/// Key Format Server#DB#User#Pass#Hash
		/// </param>
		public static TDatosConex_DTO StringCnxToObject(string sKey) {
			(string hash, string hashcode, string buy, string sk) = ("", "", "", "");
			// A key that GetValuesKey cannot read leaves hash as "", so the branch below rebuilds
			// the connection from the key's database name.
			try {
				(hash, hashcode, buy, sk) = THelperApp.GetValuesKey(sKey);
			} catch {
			}
			string[] conexWT;
			// Without '|' the connection string is built from ConexBD and the key's database; with
			// it, the second '#' field of the decrypted key is taken as the connection string
			// itself.
			if (!hash.Contains("|")) {
				hash = GetConexDB(GetDecryptingDB(sKey));
				conexWT = THelper.TSplit(hash, ";");
			} else {
				string sK = THelper.TSplit(THelper_Encrypt_Compress.TDecrypting(sKey), "#")[1];
				conexWT = THelper.TSplit(sK, ";");
			}
			// The connection string must have at least six ';' parts, with Data Source at index 1,
			// Initial Catalog at 3, User ID at 4 and Password at 5; fewer parts throw
			// IndexOutOfRangeException.
			return new TDatosConex_DTO(conexWT[1].Replace("Data Source=", ""), conexWT[3].Replace("Initial Catalog=", ""), conexWT[4].Replace("User ID=", ""), conexWT[5].Replace("Password=", ""), DataProvider.SQLServer);
		}
		/// <summary>
		/// GetNameDocById_Es
		/// </summary>
		public static string GetNameDocById_Es(string tipo) {
			// Maps a document type code to its printed title; any code not listed, null included,
			// gives "COMPROBANTE".
			switch (tipo) {
				case "FC": return "FACTURA";
				case "NC": return "NOTA DE CREDITO";
				case "ND": return "NOTA DE DEBITO";
				case "FP": return "FACTURA PROFORMA";
				case "C": return "COMPROBANTE";
				case "GR": return "GUIA DE REMISION";
				case "CN": return "COMPROBANTE DE RETENCION";
				default: return "COMPROBANTE";
			}
		}
		public static string GetNomeDocById_Es(string tipo) {
			// Same codes as GetNameDocById_Es with other labels; unknown codes give "COMPROVANTE".
			switch (tipo) {
				case "FC": return "FATURA";
				case "NC": return "NOTA DE CREDITO";
				case "ND": return "NOTA DE DEBITO";
				case "FP": return "FATURA PROFORMA";
				case "C": return "COMPROVANTE";
				case "GR": return "GUIA ";
				case "CN": return "COMPROVANTE DE RETENC";
				default: return "COMPROVANTE";
			}
		}
		/// <summary>
		/// Setting null or a DTO with an empty Server makes the next SetConexDB call reload the
		/// settings from the SQLite file.
		/// </summary>
		public static TDatosConex_DTO ConexBD {
			get => conexBD;
			set => conexBD = value;
		}

		public static TDatosConex_DTO ConexBDRest {
			get => conexBDRest;
			set => conexBDRest = value;
		}

		public static string JsonConfigDefault {
			get {
				// A fixed address already carrying the query "?type=sitef".
				return "http://app.pos.example:8989/SimpliRest/GetJsonConfigFile" + "?type=sitef";
			}
		}


		public static string JsonConfig {
			get {
				// JsonConfigDefault already ends in "?type=sitef".
				return JsonConfigDefault;
			}
		}
		/// <summary>
		/// Obtiene La CadenaConexion crpt
		/// </summary>
		public static string GetStrCnxDB(string sKey) {
			// Unlike the other key readers this one splits on '|' and returns the sixth entry.
			string sQKey = THelper_Encrypt_Compress.TDecrypting(sKey);
			// Empty entries are dropped, so an empty field moves every later field one place down
			// and changes what index 5 returns.
			string[] sVals = sQKey.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			return sVals[5];
		}

		/// <summary>
		/// Builds a T-SQL batch in which the table name travels encrypted and is turned back on the
		/// server by DecryptByPassPhrase from hex (convert style 2); the column list with type
		/// names is then run through exec.
		/// </summary>
		public static string GenEncrypTable_SqlServer(string tablename) {
			return ""
+ "declare @table nvarchar(max)='"+ THelper_Encrypt_Compress.TEncrypt(tablename) + "'"
+ "declare @tableName nvarchar(max)=(select convert(nvarchar(max),DecryptByPassPhrase('Hash',convert (varbinary(MAX),@table,2))))"
+ "declare @exec nvarchar(max)=N'select [name] column_name, TYPE_name(xtype) data_type from sys.syscolumns"+ THelper_Encrypt_Compress.TEncrypt(tablename) + "'+object_id(@tableName)"
+ "exec(@exec)";
		}
		/// <summary>
		/// Same pattern as GenEncrypTable_SqlServer, but the query lists only the columns that
		/// match the is_identity/majorid condition.
		/// </summary>
		public static string GenEncrypTable_SqlServer_Ident(string tablename) {
			return ""
+"declare @table nvarchar(max)='" + THelper_Encrypt_Compress.TEncrypt(tablename)+ "'"
			+ "declare @tableName nvarchar(max)=(select convert(nvarchar(max),DecryptByPassPhrase('Hash',convert (varbinary(MAX),@table,2))))"
			+ THelper_Encrypt_Compress.TEncrypt(tablename)
			+ "declare @sqlIdent nvarchar(max)=N'select COLUMN_NAME,TYPE_NAME(xtype) data_type from sys.all_columns where object_id = object_id(" + '"'+"'+''+@tableName+''+'" + '"'+ "') and (is_identity=1 or majorid=colid)'"
			+ "exec(@sqlIdent)";
		}
		/// <summary>
		/// Ejecutar Sentencia de Insert Encriptado
		/// </summary>
		public static string InsertEncrypt_SqlServer(string tablename, string id, string key) {
			// Returns only an "if not exists (...)" guard, with the table name and the key value
			// encrypted; no insert statement is part of the returned text.
			return "if not exists( select * from " + THelper_Encrypt_Compress.TEncrypt(tablename) + " where "
	+ id + " =" + THelper_Encrypt_Compress.TEncrypt(key) + " )";
		}

		/// <summary>
		/// Ejecutar Sentencia de Insert Encriptado
		/// </summary>
		public static string InsertEncrypt_SqlServer(string tablename, string key) {
			// Here the whole condition after "where" is the encrypted key text.
			return "if not exists( select * from " + THelper_Encrypt_Compress.TEncrypt(tablename) + " where "
	+ THelper_Encrypt_Compress.TEncrypt(key) + " )";
		}

		///<summary>Obtiene la ruta de los archivos locales sqlite </summary>
		public static string PathOfflineDB(string sKey, string dbsqlite) {
			// Licence comes from key field 4 and back office from field 3, e.g. licence 123, back
			// office "B1", dbsqlite "Ventas" gives <base>/POS123/B1/BD/Ventas.db3.
			string sNumero_Lice = GetDecryptingLicencia(sKey);
			string sBo = GetBoffice(sKey);
			// The folder is created under the executable's folder, while the returned path is
			// built under the AppDomain base directory.
			CheckAndCreateIfNotExistPatth(Path.DirectorySeparatorChar + Path.Combine("POS" + sNumero_Lice, sBo, "BD"), true);
			string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "POS" + sNumero_Lice, sBo, "BD") + Path.DirectorySeparatorChar;
			try {
				return sFile + dbsqlite + ".db3";
			} catch (Exception) {
				return "";
			}
		}
		/// <summary>As PathOfflineDB(sKey, dbsqlite); with bIsDebug the path is written to the trace log.</summary>
		public static string PathOfflineDB(string sKey, string dbsqlite, bool bIsDebug) {
			// Same path as the two-argument overload; logging happens only after it has been
			// built.
			string sPath = PathOfflineDB(sKey, dbsqlite);
			if (bIsDebug)
				GarnoVio.Package.UTIL.THelperLog.LogWrite("PathOfflineDB", sPath);
			return sPath;
		}
		///<summary>Obtiene la ruta generica de los archivos locales sqlite </summary>
		public static string PathOfflineDBGeneral(string dbsqlite = "SimpliPOS") {
			// Ensures a BD folder next to the executable before the path is built.
			CheckAndCreateIfNotExistPatth(@"\BD\", true);
			string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BD") + Path.DirectorySeparatorChar;
			try {
				// With the default name the result is <base>/BD/SimpliPOS.db3.
				return sFile + dbsqlite + ".db3";
			} catch (Exception) {
				return "";
			}
		}
		public static string GetKey(params object[] sArg) {
			string sKey = "";
			// Each argument's ToString is followed by '#', so GetKey("S", "DB", 1) gives
			// "S#DB#1#"; a null argument throws NullReferenceException.
			foreach (var s in sArg) {
				sKey += s.ToString() + "#";
			}
			return sKey;
		}
		/// <summary>
		///Obtiene una cadena de conexcion a base de datos
		/// </summary>
		/// <returns>string</returns>
		public static string GetConexDB(string sDB) {
			// ConexBD must be loaded first; only the database name varies between calls, while the
			// pool and timeout options are fixed.
			SetConexDB();
			return THelper.CnxStringSqlServer(ConexBD.Server, sDB, ConexBD.User, ConexBD.Pass, "Max Pool Size=10000; Connection Timeout=6000; Pooling=True;");
		}
		/// <summary>
		///Obtiene una cadena de conexcion a rest
		/// </summary>
		/// <returns>string</returns>
		public static string GetConexDBRest(string sDB) {
			// Unlike GetConexDB, this reloads the REST settings from SQLite on every call.
			SetConexDBRest();
			return THelper.CnxStringSqlServer(ConexBDRest.Server, sDB, ConexBDRest.User, ConexBDRest.Pass, "Max Pool Size=10000; Connection Timeout=6000; Pooling=True;");
		}

		/// <summary>
		/// Obtiene la conexion a la base de datos y lo llena el DTO
		/// </summary>
		public static TDatosConex_DTO ObjConect(string sDB) {
			// Replaces the shared ConexBD, so every later reader of ConexBD.DB sees sDB.
			SetConexDB();
			ConexBD = new TDatosConex_DTO(ConexBD.Server, sDB, ConexBD.User, ConexBD.Pass, DataProvider.SQLServer);
			return ConexBD;
		}

		/// <summary>
		/// Obtiene los valores Parametros de una llave
		/// </summary>
		public static string[] GetDecryptingKey(string sKey) {
			string sQKey = THelper_Encrypt_Compress.TDecrypting(sKey);
			// Empty fields are removed, so field positions shift when a part of the key is empty.
			return sQKey.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
		}
		/// <summary>
		/// Obtiene la bd de una Conexion
		/// </summary>
		public static string GetDecryptingDB(string sKey) {
			string sQKey = THelper_Encrypt_Compress.TDecrypting(sKey);
			string[] sQConex = sQKey.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
			// Field 1 is the database name; a key with fewer than two fields throws.
			return sQConex[1];
		}

		public static string GetDecryptingLicencia(string sKey) {
			string sQKey = THelper_Encrypt_Compress.TDecrypting(sKey);
			string[] sQConex = sQKey.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
			// Field 4 is the licence number; a key with fewer than five fields throws.
			return sQConex[4];
		}

		/// <summary>
		/// Obtiene los valores de la conexion  de una llave compelta
		/// </summary>
		public static string[] GetConexFormatLicense(string sKey) {
			string[] sQKey = GetDecryptingKey(sKey);
			// Called so that ConexBD is loaded before its fields are read on the next line.
			string cnx = GetConexDB(sQKey[1]);
			// Returns server without its prefix, user, password and the licence number, in that
			// order.
			string[] sCnx = { ConexBD.Server.Replace("Data Source=", ""), ConexBD.User, ConexBD.Pass, sQKey[4] };
			return sCnx;
		}

		/// <summary>
		/// Check And CreateIfNotExist
		/// </summary>
		public static void CheckAndCreateIfNotExistPatth(string sPath, bool rootPath = false) {
			string spath = "";
			try {
				// With rootPath the executable's folder is prepended; otherwise sPath is created
				// relative to the working directory.
				if (rootPath) {
					spath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
				}
				// CreateDirectory does nothing for a folder that already exists; any error here is
				// swallowed, so callers get no sign of a failure.
				Directory.CreateDirectory(spath + sPath);
			} catch (Exception) {
			}
		}

		public static string GetBoffice(string sKey) {
			string sb = @"\";
			try {
				string[] ssk = THelper_Encrypt_Compress.TDecrypting(sKey).Split(@"#", StringSplitOptions.RemoveEmptyEntries);
				// A key with fewer than four fields has no back office and gives a single
				// backslash.
				if (ssk.Length < 4) {
					return sb;
				} else {
					sb = ssk[3];
				}
			} catch (Exception) {
				// Decryption or split errors reach the caller unchanged.
				throw;
			}
			return sb;
		}

		public static string GetCnx(this string sToken) {
			(string hash, string hashcode, string buy, string sk) = ("", "", "", "");
			try {
				(hash, hashcode, buy, sk) = THelperApp.GetValuesKey(sToken);
			} catch {

			}
			// Same choice as StringCnxToObject: a value from GetValuesKey with '|' is returned as
			// the connection string itself.
			if (!hash.Contains("|")) {
				hash = GetConexDB(GetDecryptingDB(sToken));
			}
			return hash;
		}
		public static void SetConexDB() {
			// Loads only when ConexBD is missing or has no server, so once set the values stay for
			// the life of the process.
			if (THelperValidate.TIsNull(ConexBD) || THelperValidate.TIsNullOrEmpty(ConexBD.Server)) {
				TIDBMSQLite _iST = new TDBMSQLite();
				// GetList reads the rows of TConexDB_DTO from the file at _sBD.
				List<TConexDB_DTO> _lConexDB = _iST.GetList<TConexDB_DTO>(_sBD, false);
				if (_iST.Error == 0) {
					// Only the first row is used and the database is always "SimplitPOS"; an empty
					// list with no error throws ArgumentOutOfRangeException.
					ConexBD = new TDatosConex_DTO(_lConexDB[0].Server, "SimplitPOS", _lConexDB[0].User, _lConexDB[0].Pass, DataProvider.SQLServer);
				} else {
					// A missing table is reported as "no configuration", any other read error as a
					// generic configuration error.
					if (_iST.Mensaje.Contains(@"no such table")) {
						throw new Exception(@"No existe Configuracion!");
					} else {
						throw new Exception("Error Al Obtener Configuracion");
					}
				}
				_iST = null;
			}
		}
		public static void SetConexDBRest() {

			// Reads _sBDRest on every call and overwrites ConexBDRest, with the same first-row and
			// error rules as SetConexDB.
			TIDBMSQLite _iSR = new TDBMSQLite();
			List<TConexDB_DTO> _lConexDBRest = _iSR.GetList<TConexDB_DTO>(_sBDRest, false);
			if (_iSR.Error == 0) {
				ConexBDRest = new TDatosConex_DTO(_lConexDBRest[0].Server, "SimplitPOS", _lConexDBRest[0].User, _lConexDBRest[0].Pass, DataProvider.SQLServer);
			} else {
				if (_iSR.Mensaje.Contains(@"no such table")) {
					throw new Exception(@"No existe Configuracion!");
				} else {
					throw new Exception("Error Al Obtener Configuracion");
				}
			}
			_iSR = null;

		}


	

		// Texts, codes and settings that the DALs read from TFuncSP (HashLoginDAL, StageDAL, SalesDAL,
		// ConfigStationDAL, Order_BLL).
		public static string ERROR_SQLSERVER = "Error al consultar la base de datos";
		public static string ERROR_TABLEDB = "Error al crear la tabla local";
		public static string ERROR_SEE_EXCEPTION = "Error inesperado, ver la excepcion";
		public static string ERRR_GUARDAR = "Error al guardar el registro";
		public static string ERROR_NOREGIS = "No existe el registro";
		/// <summary>
		/// Numeric code, unlike the text messages around it.
		/// </summary>
		public static int ERRR_ENESTADO = 1;
		public static string ERR_TIME = "El token ha expirado";
		public static string MSGCONNCION = "La conexion es requerida";
		public static string MSGESTACIO = "La estacion es requerida";
		public static string MSGSUCURSAL = "La sucursal es requerida";
		public static string MSGLICENCIA = "La licencia es requerida";
		public static string MSGUSUARIO = "El usuario es requerido";
		/// <summary>HashLoginDAL: the stored hash of one login id (XXX is the numeric id).</summary>
		public static string MSGTABLEHASHBY = "SELECT id, hash FROM HashLoginModel WHERE id = XXX";
		/// <summary>
		/// XXX is replaced with the numeric id before the query runs; this variant returns every
		/// column.
		/// </summary>
		public static string MSGTABLEHASHLOGIN = "SELECT * FROM HashLoginModel WHERE id = XXX";
		/// <summary>SalesDAL: a sale queued for a later print in the spooler's TblRetryFact, and its removal once printed.</summary>
		public static string SelBillRetried = "SELECT * FROM TblRetryFact WHERE NumeroD = '{RETRY_ID}' AND TipoFac = '{USER_SALES}'";
		/// <summary>
		/// Same placeholders as SelBillRetried; both sit inside quotes, so the values are pasted in
		/// as text literals.
		/// </summary>
		public static string UpdBillRetried = "DELETE FROM TblRetryFact WHERE NumeroD = '{RETRY_ID}' AND TipoFac = '{USER_SALES}'";
		/// <summary>Cash box code of this station.</summary>
		public static string _sCaja = "";
		/// <summary>1 turns on the SQL trace of the local databases.</summary>
		public static int STrace = 0;

		/// <summary>
		/// Returns the raw STrace value; IsTraza is true only when it is exactly 1.
		/// </summary>
		public static int Log() {
			return STrace;
		}
		public static bool IsDebug() {
			// Fixed at false, so nothing that depends on it runs.
			return false;
		}
		public static bool IsTraza() {
			return STrace == 1;
		}
		/// <summary>Error number given to an exception of the stage jobs.</summary>
		public static int LogServerity() {
			return 1;
		}
		public static string Int2Str(int n) {
			return n.ToString();
		}
		public static string version() {
			// Gives "" when there is no entry assembly or it has no version.
			return System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "";
		}
		/// <summary>Folder of the spooler's files (the service folder).</summary>
		public static string spwin() {
			// The executable's folder with a trailing separator for the current platform.
			return filespath() + Path.DirectorySeparatorChar;
		}
		public static bool CheckIfExistPrtPrc(string sFile) {
			return File.Exists(sFile);
		}
		/// <summary>Terminal code (tblConfig.cTerCode) of this machine.</summary>
		public static string GetTerminalDefected() {
			return Environment.MachineName;
		}
		/// <summary>Value of a field of the key's connection data (e.g. DOPUBCNC) as text, "0" when it has none.</summary>
		public static string GetFilterValue(string sKey, string sField) {
			TDatosConex_DTO oConex = StringCnxToObject(sKey);
			// Reads the property named sField by reflection, e.g. "Server" gives the key's server;
			// an unknown name or a null value gives "0".
			return typeof(TDatosConex_DTO).GetProperty(sField)?.GetValue(oConex)?.ToString() ?? "0";
		}
		/// <summary>Connection string of the key's database for the station tables (TaSp*).</summary>
		public static string GetCnxTS(string sKey) {
			return GetCnx(sKey);
		}
		/// <summary>Document type letter (as in salesType) of a document name.</summary>
		public static string GetIdDocByName_Es(string sName) {
			// Maps a plural document name to a single letter; names are matched exactly, and
			// unknown ones give "".
			switch (sName) {
				case "Facturas": return "A";
				case "Devoluciones": return "B";
				case "NotasEntrega": return "C";
				case "DevNotasEntrega": return "D";
				case "Pedidos": return "E";
				case "Cotizacion": return "F";
				case "OrdenP": return "G";
				default: return "";
			}
		}
		public static string GetProductId() {
			// A fixed product id.
			return "00000";
		}
		/// <summary>
		/// Serial check before printing a published sale: the project holds no list of valid serials to check
		/// against, so it refuses (the check stays in force).
		/// </summary>
		public static bool bValidSeriales() {
			return false;
		}
		/// <summary>A published key "value!=hash" is valid when hash is the encrypted value.</summary>
		public static bool bValidKey(string sValue, string sHash) {
			if (string.IsNullOrEmpty(sValue) || string.IsNullOrEmpty(sHash))
				return false;
			// Encrypts the plain value and compares it with the hash as an exact ordinal string
			// match.
			return THelper_Encrypt_Compress.TEncrypt(sValue) == sHash;
		}
	}
}
