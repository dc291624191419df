using ZalraVo.Terminal.Logger.LogWriters;
using System.IO;

namespace ZalraVo.Terminal.Logger
{
    public class FixLogger : ILogger
    {
        private static FixLogger _fixLogger;
        private LogFileWriter _fixLogWriter;

        public static FixLogger Instance
        {
            // Created lazily on first use without locking, so concurrent first calls can each
            // construct a logger.
            get { return _fixLogger ?? (_fixLogger = new FixLogger()); }
        }

        public FixLogger()
        {
            _fixLogWriter = new LogFileWriter(isExtendedFile: true);
            // Only the name part is kept, so any directory in the writer's file name is dropped
            // and "_FIX.log" replaces the extension.
            var fileName = Path.GetFileNameWithoutExtension(_fixLogWriter.FileName) + "_FIX.log";
            _fixLogWriter.FileName = fileName;
        }

        public void Info(string text)
        {
            // Passing null as the params array sends the text on with no format arguments.
            InfoFormat(text, null);
        }

        public void InfoFormat(string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogLevel.Info, format, args);
        }

        /// <summary>
        /// Order entries are deliberately ignored here, so nothing is written for them.
        /// </summary>
        public void OrdersInfo(string text)
        {
            //NO NEED TO REALIZE FOR FIX LOGGER
        }

        public void OrdersInfoFormat(string format, params object[] args)
        {
            //NO NEED TO REALIZE FOR FIX LOGGER
        }

        public void Error(string text)
        {
            ErrorFormat(text, null);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogLevel.Error, format, args);
        }

        public void Warn(string text)
        {
            WarnFormat(text, null);
        }

        public void WarnFormat(string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogLevel.Warning, format, args);
        }

        public void Debug(string text)
        {
            DebugFormat(text, null);
        }

        public void DebugFormat(string format, params object[] args)
        {
            _fixLogWriter.WriteToLog(LogLevel.Debug, format, args);
        }
    }
}
