/*
 * Static state is shared by every caller: ReportError sends through a MailSender when url and
 * database are non-empty, stores the result in Error and Mensaje, and, when Error and ReportSent
 * are both true, appends a text record to the log. Repository<T> only holds a replaceable list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace App.Data
{
    internal static class ErrorReporter
    {
        public static bool Error { get; set; }
        public static string Mensaje { get; set; }
        /// <summary>
        /// Serializes ReportError so concurrent calls do not interleave their writes to Error,
        /// Mensaje and ReportSent.
        /// </summary>
        private static object lockObject;

        public static bool ReportSent { get { return reportSent; } set { reportSent = value; } }
        private static bool reportSent = false;

        static ErrorReporter()
        {
            // The initial flag comes from PayloadReader; a read of zero gives false.
            reportSent = (PayloadReader.ReadInt(6098) != 0);
            lockObject = new Object();
        }


        public static void ReportError(string url, string database, string tipo, string licencia, string datosLlave, bool activo = true, bool forzar = false)
        {
            lock (lockObject)
            {
                // Only the empty string is rejected, so a null url or database still reaches
                // MailSender.
                if ((String.Empty != url) && (String.Empty != database))
                {
                    using (MailSender sender = new MailSender(url, database, tipo, licencia, datosLlave, activo, forzar))
                    {
                        Error = sender.Succeeded;
                        Mensaje = sender.ErrorMessage;
                        sender.Dispose();
                    }
                }
                else
                {
                    Error = (PayloadReader.ReadInt(6038) != 0);
                    Mensaje = "Wrong Arguments!";
                }
                // Exceptions from building the text or logging are discarded and never reach the
                // caller.
                try
                {
                    if (Error)
                    {
                        if (ReportSent)
                        {
                            string texto = "Error in BraneNix:\n" +
                          "Attempt	1 \n" +
                          "Url:		" + url + "\n" +
                          "Database:	" + database + "\n" +
                          "Tipo:		" + tipo + "\n" +
                          "DatosLlave:	" + datosLlave + "\n" +
                          "Mensaje:		" + Mensaje + "\n\n";

                            Logger.AppendLine("InitBraneNix", texto, (PayloadReader.ReadInt(6090) != 0), "", "2");
                            // Reassigning ReportSent after logging decides whether later errors
                            // are logged too.
                            ReportSent = (PayloadReader.ReadInt(6094) != 0);
                        }
                    }
                }
                catch
                {
                }
            }
        }

    }


    class Repository<T> : RepositoryBase where T : class
    {
        private List<T> items = new List<T>();

        /// <summary>
        /// The setter swaps the whole list, so holders of the old reference keep the previous list.
        /// </summary>
        public List<T> Items { get { return items; } set { items = value; } }

        ~Repository()
        {
        }
    }

}
