/*
 * Runs an external executable, found by joining THelper.DirectorioRaiz with a path constant from
 * Message, and passes the caller's string as its command-line arguments. The result is a
 * TInfoEstatus_DTO: an OK status once the process has exited, or a status built by
 * THelperInfoEstatus.TException from any exception thrown.
 */
using System.Diagnostics;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using Status = System.Net.HttpStatusCode;

namespace GarnoVio.PerSimplitPos
{
    public class InvokeSpooler
    {
        public InvokeSpooler()
        {
        }

        public TInfoEstatus_DTO CallSpooler(string oBody)
        {
            var oInfoEstatus = new TInfoEstatus_DTO();
            try
            {
                var cPathSpoolerN = THelper.DirectorioRaiz + Message.cRUTASP_SPLSIMPLITPOS_DESKTOP;
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = cPathSpoolerN;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.Arguments = oBody;
                proc.StartInfo.RedirectStandardInput = false;
                proc.StartInfo.RedirectStandardOutput = false;
                proc.StartInfo.RedirectStandardError = false;
                proc.StartInfo.CreateNoWindow = false;
                var cStatus = proc.Start();
                // There is no timeout, so the caller stays blocked for as long as the launched
                // program runs. The exit code is not read, so any finished run counts as OK.
                proc.WaitForExit();

                oInfoEstatus.InfoEstatus(Result.OK, Message.INTGRT_SPOOLER, Status.OK, TTypeError.NOERROR);
            }
            catch (System.Exception e)
            {
                oInfoEstatus = THelperInfoEstatus.TException(e);
            }
            return oInfoEstatus;
        }
    }
}
