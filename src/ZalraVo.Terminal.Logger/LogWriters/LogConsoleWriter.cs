/*
 * Prints each message to standard output, prefixed by the current UTC time, source and severity
 * separated by tabs.
 */
using System;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Logger.LogWriters
{
    public class LogConsoleWriter : ILogWriter
    {
        public void WriteToLog(LogSource level, LoggingLevel severityLevel, string format, params object[] args)
        {
            // A null args array means finished text, so Console.WriteLine(string) prints braces
            // verbatim. Otherwise the caller's placeholders are resolved against args.
            if (args != null)
                Console.WriteLine($"{TimeCommon.UtcNow.ToString(TimeCommon.DateTimeOutputFormat)} \t{level.ToString()} \t{severityLevel.ToString()} \t" + format, args);
            else
                Console.WriteLine($"{TimeCommon.UtcNow.ToString(TimeCommon.DateTimeOutputFormat)} \t{level.ToString()} \t{severityLevel.ToString()} \t" + format);
        }
    }
}
