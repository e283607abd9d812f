/*
 * Sends one mail through TInvokeSendGrid, but only after both addresses pass
 * THelperValidate.TIsMail, and stores the outcome in the static Error and Mensaje. If the send
 * reports an error and ExportarError is set, it writes one line through TLog under "SENDMAIL" and
 * then clears ExportarError, so a caller must set it again before each send whose failure should
 * be logged.
 */
using System;

namespace GarnoVio.Package.UTIL
{
    public static class THelperSendMail
    {

        private static bool exportarError;
        /// <summary>
        /// Serializes SendGrid so one send's writes to Error, Mensaje and ExportarError do not
        /// interleave with another's.
        /// </summary>
        private static readonly object syncLock;

        static THelperSendMail()
        {
            // Failures are not logged until a caller turns ExportarError on.
            exportarError = Convert.ToBoolean(0);
            syncLock = new object();
        }

        public static bool Error { get; set; }
        public static string Mensaje { get; set; }

        public static bool ExportarError
        {
            get
            {
                return exportarError;
            }
            set
            {
                exportarError = value;
            }
        }

        public static void SendGrid(string sFrom, string sTo, string sSubject, string sBody, string sTitulo, bool bIsHtml = true, bool bIsAddCurrentDate = false)
        {

            lock (syncLock)
            {
                if (THelperValidate.TIsMail(sFrom, "Revisar el formato del Email del Remitente")
                    && THelperValidate.TIsMail(sTo, "Revisar el formato del Email del Destinatario."))
                {
                    using (var o = new TInvokeSendGrid(sFrom, sTo, sSubject, sBody, sTitulo, bIsHtml, bIsAddCurrentDate))
                    {
                        Error = o.Error;
                        Mensaje = o.Mensaje;
                        o.Dispose();
                    }
                }
                else
                {
                    // Invalid addresses are not counted as an error, so the logging below is
                    // skipped for them.
                    Error = Convert.ToBoolean(0);
                    Mensaje = "Nada para enviar por correo.";
                }

                // Any exception from logging is swallowed, so a failed log never reaches the
                // caller.
                try
                {
                    if (Error && ExportarError)
                    {
                        string s = "Error - Envía: " + sFrom + " - Recibe: " + sTo + " - Asunto: " + sSubject + " - Título: " + sTitulo + " - Mensaje: " + Mensaje + " - Detalle: Nada para enviar por correo.";
                        using (var o = new TLog())
                        {
                            o.LogWrite("SENDMAIL", s, Convert.ToBoolean(0), Convert.ToBoolean(1), "", "");
                            o.Dispose();
                        }

                        // Logging is one-shot, so a later failure is not logged unless the flag is
                        // set again.
                        ExportarError = Convert.ToBoolean(0);
                    }
                }
                catch
                {
                }
            }
        }
    }
}
