using System.Collections.Generic;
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
            /// A null args array leaves the text as it is, without string.Format.
            /// </summary>
            public void WriteToLog(LogSource level, LoggingLevel severityLevel, string format, params object[] args) =>
                Lines.Add($"{level} {severityLevel} {(args != null ? string.Format(format, args) : format)}");
        }

        [Fact]
        public void DebugSubscription_GetsEverySeverity()
        {
            var logger = new LoggerClass();
            var writer = new Writer();
            // Debug is the lowest level, so this single subscription also receives the Error.
            logger.SubscribeLogEvent(LoggingLevel.Debug, writer);

            logger.DebugFormat(LogSource.DataModel, "quotes {0}", 3);
            logger.Error(LogSource.Common, "lost");

            Assert.Equal(new[] { "DataModel Debug quotes 3", "Common Error lost" }, writer.Lines);
        }
    }
}
