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
            SaleTypeSQLite = (int)ExtBDSqlite.sqlite,
            Error = 300,
            ErrorCatch = 500
        }

        /// <summary>Result of the interface-file line parser (THelperApp.4).</summary>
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

        /// <summary>Value of a key of appsettings.json beside the executable; "" when absent.</summary>
        public static string GetAppsetting(string sName)
        {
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

        /// <summary>Base URL of the notification API (setting "UrlNotification").</summary>
        public static string ArmUrlNotification()
        {
            string sUrl = GetAppsetting("UrlNotification");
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

        /// <summary>Section of the SP configuration read by the IP/name migration.</summary>
        public static string ProgConf { get { return "ProgConf"; } }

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
            return (200, "", ltSales);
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
    }
}
