/*
 * Holds the history-storage and logging settings, mapped to stored data through named DataMember
 * fields. Most settings use a nullable backing field so that "absent" can be told apart from a
 * stored value. Some getters only compute a fallback with ?? and leave the field null. Others
 * write the default or a clamped value back into the field, so reading a property can change what
 * is saved next. The two quote-message flags fall back to LogFdkFeedingMessages rather than to a
 * constant. StorageType is set to Ntfs by both the constructor and LoadDefaults.
 */
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class HistoryConfig : BaseConfig
    {
        /// <summary>
        /// Not nullable, so it has no "not set" state; LoadDefaults overwrites whatever value was
        /// loaded.
        /// </summary>
        [DataMember(Name = "StorageType")]
        public HistoryStorageType StorageType { get; set; }

        /// <summary>
        /// Public but serialized under "FolderMaxSize"; the getter gives 1000 when the value is
        /// absent.
        /// </summary>
        [DataMember(Name = "FolderMaxSize")]
        public int? _folderMaxSize;

        public int FolderSize
        {
            // The 1000 fallback is not stored, so the field stays null until a value is assigned.
            get => _folderMaxSize ?? 1000;
            set => _folderMaxSize = value;
        }

        [DataMember(Name = "LogsFolderMaxSize")]
        public int? _logsFolderMaxSize;

        public int LogsFolderMaxSize
        {
            // Same rule as FolderSize: the fallback is computed on read and the field stays null.
            get => _logsFolderMaxSize ?? 1000;
            set => _logsFolderMaxSize = value;
        }

        public HistoryConfig()
        {
            // Data contract deserialization does not run this constructor, so loaded instances get
            // their StorageType from the stored data and from LoadDefaults instead.
            StorageType = HistoryStorageType.Ntfs;
        }

        [DataMember(Name = "LocalQuoteHistoryPath")]
        private string _localQuoteHistoryPath;

        public string LocalQuoteHistoryPath
        {
            get { return _localQuoteHistoryPath; }
            set { _localQuoteHistoryPath = value; }
        }

        [DataMember(Name = "IsLevel2TicksSave")]
        private bool _isLevel2Save;

        public bool IsLevel2Save
        {
            get { return _isLevel2Save; }
            set { _isLevel2Save = value; }
        }

        [DataMember(Name = "DecodeFIXLogs")]
        private bool? _decodeFIXLogs = null;

        public bool DecodeFIXLogs
        {
            get { return _decodeFIXLogs ?? false; }
            set { _decodeFIXLogs = value; }
        }

        [DataMember(Name = "LogFdkFeedingMessages")]
        private bool? _logFdkFeedingMessages = null;

        /// <summary>
        /// Used directly by LogFdkFeedingMessages and, through that property, as the fallback for
        /// the quote-feed and quote-store flags.
        /// </summary>
        public const bool LogFdkFeedingMessagesDefault = false;

        public bool LogFdkFeedingMessages
        {
            get { return _logFdkFeedingMessages ?? LogFdkFeedingMessagesDefault; }
            set { _logFdkFeedingMessages = value; }
        }

        [DataMember(Name = "LogFdkQuoteFeedMessages")]
        private bool? _logFdkQuoteFeedMessages = null;

        public bool LogFdkQuoteFeedMessages
        {
            // Unset quote-feed and quote-store flags follow LogFdkFeedingMessages, so they switch
            // along with it until set on their own.
            get { return _logFdkQuoteFeedMessages ?? LogFdkFeedingMessages; }
            set { _logFdkQuoteFeedMessages = value; }
        }

        [DataMember(Name = "LogFdkQuoteStoreMessages")]
        private bool? _logFdkQuoteStoreMessages = null;

        public bool LogFdkQuoteStoreMessages
        {
            get { return _logFdkQuoteStoreMessages ?? LogFdkFeedingMessages; }
            set { _logFdkQuoteStoreMessages = value; }
        }

        [DataMember(Name = "LogFdkTradingMessages")]
        private bool? _logFdkTradingMessages = null;

        /// <summary>
        /// Unlike the feeding flag, trading messages are logged when this flag has never been set.
        /// </summary>
        public const bool LogFdkTradingMessagesDefault = true;

        public bool LogFdkTradingMessages
        {
            get { return _logFdkTradingMessages ?? LogFdkTradingMessagesDefault; }
            set { _logFdkTradingMessages = value; }
        }

        [DataMember(Name = "CreateFullDump")]
        private bool? _createFullDump = null;
        public bool CreateFullDump
        {
            get { return _createFullDump ?? false; }
            set { _createFullDump = value; }
        }

        [DataMember(Name = "LogBarHistory")]
        private bool? _logBarHistory = null;

        public bool LogBarHistory
        {
            get => _logBarHistory ?? false;
            set => _logBarHistory = value;
        }

        [DataMember(Name = "LogTicksHistory")]
        private bool? _logTicksHistory = null;

        public bool LogTicksHistory
        {
            get { return _logTicksHistory ?? false; }
            set { _logTicksHistory = value; }
        }

        [DataMember(Name = "LogTickByLastSymbol")]
        private bool? _logTickByLastSymbol = null;

        public bool LogTickByLastSymbol
        {
            get { return _logTickByLastSymbol ?? false; }
            set { _logTickByLastSymbol = value; }
        }

        [DataMember(Name = "UpdateLastBarIntervalInSec")]
        private int? _updateLastBarIntervalInSec;

        /// <summary>
        /// Values under 60 s are raised to 60 on both read and write; absent gives 300.
        /// </summary>
        const int MinUpdateLastBarIntervalInSec = 60;

        const int DefaultUpdateLastBarIntervalInSec = 300;

        public int UpdateLastBarIntervalInSec
        {
            get
            {
                // Unlike the folder sizes, the getter stores its result. The first read of an
                // absent value saves 300, and a loaded 30 is saved back as 60.
                if(!_updateLastBarIntervalInSec.HasValue)
                {
                    _updateLastBarIntervalInSec = DefaultUpdateLastBarIntervalInSec;
                }
                else if(_updateLastBarIntervalInSec < MinUpdateLastBarIntervalInSec)
                {
                    _updateLastBarIntervalInSec = MinUpdateLastBarIntervalInSec;
                }

                return _updateLastBarIntervalInSec.Value;
            }

            set
            {
                // 45 is stored as 60, while 120 is stored unchanged; there is no upper limit.
                if(value < MinUpdateLastBarIntervalInSec)
                {
                    _updateLastBarIntervalInSec = MinUpdateLastBarIntervalInSec;
                }
                else
                {
                    _updateLastBarIntervalInSec = value;
                }
            }
        }

        [DataMember(Name = "UpdateSummaryInHistoryTabIntervalInMs")]
        private int? _updateSummaryInHistoryTabIntervalInMs;

        private const int _updateSummaryInHistoryDefault = 1000;
        private const int _updateSummaryInHistoryMin = 10;
        /// <summary>
        /// Valid range is 10 to 1,000,000,000 ms inclusive, with 1000 ms used when nothing is set.
        /// </summary>
        private const int _updateSummaryInHistoryMax = 1000000000;

        public int UpdateSummaryInHistoryTabIntervalInMs
        {
            get
            {
                // Clamped on every read as well, so out-of-range values loaded from a file are
                // corrected: 5 becomes 10, and absent becomes 1000.
                _updateSummaryInHistoryTabIntervalInMs = CorrectUpdateSummaryHistoryInterval(_updateSummaryInHistoryTabIntervalInMs);
                return _updateSummaryInHistoryTabIntervalInMs.Value;
            }
            set => _updateSummaryInHistoryTabIntervalInMs = CorrectUpdateSummaryHistoryInterval(value);
        }

        /// <summary>
        /// Shared by the getter and setter, so both apply the same range. Null gives 1000.
        /// 2,000,000,000 gives 1,000,000,000. A value already in range, such as 250, passes through
        /// unchanged.
        /// </summary>
        private static int CorrectUpdateSummaryHistoryInterval(int? current)
        {
            if (!current.HasValue)
                current = _updateSummaryInHistoryDefault;
            else if (current < _updateSummaryInHistoryMin)
                current = _updateSummaryInHistoryMin;
            else if (current > _updateSummaryInHistoryMax)
                current = _updateSummaryInHistoryMax;

            return current.Value;
        }

        [DataMember(Name = "LogSeverityLevel")]
        private LoggingLevel? _logSeverityLevel;
        /// <summary>
        /// When no level has been stored, the getter saves Error on first read.
        /// </summary>
        private const LoggingLevel LogSeverityLevelDefault = LoggingLevel.Error;
        public LoggingLevel LogSeverityLevel
        {
            get
            {
                if (!_logSeverityLevel.HasValue)
                {
                    _logSeverityLevel = LogSeverityLevelDefault;
                }

                return _logSeverityLevel.Value;
            }
            set => _logSeverityLevel = value;
        }

        /// <summary>
        /// Resets StorageType to Normal on every load, overriding any stored value.
        /// </summary>
        internal override void LoadDefaults()
        {
            // Assigns the same Ntfs value as the constructor, so StorageType is Ntfs after this
            // call whatever the stored data held.
            StorageType = HistoryStorageType.Ntfs;
        }
    }
}
