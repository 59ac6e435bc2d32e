/*
 * Writes a single error log line through GameLogger.ErrorLog, showing "none" when no exception is
 * given; the private constructor leaves only the static methods usable.
 */
using System;

namespace AssemblyCSharp
{
    public class AppFatalError
    {
        private AppFatalError()
        {
        }


        public static void ReportFatalError(string message)
        {
            ReportFatalError(message, null);
        }
        public static void ReportFatalError(string message, Exception e)
        {

            GameLogger.ErrorLog("fatal error : " + message + " exception : " + (e == null ? "none" : e.ToString()));
        }


    }
}
