/*
 * Declares a logging contract in which every category has two entry points: one taking finished
 * text and one taking a composite format string with arguments, and both also take a LoggingLevel.
 * The categories are split into an informational group and a second group of error, warning,
 * debug, network, trading and feeding channels. LoggerClass, shown alongside, does not implement
 * this interface. Its methods take a LogSource instead, and it only covers debug, info, warning
 * and error. Implementers therefore decide for themselves how each category maps onto writers and
 * severities.
 */
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Logger
{
    public interface ILogger
    {
        #region Info logs

        /// <summary>
        /// The severity is passed by the caller on every call, so the method name picks the
        /// category and not the level.
        /// </summary>
        void Info(LoggingLevel severityLevel, string text);

        void InfoFormat(LoggingLevel severityLevel, string format, params object[] args);
        
        void Common(LoggingLevel severityLevel, string text);

        void CommonFormat(LoggingLevel severityLevel, string format, params object[] args);

        void Alert(LoggingLevel severityLevel, string text);

        void AlertFormat(LoggingLevel severityLevel, string format, params object[] args);

        void Indicator(LoggingLevel severityLevel, string text);

        void IndicatorFormat(LoggingLevel severityLevel, string format, params object[] args);
        
        void Updater(LoggingLevel severityLevel, string text);

        void UpdaterFormat(LoggingLevel severityLevel, string format, params object[] args);
        
        void ExtendedNetwork(LoggingLevel severityLevel, string text);

        void ExtendedNetworkFormat(LoggingLevel severityLevel, string format, params object[] args);

        void OrdersInfo(LoggingLevel severityLevel, string text);

        void OrdersInfoFormat(LoggingLevel severityLevel, string format, params object[] args);

        #endregion

        /// <summary>
        /// Methods from here on sit outside the informational group but keep the same text/format
        /// pairing.
        /// </summary>
        void Error(LoggingLevel severityLevel, string text);

        void ErrorFormat(LoggingLevel severityLevel, string format, params object[] args);

        void Warn(LoggingLevel severityLevel, string text);

        void WarnFormat(LoggingLevel severityLevel, string format, params object[] args);
        
        void Debug(LoggingLevel severityLevel, string text);

        void DebugFormat(LoggingLevel severityLevel, string format, params object[] args);

        void Network(LoggingLevel severityLevel, string text);

        void NetworkFormat(LoggingLevel severityLevel, string format, params object[] args);

        void Trading(LoggingLevel severityLevel, string text);

        void TradingFormat(LoggingLevel severityLevel, string format, params object[] args);

        void Feeding(LoggingLevel severityLevel, string text);

        void FeedingFormat(LoggingLevel severityLevel, string format, params object[] args);
    }
}
