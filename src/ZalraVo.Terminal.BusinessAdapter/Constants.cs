/*
 * Supplies runtime tuning values from the application's appSettings section, each as a static
 * property. On first access a property reads its key from ConfigurationManager.AppSettings, parses
 * it, clamps numeric values into a fixed range and stores the result in a nullable static field.
 * Later reads return that stored value without touching configuration again. A missing, empty or
 * unparseable setting yields the hard-coded default, which is cached the same way.
 * FdkReconnectInterval is a plain constant that configuration cannot change.
 */
using System.Configuration;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public class Constants
    {
        /// <summary>
        /// Cache for AccountStateUpdateInterval; null means the setting has not been read yet. The
        /// min and max below bound any configured value, and the default applies when the key is
        /// absent or not a number.
        /// </summary>
        private static double? _accountStateUpdateInterval;
        private const double _accountStateUpdateIntervalDefault = 1000d;
        private const double _accountStateUpdateIntervalMin = 100d;
        private const double _accountStateUpdateIntervalMax = 10000d;
        private const string AccountStateUpdateIntervalKey = "AccountStateUpdateInterval";

        /// <summary>
        /// Same caching scheme for MassOrderRequestTimerInterval. Its floor of 1 lets the
        /// configured value go far lower than the account-state interval's floor of 100.
        /// </summary>
        private static double? _massOrderRequestTimerInterval;
        private const double _massOrderRequestTimerIntervalDefault = 200d;
        private const double _massOrderRequestTimerIntervalMin = 1d;
        private const double _massOrderRequestTimerIntervalMax = 10000d;
        private const string MassOrderRequestTimerIntervalKey = "MassOrderRequestTimerInterval";

        /// <summary>
        /// Integer cache for QueueCountToStopHistoryUpdating, bounded to 1..1000 with 100 as the
        /// default.
        /// </summary>
        private static int? _queueCountToStopHistoryUpdating;
        private const int _queueCountToStopHistoryUpdatingDefault = 100;
        private const int _queueCountToStopHistoryUpdatingMin = 1;
        private const int _queueCountToStopHistoryUpdatingMax = 1000;
        private const string QueueCountToStopHistoryUpdatingKey = "QueueCountToStopHistoryUpdating";

        /// <summary>
        /// The two quote-delay settings have only a lower bound of 0, so any larger integer from
        /// configuration is kept as it is.
        /// </summary>
        private static int? _quoteDelayDetectionIntervalInMilliseconds;
        private const int _quoteDelayDetectionIntervalInMillisecondsDefault = 1500;
        private const int _quoteDelayDetectionIntervalInMillisecondsMin = 0;
        private const string QuoteDelayDetectionIntervalInMillisecondsKey = "QuoteDelayDetectionIntervalInMilliseconds";

        private static int? _quoteDelayDetectionTimeoutInSeconds;
        private const int _quoteDelayDetectionTimeoutInSecondsDefault = 60;
        private const int _quoteDelayDetectionTimeoutInSecondsMin = 0;
        private const string QuoteDelayDetectionTimeoutInSecondsKey = "QuoteDelayDetectionTimeoutInSeconds";

        /// <summary>
        /// The five boolean flags that follow all default to true and have no range. Text that
        /// bool.TryParse rejects, such as "1" or "yes", falls back to true.
        /// </summary>
        private static bool? _logFdkFeedingEvents;
        private const bool _logFdkFeedingEventsDefault = true;
        private const string LogFdkFeedingEventsKey = "LogFdkFeedingEvents";

        private static bool? _logFdkTradingEvents;
        private const bool _logFdkTradingEventsDefault = true;
        private const string LogFdkTradingEventsKey = "LogFdkTradingEvents";

        private static bool? _logFdkFeedingStates;
        private const bool _logFdkFeedingStatesDefault = true;
        private const string LogFdkFeedingStatesKey = "LogFdkFeedingStates";

        private static bool? _logFdkTradingStates;
        private const bool _logFdkTradingStatesDefault = true;
        private const string LogFdkTradingStatesKey = "LogFdkTradingStates";

        private static bool? _useCdnBarHistory;
        private const bool _useCdnBarHistoryDefault = true;
        private const string UseCdnBarHistoryKey = "UseCdnBarHistory";

        /// <summary>
        /// Fixed value that appSettings cannot override, unlike every other member here.
        /// </summary>
        public const double FdkReconnectInterval = 10000d;

        /// <summary>
        /// Read once and then cached. For example, "50" becomes 100, "20000" becomes 10000, "2500"
        /// stays 2500, and "abc" or an absent key gives 1000.
        /// </summary>
        public static double AccountStateUpdateInterval
        {
            get
            {
                if (!_accountStateUpdateInterval.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[AccountStateUpdateIntervalKey];
                    double val;
                    // The text is parsed with the current culture's number format, so the same
                    // setting can read differently on machines with different regional settings.
                    if (!string.IsNullOrEmpty(valueStr) && double.TryParse(valueStr, out val))
                    {
                        // Out-of-range values are clamped rather than rejected: below 100 becomes
                        // 100, above 10000 becomes 10000.
                        if (val < _accountStateUpdateIntervalMin)
                            val = _accountStateUpdateIntervalMin;
                        else if (val > _accountStateUpdateIntervalMax)
                            val = _accountStateUpdateIntervalMax;
                        _accountStateUpdateInterval = val;
                    }
                    else
                    {
                        _accountStateUpdateInterval = _accountStateUpdateIntervalDefault;
                    }
                }
                // Once the field holds a value, it is returned without rereading configuration, so
                // edits to the setting after first access have no effect on this property.
                return _accountStateUpdateInterval.Value;
            }
        }

        /// <summary>
        /// Same lazy read as AccountStateUpdateInterval, but bounded to 1..10000 with a default of
        /// 200. For example, "0" and "-50" both become 1, and "15000" becomes 10000.
        /// </summary>
        public static double MassOrderRequestTimerInterval
        {
            get
            {
                if (!_massOrderRequestTimerInterval.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[MassOrderRequestTimerIntervalKey];
                    double val;
                    if (!string.IsNullOrEmpty(valueStr) && double.TryParse(valueStr, out val))
                    {
                        if (val < _massOrderRequestTimerIntervalMin)
                            val = _massOrderRequestTimerIntervalMin;
                        else if (val > _massOrderRequestTimerIntervalMax)
                            val = _massOrderRequestTimerIntervalMax;
                        _massOrderRequestTimerInterval = val;
                    }
                    else
                    {
                        _massOrderRequestTimerInterval = _massOrderRequestTimerIntervalDefault;
                    }
                }
                return _massOrderRequestTimerInterval.Value;
            }
        }

        /// <summary>
        /// Integer variant of the same pattern. int.TryParse rejects fractional text, so "10.5"
        /// yields the default 100 rather than a rounded value, while "0" becomes 1 and "5000"
        /// becomes 1000.
        /// </summary>
        public static int QueueCountToStopHistoryUpdating
        {
            get
            {
                if (!_queueCountToStopHistoryUpdating.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[QueueCountToStopHistoryUpdatingKey];
                    int val;
                    // Empty text is caught before parsing and treated like an absent key, giving
                    // the default.
                    if (!string.IsNullOrEmpty(valueStr) && int.TryParse(valueStr, out val))
                    {
                        if (val < _queueCountToStopHistoryUpdatingMin)
                            val = _queueCountToStopHistoryUpdatingMin;
                        else if (val > _queueCountToStopHistoryUpdatingMax)
                            val = _queueCountToStopHistoryUpdatingMax;
                        _queueCountToStopHistoryUpdating = val;
                    }
                    else
                    {
                        _queueCountToStopHistoryUpdating = _queueCountToStopHistoryUpdatingDefault;
                    }
                }
                return _queueCountToStopHistoryUpdating.Value;
            }
        }

        /// <summary>
        /// Only negative values are corrected here. "-10" becomes 0, while a large value such as
        /// "100000" is kept unchanged. Absent or non-integer text gives 1500.
        /// </summary>
        public static int QuoteDelayDetectionIntervalInMilliseconds
        {
            get
            {
                if (!_quoteDelayDetectionIntervalInMilliseconds.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[QuoteDelayDetectionIntervalInMillisecondsKey];
                    int val;
                    if (!string.IsNullOrEmpty(valueStr) && int.TryParse(valueStr, out val))
                    {
                        // With no upper check, zero is the only adjustment this property ever
                        // makes to a parsed value.
                        if (val < _quoteDelayDetectionIntervalInMillisecondsMin)
                            val = _quoteDelayDetectionIntervalInMillisecondsMin;
                        _quoteDelayDetectionIntervalInMilliseconds = val;
                    }
                    else
                    {
                        _quoteDelayDetectionIntervalInMilliseconds = _quoteDelayDetectionIntervalInMillisecondsDefault;
                    }
                }
                return _quoteDelayDetectionIntervalInMilliseconds.Value;
            }
        }

        /// <summary>
        /// Same lower-bound-only rule as the quote-delay interval, with 60 as the default: "-1"
        /// becomes 0 and "120" stays 120.
        /// </summary>
        public static int QuoteDelayDetectionTimeoutInSeconds
        {
            get
            {
                if (!_quoteDelayDetectionTimeoutInSeconds.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[QuoteDelayDetectionTimeoutInSecondsKey];
                    int val;
                    if (!string.IsNullOrEmpty(valueStr) && int.TryParse(valueStr, out val))
                    {
                        if (val < _quoteDelayDetectionTimeoutInSecondsMin)
                            val = _quoteDelayDetectionTimeoutInSecondsMin;
                        _quoteDelayDetectionTimeoutInSeconds = val;
                    }
                    else
                    {
                        _quoteDelayDetectionTimeoutInSeconds = _quoteDelayDetectionTimeoutInSecondsDefault;
                    }
                }
                return _quoteDelayDetectionTimeoutInSeconds.Value;
            }
        }

        /// <summary>
        /// Boolean settings skip clamping. bool.TryParse accepts "true" or "false" in any letter
        /// case, and anything else leaves the default true in the cache.
        /// </summary>
        public static bool LogFdkFeedingEvents
        {
            get
            {
                if (!_logFdkFeedingEvents.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[LogFdkFeedingEventsKey];
                    bool val;
                    // A parse failure is cached just like a success, so a mistyped value keeps the
                    // flag at true for the rest of the process.
                    if (!string.IsNullOrEmpty(valueStr) && bool.TryParse(valueStr, out val))
                    {
                        _logFdkFeedingEvents = val;
                    }
                    else
                    {
                        _logFdkFeedingEvents = _logFdkFeedingEventsDefault;
                    }
                }
                return _logFdkFeedingEvents.Value;
            }
        }

        /// <summary>
        /// Same read-once pattern as LogFdkFeedingEvents, under its own key and cache.
        /// </summary>
        public static bool LogFdkTradingEvents
        {
            get
            {
                if (!_logFdkTradingEvents.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[LogFdkTradingEventsKey];
                    bool val;
                    if (!string.IsNullOrEmpty(valueStr) && bool.TryParse(valueStr, out val))
                    {
                        _logFdkTradingEvents = val;
                    }
                    else
                    {
                        _logFdkTradingEvents = _logFdkTradingEventsDefault;
                    }
                }
                return _logFdkTradingEvents.Value;
            }
        }

        /// <summary>
        /// Same read-once pattern: "False" turns the flag off, and an unrecognised value leaves it
        /// on.
        /// </summary>
        public static bool LogFdkFeedingStates
        {
            get
            {
                if (!_logFdkFeedingStates.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[LogFdkFeedingStatesKey];
                    bool val;
                    if (!string.IsNullOrEmpty(valueStr) && bool.TryParse(valueStr, out val))
                    {
                        _logFdkFeedingStates = val;
                    }
                    else
                    {
                        _logFdkFeedingStates = _logFdkFeedingStatesDefault;
                    }
                }
                return _logFdkFeedingStates.Value;
            }
        }

        /// <summary>
        /// Same pattern again; only a parsable false in configuration turns this flag off.
        /// </summary>
        public static bool LogFdkTradingStates
        {
            get
            {
                if (!_logFdkTradingStates.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[LogFdkTradingStatesKey];
                    bool val;
                    if (!string.IsNullOrEmpty(valueStr) && bool.TryParse(valueStr, out val))
                    {
                        _logFdkTradingStates = val;
                    }
                    else
                    {
                        _logFdkTradingStates = _logFdkTradingStatesDefault;
                    }
                }
                return _logFdkTradingStates.Value;
            }
        }

        /// <summary>
        /// Defaults to true like the logging flags, so it stays on unless the key holds a parsable
        /// false when first read.
        /// </summary>
        public static bool UseCdnBarHistory
        {
            get
            {
                if (!_useCdnBarHistory.HasValue)
                {
                    var valueStr = ConfigurationManager.AppSettings[UseCdnBarHistoryKey];
                    bool val;
                    if (!string.IsNullOrEmpty(valueStr) && bool.TryParse(valueStr, out val))
                    {
                        _useCdnBarHistory = val;
                    }
                    else
                    {
                        _useCdnBarHistory = _useCdnBarHistoryDefault;
                    }
                }
                return _useCdnBarHistory.Value;
            }
        }
    }
}
