/*
 * Routes messages to writers through four severity events. A writer subscribes at a level and is
 * attached to that event and every more severe one. Each call raises exactly one event with its
 * severity, and every attached writer receives it. A lazily created shared instance is offered,
 * but the public constructor also allows independent loggers.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Logger.LogWriters;

namespace ZalraVo.Terminal.Logger
{
    public class LoggerClass
    {
        /// <summary>
        /// The empty delegate means raising the event never meets null, even with no subscribers.
        /// </summary>
        public event WriteLogHandler DebugLogEvent = delegate { };

        public event WriteLogHandler InfoLogEvent = delegate { };

        public event WriteLogHandler WarningLogEvent = delegate { };

        public event WriteLogHandler ErrorLogEvent = delegate { };

        private static LoggerClass _logger;

        public static LoggerClass Instance => _logger ?? (_logger = new LoggerClass());

        public LoggerClass()
        {
        }

        /// <summary>
        /// Levels are cumulative: a writer gets its chosen severity and every higher one.
        /// Subscribing the same writer twice makes it receive each message twice.
        /// </summary>
        public void SubscribeLogEvent(LoggingLevel level, ILogWriter logWriter)
        {
            // A level not listed here adds no handler.
            switch (level)
            {
                case LoggingLevel.Debug:
                    DebugLogEvent += logWriter.WriteToLog;
                    InfoLogEvent += logWriter.WriteToLog;
                    WarningLogEvent += logWriter.WriteToLog;
                    ErrorLogEvent += logWriter.WriteToLog;
                    break;

                case LoggingLevel.Info:
                    InfoLogEvent += logWriter.WriteToLog;
                    WarningLogEvent += logWriter.WriteToLog;
                    ErrorLogEvent += logWriter.WriteToLog;
                    break;

                case LoggingLevel.Warning:
                    WarningLogEvent += logWriter.WriteToLog;
                    ErrorLogEvent += logWriter.WriteToLog;
                    break;

                case LoggingLevel.Error:
                    ErrorLogEvent += logWriter.WriteToLog;
                    break;
            }
        }

        public void UnSubscribeAllLogEvents(ILogWriter logWriter)
        {
            // Each -= removes one subscription of this writer's method, so a writer subscribed
            // twice still receives messages once.
            DebugLogEvent -= logWriter.WriteToLog;
            InfoLogEvent -= logWriter.WriteToLog;
            WarningLogEvent -= logWriter.WriteToLog;
            ErrorLogEvent -= logWriter.WriteToLog;
        }

        /// <summary>
        /// The explicit null becomes the args array itself, which writers take as finished text and
        /// print without placeholder processing.
        /// </summary>
        public void Debug(LogSource logSource, string text) => DebugFormat(logSource, text, null);

        public void DebugFormat(LogSource logSource, string format, params object[] args) => DebugLogEvent(logSource, LoggingLevel.Debug, format, args);

        public void Info(LogSource logSource, string text) => InfoFormat(logSource, text, null);

        public void InfoFormat(LogSource logSource, string format, params object[] args) => InfoLogEvent(logSource, LoggingLevel.Info, format, args);

        public void Warn(LogSource logSource, string text) => WarnFormat(logSource, text, null);

        public void WarnFormat(LogSource logSource, string format, params object[] args) => WarningLogEvent(logSource, LoggingLevel.Warning, format, args);

        public void Error(LogSource logSource, string text) => ErrorFormat(logSource, text, null);

        public void ErrorFormat(LogSource logSource, string format, params object[] args) => ErrorLogEvent(logSource, LoggingLevel.Error, format, args);

        /// <summary>
        /// Parameter names are only labels: the first carries the source, the second the severity.
        /// </summary>
        public delegate void WriteLogHandler(LogSource logLevel, LoggingLevel severityLevel, string format, params object[] args);
    }
}
