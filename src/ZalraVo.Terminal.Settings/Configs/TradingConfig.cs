/*
 * Holds trading settings that are saved through a data contract, and supplies their defaults in
 * three ways: the constructor for new instances, LoadDefaults for members missing after
 * deserialization, and lazy getters that write a default into the field on first read. Several
 * getters also clamp or reset out-of-range values before returning them. Per-symbol volume arrays,
 * slippage profiles, throttling info and CDN addresses live in dictionaries keyed by joined
 * server, login and symbol strings; volume and slippage reads fall back to a key built from the
 * symbol's display name. The custom time zone must be resolved by LoadDefaults or the
 * TimeZoneDisplayName setter before the conversion methods are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Profiles;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// Serialization goes through the private fields marked DataMember, and each Name attribute
    /// fixes the stored element name, which is sometimes not the property name. Renaming a Name
    /// stops existing saved settings from loading into that field. A deserialized instance is
    /// created without running the constructor, so any member absent from the stored data starts at
    /// zero or null; LoadDefaults and the lazy getters cover that case.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class TradingConfig : BaseConfig
    {
        private const int DefaultTradingTimeOut = 180_000;
        private const int DefaultMaximumVolumePrecision = 10;
        private const int DefaultTpSlPips = 100;
        private const int DefaultDepthOfBook = 5;
        private const int DefaultMaxDepthOfBook = 500;

        public const double DefaultVolumeInLotsValue = 1.0;
        public const double MinTradeVolumeInLotsValue = 0.1;
        public const double MaxTradeVolumeInLotsValue = 1000.0;
        public const double StepVolumeInLotsValue = 0.1;
        public const int VolumeStepPrecisionValue = 1;

        private const int DefaultRequestTnsTicksIntervalInSec = 600;
        private const int MinRequestTnsTicksIntervalInSec = 30;
        private const bool DefaultShowTnSHistogram = true;

        public const int DefaultMaxTnSItemsCount = 100;
        public const int MaxTnSItemsCountMaxValue = 250;
        public const int MaxTnSItemsCountMinValue = 1;
        private const bool DefaultShowTnSAsset2Volume = false;

        private const SlippageType DefaultSelectedSlippage = SlippageType.Undefined;

        private const bool DefaultIsHeatMapInCompactMode = true;

        public const bool DefaultIsShowMyLimitOrdersInL2 = true;
        public const bool DefaultIsShowVolumesOfMyLimitOrdersInL2 = true;

        public const CompactModePrices DefaultCompactModePrice = CompactModePrices.BidAskAverage;

        public const HeatMapColoringMode DefaultHeatMapColoringMode = HeatMapColoringMode.Enabled;

        private const double DefaultDeviationValue = 0.0;

#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Static, so one lock guards slippage access for every TradingConfig instance. It is taken
        /// only by GetSlippageControlProfile and StoreSlippageControlProfile, and recursion is
        /// allowed, so a thread already holding it can enter again.
        /// </summary>
        private static readonly System.Threading.ReaderWriterLockSlim SlippageLocker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

#pragma warning restore IDE1006 // Naming Styles

        /// <summary>
        /// An expression-bodied property, so each access builds a new array. The constructor and
        /// LoadDefaults can hand it to _initialVolumeArray without any caller being able to alter
        /// the shared default.
        /// </summary>
        private static decimal[] DefaultVolumeArray =>
            new[] { 10M, 5M, 2M, 1M, 0.5M, 0.3M, 0.2M, 0.1M };

        /// <summary>
        /// Nullable so that a value missing from stored data can be told apart from a stored value.
        /// Both the getter and LoadDefaults fill it with 0.999.
        /// </summary>
        [DataMember(Name = "DecreasePriceCoefficientIfNotEnoughMoney")]
#pragma warning disable IDE1006 // Naming Styles
        private decimal? _decreasePriceCoefficientIfNotEnoughMoney;
#pragma warning restore IDE1006 // Naming Styles
        private static readonly decimal DefaultDecreasePriceCoefficientIfNotEnoughMoney = 0.999m;
        /// <summary>
        /// Read-only from outside; the value comes only from stored data or the 0.999 default.
        /// </summary>
        public decimal DecreasePriceCoefficientIfNotEnoughMoney
        {
            get
            {
                if (!_decreasePriceCoefficientIfNotEnoughMoney.HasValue)
                {
                    _decreasePriceCoefficientIfNotEnoughMoney = DefaultDecreasePriceCoefficientIfNotEnoughMoney;
                }

                return _decreasePriceCoefficientIfNotEnoughMoney.Value;
            }
        }

        [DataMember(Name = "IsIcebergHiddenEnabled")]
        private bool? _isIcebergHiddenEnabled;

        /// <summary>
        /// A null field, meaning the value was never set or not stored, reads as false.
        /// </summary>
        public bool IsIcebergHiddenEnabled
        {
            get { return _isIcebergHiddenEnabled == true; }
            set { _isIcebergHiddenEnabled = value; }
        }

        [DataMember(Name = "TpSlPips")]
        private int _tpSlPips;
        public int TpSlPips
        {
            get { return _tpSlPips; }
            set { _tpSlPips = value; }
        }

        [DataMember(Name = "SymbolUsage")]
        private SymbolUsage _symbolUsage;
        public SymbolUsage SymbolUsage
        {
            get { return _symbolUsage; }
            set { _symbolUsage = value; }
        }

        [DataMember(Name = "DefaultSymbol")]
        private string _defaultSymbol;
        /// <summary>
        /// The constructor leaves the field null, so the first read of a new instance writes and
        /// returns "EURUSD". An empty string set from outside is replaced the same way on the next
        /// read.
        /// </summary>
        public string DefaultSymbol
        {
            get
            {
                if (string.IsNullOrEmpty(_defaultSymbol))
                    _defaultSymbol = "EURUSD";
                return _defaultSymbol;
            }
            set { _defaultSymbol = value; }
        }

        [DataMember(Name = "VolumeUsage")]
        private VolumeUsage _volumeUsage;
        public VolumeUsage VolumeUsage
        {
            get { return _volumeUsage; }
            set { _volumeUsage = value; }
        }

        [DataMember(Name = "DefaultVolumeInLots")]
        private double _defaultVolumeInLots;
        public double DefaultVolumeInLots
        {
            get { return _defaultVolumeInLots; }
            set { _defaultVolumeInLots = value; }
        }

        [DataMember(Name = "MinTradeVolumeInLots")]
        private double _minTradeVolumeInLots;
        public double MinTradeVolumeInLots
        {
            get
            {
                // Zero counts as unset here and in the max, step and precision getters below, so a
                // stored or assigned 0 reads back as the class default rather than 0.
                if (_minTradeVolumeInLots == 0)
                    _minTradeVolumeInLots = MinTradeVolumeInLotsValue;
                return _minTradeVolumeInLots;
            }
            set { _minTradeVolumeInLots = value; }
        }

        [DataMember(Name = "MaxTradeVolumeInLots")]
        private double _maxTradeVolumeInLots;
        public double MaxTradeVolumeInLots
        {
            get
            {
                if (_maxTradeVolumeInLots == 0)
                    _maxTradeVolumeInLots = MaxTradeVolumeInLotsValue;
                return _maxTradeVolumeInLots;
            }
            set { _maxTradeVolumeInLots = value; }
        }

        [DataMember(Name = "StepVolumeInLots")]
        private double _stepVolumeInLots;
        public double StepVolumeInLots
        {
            get
            {
                if (_stepVolumeInLots == 0)
                    _stepVolumeInLots = StepVolumeInLotsValue;
                return _stepVolumeInLots;
            }
            set { _stepVolumeInLots = value; }
        }

        [DataMember(Name = "VolumeStepPrecision")]
        private int _volumeStepPrecision;
        public int VolumeStepPrecision
        {
            get
            {
                if (_volumeStepPrecision == 0)
                    _volumeStepPrecision = VolumeStepPrecisionValue;
                return _volumeStepPrecision;
            }
            set { _volumeStepPrecision = value; }
        }

        [DataMember(Name = "StopLevelType")]
        private StopLevelType _stopLevelType;
        public StopLevelType StopLevelType
        {
            get { return _stopLevelType; }
            set { _stopLevelType = value; }
        }

        [DataMember(Name = "ProfitLossDisplayMode")]
        private ProfitLossDisplayMode _profitLossDisplayMode;
        public ProfitLossDisplayMode ProfitLossDisplayMode
        {
            get { return _profitLossDisplayMode; }
            set { _profitLossDisplayMode = value; }
        }

        [DataMember(Name = "DepthOfBook")]
        private int _depthOfBook;
        public int DepthOfBook
        {
            get { return _depthOfBook; }
            set { _depthOfBook = value; }
        }

        /// <summary>
        /// The stored name is "MaximumDepthOfBook" even though the property is MaxDepthOfBook.
        /// </summary>
        [DataMember(Name = "MaximumDepthOfBook")]
        private int _maxDepthOfBook;
        public int MaxDepthOfBook
        {
            get { return _maxDepthOfBook; }
            set { _maxDepthOfBook = value; }
        }

        [DataMember(Name = "IsShowMyLimitOrdersInL2")]
        private bool? _isShowMyLimitOrdersInL2;
        public bool IsShowMyLimitOrdersInL2
        {
            get
            {
                if (!_isShowMyLimitOrdersInL2.HasValue)
                    _isShowMyLimitOrdersInL2 = DefaultIsShowMyLimitOrdersInL2;
                return _isShowMyLimitOrdersInL2.Value;
            }
            set { _isShowMyLimitOrdersInL2 = value; }
        }

        [DataMember(Name = "IsShowVolumesOfMyLimitOrdersInL2")]
        private bool? _isShowVolumesOfMyLimitOrdersInL2;
        public bool IsShowVolumesOfMyLimitOrdersInL2
        {
            get
            {
                if (!_isShowVolumesOfMyLimitOrdersInL2.HasValue)
                    _isShowVolumesOfMyLimitOrdersInL2 = DefaultIsShowVolumesOfMyLimitOrdersInL2;
                return _isShowVolumesOfMyLimitOrdersInL2.Value;
            }
            set { _isShowVolumesOfMyLimitOrdersInL2 = value; }
        }

        [DataMember(Name = "TradeTimeKind")]
        private TradeTimeKind _tradeTimeKind;
        public TradeTimeKind TradeTimeKind
        {
            // A session override set by ResolveTradeTimeKind with isVolatile true wins over the
            // saved value. The override field is not a DataMember, so it is never saved.
            get => _resolvedTradeTimeKind == null ? _tradeTimeKind : _resolvedTradeTimeKind.Value;
            // Private, so outside code changes the saved kind only through ResolveTradeTimeKind.
            private set => _tradeTimeKind = value;
        }

        [DataMember(Name = "TimeZoneId")]
        private string _timeZoneId;

        /// <summary>
        /// Returns the display names of the system time zones in the order the system gives them.
        /// These are the strings that the TimeZoneDisplayName setter matches.
        /// </summary>
        public static List<string> GetTimeZoneNames()
        {
            List<string> result = new List<string>();
            foreach (var tzItem in TimeZoneInfo.GetSystemTimeZones())
            {
                result.Add(tzItem.DisplayName);
            }

            return result;
        }

        /// <summary>
        /// Set only by DefineCustomTimeZoneInfo, so it stays null until LoadDefaults or the
        /// TimeZoneDisplayName setter has run. The conversion methods below pass it straight to
        /// TimeZoneInfo.
        /// </summary>
        public TimeZoneInfo CustomTimeZoneInfo { get; private set; }

        /// <summary>
        /// Looks up the zone stored in _timeZoneId. An empty id, an id unknown to this system, or
        /// an invalid zone definition all fall back to the local zone, so the result is never null.
        /// </summary>
        private TimeZoneInfo GetCustomTimeZoneInfoByZoneId()
        {
            TimeZoneInfo tzInfo = null;
            if (!string.IsNullOrEmpty(_timeZoneId))
            {
                try
                {
                    tzInfo = TimeZoneInfo.FindSystemTimeZoneById(_timeZoneId);
                }
                catch (TimeZoneNotFoundException)
                {
                }
                catch (InvalidTimeZoneException)
                {
                }
            }

            if (tzInfo == null)
            {
                tzInfo = TimeZoneInfo.Local;
            }

            return tzInfo;
        }

        public string TimeZoneDisplayName
        {
            // Recomputed from _timeZoneId on each read instead of using CustomTimeZoneInfo; both
            // give the same zone because they share the same lookup.
            get { return GetCustomTimeZoneInfoByZoneId().DisplayName; }
            set
            {
                // An empty or null value leaves the zone unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    // A display name with no exact match gives a null id, which then resolves to
                    // the local time zone.
                    var timeZone = TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(z => z.DisplayName == value);
                    _timeZoneId = timeZone?.Id;
                    DefineCustomTimeZoneInfo();
                }
            }
        }

        /// <summary>
        /// Stores the resolved zone both on this instance and in the static
        /// TimeCommon.CustomTimeZoneInfo, so a change here also changes the zone that any other
        /// user of TimeCommon sees.
        /// </summary>
        private void DefineCustomTimeZoneInfo()
        {
            TimeZoneInfo customTimeZoneInfo = GetCustomTimeZoneInfoByZoneId();
            CustomTimeZoneInfo = customTimeZoneInfo;
            TimeCommon.CustomTimeZoneInfo = customTimeZoneInfo;
        }

        /// <summary>
        /// Treats a Local or Unspecified input as wall-clock time in the custom zone. For example,
        /// with a zone at UTC+2 and no daylight saving, 12:00 becomes 10:00 UTC.
        /// </summary>
        public DateTime ConvertCustomTimeZoneDateToUtc(DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Utc)
            {
                // ToUniversalTime on a value already of kind Utc returns it unchanged.
                return dateTime.ToUniversalTime();
            }
            // The kind is reset to Unspecified because TimeZoneInfo.ConvertTimeToUtc throws when a
            // Local-kind value is given with a source zone other than the local one.
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified), CustomTimeZoneInfo);
        }

        /// <summary>
        /// TimeZoneInfo.ConvertTimeFromUtc throws for a Local-kind input, so callers must pass a
        /// Utc or Unspecified value, and Unspecified is read as UTC.
        /// </summary>
        public DateTime ConvertCustomTimeZoneDateFromUtc(DateTime dateTime)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, CustomTimeZoneInfo);
        }

        /// <summary>
        /// Works out the offset by converting the current UTC instant and subtracting, so daylight
        /// saving in force right now is included. A zone at UTC+3 gives +03:00, and zones west of
        /// UTC give a negative span.
        /// </summary>
        public TimeSpan GetCustomTimeZoneToUtcOffset()
        {
            var nowUtc = DateTime.UtcNow;
            return TimeZoneInfo.ConvertTimeFromUtc(nowUtc, CustomTimeZoneInfo) - nowUtc;
        }



        [DataMember(Name = "IsTradingEnable")]
        private bool _isTradingEnable;
        public bool IsTradingEnable
        {
            get { return _isTradingEnable; }
            set { _isTradingEnable = value; }
        }

        [DataMember(Name = "TradingTimeOut")]
        private int _tradingTimeOut;
        public int TradingTimeOut
        {
            get { return _tradingTimeOut; }
            set { _tradingTimeOut = value; }
        }

        [DataMember(Name = "MaximumVolumePrecision")]
        private int _maxVolumePrecision;
        public int MaximumVolumePrecision
        {
            get { return _maxVolumePrecision; }
            set { _maxVolumePrecision = value; }
        }

        /// <summary>
        /// Seed values for a symbol with no stored volume array; the volume getters below return a
        /// copy of it.
        /// </summary>
        [DataMember(Name = "InitialVolumeArray")]
        private decimal[] _initialVolumeArray;
        public decimal[] InitialVolumeArray
        {
            get { return _initialVolumeArray; }
            set { _initialVolumeArray = value; }
        }

        [DataMember(Name = "VolumeStorage")]
        private Dictionary<string, decimal[]> _volumeStorage;
        public Dictionary<string, decimal[]> VolumeStorage
        {
            get { return _volumeStorage; }
            set { _volumeStorage = value; }
        }

        [DataMember(Name = "VolumeIcebergStorage")]
        private Dictionary<string, decimal[]> _volumeIcebergStorage;
        public Dictionary<string, decimal[]> VolumeIcebergStorage
        {
            get { return _volumeIcebergStorage; }
            set { _volumeIcebergStorage = value; }
        }

        [DataMember(Name = "ShowTradeNotification")]
        private bool? _showTradeNotification;
        /// <summary>
        /// The constructor sets true; a null field from stored data also reads as true.
        /// </summary>
        public bool ShowTradeNotification
        {
            get
            {
                if (!_showTradeNotification.HasValue)
                    _showTradeNotification = _showTradeNotificationDefault;
                return _showTradeNotification.Value;
            }
            set { _showTradeNotification = value; }
        }

        [DataMember(Name = "IsVolumeInLots")]
        private bool? _isVolumeInLots;
        /// <summary>
        /// There is no setter; the field is written only by SetIsVolumeInLots and
        /// GetIsVolumeInLotsByAccountType. The string key properties near the end of the class all
        /// switch on this value.
        /// </summary>
        public bool IsVolumeInLots
        {
            get
            {
                if (!_isVolumeInLots.HasValue)
                {
                    _isVolumeInLots = _isVolumeInLotsDefault;
                }
                return _isVolumeInLots.Value;
            }
        }

        [DataMember(Name = "IsVolumeInLotsForCashAccount")]
        private bool? _isVolumeInLotsForCashAccount;

        [DataMember(Name = "IsVolumeInLotsForMarginAccount")]
        private bool? _isVolumeInLotsForMarginAccount;
        /// <summary>
        /// Picks the lots flag for the given account type and stores it as the current flag, so
        /// IsVolumeInLots then follows the last account type passed here. A null account type
        /// leaves the current flag as it is.
        /// </summary>
        public bool GetIsVolumeInLotsByAccountType(bool? isCashAccount)
        {
            if (isCashAccount != null)
            {
                if (isCashAccount.Value)
                {
                    // For cash accounts only an explicit true gives true. An unset cash flag gives
                    // false, while an unset margin flag below gives true.
                    _isVolumeInLots = _isVolumeInLotsForCashAccount == true;
                }
                else
                {
                    _isVolumeInLots = _isVolumeInLotsForMarginAccount ?? true;
                }
            }

            // Example: with nothing stored, passing true gives false, passing false gives true,
            // and passing null returns the current flag, or true if that is also unset.
            return _isVolumeInLots ?? true;
        }

        /// <summary>
        /// Writes the flag for the given account type as well as the current flag. With a null
        /// account type only the current flag changes.
        /// </summary>
        public void SetIsVolumeInLots(bool value, bool? isCashAccount)
        {
            if (isCashAccount != null)
            {
                if (isCashAccount.Value)
                {
                    _isVolumeInLotsForCashAccount = value;
                }
                else
                {
                    _isVolumeInLotsForMarginAccount = value;
                }
            }
            _isVolumeInLots = value;
        }


        [DataMember(Name = "TradeNotificationDurationInMs")]
        private int? _tradeNotificationDurationInMs;
        public int TradeNotificationDurationInMs
        {
            get
            {
                // The getter writes the corrected value back, so a stored value out of range is
                // fixed on first read.
                _tradeNotificationDurationInMs = CorrectTradeNotificationDuration(_tradeNotificationDurationInMs);
                return _tradeNotificationDurationInMs.Value;
            }
            // Clamped on write too, so the field always holds a value from 100 to 10,000 after any
            // assignment.
            set { _tradeNotificationDurationInMs = CorrectTradeNotificationDuration(value); }
        }

        [DataMember(Name = "RequestTNSTicksIntervalInSec")]
        private int _requestTnsTicksIntervalInSec;
        public int RequestTnsTicksIntervalInSec
        {
            get
            {
                // Raises anything below 30 to 30 and writes it back. LoadDefaults turns a missing
                // 0 into 600 first, so only a stored value from 1 to 29 is raised here: 10 becomes
                // 30.
                if (_requestTnsTicksIntervalInSec < MinRequestTnsTicksIntervalInSec)
                    _requestTnsTicksIntervalInSec = MinRequestTnsTicksIntervalInSec;

                return _requestTnsTicksIntervalInSec;
            }
        }

        [DataMember(Name = "HistogramType")]
        private HistogramTypes? _histogramType;
        private const HistogramTypes DefaultHistogramType = HistogramTypes.HistogramNonAggregated;
        public HistogramTypes HistogramType
        {
            get
            {
                if (!_histogramType.HasValue)
                    _histogramType = DefaultHistogramType;
                return _histogramType.Value;
            }
            set { _histogramType = value; }
        }

        [DataMember(Name = "HistogramAlignment")]
        private HistogramAlignments? _histogramAlignment;
        private const HistogramAlignments DefaultHistogramAlignment = HistogramAlignments.HistogramAlignToCenter;
        public HistogramAlignments HistogramAlignment
        {
            get 
            {
                if (!_histogramAlignment.HasValue)
                    _histogramAlignment = DefaultHistogramAlignment;
                return _histogramAlignment.Value;
            }
            set { _histogramAlignment = value; }
        }

        [DataMember(Name = "TradePopupTimeoutInSec")]
        private int? _tradePopupTimeoutInSec;
        private const int DefaultTradePopupTimeoutInSec = 3;
        public int TradePopupTimeoutInSec
        {
            get
            {
                // Values outside 1..100000 are reset to the default of 3 rather than clamped, so 0
                // becomes 3 and so does 200000.
                if (_tradePopupTimeoutInSec == null || _tradePopupTimeoutInSec <= 0 || _tradePopupTimeoutInSec > 100000)
                    _tradePopupTimeoutInSec = DefaultTradePopupTimeoutInSec;
                return _tradePopupTimeoutInSec.Value;
            }
            set { _tradePopupTimeoutInSec = value; }
        }

        [DataMember(Name = "ShowTnSHistogram")]
        private bool? _showTnSHistogram;
        [Obsolete("Use TnsHistogramMode instead.")]
        public bool ShowTnSHistogram
        {
            get
            {
                if (!_showTnSHistogram.HasValue)
                    _showTnSHistogram = DefaultShowTnSHistogram;
                return _showTnSHistogram.Value;
            }
            set { _showTnSHistogram = value; }
        }

        [DataMember(Name = "TnsHistogramMode")]
        private TnsHistogramMode? _tnsHistogramMode;
        public TnsHistogramMode TnsHistogramMode
        {
            get
            {
                // An unset mode is derived from the obsolete flag: true gives AlignedToLeft and
                // false gives None, so settings stored before the mode existed keep their look.
                // LoadDefaults fills the obsolete flag with true when it is missing, so a missing
                // mode then resolves to AlignedToLeft.
                if (!_tnsHistogramMode.HasValue)
                    _tnsHistogramMode = ShowTnSHistogram ? TnsHistogramMode.AlignedToLeft : TnsHistogramMode.None;
                return _tnsHistogramMode.Value;
            }
            set { _tnsHistogramMode = value; }
        }

        [DataMember(Name = "MaxTnSItemsCount")]
        private int? _maxTnSItemsCount;
        public int MaxTnSItemsCount
        {
            get
            {
                // Null gives 100, and the value is then clamped to 1..250 and written back: 300
                // becomes 250 and 0 becomes 1.
                if (_maxTnSItemsCount == null) _maxTnSItemsCount = DefaultMaxTnSItemsCount;
                if (_maxTnSItemsCount < MaxTnSItemsCountMinValue) _maxTnSItemsCount = MaxTnSItemsCountMinValue;
                if (_maxTnSItemsCount > MaxTnSItemsCountMaxValue) _maxTnSItemsCount = MaxTnSItemsCountMaxValue;
                return _maxTnSItemsCount.Value;
            }
            set { _maxTnSItemsCount = value; }
        }

        [DataMember(Name = "ShowTnSAsset2Volume")]
        private bool? _showTnSAsset2Volume;
        public bool ShowTnSAsset2Volume
        {
            get
            {
                if (!_showTnSAsset2Volume.HasValue)
                    _showTnSAsset2Volume = DefaultShowTnSAsset2Volume;
                return _showTnSAsset2Volume.Value;
            }
            set { _showTnSAsset2Volume = value; }
        }

        [DataMember(Name = "SlippagesStorage")]
        private Dictionary<string, SlippageControlProfile> _slippageStorage;
        public Dictionary<string, SlippageControlProfile> SlippagesStorage
        {
            // When the field is null this returns a new empty dictionary without storing it in the
            // field.
            get { return _slippageStorage ?? new Dictionary<string, SlippageControlProfile>(); }
            set { _slippageStorage = value; }
        }

        [DataMember(Name = "SelectedSlippage")]
        private SlippageType? _selectedSlippage;
        public SlippageType SlippageType
        {
            get
            {
                if (!_selectedSlippage.HasValue)
                    _selectedSlippage = DefaultSelectedSlippage;
                return _selectedSlippage.Value;
            }
            set { _selectedSlippage = value; }
        }

        /// <summary>
        /// Not a DataMember, so the symbol list is runtime state only and starts empty after
        /// deserialization once LoadDefaults has run.
        /// </summary>
        private IReadOnlyCollection<Symbol> _symbols = Array.Empty<Symbol>();

        public IReadOnlyCollection<Symbol> Symbols => _symbols;

        public void UpdateSymbols(IReadOnlyCollection<Symbol> symbols)
        {
            // Keeps the caller's collection by reference rather than copying it.
            _symbols = symbols;
        }

        public void ClearSymbols()
        {
            _symbols = Array.Empty<Symbol>();
        }

        [DataMember(Name = "ThrottlingStorage")]
        private Dictionary<string, ClientThrottlingInfo> _throttlingStorage;

        /// <summary>
        /// The constructor does not create this dictionary; StoreCdnAddress creates it on first
        /// store, and GetCdnAddress returns null while it is still null.
        /// </summary>
        [DataMember(Name = "CdnAddressStorage")]
        private Dictionary<string, string> _cdnAddressStorage;

        [DataMember(Name = "HeatMapColoringMode")]
        private HeatMapColoringMode? _heatMapColoringMode;
        public HeatMapColoringMode HeatMapColoringMode
        {
            // The null-coalescing assignment stores the default in the field on first read; the
            // two getters below use the same pattern.
            get { return _heatMapColoringMode ?? (_heatMapColoringMode = DefaultHeatMapColoringMode).Value; }
            set { _heatMapColoringMode = value; }
        }

        [DataMember(Name = "IsHeatMapInCompactMode")]
        private bool? _isHeatMapInCompactMode;
        public bool IsHeatMapInCompactMode
        {
            get { return _isHeatMapInCompactMode ?? (_isHeatMapInCompactMode = DefaultIsHeatMapInCompactMode).Value; }
            set { _isHeatMapInCompactMode = value; }
        }

        [DataMember(Name = "CompactModePrice")]
        private CompactModePrices? _compactModePrice;
        public CompactModePrices CompactModePrice
        {
            get { return _compactModePrice ?? (_compactModePrice = DefaultCompactModePrice).Value; }
            set { _compactModePrice = value; }
        }

        /// <summary>
        /// Defaults for a new instance. _defaultSymbol and _timeZoneId stay null, so the
        /// DefaultSymbol getter and the local-zone fallback supply their values, and
        /// CustomTimeZoneInfo remains null until LoadDefaults runs.
        /// </summary>
        public TradingConfig()
        {
            _symbolUsage = SymbolUsage.ByDefault;
            _defaultSymbol = null;
            _volumeUsage = VolumeUsage.ByDefault;
            _defaultVolumeInLots = DefaultVolumeInLotsValue;
            _stopLevelType = StopLevelType.InPrice;
            _profitLossDisplayMode = ProfitLossDisplayMode.InDepositCurrency;
            _depthOfBook = DefaultDepthOfBook;
            _maxDepthOfBook = DefaultMaxDepthOfBook;
            _isTradingEnable = true;
            _showTradeNotification = _showTradeNotificationDefault;
            _isVolumeInLots = _isVolumeInLotsDefault;
            _tradeNotificationDurationInMs = TradeNotificationDurationDefault;
            _tpSlPips = DefaultTpSlPips;
            _tradeTimeKind = TradeTimeKind.Server;
            _tradingTimeOut = DefaultTradingTimeOut;
            _maxVolumePrecision = DefaultMaximumVolumePrecision;
            _requestTnsTicksIntervalInSec = DefaultRequestTnsTicksIntervalInSec;
            _showTnSHistogram = DefaultShowTnSHistogram;
            _maxTnSItemsCount = DefaultMaxTnSItemsCount;
            _showTnSAsset2Volume = DefaultShowTnSAsset2Volume;
            _heatMapColoringMode = DefaultHeatMapColoringMode;
            _isHeatMapInCompactMode = DefaultIsHeatMapInCompactMode;
            _isShowMyLimitOrdersInL2 = DefaultIsShowMyLimitOrdersInL2;
            _isShowVolumesOfMyLimitOrdersInL2 = DefaultIsShowVolumesOfMyLimitOrdersInL2;
            _minTradeVolumeInLots = MinTradeVolumeInLotsValue;
            _maxTradeVolumeInLots = MaxTradeVolumeInLotsValue;
            _stepVolumeInLots = StepVolumeInLotsValue;
            _volumeStepPrecision = VolumeStepPrecisionValue;
            _initialVolumeArray = DefaultVolumeArray;
            _volumeStorage = new Dictionary<string, decimal[]>();
            _volumeIcebergStorage = new Dictionary<string, decimal[]>();
            _histogramType = DefaultHistogramType;
            _histogramAlignment = DefaultHistogramAlignment;
            _tradePopupTimeoutInSec = DefaultTradePopupTimeoutInSec;
            _slippageStorage = new Dictionary<string, SlippageControlProfile>();
            _selectedSlippage = DefaultSelectedSlippage;
            _symbols = Array.Empty<Symbol>();
            _throttlingStorage = new Dictionary<string, ClientThrottlingInfo>();
        }

        /// <summary>
        /// Fills in members that came back null or zero from stored data and resolves the custom
        /// time zone. A value that is present but out of range is left to the getters to correct.
        /// </summary>
        internal override void LoadDefaults()
        {
            DefineCustomTimeZoneInfo();
            if (_symbols == null)
                _symbols = Array.Empty<Symbol>();

            if (_tradingTimeOut == 0) _tradingTimeOut = DefaultTradingTimeOut;
            if (_maxVolumePrecision <= 0) _maxVolumePrecision = DefaultMaximumVolumePrecision;

            if (_depthOfBook <= 0) _depthOfBook = DefaultDepthOfBook;
            if (_maxDepthOfBook <= 0) _maxDepthOfBook = DefaultMaxDepthOfBook;

            if (_requestTnsTicksIntervalInSec == 0) _requestTnsTicksIntervalInSec = DefaultRequestTnsTicksIntervalInSec;

            // Forced on every time, whatever value was stored.
            _isTradingEnable = true;

            // An empty stored array is replaced as well, because the volume getters size their
            // fallback copy from this array.
            if (_initialVolumeArray == null || _initialVolumeArray.Length < 1) _initialVolumeArray = DefaultVolumeArray;
            if (_volumeStorage == null) _volumeStorage = new Dictionary<string, decimal[]>();
            if (_volumeIcebergStorage == null) _volumeIcebergStorage = new Dictionary<string, decimal[]>();
            if (_histogramType == null) _histogramType = DefaultHistogramType;
            if (_histogramAlignment == null) _histogramAlignment = DefaultHistogramAlignment;
            if (_tradePopupTimeoutInSec == null) _tradePopupTimeoutInSec = DefaultTradePopupTimeoutInSec;
            if (_decreasePriceCoefficientIfNotEnoughMoney == null) _decreasePriceCoefficientIfNotEnoughMoney = DefaultDecreasePriceCoefficientIfNotEnoughMoney;
            if (_showTnSHistogram == null) _showTnSHistogram = DefaultShowTnSHistogram;
            if (_maxTnSItemsCount == null) _maxTnSItemsCount = DefaultMaxTnSItemsCount;
            if (_showTnSAsset2Volume == null) _showTnSAsset2Volume = DefaultShowTnSAsset2Volume;
            if (_slippageStorage == null) _slippageStorage = new Dictionary<string, SlippageControlProfile>();
            if (_selectedSlippage == null) _selectedSlippage = DefaultSelectedSlippage;
            if (_throttlingStorage == null) _throttlingStorage = new Dictionary<string, ClientThrottlingInfo>();
            if (_heatMapColoringMode == null) _heatMapColoringMode = DefaultHeatMapColoringMode;
            if (_isHeatMapInCompactMode == null) _isHeatMapInCompactMode = DefaultIsHeatMapInCompactMode;
            if (_isShowMyLimitOrdersInL2 == null) _isShowMyLimitOrdersInL2 = DefaultIsShowMyLimitOrdersInL2;
            if (_isShowVolumesOfMyLimitOrdersInL2 == null) _isShowVolumesOfMyLimitOrdersInL2 = DefaultIsShowVolumesOfMyLimitOrdersInL2;
        }

        private TradeTimeKind? _resolvedTradeTimeKind;
        /// <summary>
        /// With isVolatile true the kind applies only as a session override and is not saved.
        /// Otherwise the override is cleared and the saved kind is changed. A null kind clears the
        /// override and calls Config.ResetCurrentSessionTimeKind.
        /// </summary>
        public void ResolveTradeTimeKind(TradeTimeKind? tradeTimeKind, bool isVolatile = false)
        {
            if (tradeTimeKind != null)
            {
                if (isVolatile) // set volatile dynamic time mode for session
                    _resolvedTradeTimeKind = tradeTimeKind;
                else // change persistent time mode parameter
                {
                    _resolvedTradeTimeKind = null;
                    TradeTimeKind = tradeTimeKind.Value;
                }
            }
            else
            {
                _resolvedTradeTimeKind = null;
                Config.ResetCurrentSessionTimeKind();
            }
        }

        public decimal[] GetVolumeArrayBySymbolAndServer(Symbol symbol, string serverAddress)
        {
            // The keys join server address and symbol name without a separator. The key from the
            // unique name is tried first, then one from the display name, which is only read here
            // and never written by the store method.
            var key = serverAddress + symbol?.UniqueName;
            var keyOld = serverAddress + symbol?.DisplayName;
            if (_volumeStorage == null) _volumeStorage = new Dictionary<string, decimal[]>();

            if (_volumeStorage.ContainsKey(key))
                return _volumeStorage[key];
            if (_volumeStorage.ContainsKey(keyOld))
                return _volumeStorage[keyOld];

            // A copy of the seed array, so a caller editing the result cannot change
            // _initialVolumeArray.
            var result = new decimal[_initialVolumeArray.Length];
            _initialVolumeArray.CopyTo(result, 0);
            return result;
        }

        public void StoreVolumeArrayBySymbolAndServer(Symbol symbol, string serverAddress, decimal[] volumeArray)
        {
            // A symbol with no unique name or an empty server address is ignored, so nothing is
            // stored under a partial key.
            if (string.IsNullOrEmpty(symbol?.UniqueName) || string.IsNullOrEmpty(serverAddress))
                return;

            var key = serverAddress + symbol.UniqueName;

            if (_volumeStorage == null) _volumeStorage = new Dictionary<string, decimal[]>();

            // Stores a copy, so later changes to the caller's array do not reach the stored entry.
            var valueCopy = new decimal[volumeArray.Length];
            volumeArray.CopyTo(valueCopy, index: 0);

            // An existing entry is always replaced, even with default values. A new entry is added
            // only when it differs from DefaultVolumeArray, not from _initialVolumeArray, so
            // storing the built-in defaults for an unseen symbol adds nothing.
            if (_volumeStorage.ContainsKey(key))
                _volumeStorage[key] = valueCopy;
            else if (!IsVolumeArrayEqualToDefault(valueCopy))
                _volumeStorage.Add(key, valueCopy);
        }

        /// <summary>
        /// Same lookup as GetVolumeArrayBySymbolAndServer but against the iceberg dictionary; the
        /// fallback is still seeded from _initialVolumeArray.
        /// </summary>
        public decimal[] GetIcebergVolumeArrayBySymbolAndServer(Symbol symbol, string serverAddress)
        {
            var key = serverAddress + symbol?.UniqueName;
            var keyOld = serverAddress + symbol?.DisplayName;

            if (_volumeIcebergStorage == null) _volumeIcebergStorage = new Dictionary<string, decimal[]>();

            if (_volumeIcebergStorage.ContainsKey(key))
                return _volumeIcebergStorage[key];
            if (_volumeIcebergStorage.ContainsKey(keyOld))
                return _volumeIcebergStorage[keyOld];

            var result = new decimal[_initialVolumeArray.Length];
            _initialVolumeArray.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// Same rules as StoreVolumeArrayBySymbolAndServer, applied to the iceberg dictionary,
        /// including the comparison with DefaultVolumeArray before adding a new key.
        /// </summary>
        public void StoreIcebergVolumeArrayBySymbolAndServer(Symbol symbol, string serverAddress, decimal[] volumeArray)
        {
            if (string.IsNullOrEmpty(symbol?.UniqueName) || string.IsNullOrEmpty(serverAddress))
                return;

            var key = serverAddress + symbol.UniqueName;

            if (_volumeIcebergStorage == null) _volumeIcebergStorage = new Dictionary<string, decimal[]>();

            var valueCopy = new decimal[volumeArray.Length];
            volumeArray.CopyTo(valueCopy, index: 0);

            if (_volumeIcebergStorage.ContainsKey(key))
                _volumeIcebergStorage[key] = valueCopy;
            else if (!IsVolumeArrayEqualToDefault(valueCopy))
                _volumeIcebergStorage.Add(key, valueCopy);
        }

        /// <summary>
        /// Compares values element by element. Decimal equality ignores scale, so 1.0M matches 1M
        /// and {10, 5, 2, 1, 0.50, 0.3, 0.2, 0.1} counts as equal to the default.
        /// </summary>
        private static bool IsVolumeArrayEqualToDefault(decimal[] newVolumeArray)
        {
            bool result = true;
            var defaultValue = DefaultVolumeArray;
            if (newVolumeArray.Length != defaultValue.Length)
            {
                result = false;
            }
            else
            {
                for (int i = 0; i < newVolumeArray.Length; i++)
                {
                    if (newVolumeArray[i] != defaultValue[i])
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        private const bool _showTradeNotificationDefault = true;
        private const bool _isVolumeInLotsDefault = true;
        private const int TradeNotificationDurationDefault = 3000;

        private const int TradeNotificationDurationMin = 100;
        private const int TradeNotificationDurationMax = 10_000;

        /// <summary>
        /// Null gives 3000; other values are clamped to 100..10000, so 50 becomes 100 and 20000
        /// becomes 10000.
        /// </summary>
        private static int CorrectTradeNotificationDuration(int? input)
        {
            if (input == null)
                return TradeNotificationDurationDefault;
            if (input < TradeNotificationDurationMin)
                return TradeNotificationDurationMin;
            if (input > TradeNotificationDurationMax)
                return TradeNotificationDurationMax;
            return input.Value;
        }

        /// <summary>
        /// Reads under the shared read lock and returns a clone, so callers never hold the stored
        /// instance. Keys from the unique name and then the display name are tried; with no match,
        /// a new profile is returned.
        /// </summary>
        public SlippageControlProfile GetSlippageControlProfile(string serverAddress, string login, Symbol symbol)
        {
            var key = GetSlippageControlKey(serverAddress, login, symbol?.UniqueName);
            var keyOld = GetSlippageControlKey(serverAddress, login, symbol?.DisplayName);
            SlippageLocker.TryEnterReadLock(-1);

            try
            {
                if (_slippageStorage == null) _slippageStorage = new Dictionary<string, SlippageControlProfile>();

                if (_slippageStorage.ContainsKey(key))
                    return (SlippageControlProfile)_slippageStorage[key].Clone();
                if (_slippageStorage.ContainsKey(keyOld))
                    return (SlippageControlProfile)_slippageStorage[keyOld].Clone();

                return new SlippageControlProfile();
            }
            finally
            {
                SlippageLocker.ExitReadLock();
            }
        }

        public void StoreSlippageControlProfile(string serverAddress, string login, Symbol symbol, SlippageControlProfile profile)
        {
            var key = GetSlippageControlKey(serverAddress, login, symbol?.UniqueName);

            // The write lock keeps readers from seeing the dictionary in the middle of an add or
            // remove.
            SlippageLocker.TryEnterWriteLock(-1);

            try
            {
                if (_slippageStorage == null) _slippageStorage = new Dictionary<string, SlippageControlProfile>();

                // A null profile or a symbol with no unique name changes nothing. A default
                // profile removes any stored entry instead of storing it, so the dictionary holds
                // only non-default profiles, each kept as a clone.
                if (profile != null && !string.IsNullOrEmpty(symbol?.UniqueName))
                {
                    if (_slippageStorage.ContainsKey(key))
                    {
                        if (!profile.IsDefault)
                            _slippageStorage[key] = (SlippageControlProfile)profile.Clone();
                        else
                            _slippageStorage.Remove(key);
                    }
                    else if (!profile.IsDefault)
                    {
                        _slippageStorage.Add(key, (SlippageControlProfile)profile.Clone());
                    }
                }
            }
            finally
            {
                SlippageLocker.ExitWriteLock();
            }
        }

        /// <summary>
        /// Unlike the volume, throttling and CDN keys, this one puts '+' between the parts; a null
        /// part becomes an empty string, giving a key such as "server++".
        /// </summary>
        private string GetSlippageControlKey(string serverAddress, string login, string symbolName)
        {
            return $"{serverAddress}+{login}+{symbolName}";
        }

        /// <summary>
        /// Each key below picks the lots wording or the amount wording according to IsVolumeInLots.
        /// </summary>
        public string MinTradeAmountStringKey => IsVolumeInLots ? "minTradeVolume" : "minTradeAmount";

        public string MaxTradeAmountStringKey => IsVolumeInLots ? "maxTradeVolume" : "maxTradeAmount";

        public string TradeAmountStepStringKey => IsVolumeInLots ? "tradeVolumeStep" : "tradeAmountStep";

        public string VolumeStringKey => IsVolumeInLots ? "volume" : "amount";

        public string VisibleVolumeStringKey => IsVolumeInLots ? "maxVisibleVolume" : "visibleAmount";

        public string VolumeXStringKey => IsVolumeInLots ? "volumeX" : "amountX";
        public string VolumeXVisibleStringKey => IsVolumeInLots ? "volumeXVisible" : "amountXVisible";
        public string VolumeYStringKey => IsVolumeInLots ? "volumeY" : "amountY";

        /// <summary>
        /// Returns the stored instance rather than a clone. Empty server or login, no dictionary,
        /// no entry, or any exception all give null.
        /// </summary>
        public ClientThrottlingInfo GetThrottlingInfo(string serverAddress, string login)
        {
            try
            {
                if (string.IsNullOrEmpty(serverAddress) || string.IsNullOrEmpty(login))
                    return null;

                // Server address and login are joined with no separator; the CDN methods below use
                // the same key form.
                var key = serverAddress + login;

                if (_throttlingStorage == null)
                    return null;

                if (_throttlingStorage.ContainsKey(key))
                    return _throttlingStorage[key];
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Stores a clone, so later changes to the caller's object do not reach the stored entry.
        /// Empty server or login does nothing, and any exception, including one from cloning, is
        /// swallowed, leaving the dictionary as it was before that step.
        /// </summary>
        public void StoreThrottlingInfo(string serverAddress, string login, ClientThrottlingInfo throttlingInfo)
        {
            try
            {
                if (string.IsNullOrEmpty(serverAddress) || string.IsNullOrEmpty(login))
                    return;

                var key = serverAddress + login;

                if (_throttlingStorage == null) _throttlingStorage = new Dictionary<string, ClientThrottlingInfo>();

                if (_throttlingStorage.ContainsKey(key))
                    _throttlingStorage[key] = (ClientThrottlingInfo)throttlingInfo.Clone();
                else
                    _throttlingStorage.Add(key, (ClientThrottlingInfo)throttlingInfo.Clone());
            }
            catch { }
        }

        /// <summary>
        /// Empty server or login, no dictionary, no entry, or any exception all give null.
        /// </summary>
        public string GetCdnAddress(string serverAddress, string login)
        {
            try
            {
                if (string.IsNullOrEmpty(serverAddress) || string.IsNullOrEmpty(login))
                    return null;

                var key = serverAddress + login;

                if (_cdnAddressStorage == null)
                    return null;

                if (_cdnAddressStorage.ContainsKey(key))
                    return _cdnAddressStorage[key];
            }
            catch { }

            return null;
        }

        /// <summary>
        /// An empty address is ignored rather than stored, so an existing entry cannot be cleared
        /// through this method. Any exception is swallowed.
        /// </summary>
        public void StoreCdnAddress(string serverAddress, string login, string address)
        {
            try
            {
                if (string.IsNullOrEmpty(serverAddress) || string.IsNullOrEmpty(login) || string.IsNullOrEmpty(address))
                    return;

                var key = serverAddress + login;

                if (_cdnAddressStorage == null)
                    _cdnAddressStorage = new Dictionary<string, string>();

                if (_cdnAddressStorage.ContainsKey(key))
                    _cdnAddressStorage[key] = address;
                else
                    _cdnAddressStorage.Add(key, address);
            }
            catch { }
        }
    }
}
