// Stand-in for the power application's Logging library: one line per call (time, severity,
// message) on standard error.
using System;

namespace Logging
{
    public static class Logger
    {
        public enum LogSeverity
        {
            Info,
            Warning,
            Error
        }

        public static void Log(LogSeverity severity, string message)
        {
            Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{severity}] {message}");
        }
    }
}
