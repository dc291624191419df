/*
 * Routes every ILogger call into one per-day LogFileWriter whose file name is reset to a
 * "_FIX.log" name in the constructor. Each plain method passes its text to its Format twin with a
 * null argument array, and each Format method calls WriteToLog with a LogSource tag and the
 * caller's severity unchanged. Info, Error, Warn and Debug share the FixAdapter tag, while the
 * other pairs use the source matching their name. The OrdersInfo pair writes nothing. The writer
 * is per instance; only the static Instance is cached.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Logger.LogWriters;
using System.IO;

namespace ZalraVo.Terminal.Logger
{
    public class FixLogger : ILogger
    {
        /// <summary>
        /// Set only by the Instance getter, so loggers made through the public constructor never
        /// replace the cached one.
        /// </summary>
        private static FixLogger _fixLogger;
        /// <summary>
        /// Assigned once in the constructor; every write in this class goes through it.
        /// </summary>
        private LogFileWriter _fixLogWriter;

        public static FixLogger Instance
        {
            // Created lazily on first use without locking, so concurrent first calls can each
            // construct a logger.
            get { return _fixLogger ?? (_fixLogger = new FixLogger()); }
        }

        /// <summary>
        /// Public, so callers can build loggers besides the cached Instance; each one gets its own
        /// writer with the same renamed file.
        /// </summary>
        public FixLogger()
        {
            _fixLogWriter = new LogFileWriter(separateLogFilesPerDay: true);
            // Only the name part is kept, so any directory in the writer's file name is dropped
            // and "_FIX.log" replaces the extension.
            var fileName = Path.GetFileNameWithoutExtension(_fixLogWriter.FileName) + "_FIX.log";
            // The name is read from the writer before it is reassigned, so for example
            // "logs\app.log" becomes "app_FIX.log".
            _fixLogWriter.FileName = fileName;
        }

        public void Info(LoggingLevel severityLevel, string text)
        {
            // Passing null as the params array sends the text on with no format arguments.
            InfoFormat(severityLevel, text, null);
        }

        public void InfoFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            // Info is tagged FixAdapter rather than a source named after the method.
            _fixLogWriter.WriteToLog(LogSource.FixAdapter, severityLevel, format, args);
        }

        public void Common(LoggingLevel severityLevel, string text)
        {
            CommonFormat(severityLevel, text, null);
        }

        public void CommonFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogSource.Common, severityLevel, format, args);
        }

        public void Alert(LoggingLevel severityLevel, string text)
        {
            AlertFormat(severityLevel, text, null);
        }

        public void AlertFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogSource.Alert, severityLevel, format, args);
        }

        public void Indicator(LoggingLevel severityLevel, string text)
        {
            IndicatorFormat(severityLevel, text, null);
        }

        public void IndicatorFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogSource.Indicator, severityLevel, format, args);
        }

        public void Updater(LoggingLevel severityLevel, string text)
        {
            UpdaterFormat(severityLevel, text, null);
        }

        public void UpdaterFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogSource.Updater, severityLevel, format, args);
        }

        public void ExtendedNetwork(LoggingLevel severityLevel, string text)
        {
            ExtendedNetworkFormat(severityLevel, text, null);
        }

        public void ExtendedNetworkFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogSource.ExtendedNetwork, severityLevel, format, args);
        }

        /// <summary>
        /// Order entries are deliberately ignored here, so nothing is written for them.
        /// </summary>
        public void OrdersInfo(LoggingLevel severityLevel, string text)
        {
            //NO NEED TO REALIZE FOR FIX LOGGER
        }

        /// <summary>
        /// Like OrdersInfo, the format and arguments are dropped unformatted, so no exception from
        /// a bad format string can arise here.
        /// </summary>
        public void OrdersInfoFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            //NO NEED TO REALIZE FOR FIX LOGGER
        }

        public void Error(LoggingLevel severityLevel, string text)
        {
            ErrorFormat(severityLevel, text, null);
        }

        /// <summary>
        /// Error, Warn, Debug and Info all use the FixAdapter tag, so the tag alone does not tell
        /// these entries apart; only the severityLevel given by the caller differs.
        /// </summary>
        public void ErrorFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogSource.FixAdapter, severityLevel, format, args);
        }

        public void Warn(LoggingLevel severityLevel, string text)
        {
            WarnFormat(severityLevel, text, null);
        }

        public void WarnFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            // Same path as ErrorFormat; the method name adds nothing to what is written.
            _fixLogWriter.WriteToLog(LogSource.FixAdapter, severityLevel, format, args);
        }

        public void Debug(LoggingLevel severityLevel, string text)
        {
            DebugFormat(severityLevel, text, null);
        }

        public void DebugFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogSource.FixAdapter, severityLevel, format, args);
        }

        public void Network(LoggingLevel severityLevel, string text)
        {
            NetworkFormat(severityLevel, text, null);
        }

        public void NetworkFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            // Network entries keep their own source tag, unlike the Info, Error, Warn and Debug
            // group.
            _fixLogWriter.WriteToLog(LogSource.Network, severityLevel, format, args);
        }

        public void Trading(LoggingLevel severityLevel, string text)
        {
            TradingFormat(severityLevel, text, null);
        }

        public void TradingFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            // Trading entries go to the same FIX file, tagged Trading.
            _fixLogWriter.WriteToLog(LogSource.Trading, severityLevel, format, args);
        }

        public void Feeding(LoggingLevel severityLevel, string text)
        {
            FeedingFormat(severityLevel, text, null);
        }

        public void FeedingFormat(LoggingLevel severityLevel, string format, params object[] args)
        {
            // Feeding entries go to the same FIX file, tagged Feeding.
            _fixLogWriter.WriteToLog(LogSource.Feeding, severityLevel, format, args);
        }
    }
}
