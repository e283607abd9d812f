/*
 * Configures the service port and the service behind it. SavePort writes the port through a SQL
 * template run by SqliteHelper. SaveService and SaveServiceSp build command text from constants
 * around scriptPath and launch it in a hidden shell process. StartService launches the port
 * configuration command and then reads the service state through ProcessLauncher. The shell
 * processes are not awaited, so their work may still be running when later calls start.
 */
using System;
using GarnoVio.ConfPelvavexPos.DTO;
using System.Diagnostics;
using System.IO;
using EmbeddedResources;

namespace GarnoVio.ConfSimplitPos.Controller
{
    public class PortBLL : TInfoEstatus_DTO
    {
        /****Configs variables necesarias para el script*****/
        string scriptPath = Directory.GetParent(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName)).FullName;
        
        /// <summary>
        /// Built from KSPA and KSPAV around scriptPath, which is the parent of the folder holding
        /// the running executable; for example, an executable in App\bin gives App.
        /// </summary>
        private string JSSaveServiceSp 
        {
            get
            {
                return ConstantesSimConfigurador.KSPA + scriptPath + ConstantesSimConfigurador.KSPAV;
            }
        }

        private string JAPortConfigService
        {
            get
            {
                return ConstantesSimConfigurador.JAPortConfigServiceV10;
            }
        }

        /// <summary>
        /// The result still holds the KLaSep and KLIPPostaw placeholders, which SaveService
        /// replaces with the service name and path.
        /// </summary>
        private string JSSaveService
        {
            get
            {
                return ConstantesSimConfigurador.JSSaveServicePA + scriptPath + ConstantesSimConfigurador.KSPotAV + ConstantesConfigurador.KSPCIISS + ConstantesSimConfigurador.KSPPEP + ConstantesSimConfigurador.KSPXNS + ConstantesSimConfigurador.KSPLAP;
            }
        }

        /// <summary>
        /// Replaces &lt;PORT_XXXX&gt; in JAChangePort with the port, single quotes doubled, and
        /// returns SqliteHelper.TestConnection's integer result; exceptions pass through unchanged.
        /// </summary>
        public int SavePort(string port)
        {
            int row = 0;
            string script = ConstantesSimplit.JAChangePort;
            try
            {
                script = script.Replace("<PORT_XXXX>", EscapeSqlValue(port));
                row = SqliteHelper.TestConnection(script, SqliteHelper.DataDirectory);
            }
            catch (Exception)
            {
                throw;
            }
            return row;
        }

        /// <summary>
        /// Returns KISuccess only when the status output contains the running or pending marker;
        /// any other output, or an exception, gives KIError.
        /// </summary>
        public int StartService (string serviceName)
        {
            string output = "";
            string cad = "";
            OK();
            Traza(ConstantesSimConfigurador.JASCScript);
            try
            {
                ProcessLauncher oProcessLauncher = new ProcessLauncher();
                // This is launched without waiting, so the status query below can run before this
                // command finishes.
                cExecuteScript(JAPortConfigService);
                // The service name replaces KLaSep in ProcessLauncher.ToolDirectory to form the
                // status command.
                cad = oProcessLauncher.ToolDirectory.Replace(ConstantesSimConfigurador.KLaSep, serviceName);
                output = oProcessLauncher.RunAndReadOutput(cad);
                Traza("text=>"+output);
                if (output.Contains(ConstantesConfigurador.KSERVICE_RUNNING) || output.Contains(ConstantesConfigurador.KSERVICE_PENDING))
                {
                    return ConstantesConfigurador.KISuccess;
                }
            }
            catch (Exception ex)
            {
                Traza("Exception=>"+ex.Message);
                InternalServerError (ex);
            }
            return ConstantesConfigurador.KIError;
        }

        public void SaveServiceSp()
        {
            cExecuteScript(JSSaveServiceSp);
        }

        public void SaveService(string serviceName, string sPath)
        {
            string currentJSSaveService = JSSaveService.Replace(ConstantesSimConfigurador.KLaSep, serviceName);
            currentJSSaveService = currentJSSaveService.Replace(ConstantesSimConfigurador.KLIPPostaw,sPath);
            cExecuteScript(currentJSSaveService);
        }

        /// <summary>
        /// Starts the expanded shell path with KSAC before the script text, the KSRun verb and a
        /// hidden window. It returns as soon as the process is launched, without reading its exit
        /// code or output.
        /// </summary>
        private void cExecuteScript(string Tscript)
        {
            Process prc = Process.Start(new ProcessStartInfo()
            {
                FileName = Environment.ExpandEnvironmentVariables(ConstantesSimConfigurador.KLCMD + ConstantesSimConfigurador.KLCMD64) + ConstantesSimConfigurador.KLShel,
                Arguments = ConstantesSimConfigurador.KSAC + Tscript,
                Verb = ConstantesSimConfigurador.KSRun,
                WindowStyle = ProcessWindowStyle.Hidden
            });
        }

        /// <summary>
        /// The same quote-doubling helper as in CertificateBLL: O'Neil becomes O''Neil, and null
        /// stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
