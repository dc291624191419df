/*
 * Reads tuning values from the application's appSettings section and exposes them as static
 * properties, each parsed once and cached in a nullable backing field. Every property takes the
 * same path: on first read it fetches the raw string by its key, parses it with TryParse, raises
 * it to a minimum and sometimes caps it at a maximum, then stores it. A missing key or unparsable
 * text stores the default instead. Later reads return the cached value, so edits to the
 * configuration after first access are not seen for the lifetime of the type. The two HTTP pool
 * timings and the token constant are plain values with no configuration lookup.
 */
using System;
using System.Configuration;

namespace ZalraVo.Terminal.Common
{
    public static class Constants
    {
        /// <summary>
        /// Ten minutes, fixed in code rather than read from configuration like the properties
        /// below; as a writable static field, any code can reassign it before it is used.
        /// </summary>
        public static TimeSpan PooledHttpConnectionLifetime = TimeSpan.FromMinutes(10);
        /// <summary>
        /// Twenty seconds, also fixed in code, and reassignable in the same way.
        /// </summary>
        public static TimeSpan PooledHttpConnectTimeout = TimeSpan.FromSeconds(20);
        public const string EncryptedCryptoPanicToken = "ENCRYPTED_CRYPTOPANIC_TOKEN_PLACEHOLDER";

        #region UseCryptoPanicNews

        /// <summary>
        /// Cache for the parsed setting: null means the key has not been read yet, and once
        /// assigned it is never reset, so later reads skip ConfigurationManager entirely.
        /// </summary>
        private static bool? _useCryptoPanicNews;
        private const bool UseCryptoPanicNewsDefault = true;
        private const string UseCryptoPanicNewsKey = "UseCryptoPanicNews";

        public static bool UseCryptoPanicNews
        {
            get
            {
                if (_useCryptoPanicNews == null)
                {
                    // AppSettings returns null for a missing key; TryParse then fails and the
                    // default applies, exactly as for unparsable text.
                    var value = ConfigurationManager.AppSettings[UseCryptoPanicNewsKey];
                    // Boolean.TryParse accepts only "true" or "false", ignoring case and
                    // surrounding whitespace, so values such as "1", "yes" or "on" fall back to
                    // true here.
                    if (Boolean.TryParse(value, out var useCryptoPanicNews))
                        _useCryptoPanicNews = useCryptoPanicNews;
                    else
                        _useCryptoPanicNews = UseCryptoPanicNewsDefault;
                }
                // Every path above assigns the field, so Value cannot throw here.
                return _useCryptoPanicNews.Value;
            }
        }

        #endregion UseCryptoPanicNews

        #region MaxSymbolsCountInMarketWatch

        /// <summary>
        /// Same lazy cache pattern as above, but only a lower bound is applied.
        /// </summary>
        private static int? _maxSymbolsCountInMarketWatch;
        private const int MaxSymbolsCountInMarketWatchDefault = 200;
        private const int MaxSymbolsCountInMarketWatchMin = 10;
        private const string MaxSymbolsCountInMarketWatchKey = "MaxSymbolsCountInMarketWatch";

        public static int MaxSymbolsCountInMarketWatch
        {
            get
            {
                if (_maxSymbolsCountInMarketWatch == null)
                {
                    var value = ConfigurationManager.AppSettings[MaxSymbolsCountInMarketWatchKey];
                    if (Int32.TryParse(value, out var maxSymbolsCountInMarketWatch))
                    {
                        // Only a floor is applied: "5" is raised to 10, while "5000" is kept
                        // unchanged; text that Int32.TryParse rejects, such as "12.5" or a number
                        // beyond the int range, yields 200.
                        if (maxSymbolsCountInMarketWatch < MaxSymbolsCountInMarketWatchMin)
                            maxSymbolsCountInMarketWatch = MaxSymbolsCountInMarketWatchMin;
                        // The clamped value, not the raw one, is cached, so every later read sees
                        // the adjusted number.
                        _maxSymbolsCountInMarketWatch = maxSymbolsCountInMarketWatch;
                    }
                    else
                        _maxSymbolsCountInMarketWatch = MaxSymbolsCountInMarketWatchDefault;
                }
                return _maxSymbolsCountInMarketWatch.Value;
            }
        }

        #endregion MaxSymbolsCountInMarketWatch

