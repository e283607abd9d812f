/*
 * Starts the API on a Kestrel HTTPS host, either in the foreground or as a Windows service. The
 * port and certificate password come from GeneralConfig's SQLite reads, and the PFX file comes
 * from the executable's folder. Both must be readable before any listener is set up. Any startup
 * exception is logged to two sinks and then rethrown.
 */
using System;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.WindowsServices;
using GarnoVio.Package.UTIL;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GarnoVio.Package.SQLite;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using CalvoTia.Config;
using System.Net;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace CalvoTia
{
    public class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                X509Certificate2 sslCertificate;


                // The executable's own path locates the certificate, so the working directory of
                // the launching process does not matter.
                string ssssdsd = Process.GetCurrentProcess().MainModule.FileName;
                var path = Path.GetDirectoryName(ssssdsd);


                var generalConfig = new GeneralConfig();
                string password = generalConfig.GetPassword();
                string pathCertPfx = Path.Combine(path, "GarnoVioServerDog.pfx");
                int port = generalConfig.GetPort();
                // A password that doesn't open the PFX makes this constructor throw, which ends
                // startup through the catch below.
                sslCertificate = new X509Certificate2(pathCertPfx, password);
                

                var host = new WebHostBuilder()
                     .UseContentRoot(path)
                     .UseKestrel(options =>
                     {
                         options.Listen(IPAddress.Parse("127.0.0.1"), port, listenOptions =>
                         {
                             listenOptions.UseHttps(sslCertificate);
                         });

                         // The same port and certificate are bound on a second address taken from
                         // GARNOVIO_SECOND_ADDRESS, with a fixed fallback. An unparsable value
                         // throws from IPAddress.Parse.
                         options.Listen(IPAddress.Parse(Environment.GetEnvironmentVariable("GARNOVIO_SECOND_ADDRESS") ?? "192.168.237.1"), port, listenOptions =>
                         {
                             listenOptions.UseHttps(sslCertificate);
                         });
                     })
                    .UseContentRoot(path)
                    .UseIISIntegration()
                    .UseStartup<Startup>()
                    .UseApplicationInsights()
   
                    .Build();


                // The --console argument or an attached debugger keeps the host in the foreground.
                // Otherwise the process must be started by the service control manager.
                if (Debugger.IsAttached || args.Contains("--console"))
                {
                    host.Run();
                }
                else
                {
                    // RunAsService blocks until the service stops, so the next log line is written
                    // only after that.
                    host.RunAsService();

                    THerlperLogger.TLogEventError($@"Ini Servicio Punto de Venta v1.7.9", $@"{nameof(Program)}.Main",
                    AppVariables.EnvironmentVariables.LogToErrorFile);
                }
            }
            catch (Exception oException)
            {
                THelperLog.LogWrite("Error - ", oException.Message, true, true);
                THerlperLogger.TLogEventError($@"ERROR IniAPI: {oException.Message}", $@"{nameof(Program)}.Main",
                AppVariables.EnvironmentVariables.LogToErrorFile);
                throw;
            }
        }
    }
}
