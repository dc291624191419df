/*
 * Checks that LoggerClass hands messages to a subscribed ILogWriter and that FixLogger writes to
 * its own log file. The private Writer records each call as one line of source, severity and text,
 * so the asserts compare exact order and formatting. FixLogger is read back from its file, which
 * it may fill after the call returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Logger.LogWriters;

namespace ZalraVo.Tests
{
    public class LoggerTests
    {
        private class Writer : ILogWriter
        {
            public readonly List<string> Lines = new List<string>();

            /// <summary>
            /// With args null, format is kept as is; otherwise string.Format fills it, so "quotes
            /// {0}" with 3 gives "quotes 3".
            /// </summary>
            public void WriteToLog(LogSource level, LoggingLevel severityLevel, string format, params object[] args) =>
                Lines.Add($"{level} {severityLevel} {(args != null ? string.Format(format, args) : format)}");
        }

        [Fact]
        public void DebugSubscription_GetsEverySeverity()
        {
            var logger = new LoggerClass();
            var writer = new Writer();
            logger.SubscribeLogEvent(LoggingLevel.Debug, writer);

            logger.DebugFormat(LogSource.DataModel, "quotes {0}", 3);
            logger.Error(LogSource.Common, "lost");

            Assert.Equal(new[] { "DataModel Debug quotes 3", "Common Error lost" }, writer.Lines);
        }

        [Fact]
        public void FixLogger_WritesSeverityAndSourceToTheFixLog()
        {
            FixLogger.Instance.ErrorFormat(LoggingLevel.Error, "lost {0}", 3);

            // The log file's name is reached through reflection on the private _fixLogWriter
            // field.
            var writer = (LogFileWriter)typeof(FixLogger).GetField("_fixLogWriter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FixLogger.Instance);
            Func<bool> written = () =>
            {
                // FileShare.ReadWrite lets the file be read while the logger still holds it open
                // for writing.
                using (var stream = new FileStream(writer.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd().Split('\n').Any(l => l.Contains("Error") && l.Contains("FixAdapter") && l.TrimEnd().EndsWith("lost 3"));
            };
            // Polls up to 50 times at 100 ms, about five seconds, for the line to be written.
            for (int i = 0; i < 50 && !written(); i++)
                Thread.Sleep(100);

            Assert.True(written());
        }
    }
}
