using System;
using System.IO;

namespace CalvoTia.GarnoVio.SimplitPOS.Util.SendMail
{
    /// <summary>
    /// Settings of the cash-closing mail (MailManagment reads them as Config.X). No value for them is
    /// in the project: the sender and upload URL are empty until set, the log goes under the service's LOG folder.
    /// </summary>
    public static class Config
    {
        public static string APP_EmailFrom = "";
        public static string EB_URL_UploadAssets = "";
        public static string MSG_OK = "OK";
        public static string PATH_LOG_BASE = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOG");
    }
}

namespace CalvoTia.TfhkaNet
{
    /// <summary>Result codes MailManagment puts in its TInfoEstatus_DTO (0 = OK, as TInfoEstatus_DTO.OK uses).</summary>
    public static class Config
    {
        public const int ERROR_OK = 0;
        public const int ERROR_ADVISE = 1;
    }
}
