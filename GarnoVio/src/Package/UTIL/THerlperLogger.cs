/*
 * Extension methods on a message string that write it to the Windows event log. TLogEventInfo and
 * TLogEventError only fix the entry type and forward to TLogEvent. TLogEvent registers the source
 * if it is missing, can append a timestamp, writes the entry and swallows every exception, so
 * logging never fails the caller.
 */
using System;
using System.Diagnostics;
using GarnoVio.CorpusCDA.Model;

namespace GarnoVio.Package.UTIL
{
    public static class THerlperLogger
    {
        public static void TLogEventInfo(this string sMensaje, string sApp = "Application", bool bIsAddFechaHora = true)
        {
            TLogEvent(sMensaje, sApp, bIsAddFechaHora, EventLogEntryType.Information);
        }

        public static void TLogEventError(this string sMensaje, string sApp = "Application", bool bIsAddFechaHora = true)
        {
            TLogEvent(sMensaje, sApp, bIsAddFechaHora, EventLogEntryType.Error);
        }

        public static void TLogEvent(this string sMensaje, string sApp = "Application", bool bIsAddFechaHora = true, EventLogEntryType oEventType = EventLogEntryType.Information)
        {
            EventLog oEventLog = new EventLog();
            try
            {
                // A missing source is registered in a log that has the same name, so the default
                // "Application" lands in the standard Application log.
                if (!EventLog.SourceExists(sApp))
                {
                    EventLog.CreateEventSource(sApp, sApp);
                }

                oEventLog.Source = sApp;
                // Only the local copy of the message changes; the separator and the date format
                // come from encoded strings.
                if (bIsAddFechaHora)
                    sMensaje += EncodedStrings.Get(57542) + DateTime.Now.ToString(EncodedStrings.Get(3576640));

                {
                    oEventLog.WriteEntry(sMensaje, oEventType);
                }

                return;
            }
            catch (Exception) { return; }
            finally
            {
                // Runs after both success and failure, so the EventLog instance is always
                // released.
                oEventLog.Dispose();
                oEventLog = null;
            }


        }

    }
}
