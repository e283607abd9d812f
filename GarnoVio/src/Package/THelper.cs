using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using GarnoVio.Package.DTO;

namespace GarnoVio.Package
{
    /// <summary>
    /// General helpers: application folder, connection strings, shared connection data, text and
    /// random values.
    /// </summary>
    public static class THelper
    {
        private static readonly Random oRandom = new Random();

        private static readonly Dictionary<string, string> dTextos = new Dictionary<string, string>
        {
            { "ParameterIsRequired", "El parámetro es requerido" },
            { "SaveCorrect", "Guardado correctamente" },
            { "RegisterIncorrect", "Registro incorrecto" }
        };

        /// <summary>
        /// The folder the service runs from, without a trailing separator; callers add their own.
        /// </summary>
        public static string DirectorioRaiz
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        /// <summary>
        /// Connection data used by the DAL overloads that take none of their own.
        /// </summary>
        public static TDatosConex_DTO DatosConex_DTO { get; set; } = new TDatosConex_DTO();

        /// <summary>
        /// When set, OnTrazaSQL also traces the SQL sent.
        /// </summary>
        public static bool TrazaSQL { get; set; }

        /// <summary>
        /// SQL Server connection string. The segments keep this order, which TFuncSP reads back by
        /// index: 1 Data Source, 3 Initial Catalog, 4 User ID, 5 Password. sOpciones, when given,
        /// is appended as further keywords.
        /// </summary>
        public static string CnxStringSqlServer(string sServidor, string sBd, string sUsuario, string sClave, string sOpciones = "")
        {
            string sCnx = "MultipleActiveResultSets=False;Data Source=" + sServidor + ";Persist Security Info=True;Initial Catalog=" + sBd
                + ";User ID=" + sUsuario + ";Password=" + sClave;
            if (!string.IsNullOrWhiteSpace(sOpciones))
                sCnx += ";" + sOpciones.Trim().TrimEnd(';');
            return sCnx;
        }

        /// <summary>
        /// OLE DB form of the connection string, for the report printer.
        /// </summary>
        public static string CnxStringSqlServer_Provider(string sServidor, string sBd, string sUsuario, string sClave)
        {
            return "Provider=SQLOLEDB;Data Source=" + sServidor + ";Initial Catalog=" + sBd + ";User ID=" + sUsuario + ";Password=" + sClave;
        }

        /// <summary>
        /// With bIsGuid a 32-character GUID without hyphens (fit for a transaction name), otherwise
        /// a random non-negative number.
        /// </summary>
        public static string Random(bool bIsGuid = false)
        {
            if (bIsGuid)
                return Guid.NewGuid().ToString("N");
            lock (oRandom)
                return oRandom.Next().ToString();
        }

        public static string FechaHora(string sFormato)
        {
            return DateTime.Now.ToString(sFormato);
        }

        /// <summary>
        /// The name of the calling method; the text argument only says what is asked for.
        /// </summary>
        public static string AS(string sExpresion, [CallerMemberName] string sMiembro = "")
        {
            return sMiembro;
        }

        /// <summary>
        /// Text for a message key; an unknown key is returned as it is.
        /// </summary>
        public static string LNG(string sClave)
        {
            string sTexto;
            return sClave != null && dTextos.TryGetValue(sClave, out sTexto) ? sTexto : sClave;
        }

        public static T ConvertTo<T>(object oValor)
        {
            return THelperConvert.TConvertTo<T>(oValor);
        }

        public static T TDeserializeObjectOrDefault<T>(object oObj, bool bIsUnicoReg = false) where T : class
        {
            return THelperJson.TDeserializeObjectOrDefault<T>(oObj, bIsUnicoReg);
        }

        public static bool TIn<T>(T oValor, params T[] aValores)
        {
            return THelperValidate.TIn(oValor, aValores);
        }

        public static string TLeft(string sValor, int nLargo)
        {
            if (sValor == null) return null;
            if (nLargo <= 0) return "";
            return sValor.Length <= nLargo ? sValor : sValor.Substring(0, nLargo);
        }

        public static string[] TSplit(this string sValor, string sSeparador)
        {
            return sValor.Split(new[] { sSeparador }, StringSplitOptions.None);
        }

        public static string[] TSplitEnter(string sValor)
        {
            return sValor?.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
        }

        public static string TJoin(string sSeparador, params string[] aValores)
        {
            return string.Join(sSeparador, aValores);
        }

        /// <summary>
        /// A copy of the table under the given name, free to be added to another DataSet; an
        /// empty table of that name when there is none.
        /// </summary>
        public static DataTable TValidateTable(DataTable oTable, string sNombre)
        {
            DataTable oRes = oTable == null ? new DataTable() : oTable.Copy();
            oRes.TableName = sNombre;
            return oRes;
        }

        /// <summary>
        /// Folder under the service folder; created when it is missing.
        /// </summary>
        public static void CreateIfNotExistsDirectory(string sDir)
        {
            string sPath = Path.Combine(DirectorioRaiz, sDir);
            if (!Directory.Exists(sPath))
                Directory.CreateDirectory(sPath);
        }

        public static string ApiFilePath(string sDir, string sFile)
        {
            return Path.Combine(DirectorioRaiz, sDir, sFile);
        }

        public static bool ValidateApiFilePath(string sFullPath)
        {
            return File.Exists(sFullPath);
        }
    }
}
