/*
 * Writes messages and exceptions to the Windows event log under one source name, and also to the
 * debugger output when a debugger is attached. The static constructor uses the event log only if
 * that source is already registered. Otherwise, writes go only to the debugger output, or nowhere
 * when no debugger is attached.
 */
using System;
using System.Diagnostics;

namespace Shared
{
    public class Log
    {
        private static EventLog _eventLog;
        public const string cServiceName = "ZUGFeRDInvoiceExtractorService";

        static Log()
        {
            _eventLog = new EventLog();
            // Logging never registers the source itself, so the source must exist beforehand.
            if (EventLog.SourceExists(cServiceName))
            {
                _eventLog.Source = cServiceName;
            }
            else
            {
                _eventLog = null;
            }
        }

        public static void LogMessage(string msg, EventLogEntryType entryType = EventLogEntryType.Information)
        {
            _eventLog?.WriteEntry(msg, entryType);

            if (Debugger.IsAttached)
                Debugger.Log(1, "Message", msg + Environment.NewLine);
        }

        public static void LogException(Exception exception)
        {
            LogException(GetExceptionFormatted(exception));
        }

        public static void LogExceptionIncludingPath(Exception exception, string path)
        {
            // The path comes first, separated from the formatted exception by a blank line.
            LogException(path + Environment.NewLine + Environment.NewLine + GetExceptionFormatted(exception));
        }

        private static void LogException(string exceptionMsg)
        {
            _eventLog?.WriteEntry(exceptionMsg, EventLogEntryType.Error);

            if (Debugger.IsAttached)
                Debugger.Log(1, "Exception", exceptionMsg + Environment.NewLine);
        }

        private static string GetExceptionFormatted(Exception exception)
        {
            return "Message: " + exception.Message + Environment.NewLine +
                   Environment.NewLine + "Stacktrace: " + exception.StackTrace;
        }
    }
}