        #region TrailingStopUpdateInterval

        /// <summary>
        /// Holds a count of seconds, as the configuration key name says; both a floor and a ceiling
        /// apply.
        /// </summary>
        private static int? _trailingStopUpdateInterval;
        private const int _trailingStopUpdateIntervalDefault = 10;
        private const int _trailingStopUpdateIntervalMin = 1;
        private const int _trailingStopUpdateIntervalMax = 100;
        private const string TrailingStopUpdateIntervalKey = "TrailingStopUpdateIntervalInSeconds";

        public static int TrailingStopUpdateInterval
        {
            get
            {
                if (_trailingStopUpdateInterval == null)
                {
                    var value = ConfigurationManager.AppSettings[TrailingStopUpdateIntervalKey];
                    if (Int32.TryParse(value, out var trailingStopUpdateInterval))
                    {
                        // Clamped to 1..100: "0" or "-5" becomes 1, "250" becomes 100, and a
                        // missing or unparsable value gives 10.
                        if (trailingStopUpdateInterval < _trailingStopUpdateIntervalMin)
                            trailingStopUpdateInterval = _trailingStopUpdateIntervalMin;
                        else if (trailingStopUpdateInterval > _trailingStopUpdateIntervalMax)
                            trailingStopUpdateInterval = _trailingStopUpdateIntervalMax;
                        _trailingStopUpdateInterval = trailingStopUpdateInterval;
                    }
                    else
                        _trailingStopUpdateInterval = _trailingStopUpdateIntervalDefault;
                }
                return _trailingStopUpdateInterval.Value;
            }
        }

        #endregion TrailingStopUpdateInterval

        #region MaxSymbolsCountInGroup

        private static int? _maxSymbolsCountInGroup;
        private const int MaxSymbolsCountInGroupDefault = 50;
        private const int MaxSymbolsCountInGroupMin = 1;
        private const string MaxSymbolsCountInGroupKey = "MaxSymbolsCountInGroup";

        public static int MaxSymbolsCountInGroup
        {
            get
            {
                if (_maxSymbolsCountInGroup == null)
                {
                    var value = ConfigurationManager.AppSettings[MaxSymbolsCountInGroupKey];
                    if (Int32.TryParse(value, out var maxSymbolsCountInGroup))
                    {
                        // Anything below 1, including zero and negatives, becomes 1; there is no
                        // ceiling, and a missing or unparsable value gives 50.
                        if (maxSymbolsCountInGroup < MaxSymbolsCountInGroupMin)
                            maxSymbolsCountInGroup = MaxSymbolsCountInGroupMin;
                        _maxSymbolsCountInGroup = maxSymbolsCountInGroup;
                    }
                    else
                        _maxSymbolsCountInGroup = MaxSymbolsCountInGroupDefault;
                }
                return _maxSymbolsCountInGroup.Value;
            }
        }

        #endregion MaxSymbolsCountInGroup

        #region SymbolGroupsRequestIntervalInSeconds

        private static int? _symbolGroupsRequestIntervalInSeconds;
        private const int SymbolGroupsRequestIntervalInSecondsDefault = 60;
        private const int SymbolGroupsRequestIntervalInSecondsMin = 10;
        private const string SymbolGroupsRequestIntervalInSecondsKey = "SymbolGroupsRequestIntervalInSeconds";

        public static int SymbolGroupsRequestIntervalInSeconds
        {
            get
            {
                if (_symbolGroupsRequestIntervalInSeconds == null)
                {
                    var value = ConfigurationManager.AppSettings[SymbolGroupsRequestIntervalInSecondsKey];
                    if (Int32.TryParse(value, out var symbolGroupsRequestIntervalInSeconds))
                    {
                        // Floor of 10 seconds with no ceiling: "3" becomes 10, "3600" is kept, and
                        // a missing or unparsable value gives 60.
                        if (symbolGroupsRequestIntervalInSeconds < SymbolGroupsRequestIntervalInSecondsMin)
                            symbolGroupsRequestIntervalInSeconds = SymbolGroupsRequestIntervalInSecondsMin;
                        _symbolGroupsRequestIntervalInSeconds = symbolGroupsRequestIntervalInSeconds;
                    }
                    else
                        _symbolGroupsRequestIntervalInSeconds = SymbolGroupsRequestIntervalInSecondsDefault;
                }
                return _symbolGroupsRequestIntervalInSeconds.Value;
            }
        }

