/*
 * Downloads one store's index.html over FTP and saves it under the application base directory in
 * Tienda/<name>/Catalogo/<name>/index.html. The server URL, user and password come from
 * environment variables, with fallback values. The whole response is read as text and written back
 * as UTF-8.
 */
using System;
using System.Net;

namespace GarnoVio.SimplitPOS
{
    public class TFuncFTP
    {
        public static void SetConexFTP(string sFileName)
        {
            // The path ends in a separator, so GetDirectoryName returns the Catalogo folder
            // itself.
            string downloadDirectory = System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory + "/Tienda/" + sFileName + "/Catalogo/");

            if (!System.IO.Directory.Exists(downloadDirectory))
            {
                System.IO.Directory.CreateDirectory(downloadDirectory);
            }

           
            var localPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "/Tienda/" + sFileName + "/Catalogo/");
          
            var url = Environment.GetEnvironmentVariable("GARNOVIO_FLYER_FTP_URL") ?? @"ftp://203.0.113.10/flyer";
            var sUser = Environment.GetEnvironmentVariable("GARNOVIO_FLYER_FTP_USER") ?? "<FTP_USER>";
            var sPassword = Environment.GetEnvironmentVariable("GARNOVIO_FLYER_FTP_PASSWORD") ?? "<FTP_PASSWORD>";

            // For sFileName "store1" the remote file is <url>/store1/index.html.
            var request = (FtpWebRequest)WebRequest.Create(url + "/" + sFileName + "/index.html");

            request.Credentials = new NetworkCredential(sUser, sPassword);

            request.Method = WebRequestMethods.Ftp.DownloadFile;

            var reader = new System.IO.StreamReader(request.GetResponse().GetResponseStream());
            string sContent = reader.ReadToEnd();

            // GetFileName keeps only the last segment, so sFileName "a/b" is read from a/b but
            // saved as Catalogo/b/index.html.
            string sLocalFile = System.IO.Path.Combine(localPath, System.IO.Path.GetFileName(sFileName) + "/index.html");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(sLocalFile));
            // Append is false, so an existing file is overwritten.
            var writer = new System.IO.StreamWriter(sLocalFile, false, System.Text.Encoding.UTF8);
            writer.Write(sContent);
            writer.Close();
            reader.Close();
        }
    }
}
