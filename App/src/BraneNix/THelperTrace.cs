/*
 * Appends numbered, timestamped trace lines to the file named by `NameFile`, optionally encrypting
 * each message first. All state lives in static fields shared by every caller: an on/off switch,
 * the target file name and a running count of lines written. `OnTrace(string, bool)` only does the
 * encrypting and then hands off to `OnTrace(string)`, which does the writing. That method writes
 * only when tracing is on and the message is non-empty, and it counts each write. `NameFile` must
 * be set before the first write that tracing allows.
 */
using System;

namespace BraneNix
{
    public static class THelperTrace
    {
        #region "Traza"
        private static Boolean _ActiveTrace = false;
        private static string _NameFile;
        
        private static long _TotalTrace = 0;

        /// <summary>
        /// Tracing starts switched on, and the counter starts at zero.
        /// </summary>
        static THelperTrace()
        {
            _ActiveTrace = "Y" == "Y" ? true : false;

            _TotalTrace = 0;
        }

        public static Boolean ActiveTrace
        {
            get { return _ActiveTrace; }
            set { _ActiveTrace = value; }
        }
        public static string NameFile
        {
            get { return _NameFile; }
            set { _NameFile = value; }
        }
        
        public static long TotalTrace
        {
            get { return _TotalTrace; }
            set { _TotalTrace = value; }
        }

        /// <summary>
        /// When `bIsEncrypt` is set, the text that reaches the file is the `THelperRijndael`
        /// result, and the on/off and empty-message checks run on that encrypted text.
        /// </summary>
        public static void OnTrace(string sMessage, bool bIsEncrypt)
        {
            if (bIsEncrypt)
            {

                var TEncrypt = new THelperRijndael();
                sMessage = TEncrypt.Encrypt(sMessage);
            }
            OnTrace(sMessage);
        }

        public static void OnTrace(string sMessage)
        {
            if (ActiveTrace)
            {
                if (!string.IsNullOrEmpty(sMessage))
                {
                    // Each line records the message, then the count of lines already written
                    // before this one, then the current local time, all separated by pipes.
                    sMessage = "|" + sMessage + "| " + " Tot: " + TotalTrace + "| " + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + "|";
                    var TFile = new THelperFile();
                    TFile.OnFileAppendText(NameFile, sMessage, false);
                    // Totaliza Grabaciones
                    TotalTrace += 1;
                    // Reinicia Cuenta, si llega Maximo
                    if (TotalTrace == Int64.MaxValue)
                    {
                        TotalTrace = 0;
                    }
                }
            }

        }
        #endregion
    }
}
