/*
 * Defines the serializable settings for the toolbox grids and panels. Column sets fill any
 * still-null column with a ColumnInfo built from fixed default strings. Grid configs create or
 * refresh their column set, and ToolboxConfig holds one config per toolbox panel.
 * DataContractSerializer does not run constructors, so fields missing from saved data stay null
 * after loading. The LoadDefaults methods shown here fill only nulls and keep restored values, and
 * ToolboxConfig fills all its null children before calling LoadDefaults on each. A separate
 * date-range filter snaps its bounds whenever its period is assigned.
 */
using System;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;
using Miscellaneous = ZalraVo.Terminal.Common.Miscellaneous;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// DataContractSerializer matches saved settings by this contract namespace together with each
    /// member's Name, so changing either leaves previously stored values unread and their fields
    /// null.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxAlertsColumns : ColumnsInfo
    {
        /// <summary>
        /// Each column field is stored under its public property's name through nameof, so renaming
        /// a property also renames the stored element. The Order values fix the sequence in which
        /// elements are written and expected on read.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = nameof(Symbol), Order = 0)]
        private ColumnInfo _symbol;
        [System.Runtime.Serialization.DataMember(Name = nameof(Condition), Order = 1)]
        private ColumnInfo _condition;
        [System.Runtime.Serialization.DataMember(Name = nameof(Counter), Order = 2)]
        private ColumnInfo _counter;
        [System.Runtime.Serialization.DataMember(Name = nameof(Limit), Order = 3)]
        private ColumnInfo _limit;
        [System.Runtime.Serialization.DataMember(Name = nameof(Timeout), Order = 4)]
        private ColumnInfo _timeout;
        [System.Runtime.Serialization.DataMember(Name = nameof(Expiration), Order = 5)]
        private ColumnInfo _expiration;
        [System.Runtime.Serialization.DataMember(Name = nameof(Action), Order = 6)]
        private ColumnInfo _action;
        [System.Runtime.Serialization.DataMember(Name = nameof(Source), Order = 7)]
        private ColumnInfo _source;

        /// <summary>
        /// The column properties are read-only, so a column object is replaced only by
        /// deserialization or by LoadDefaults filling a null field. Its Width can still be changed
        /// through the returned instance, as SetAutoArrangeWidths does.
        /// </summary>
        public ColumnInfo Symbol => _symbol;
        public ColumnInfo Condition => _condition;
        public ColumnInfo Counter => _counter;
        public ColumnInfo Limit => _limit;
        public ColumnInfo Timeout => _timeout;
        public ColumnInfo Expiration => _expiration;
        public ColumnInfo Action => _action;
        public ColumnInfo Source => _source;
        /// <summary>
        /// Calls LoadDefaults so a freshly built set has all eight columns. The serializer skips
        /// this constructor, which is why LoadDefaults has to be callable again after loading.
        /// </summary>
        public ToolboxAlertsColumns()
        {
            LoadDefaults();
        }
        /// <summary>
        /// Copies each column's AutoArrangeWidth into its Width, for all eight columns. Every field
        /// is dereferenced, so this expects LoadDefaults to have filled any column that was missing
        /// from loaded data.
        /// </summary>
        public override void SetAutoArrangeWidths()
        {
            _symbol.Width = _symbol.AutoArrangeWidth;
            _condition.Width = _condition.AutoArrangeWidth;
            _counter.Width = _counter.AutoArrangeWidth;
            _limit.Width = _limit.AutoArrangeWidth;
            _timeout.Width = _timeout.AutoArrangeWidth;
            _expiration.Width = _expiration.AutoArrangeWidth;
            _action.Width = _action.AutoArrangeWidth;
            _source.Width = _source.AutoArrangeWidth;
        }

        /// <summary>
        /// Fills only null fields, so a column restored from saved settings keeps its values and a
        /// second call changes nothing. Every alerts column defaults to the same "1*", "1*", true
        /// arguments.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_symbol == null)
            {
                _symbol = new ColumnInfo("1*", "1*", true);
            }

            if (_condition == null)
            {
                _condition = new ColumnInfo("1*", "1*", true);
            }
            
            if (_counter == null)
            {
                _counter = new ColumnInfo("1*", "1*", true);
            }
            
            if (_limit == null)
            {
                _limit = new ColumnInfo("1*", "1*", true);
            }

            if (_timeout == null)
            {
                _timeout = new ColumnInfo("1*", "1*", true);
            }

            if (_expiration == null)
            {
                _expiration = new ColumnInfo("1*", "1*", true);
            }

            if (_action == null)
            {
                _action = new ColumnInfo("1*", "1*", true);
            }

            if (_source == null)
            {
                _source = new ColumnInfo("1*", "1*", true);
            }
        }
    }

    /// <summary>
    /// Grid settings for the alerts panel. When it builds its own column set, that set is a
    /// ToolboxAlertsColumns.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxAlertsConfig : GridConfig
    {
        /// <summary>
        /// Assigns the column set directly instead of calling LoadDefaults, because the new set has
        /// already filled its own columns in its constructor.
        /// </summary>
        public ToolboxAlertsConfig()
        {
            Columns = new ToolboxAlertsColumns();
        }
        /// <summary>
        /// If no column set was restored, builds a new one whose constructor fills every column.
        /// Otherwise it asks the existing set to fill only its missing columns, so saved widths
        /// stay as they were.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (Columns == null)
                Columns = new ToolboxAlertsColumns();
            else
                Columns.LoadDefaults();
        }
    }

    /// <summary>
    /// Assigns no column set, and its LoadDefaults does nothing, so whatever was restored for a
    /// panel using this type is left untouched.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxDevExpressGridConfig : GridConfig
    {
        public ToolboxDevExpressGridConfig()
        {
        }
        internal override void LoadDefaults()
        {
        }
    }

    /// <summary>
    /// Adds nothing to GridConfig: it has no members and no LoadDefaults override, so its defaults
    /// are whatever GridConfig supplies.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxMailboxConfig : GridConfig
    {
        public ToolboxMailboxConfig() { }
    }

    /// <summary>
    /// Like the mailbox config, it declares no members and relies on GridConfig for its defaults.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxDebugConfig : GridConfig
    {
        public ToolboxDebugConfig() { }
    }

    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxDebugColumns : ColumnsInfo
    {
        [System.Runtime.Serialization.DataMember(Name = nameof(Time), Order = 0)]
        private ColumnInfo _time;
        [System.Runtime.Serialization.DataMember(Name = nameof(Level), Order = 1)]
        private ColumnInfo _level;
        [System.Runtime.Serialization.DataMember(Name = nameof(Source), Order = 2)]
        private ColumnInfo _source;
        [System.Runtime.Serialization.DataMember(Name = nameof(Message), Order = 3)]
        private ColumnInfo _message;

        public ColumnInfo Time => _time;
        public ColumnInfo Level => _level;
        public ColumnInfo Source => _source;
        public ColumnInfo Message => _message;

        /// <summary>
        /// Builds all four columns at once through LoadDefaults, like the other column sets.
        /// </summary>
        public ToolboxDebugColumns()
        {
            LoadDefaults();
        }

        public override void SetAutoArrangeWidths()
        {
        }

        /// <summary>
        /// Fills missing columns with uneven default strings: message gets "6*", time "2*", and
        /// level and source "1*". Only null fields are replaced, so restored debug columns are
        /// kept.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_time == null)
                _time = new ColumnInfo("2*", "2*", true);

            if (_level == null)
                _level = new ColumnInfo("1*", "1*", true);
            if (_source == null)
                _source = new ColumnInfo("1*", "1*", true);

            if (_message == null)
                _message = new ColumnInfo("6*", "6*", true);
        }
    }

    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxJournalColumns : ColumnsInfo
    {
        [System.Runtime.Serialization.DataMember(Name = nameof(Time), Order = 0)]
        private ColumnInfo _time;
        [System.Runtime.Serialization.DataMember(Name = nameof(Level), Order = 1)]
        private ColumnInfo _level;
        [System.Runtime.Serialization.DataMember(Name = nameof(Message), Order = 2)]
        private ColumnInfo _message;

        public ColumnInfo Time => _time;
        public ColumnInfo Level => _level;
        public ColumnInfo Message => _message;
        /// <summary>
        /// Runs LoadDefaults so the three journal columns exist before any use.
        /// </summary>
        public ToolboxJournalColumns()
        {
            LoadDefaults();
        }
        /// <summary>
        /// Copies AutoArrangeWidth into Width for the three journal columns. As in the alerts set,
        /// all three fields must be non-null first.
        /// </summary>
        public override void SetAutoArrangeWidths()
        {
            _time.Width = _time.AutoArrangeWidth;
            _level.Width = _level.AutoArrangeWidth;
            _message.Width = _message.AutoArrangeWidth;
        }

        /// <summary>
        /// Message defaults to "3*" against "1*" for time and level. Each field is set only when
        /// null, so repeated calls are harmless.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_time == null)
            {
                _time = new ColumnInfo("1*", "1*", true);
            }

            if (_level == null)
            {
                _level = new ColumnInfo("1*", "1*", true);
            }

            if (_message == null)
            {
                _message = new ColumnInfo("3*", "3*", true);
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as ToolboxAlertsConfig, with a ToolboxJournalColumns set instead.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxJournalConfig : GridConfig
    {
        public ToolboxJournalConfig()
        {
            Columns = new ToolboxJournalColumns();
        }
        /// <summary>
        /// Creates a full set when none was restored; otherwise it delegates so only missing
        /// journal columns are added.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (Columns == null)
                Columns = new ToolboxJournalColumns();
            else
                Columns.LoadDefaults();
        }
    }

    /// <summary>
    /// Column set for the exposure grid, following the same fill-only-null rule as the other sets.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxExposureColumns : ColumnsInfo
    {
        [System.Runtime.Serialization.DataMember(Name = nameof(Assets), Order = 0)]
        private ColumnInfo _assets;
        [System.Runtime.Serialization.DataMember(Name = nameof(Volume), Order = 1)]
        private ColumnInfo _volume;
        [System.Runtime.Serialization.DataMember(Name = nameof(Rate), Order = 2)]
        private ColumnInfo _rate;
        [System.Runtime.Serialization.DataMember(Name = nameof(DepositCurrency), Order = 3)]
        private ColumnInfo _depositCurrency;
        [System.Runtime.Serialization.DataMember(Name = nameof(Graph), Order = 4)]
        private ColumnInfo _graph;

        public ColumnInfo Assets => _assets;
        public ColumnInfo Volume => _volume;
        public ColumnInfo Rate => _rate;
        public ColumnInfo DepositCurrency => _depositCurrency;
        public ColumnInfo Graph => _graph;

        /// <summary>
        /// Fills all five columns on construction; a deserialized instance needs LoadDefaults
        /// called explicitly.
        /// </summary>
        public ToolboxExposureColumns()
        {
            LoadDefaults();
        }
        /// <summary>
        /// Copies AutoArrangeWidth into Width for all five columns, which must be non-null.
        /// </summary>
        public override void SetAutoArrangeWidths()
        {
            _assets.Width = _assets.AutoArrangeWidth;
            _volume.Width = _volume.AutoArrangeWidth;
            _rate.Width = _rate.AutoArrangeWidth;
            _depositCurrency.Width = _depositCurrency.AutoArrangeWidth;
            _graph.Width = _graph.AutoArrangeWidth;
        }

        /// <summary>
        /// Assets and Graph default to "10*" and the three middle columns to "5*", so each outer
        /// column's string carries twice the number of any middle one.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_assets == null)
            {
                _assets = new ColumnInfo("10*", "10*", true);
            }

            if (_volume == null)
            {
                _volume = new ColumnInfo("5*", "5*", true);
            }
            if (_rate == null)
            {
                _rate = new ColumnInfo("5*", "5*", true);
            }
            if (_depositCurrency == null)
            {
                _depositCurrency = new ColumnInfo("5*", "5*", true);
            }
            if (_graph == null)
            {
                _graph = new ColumnInfo("10*", "10*", true);
            }
        }
    }

    /// <summary>
    /// Column set for the cash assets grid, built the same way as the exposure set but with seven
    /// columns.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxCashAssetsColumns : ColumnsInfo
    {
        [System.Runtime.Serialization.DataMember(Name = nameof(Currency), Order = 0)]
        private ColumnInfo _currency;
        [System.Runtime.Serialization.DataMember(Name = nameof(CashVolume), Order = 1)]
        private ColumnInfo _cashVolume;
        [System.Runtime.Serialization.DataMember(Name = nameof(LockedVolume), Order = 2)]
        private ColumnInfo _lockedVolume;
        [System.Runtime.Serialization.DataMember(Name = nameof(AvailableVolume), Order = 3)]
        private ColumnInfo _availableVolume;
        [System.Runtime.Serialization.DataMember(Name = nameof(CashRate), Order = 4)]
        private ColumnInfo _cashRate;
        [System.Runtime.Serialization.DataMember(Name = nameof(AssetInCurrency), Order = 5)]
        private ColumnInfo _assetInCurrency;
        [System.Runtime.Serialization.DataMember(Name = nameof(Graph), Order = 6)]
        private ColumnInfo _graph;

        public ColumnInfo Currency => _currency;
        public ColumnInfo CashVolume => _cashVolume;
        public ColumnInfo LockedVolume => _lockedVolume;
        public ColumnInfo AvailableVolume => _availableVolume;
        public ColumnInfo CashRate => _cashRate;
        public ColumnInfo AssetInCurrency => _assetInCurrency;
        public ColumnInfo Graph => _graph;

        /// <summary>
        /// Fills all seven columns on construction through the same null-checking LoadDefaults.
        /// </summary>
        public ToolboxCashAssetsColumns()
        {
            LoadDefaults();
        }
        /// <summary>
        /// Copies AutoArrangeWidth into Width for all seven columns, so every field must be
        /// non-null.
        /// </summary>
        public override void SetAutoArrangeWidths()
        {
            _currency.Width = _currency.AutoArrangeWidth;
            _cashVolume.Width = _cashVolume.AutoArrangeWidth;
            _lockedVolume.Width = _lockedVolume.AutoArrangeWidth;
            _availableVolume.Width = _availableVolume.AutoArrangeWidth;
            _cashRate.Width = _cashRate.AutoArrangeWidth;
            _assetInCurrency.Width = _assetInCurrency.AutoArrangeWidth;
            _graph.Width = _graph.AutoArrangeWidth;
        }

        /// <summary>
        /// Same split as the exposure set: Currency and Graph default to "10*", and the five
        /// volume, rate and asset columns default to "5*".
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_currency == null)
            {
                _currency = new ColumnInfo("10*", "10*", true);
            }

            if (_cashVolume == null)
            {
                _cashVolume = new ColumnInfo("5*", "5*", true);
            }

            if (_lockedVolume == null)
            {
                _lockedVolume = new ColumnInfo("5*", "5*", true);
            }

            if (_availableVolume == null)
            {
                _availableVolume = new ColumnInfo("5*", "5*", true);
            }

            if (_cashRate == null)
            {
                _cashRate = new ColumnInfo("5*", "5*", true);
            }

            if (_assetInCurrency == null)
            {
                _assetInCurrency = new ColumnInfo("5*", "5*", true);
            }

            if (_graph == null)
            {
                _graph = new ColumnInfo("10*", "10*", true);
            }
        }
    }

    /// <summary>
    /// Exposure grid settings plus chart options: two flags and a pie-chart display mode that falls
    /// back to a static default.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxExposureConfig : GridConfig
    {
        /// <summary>
        /// Shared by every instance and not a data member, so it is never serialized.
        /// PieChartDisplayMode reads it only when an instance has no stored mode yet.
        /// </summary>
        public static Miscellaneous.PieChartDisplayMode DefaultPieChartDisplayMode;

        /// <summary>
        /// Nothing here assigns this flag, so it stays false, the bool default, both on
        /// construction and when it is missing from saved data.
        /// </summary>
        [DataMember(Name = nameof(ShowLongPositionsChart))]
        private bool _showLongPositionsChart;
        public bool ShowLongPositionsChart
        {
            get { return _showLongPositionsChart; }
            set { _showLongPositionsChart = value; }
        }
        [DataMember(Name = nameof(ShowShortPositionsChart))]
        private bool _showShortPositionsChart;
        public bool ShowShortPositionsChart
        {
            get { return _showShortPositionsChart; }
            set { _showShortPositionsChart = value; }
        }

        /// <summary>
        /// Nullable so that "never set" is distinct from any real enum value: a mode absent from
        /// saved data loads as null, not as the enum's zero value.
        /// </summary>
        [DataMember(Name = nameof(PieChartDisplayMode))]
        private Miscellaneous.PieChartDisplayMode? _pieChartDisplayMode;

        /// <summary>
        /// Runs LoadDefaults so the column set exists. The chart flags and display mode are left
        /// unset here.
        /// </summary>
        public ToolboxExposureConfig()
        {
            LoadDefaults();
        }

        /// <summary>
        /// On the first read with no stored value, copies the current static default into the field
        /// and returns it. Later reads return that copy, so changing DefaultPieChartDisplayMode
        /// afterwards does not affect this instance, and the copied value is serialized from then
        /// on.
        /// </summary>
        public Miscellaneous.PieChartDisplayMode PieChartDisplayMode
        {
            get
            {
                if (!_pieChartDisplayMode.HasValue)
                    _pieChartDisplayMode = DefaultPieChartDisplayMode;

                return _pieChartDisplayMode.Value;
            }
            set
            {
                _pieChartDisplayMode = value;
            }
        }

        /// <summary>
        /// Unlike the alerts and journal configs, calls Columns.LoadDefaults even right after
        /// creating the set. For a new ToolboxExposureColumns that second call finds no null
        /// columns and changes nothing.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (Columns == null)
                Columns = new ToolboxExposureColumns();

            Columns.LoadDefaults();
        }
    }

    /// <summary>
    /// Mirrors ToolboxExposureConfig, with a ToolboxCashAssetsColumns set, and runs LoadDefaults
    /// from its constructor.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxCashAssetsConfig : GridConfig
    {
        public ToolboxCashAssetsConfig()
        {
            LoadDefaults();
        }
        /// <summary>
        /// Creates the set when absent, then always lets the set fill any missing columns; for a
        /// new set this second step is a no-op.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (Columns == null)
                Columns = new ToolboxCashAssetsColumns();
            Columns.LoadDefaults();
        }
    }

    /// <summary>
    /// Root of the toolbox settings: one config object per panel, each stored under its own element
    /// name.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxConfig : UIControlConfig
    {
        /// <summary>
        /// The backing fields are public, so callers can replace a panel config directly or set one
        /// to null. What appears in saved data is the Name on each DataMember, not the field name.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = nameof(NetTrade))]
        public ToolboxNetTradeConfig _netTrade;
        [System.Runtime.Serialization.DataMember(Name = nameof(GrossTrade))]
        public ToolboxGrossTradeConfig _grossTrade;

        [System.Runtime.Serialization.DataMember(Name = nameof(CashTrade))]
        public ToolboxCashTradeConfig _cashTrade;
        [System.Runtime.Serialization.DataMember(Name = nameof(Exposure))]
        public ToolboxExposureConfig _exposure;
        [System.Runtime.Serialization.DataMember(Name = nameof(CashAssets))]
        public ToolboxCashAssetsConfig _cashAssets;

        [System.Runtime.Serialization.DataMember(Name = nameof(History))]
        public ToolboxHistoryConfig _history;
        /// <summary>
        /// Stored as "AssetsHistory" while the property is AssetHistory. This literal, not the
        /// property name, must stay unchanged for existing saved data to map onto _assetHistory.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "AssetsHistory")]
        public ToolboxAssetHistoryConfig _assetHistory;

        /// <summary>
        /// This field and the other sixteen ToolboxDevExpressGridConfig fields share one type, but
        /// each gets its own instance, so one panel's grid settings never alias another's.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = nameof(TriggerHistory))]
        public ToolboxDevExpressGridConfig _triggerHistory;

        [System.Runtime.Serialization.DataMember(Name = nameof(LiveNews))]
        public ToolboxDevExpressGridConfig _liveNews;
        [System.Runtime.Serialization.DataMember(Name = nameof(LiveCryptoNews))]
        public ToolboxDevExpressGridConfig _liveCryptoNews;
        [System.Runtime.Serialization.DataMember(Name = nameof(ForexAnalytics))]
        public ToolboxDevExpressGridConfig _forexAnalytics;
        [System.Runtime.Serialization.DataMember(Name = nameof(EconomicCalendar))]
        public ToolboxDevExpressGridConfig _economicCalendar;

        [System.Runtime.Serialization.DataMember(Name = nameof(RecentSplits))]
        public ToolboxDevExpressGridConfig _recentSplits;
        [System.Runtime.Serialization.DataMember(Name = nameof(UpcomingSplits))]
        public ToolboxDevExpressGridConfig _upcomingSplits;

        [System.Runtime.Serialization.DataMember(Name = nameof(RecentDividends))]
        public ToolboxDevExpressGridConfig _recentDividends;
        [System.Runtime.Serialization.DataMember(Name = nameof(UpcomingDividends))]
        public ToolboxDevExpressGridConfig _upcomingDividends;

        [System.Runtime.Serialization.DataMember(Name = nameof(RecentMergerAndAcquisitions))]
        public ToolboxDevExpressGridConfig _recentMergerAndAcquisitions;
        [System.Runtime.Serialization.DataMember(Name = nameof(UpcomingMergerAndAcquisitions))]
        public ToolboxDevExpressGridConfig _upcomingMergerAndAcquisitions;

        [System.Runtime.Serialization.DataMember(Name = nameof(RecentIpos))]
        public ToolboxDevExpressGridConfig _recentIpos;
        [System.Runtime.Serialization.DataMember(Name = nameof(UpcomingIpos))]
        public ToolboxDevExpressGridConfig _upcomingIpos;

        [System.Runtime.Serialization.DataMember(Name = nameof(RecentEarnings))]
        public ToolboxDevExpressGridConfig _recentEarnings;
        [System.Runtime.Serialization.DataMember(Name = nameof(UpcomingEarnings))]
        public ToolboxDevExpressGridConfig _upcomingEarnings;

        [System.Runtime.Serialization.DataMember(Name = nameof(Alerts))]
        public ToolboxAlertsConfig _alerts;
        [System.Runtime.Serialization.DataMember(Name = nameof(AlgoServerAlerts))]
        public ToolboxDevExpressGridConfig _algoServerAlerts;

        [System.Runtime.Serialization.DataMember(Name = nameof(Mailbox))]
        public ToolboxMailboxConfig _mailbox;
        [System.Runtime.Serialization.DataMember(Name = nameof(Journal))]
        public ToolboxJournalConfig _journal;
        [System.Runtime.Serialization.DataMember(Name = nameof(Debug))]
        public ToolboxDebugConfig _debug;

        [System.Runtime.Serialization.DataMember(Name = nameof(BacktesterTradeHistory))]
        public ToolboxDevExpressGridConfig _backtesterTradeHistory;

        public ToolboxNetTradeConfig NetTrade => _netTrade;
        public ToolboxGrossTradeConfig GrossTrade => _grossTrade;

        public ToolboxCashTradeConfig CashTrade => _cashTrade;
        public ToolboxExposureConfig Exposure => _exposure;
        public ToolboxCashAssetsConfig CashAssets => _cashAssets;

        public ToolboxHistoryConfig History => _history;
        public ToolboxAssetHistoryConfig AssetHistory => _assetHistory;
        public ToolboxDevExpressGridConfig TriggerHistory => _triggerHistory;

        public ToolboxDevExpressGridConfig LiveNews => _liveNews;
        public ToolboxDevExpressGridConfig LiveCryptoNews => _liveCryptoNews;
        public ToolboxDevExpressGridConfig ForexAnalytics => _forexAnalytics;
        public ToolboxDevExpressGridConfig EconomicCalendar => _economicCalendar;

        public ToolboxDevExpressGridConfig RecentSplits => _recentSplits;
        public ToolboxDevExpressGridConfig UpcomingSplits => _upcomingSplits;

        public ToolboxDevExpressGridConfig RecentDividends => _recentDividends;
        public ToolboxDevExpressGridConfig UpcomingDividends => _upcomingDividends;

        public ToolboxDevExpressGridConfig RecentMergerAndAcquisitions => _recentMergerAndAcquisitions;
        public ToolboxDevExpressGridConfig UpcomingMergerAndAcquisitions => _upcomingMergerAndAcquisitions;

        public ToolboxDevExpressGridConfig RecentIpos => _recentIpos;
        public ToolboxDevExpressGridConfig UpcomingIpos => _upcomingIpos;

        public ToolboxDevExpressGridConfig RecentEarnings => _recentEarnings;
        public ToolboxDevExpressGridConfig UpcomingEarnings => _upcomingEarnings;

        public ToolboxAlertsConfig Alerts => _alerts;
        public ToolboxDevExpressGridConfig AlgoServerAlerts => _algoServerAlerts;

        public ToolboxMailboxConfig Mailbox => _mailbox;
        public ToolboxJournalConfig Journal => _journal;
        public ToolboxDebugConfig Debug => _debug;

        public ToolboxDevExpressGridConfig BacktesterTradeHistory => _backtesterTradeHistory;

        /// <summary>
        /// Builds every panel config eagerly, so a new ToolboxConfig has no null children. A
        /// deserialized one skips this constructor and relies on LoadDefaults instead.
        /// </summary>
        public ToolboxConfig()
        {
            _netTrade = new ToolboxNetTradeConfig();
            _grossTrade = new ToolboxGrossTradeConfig();

            _cashTrade = new ToolboxCashTradeConfig();
            _exposure = new ToolboxExposureConfig();
            _cashAssets = new ToolboxCashAssetsConfig();

            _history = new ToolboxHistoryConfig();
            _assetHistory = new ToolboxAssetHistoryConfig();
            _triggerHistory = new ToolboxDevExpressGridConfig();

            _liveNews = new ToolboxDevExpressGridConfig();
            _liveCryptoNews = new ToolboxDevExpressGridConfig();
            _forexAnalytics = new ToolboxDevExpressGridConfig();
            _economicCalendar = new ToolboxDevExpressGridConfig();

            _recentSplits = new ToolboxDevExpressGridConfig();
            _upcomingSplits = new ToolboxDevExpressGridConfig();

            _recentDividends = new ToolboxDevExpressGridConfig();
            _upcomingDividends = new ToolboxDevExpressGridConfig();

            _recentMergerAndAcquisitions = new ToolboxDevExpressGridConfig();
            _upcomingMergerAndAcquisitions = new ToolboxDevExpressGridConfig();

            _recentIpos = new ToolboxDevExpressGridConfig();
            _upcomingIpos = new ToolboxDevExpressGridConfig();

            _recentEarnings = new ToolboxDevExpressGridConfig();
            _upcomingEarnings = new ToolboxDevExpressGridConfig();

            _alerts = new ToolboxAlertsConfig();
            _algoServerAlerts = new ToolboxDevExpressGridConfig();

            _mailbox = new ToolboxMailboxConfig();   
            _journal = new ToolboxJournalConfig();   
            _debug = new ToolboxDebugConfig();

            _backtesterTradeHistory = new ToolboxDevExpressGridConfig();
        }
        /// <summary>
        /// Runs in two passes: first it creates any panel config that is null, then it calls
        /// LoadDefaults on all of them. Finishing the creation pass first means the second pass
        /// never dereferences null. A child created in the first pass gets LoadDefaults again,
        /// which for the child types defined here changes nothing.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_netTrade == null)
            {
                _netTrade = new ToolboxNetTradeConfig();
            }

            if (_grossTrade == null)
            {
                _grossTrade = new ToolboxGrossTradeConfig();
            }

            if (_cashTrade == null)
            {
                _cashTrade = new ToolboxCashTradeConfig();
            }

            if (_exposure == null)
            {
                _exposure = new ToolboxExposureConfig();
            }

            if (_cashAssets == null)
            {
                _cashAssets = new ToolboxCashAssetsConfig();
            }

            if (_history == null)
            {
                _history = new ToolboxHistoryConfig();
            }

            if (_assetHistory == null)
            {
                _assetHistory = new ToolboxAssetHistoryConfig();
            }

            if (_triggerHistory == null)
            {
                _triggerHistory = new ToolboxDevExpressGridConfig();
            }

            if (_liveNews == null)
            {
                _liveNews = new ToolboxDevExpressGridConfig();
            }

            if (_liveCryptoNews == null)
            {
                _liveCryptoNews = new ToolboxDevExpressGridConfig();
            }

            if (_forexAnalytics == null)
            {
                _forexAnalytics = new ToolboxDevExpressGridConfig();
            }

            if (_economicCalendar == null)
            {
                _economicCalendar = new ToolboxDevExpressGridConfig();
            }

            if (_recentSplits == null)
            {
                _recentSplits = new ToolboxDevExpressGridConfig();
            }

            if (_upcomingSplits == null)
            {
                _upcomingSplits = new ToolboxDevExpressGridConfig();
            }

            if (_recentDividends == null)
            {
                _recentDividends = new ToolboxDevExpressGridConfig();
            }

            if (_upcomingDividends == null)
            {
                _upcomingDividends = new ToolboxDevExpressGridConfig();
            }

            if (_recentMergerAndAcquisitions == null)
            {
                _recentMergerAndAcquisitions = new ToolboxDevExpressGridConfig();
            }

            if (_upcomingMergerAndAcquisitions == null)
            {
                _upcomingMergerAndAcquisitions = new ToolboxDevExpressGridConfig();
            }

            if (_recentIpos == null)
            {
                _recentIpos = new ToolboxDevExpressGridConfig();
            }

            if (_upcomingIpos == null)
            {
                _upcomingIpos = new ToolboxDevExpressGridConfig();
            }

            if (_recentEarnings == null)
            {
                _recentEarnings = new ToolboxDevExpressGridConfig();
            }

            if (_upcomingEarnings == null)
            {
                _upcomingEarnings = new ToolboxDevExpressGridConfig();
            }

            if (_alerts == null)
            {
                _alerts = new ToolboxAlertsConfig();
            }

            if (_algoServerAlerts == null)
            {
                _algoServerAlerts = new ToolboxDevExpressGridConfig();
            }

            if (_mailbox == null)
            {
                _mailbox = new ToolboxMailboxConfig();
            }

            if (_journal == null)
            {
                _journal = new ToolboxJournalConfig();
            }

            if (_debug == null)
            {
                _debug = new ToolboxDebugConfig();
            }

            if (_backtesterTradeHistory == null)
            {
                _backtesterTradeHistory = new ToolboxDevExpressGridConfig();
            }

            // Second pass: every child, restored or new, fills its own missing parts, for example
            // an alerts config restored without some of its columns.
            _netTrade.LoadDefaults();
            _grossTrade.LoadDefaults();
            _cashTrade.LoadDefaults();
            _exposure.LoadDefaults();
            _cashAssets.LoadDefaults();
            _history.LoadDefaults();
            _assetHistory.LoadDefaults();
            _triggerHistory.LoadDefaults();
            _liveNews.LoadDefaults();
            _liveCryptoNews.LoadDefaults();
            _forexAnalytics.LoadDefaults();
            _economicCalendar.LoadDefaults();
            _recentSplits.LoadDefaults();
            _upcomingSplits.LoadDefaults();
            _recentDividends.LoadDefaults();
            _upcomingDividends.LoadDefaults();
            _recentMergerAndAcquisitions.LoadDefaults();
            _upcomingMergerAndAcquisitions.LoadDefaults();
            _recentIpos.LoadDefaults();
            _upcomingIpos.LoadDefaults();
            _recentEarnings.LoadDefaults();
            _upcomingEarnings.LoadDefaults();
            _alerts.LoadDefaults();
            _algoServerAlerts.LoadDefaults();
            _mailbox.LoadDefaults();
            _journal.LoadDefaults();
            _debug.LoadDefaults();
            _backtesterTradeHistory.LoadDefaults();
        }
    }

    /// <summary>
    /// Date range for daily account snapshots. It is not a data contract, so it has no DataMember
    /// names and its fields are not part of the toolbox settings.
    /// </summary>
    public class ToolboxDailyAccountSnapshotFilter
    {
        /// <summary>
        /// Changed only through the Period setter, which also realigns both bounds.
        /// </summary>
        DailyAccountSnapshotPeriod _period;
        DateTime _from;
        DateTime _to;

        /// <summary>
        /// Setting From or To stores the value as given, without aligning it to the current period.
        /// </summary>
        public DateTime From { 
            get => _from; 
            set => _from = value; 
        }
        public DateTime To {
            get => _to;
            set => _to = value;
        }
        /// <summary>
        /// Assigning Period passes the current bounds through _period.GetBeginning and
        /// _period.GetEnding, so order matters: set From and To first, then Period, or bounds set
        /// afterwards stay unaligned. Reassigning the same period realigns the bounds again.
        /// </summary>
        public DailyAccountSnapshotPeriod Period { 
            get => _period;
            set
            {
                _period = value;

                _from = _period.GetBeginning(_from);
                _to = _period.GetEnding(_to);
            }
        }

        /// <summary>
        /// Formats both bounds with TimeCommon.DateOutputFormat and joins them with one hyphen,
        /// From first.
        /// </summary>
        public override string ToString()
            => From.ToString(TimeCommon.DateOutputFormat) + "-" + To.ToString(TimeCommon.DateOutputFormat);

        /// <summary>
        /// DateTime.ToString(IFormatProvider) applies the region culture's general date-and-time
        /// pattern, so each bound may include a time part and the culture's own separators besides
        /// the joining hyphen.
        /// </summary>
        public string ToRegionCultureString()
            => From.ToString(TimeCommon.GetSystemRegionCulture()) + "-" + To.ToString(TimeCommon.GetSystemRegionCulture());
    }
}
