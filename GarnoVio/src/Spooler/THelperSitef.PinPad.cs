/*
 * Declares static entry points into the native CliSiTef32I.dll so the rest of the program can
 * configure the client, start an interactive function, step it forward, end it, and drive the PIN
 * pad. Every binding uses stdcall with SetLastError, so Marshal.GetLastWin32Error can be read
 * right after a call. Strings marshal as ANSI because no CharSet is given. Nothing here enforces
 * call order or checks return codes; callers must handle both.
 */
using System;
using System.Runtime.InteropServices;

namespace GarnoVio.Spooler
{
    public static partial class THelperSitef
    {
        #region Dll import

        #region Configura

        /// <summary>
        /// Returns the native int result unchanged, so its meaning must be interpreted at the call
        /// site.
        /// </summary>
        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int ConfiguraIntSiTefInterativo(
         String sEndSiTef,
         String sIdLoja,
         String sIdTerminal,
         short nReservado);

        #endregion

        #region Iniciar Funcao

        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int IniciaFuncaoSiTefInterativo(
          int nFuncao,
          String sValor,
          String sCuponFiscal,
          String sDataFiscal,
          String sHorario,
          String sOperador,
          String sRestricoes);

        #endregion

        #region Continuar Funcao

        /// <summary>
        /// The four ref ints are both read and written by the native side. byBuffer is a
        /// caller-owned array, and its length should be passed as nTamBuffer so the native code
        /// knows how much it may fill.
        /// </summary>
        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int ContinuaFuncaoSiTefInterativo(
           ref int nComando,
           ref int nTipoCampo,
           ref int nTamMinimo,
           ref int nTamMaximo,
           byte[] byBuffer,
           int nTamBuffer,
           int nContinua);

        #endregion

        #region Finalizar Funcao

        /// <summary>
        /// Unlike the other bindings this one returns void, so no status comes back from ending a
        /// function.
        /// </summary>
        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void FinalizaFuncaoSiTefInterativo(
         short nConfirmationFlag,
        String sSaleInvoice,
         String sInvoiceDate,
         String sInvoiceTime,
        String sAdditionalParam);

        #endregion

        #region PinPad
        /// <summary>
        /// The PIN pad calls take no handle, so any device state is held inside the native library
        /// between calls.
        /// </summary>
        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int AbrePinPad();

        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int FechaPinPad();

        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int VerificaPresencaPinPad();

        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int EscreveMensagemPinPad(
            String sMessage);

        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int EscreveMensagemPermanentePinPad(
            String sMessage);

        [DllImport("CliSiTef32I.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int LeSimNaoPinPad(
            String sMessage);
        #endregion

        #endregion
    }
}
