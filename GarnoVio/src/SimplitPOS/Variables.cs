using System;

namespace GarnoVio.SimplitPOS
{
    /// <summary>
    /// Formats, language ids, error numbers and report names that the SimplitPOS models and the closing-day
    /// report (CashBoxDAL) share.
    /// </summary>
    public static class Variables
    {
        /// <summary>Date and hour format of the HashLogin expiry; Convert.ToDateTime reads it back.</summary>
        public static string shortFormatDateHour = "yyyy-MM-dd HH:mm:ss";
        public static string idSPANISH = "ES";
        public static string idENGLISH = "EN";
        /// <summary>Configuration code ConfigSpDAL.GetConfigSP reads for the HTML report settings.</summary>
        public static string usuCodeHTMLConfig = "0";
        public static string usuCodeHTMLFreeForm = "0";
        public static int errAtSqlCli = 1;
        public static int errAtSqlExe = 2;
        public static int errAtLocPrnSavePDF = 3;
        public static string verBase = "V1";
        public static string rptstr08 = "Reports";
        public static string rptstrfile08 = "CierreDiario";
        public static string rptDateFormat3 = "yyyyMMdd";
        public static string rptstrfileTime => DateTime.Now.ToString("HHmmss");
        public static string rptPDF = ".pdf";
        public static string rptstrwkpdf = "PDF";
        public static string rptstrPulmon = "Pulmon";
        public static string rptstrPorcentSign = "%";
        public static string rptPulmonHTMLRoot = "html";
        public static string rptstrwf = "'";
    }
}
