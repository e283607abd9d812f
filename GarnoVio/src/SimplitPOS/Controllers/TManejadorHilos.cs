using System.Threading;

namespace GarnoVio.SimplitPOS.Controllers
{
    /// <summary>
    /// Thread helper for trace lines (LicenseV2Controller; written from its callers):
    /// strNombreHilo prefixes a trace with the running thread.
    /// </summary>
    public static class TManejadorHilos
    {
        public static string strNombreHilo
        {
            get { return $"[{Thread.CurrentThread.Name ?? Thread.CurrentThread.ManagedThreadId.ToString()}] "; }
        }
    }
}
