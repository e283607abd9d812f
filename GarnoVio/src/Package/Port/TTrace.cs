/*
 * Keeps the last error code and message for derived classes, plus a running trace string; the
 * SetError overloads all end in the first one, which overwrites Error and Message and, unless told
 * not to, appends a timestamped entry to Trace.
 */
using System;

namespace GarnoVio.Package.Port
{
    public abstract class TTrace
    {
        public virtual int Error { get; private set; } = 0;
        public virtual string Message { get; private set; } = "";
        public virtual string Trace { get; private set; } = "";

        protected TTrace()
        {
        }

        public virtual void SetError(int nError = 0, string sMenssge = "", bool bIsTrace = true)
        {
            Error = nError;
            Message = sMenssge;
            // Entries take the form ";time;ERROR CODE=n;message;" and are only ever appended.
            if (bIsTrace)
                Trace = Trace + ";" + DateTime.Now.ToString() + ";ERROR CODE=" + nError.ToString() + ";" + sMenssge + ";";
        }
        public virtual void SetError(string sMenssge, int nError)
        {
            SetError(nError, sMenssge);
        }
        public virtual void SetError(Exception ex)
        {
            // An exception is always recorded as code -999.
            SetError(-999, ex.Message);
        }


        public virtual void SetTrace(string sTrace)
        {
            Trace = Trace + ";" + DateTime.Now.ToString() + ";" + sTrace + ";";
        }

        ~TTrace()
        {
        }
    }

}
