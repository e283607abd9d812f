/*
 * Declares a P/Invoke binding to one native export that takes eleven byte-array arguments and
 * returns a double.
 */
using System.Runtime.InteropServices;

namespace GarnoVio.Spooler {
    public static class THelperFL {

        /// <summary>
        /// SetLastError lets callers read the native error code right after the call, and the
        /// result comes back as an 8-byte float.
        /// </summary>
        [DllImport("PrintRB.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.R8)]
        public static extern double PrintRBRPT(
                byte[] sServidor,
                byte[] sBDatos,
                byte[] sUsuario,
                byte[] sClave,
                byte[] sIsGenRep,
                byte[] sFormatName,
                byte[] sPrinter,
                byte[] sCopy,
                byte[] sfldnames,
                byte[] sCondition,
                byte[] sfldvalues);
        
    }
}
