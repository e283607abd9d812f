using System;
using System.Diagnostics;

namespace GarnoVio.ConfSimplitPos.Controller
{
    /// <summary>
    /// Runs a command line through cmd.exe and hands back what it printed.
    /// </summary>
    public class ProcessLauncher
    {
        // The service query command; KLaSep stands for the service name.
        public string ToolDirectory { get; } = ConstantesSimConfigurador.JASCScript;

        public string RunAndReadOutput(string command)
        {
            var info = new ProcessStartInfo(Environment.ExpandEnvironmentVariables(ConstantesSimConfigurador.KLCMD + ConstantesSimConfigurador.KLCMD64) + ConstantesSimConfigurador.KLShel, ConstantesSimConfigurador.KSAC + command)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
