/*
 * Declares five P/Invoke entry points into a native library. Text arguments pass as byte arrays,
 * and most results return as 32-bit integers. The class holds no state and does not enforce any
 * order between the calls.
 */
using System.Runtime.InteropServices;

namespace GarnoVio.Spooler
{
    public static partial class THelperSitef
    {
        [DllImport("CliSiTef32I.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int ConfiguraIntSiTefInterativo(byte[] byEnderecoIP, byte[] byCodigoLoja, byte[] byNumeroTerminal, short nReservado);

        [DllImport("CliSitef32I.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int IniciaFuncaoSiTefInterativo(int nFuncao, byte[] byValor, byte[] byCupomFiscal, byte[] byDataFiscal, byte[] byHorario, byte[] byOperador, byte[] byRestricoes);

        /// <summary>
        /// The four ref integers are written back by the native side. Byte arrays are pinned rather
        /// than copied, so native writes into byBuffer reach the caller, and nTamBuffer should not
        /// exceed its length.
        /// </summary>
        [DllImport("CliSitef32I.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int ContinuaFuncaoSiTefInterativo(ref int nComando, ref int nTipoCampo, ref short nTamMinimo, ref short nTamMaximo, byte[] byBuffer, int nTamBuffer, int nContinua);

        /// <summary>
        /// Declares no return value, so no status comes back; the short flag marshals as a 16-bit
        /// value.
        /// </summary>
        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void FinalizaFuncaoSiTefInterativo(short nConfirmationFlag, byte[] bySaleInvoice, byte[] byInvoiceDate, byte[] byInvoiceTime, byte[] byAdditionalParam);

        [DllImport("CliSiTef32I.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int LeSimNaoPinPad(byte[] pMsgDisplay);
    }
}
