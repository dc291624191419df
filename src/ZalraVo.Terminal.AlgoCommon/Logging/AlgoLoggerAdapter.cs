/*
 * Adapts the algo library's IAlgoLogger interface to the terminal's LoggerClass singleton. Every
 * message is written under LogSource.Algo and prefixed with the logger name as "name :: message".
 * Info calls are written at debug level. Error calls go through LogErrorInternal, which downgrades
 * them to debug for one specific logger name.
 */
using ZalraVo.Algo.Core.Lib;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.AlgoCommon.Logging
{
    internal class AlgoLoggerAdapter : IAlgoLogger
    {
        private readonly string _loggerName;

        private const string _loggerNameWithMessageFormat = "{0} :: {1}";

        /// <summary>
        /// Method group that AlgoLoggerFactory.Initialize passes to the library, so that one
        /// adapter is created per logger name.
        /// </summary>
        public static AlgoLoggerAdapter Create(string loggerName)
        {
            return new AlgoLoggerAdapter(loggerName);
        }

        public AlgoLoggerAdapter(string loggerName)
        {
            _loggerName = loggerName;
        }

        public void Debug(string msg)
        {
            LoggerClass.Instance.Debug(LogSource.Algo, LogMessage(msg));
        }
        public void Debug(string msgFormat, params object[] msgParams)
        {
            // string.Format throws FormatException if msgFormat has a placeholder index beyond
            // msgParams, for example "{1}" with only one argument.
            LoggerClass.Instance.Debug(LogSource.Algo, LogMessage(string.Format(msgFormat, msgParams)));
        }

        public void Error(string msg)
        {
            var logMessage = LogMessage(msg);
            LogErrorInternal(logMessage);
        }
        public void Error(System.Exception ex)
        {
            // With a null exception, ex?.ToString() gives null, which string.Format renders as
            // empty, so the output is just the name and the separator.
            var logMessage = LogMessage(ex?.ToString());
            LogErrorInternal(logMessage);
        }
        public void Error(System.Exception ex, string msg)
        {
            var logMessage = LogMessage(msg + System.Environment.NewLine + ex?.ToString());
            LogErrorInternal(logMessage);
        }
        public void Error(System.Exception ex, string msgFormat, params object[] msgParams)
        {
            var logMessage = LogMessage(string.Format(msgFormat, msgParams) + System.Environment.NewLine + ex?.ToString());
            LogErrorInternal(logMessage);
        }

        public void Info(string msg)
        {
            LoggerClass.Instance.Debug(LogSource.Algo, LogMessage(msg));
        }
        public void Info(string msgFormat, params object[] msgParams)
        {
            LoggerClass.Instance.Debug(LogSource.Algo, LogMessage(string.Format(msgFormat, msgParams)));
        }

        private void LogErrorInternal(string logMessage)
        {
            if (IsMapErrorToDebug())
            {
                LoggerClass.Instance.Debug(LogSource.Algo, logMessage);
            }
            else
            {
                LoggerClass.Instance.Error(LogSource.Algo, logMessage);
            }
        }

        private bool IsMapErrorToDebug()
        {
            // The comparison is exact and case-sensitive; any other name, including null, logs
            // errors at error level.
            if (_loggerName == "AccountRpcHandler acc/indicators")
            {
                return true;
            }
            return false;
        }

        private string LogMessage(string message)
        {
            return string.Format(_loggerNameWithMessageFormat, _loggerName, message);
        }
    }
}