        #endregion SymbolGroupsRequestIntervalInSeconds

        #region SymbolSentimentsRequestIntervalInSeconds

        private static int? _symbolSentimentsRequestIntervalInSeconds;
        private const int SymbolSentimentsRequestIntervalInSecondsDefault = 300;
        /// <summary>
        /// Public, unlike the other minimums, so callers outside this class can reference the same
        /// 10-second floor that the getter enforces.
        /// </summary>
        public const int SymbolSentimentsRequestIntervalInSecondsMin = 10;
        private const string SymbolSentimentsRequestIntervalInSecondsKey = "SymbolSentimentsRequestIntervalInSeconds";

        public static int SymbolSentimentsRequestIntervalInSeconds
        {
            get
            {
                if (_symbolSentimentsRequestIntervalInSeconds == null)
                {
                    var value = ConfigurationManager.AppSettings[SymbolSentimentsRequestIntervalInSecondsKey];
                    if (Int32.TryParse(value, out var symbolSentimentsRequestIntervalInSeconds))
                    {
                        // "0" becomes 10, larger values pass through unchanged, and a missing or
                        // unparsable value gives 300.
                        if (symbolSentimentsRequestIntervalInSeconds < SymbolSentimentsRequestIntervalInSecondsMin)
                            symbolSentimentsRequestIntervalInSeconds = SymbolSentimentsRequestIntervalInSecondsMin;
                        _symbolSentimentsRequestIntervalInSeconds = symbolSentimentsRequestIntervalInSeconds;
                    }
                    else
                        _symbolSentimentsRequestIntervalInSeconds = SymbolSentimentsRequestIntervalInSecondsDefault;
                }
                return _symbolSentimentsRequestIntervalInSeconds.Value;
            }
        }

        #endregion SymbolSentimentsRequestIntervalInSeconds

        #region TickUpdateInterval

        /// <summary>
        /// Counted in milliseconds, unlike the second-based intervals above.
        /// </summary>
        private static int? _tickUpdateIntervalInMilliseconds;
        private const int TickUpdateIntervalInMillisecondsDefault = 250;
        private const int TickUpdateIntervalInMillisecondsMin = 100;
        private const int TickUpdateIntervalInMillisecondsMax = 1000;
        private const string TickUpdateIntervalInMillisecondsKey = "TickUpdateIntervalInMilliseconds";

        public static int TickUpdateIntervalInMilliseconds
        {
            get
            {
                if (_tickUpdateIntervalInMilliseconds == null)
                {
                    var value = ConfigurationManager.AppSettings[TickUpdateIntervalInMillisecondsKey];
                    if (Int32.TryParse(value, out var tickUpdateIntervalInMilliseconds))
                    {
                        // Clamped to 100..1000 ms: "50" becomes 100, "2000" becomes 1000, and a
                        // missing or unparsable value gives 250.
                        if (tickUpdateIntervalInMilliseconds < TickUpdateIntervalInMillisecondsMin)
                            tickUpdateIntervalInMilliseconds = TickUpdateIntervalInMillisecondsMin;
                        else if (tickUpdateIntervalInMilliseconds > TickUpdateIntervalInMillisecondsMax)
                            tickUpdateIntervalInMilliseconds = TickUpdateIntervalInMillisecondsMax;
                        _tickUpdateIntervalInMilliseconds = tickUpdateIntervalInMilliseconds;
                    }
                    else
                        _tickUpdateIntervalInMilliseconds = TickUpdateIntervalInMillisecondsDefault;
                }
                return _tickUpdateIntervalInMilliseconds.Value;
            }
        }

        #endregion TickUpdateInterval

        #region JournalUpdateInterval

        private static int? _journalUpdateIntervalInMilliseconds;
        private const int JournalUpdateIntervalInMillisecondsDefault = 200;
        private const int JournalUpdateIntervalInMillisecondsMin = 50;
        private const int JournalUpdateIntervalInMillisecondsMax = 1000;
        private const string JournalUpdateIntervalInMillisecondsKey = "JournalUpdateIntervalInMilliseconds";

        public static int JournalUpdateIntervalInMilliseconds
        {
            get
            {
                if (_journalUpdateIntervalInMilliseconds == null)
                {
                    var value = ConfigurationManager.AppSettings[JournalUpdateIntervalInMillisecondsKey];
                    if (Int32.TryParse(value, out var journalUpdateIntervalInMilliseconds))
                    {
                        // Clamped to 50..1000 ms: "10" becomes 50, "5000" becomes 1000, and a
                        // missing or unparsable value gives 200.
                        if (journalUpdateIntervalInMilliseconds < JournalUpdateIntervalInMillisecondsMin)
                            journalUpdateIntervalInMilliseconds = JournalUpdateIntervalInMillisecondsMin;
                        else if (journalUpdateIntervalInMilliseconds > JournalUpdateIntervalInMillisecondsMax)
                            journalUpdateIntervalInMilliseconds = JournalUpdateIntervalInMillisecondsMax;
                        _journalUpdateIntervalInMilliseconds = journalUpdateIntervalInMilliseconds;
                    }
                    else
                        _journalUpdateIntervalInMilliseconds = JournalUpdateIntervalInMillisecondsDefault;
                }
                return _journalUpdateIntervalInMilliseconds.Value;
            }
        }

        #endregion JournalUpdateInterval

        #region LogAlgoMessages

        private static bool? _logAlgoMessages;
        /// <summary>
        /// Defaults to false, so only a value that parses as true turns this on, whereas unparsable
        /// text leaves UseCryptoPanicNews and EnableUiAutomation on.
        /// </summary>
        private const bool LogAlgoMessagesDefault = false;
        private const string LogAlgoMessagesKey = "LogAlgoMessages";

        public static bool LogAlgoMessages
        {
            get
            {
                if (_logAlgoMessages == null)
                {
                    var value = ConfigurationManager.AppSettings[LogAlgoMessagesKey];
                    if (Boolean.TryParse(value, out var logAlgoMessages))
                        _logAlgoMessages = logAlgoMessages;
                    else
                        _logAlgoMessages = LogAlgoMessagesDefault;
                }
                return _logAlgoMessages.Value;
            }
        }

        #endregion LogAlgoMessages

        #region EnableUiAutomation

        private static bool? _enableUiAutomation;
        /// <summary>
        /// Defaults to true: only a value that parses as false, in any letter case, turns it off.
        /// </summary>
        private const bool EnableUiAutomationDefault = true;
        private const string EnableUiAutomationKey = "EnableUiAutomation";
        public static bool EnableUiAutomation
        {
            get
            {
                if (_enableUiAutomation == null)
                {
                    var value = ConfigurationManager.AppSettings[EnableUiAutomationKey];
                    if (Boolean.TryParse(value, out var enableUiAutomation))
                        _enableUiAutomation = enableUiAutomation;
                    else
                        _enableUiAutomation = EnableUiAutomationDefault;
                }
                return _enableUiAutomation.Value;
            }
        }

        #endregion EnableUiAutomation

        #region NotificationsMaxQueueSize

        private static int? _notificationsMaxQueueSize;
        private const int NotificationsMaxQueueSizeDefault = 20;
        private const int NotificationsMaxQueueSizeMin = 1;
        private const int NotificationsMaxQueueSizeMax = 1000;
        private const string NotificationsMaxQueueSizeKey = "NotificationsMaxQueueSize";

        public static int NotificationsMaxQueueSize
        {
            get
            {
                if (_notificationsMaxQueueSize == null)
                {
                    var value = ConfigurationManager.AppSettings[NotificationsMaxQueueSizeKey];
                    if (Int32.TryParse(value, out var notificationsMaxQueueSize))
                    {
                        // Clamped to 1..1000: "0" becomes 1, "5000" becomes 1000, and a missing or
                        // unparsable value gives 20.
                        if (notificationsMaxQueueSize < NotificationsMaxQueueSizeMin)
                            notificationsMaxQueueSize = NotificationsMaxQueueSizeMin;
                        else if (notificationsMaxQueueSize > NotificationsMaxQueueSizeMax)
                            notificationsMaxQueueSize = NotificationsMaxQueueSizeMax;
                        _notificationsMaxQueueSize = notificationsMaxQueueSize;
                    }
                    else
                        _notificationsMaxQueueSize = NotificationsMaxQueueSizeDefault;
                }
                return _notificationsMaxQueueSize.Value;
            }
        }

        #endregion NotificationsMaxQueueSize
    }
}
