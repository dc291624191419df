/*
 * Holds one tradable instrument's settings: names, currencies, volumes, margin, commission, swap
 * and display attributes. DataContract serialization works on the private fields under fixed
 * member names, so renaming a property leaves the wire format unchanged. The constructor sets
 * trading defaults. InitCurrencies then resolves currency objects from a provider, and the
 * precision, format, description and currency-object properties prefer those objects, falling back
 * to values looked up by currency name. The description and asset groups are filled lazily.
 * Sentiment is read and written atomically through Interlocked. Clone copies every serialized
 * field and the display name, giving new currency objects but shared group arrays.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// DataContractSerializer creates instances without running the constructor or field
    /// initializers, so members absent from the data keep type defaults. The lazy getters for the
    /// asset groups and the description cover that case.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class Symbol
    {
        /// <summary>
        /// A single shared array that every symbol without its own groups points to, so writing
        /// into its elements would change all such symbols at once.
        /// </summary>
        public static readonly string[] DefaultAssetTypeGroups = new[] { CurrencyTypeRelatedExtensions.DefaultCurrencyType };
        /// <summary>
        /// Shared instance built with the constructor defaults. Its setters still work, so changes
        /// are seen by everyone using it.
        /// </summary>
        public static readonly Symbol Default = new Symbol();

        /// <summary>
        /// Also drives the default Precision: Math.Log10(100000) is 5.
        /// </summary>
        private const double DefaultContractSize = 100000.0;
        private const double DefaultMarginFactor = 1.0;
        private const ClientSwapType DefaultSwapType = ClientSwapType.Points;
        private const int DefaultTripleSwapDay = 0;
        /// <summary>
        /// Suffix that IsLast checks at the end of a unique name.
        /// </summary>
        public const string LastSuffix = "_L";

        #region Private Fields

        [DataMember(Name = "Name")]
        private string _name;
        [DataMember(Name = "Description")]
        private string _description;
        [DataMember(Name = "ISIN")]
        private string _isin;
        [DataMember(Name = "MarginCurrency")]
        private string _marginCurrency;
        [DataMember(Name = "ProfitCurrency")]
        private string _profitCurrency;
        [DataMember(Name = "Precision")]
        private int _precision;
        [DataMember(Name = "ContractSize")]
        private double _contractSize;
        [DataMember(Name = "MinTradeVolume")]
        private double _minTradeVolume;
        [DataMember(Name = "MaxTradeVolume")]
        private double _maxTradeVolume;
        [DataMember(Name = "TradeAmountStep")]
        private double _tradeAmountStep;
        [DataMember(Name = "DefaultSlippage")]
        private double? _defaultSlippage;
        [DataMember(Name = "SlippageType")]
        private SlippageType _slippageType;
        [DataMember(Name = "StopOrderMarginReduction")]
        private double? _stopOrderMarginReduction;
        [DataMember(Name = "HiddenLimitOrderMarginReduction")]
        private double? _hiddenLimitOrderMarginReduction;
        [DataMember(Name = "ProfitMode")]
        private ProfitCalculationMode _profitMode;
        [DataMember(Name = "MarginMode")]
        private MarginCalculationMode _marginMode;
        [DataMember(Name = "MarginHedged")]
        private double _marginHedged;
        [DataMember(Name = "MarginFactor")]
        private double _marginFactor;
        /// <summary>
        /// Starts with every bit set. The ColorRef setter always forces the top byte to 0xFF.
        /// </summary>
        [DataMember(Name = "ColorRef")]
        private uint _colorRef = 0xFFFFFFFF;
        [DataMember(Name = "IsVisible")]
        private bool _isVisible = true;
        [DataMember(Name = "CommissType")]
        private ClientCommissionType _commissionType;
        [DataMember(Name = "CommissChargeMethod")]
        private ClientCommissionChargeMethod _commissionChargeMethod;
        [DataMember(Name = "CommissValue")]
        private double _commissionValue;
        [DataMember(Name = "CommissValueForLimits")]
        private double _commissionValueForLimits;
        [DataMember(Name = "MinCommission")]
        private double _minCommission;
        [DataMember(Name = "MinCommissionCurrency")]
        private string _minCommissionCurrency;
        [DataMember(Name = "MinCommissionCurrencyPrecision")]
        private int? _minCommissionCurrencyPrecision;
        [DataMember(Name = "CommissChargeType")]
        private ClientCommissionChargeType _commissionChargeType;
        [DataMember(Name = "TradingMode")]
        private TradingMode _tradingMode;
        [DataMember(Name = "IsSwapEnabled")]
        private bool _isSwapEnabled;
        [DataMember(Name = "SwapType")]
        private ClientSwapType _swapType;
        [DataMember(Name = "SwapSizeShort")]
        private double? _swapSizeShort;
        [DataMember(Name = "SwapSizeLong")]
        private double? _swapSizeLong;
        [DataMember(Name = "TripleSwapDay")]
        private int _tripleSwapDay;
        [DataMember(Name = "Rebate")]
        private double _rebate;
        [DataMember(Name = "MarginCurrencyObj")]
        private Currency _marginCurrencyObj;
        [DataMember(Name = "ProfitCurrencyObj")]
        private Currency _profitCurrencyObj;
        [DataMember(Name = "StatusGroupId")]
        private string _statusGroupId;
        [DataMember(Name = "SecurityName")]
        private string _securityName;
        [DataMember(Name = "SecurityDescription")]
        private string _securityDescription;
        [DataMember(Name = "GroupSortOrder")]
        private int _groupSortOrder;
        [DataMember(Name = "SortOrder")]
        private int _sortOrder;
        [DataMember(Name = "AssetTypeGroups")]
        private string[] _assetTypeGroups;
        [DataMember(Name = "MappedAssetTypeGroups")]
        private string[] _mappedAssetTypeGroups;

        /// <summary>
        /// Not a DataMember, so it is lost on serialization and DisplayName then falls back to the
        /// unique name.
        /// </summary>
        private string _displayName;
        /// <summary>
        /// NaN marks "no sentiment yet" and is exposed as null. This field is only touched through
        /// Interlocked calls.
        /// </summary>
        private double _sentiment = double.NaN;

        #endregion

        #region Static Properties

        /// <summary>
        /// Static, so one value is shared by all symbols rather than set per instance.
        /// </summary>
        public static int MaxVolumePrecision { get; set; }

        #endregion

        #region Public Properties

        /// <summary>
        /// Symbol unique name.
        /// </summary>
        public string UniqueName { get => _name; set => _name = value; }

        /// <summary>
        /// Symbol name.
        /// </summary>
        public string DisplayName
        {
            // A null or empty display name falls back to the unique name. The constructor sets
            // both to empty, so a fresh symbol shows an empty name.
            get => string.IsNullOrEmpty(_displayName) ? _name : _displayName;
            set => _displayName = value;
        }

        /// <summary>
        /// Symbol description.
        /// </summary>
        public string Description
        {
            get
            {
                // A null field means "not built yet". Assigning null through the setter clears a
                // cached description.
                if (_description == null)
                {
                    // When either currency object or its description is missing, DisplayName is
                    // returned without caching, so a later InitCurrencies can still produce a full
                    // description.
                    if (string.IsNullOrEmpty(_marginCurrencyObj?.Description) || string.IsNullOrEmpty(_profitCurrencyObj?.Description))
                        return DisplayName;

                    // Built once and cached, using the language active at that moment. For margin
                    // "Euro" and profit "US Dollar", the localized format receives them as {0} and
                    // {1}.
                    _description = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolDescriptionFormat", null),
                        _marginCurrencyObj.Description,
                        _profitCurrencyObj.Description);
                }
                return _description;
            }
            set => _description = value;
        }


        /// <summary>
        /// Symbol ISIN.
        /// </summary>
        public string ISIN { get => _isin; set => _isin = value; }

        /// <summary>
        /// Symbol margin currency.
        /// </summary>
        public string MarginCurrency { get => _marginCurrency; set => _marginCurrency = value; }

        /// <summary>
        /// Symbol profit currency.
        /// </summary>
        public string ProfitCurrency { get => _profitCurrency; set => _profitCurrency = value; }

        /// <summary>
        /// Symbol precision.
        /// </summary>
        public int Precision { get => _precision; set => _precision = value; }

        /// <summary>
        /// Symbol contract volume.
        /// </summary>
        public double ContractSize { get => _contractSize; set => _contractSize = value; }

        /// <summary>
        /// Symbol minimum trading amount.
        /// </summary>
        public double MinTradeVolume { get => _minTradeVolume; set => _minTradeVolume = value; }

        /// <summary>
        /// Symbol maximum trading amount.
        /// </summary>
        public double MaxTradeVolume { get => _maxTradeVolume; set => _maxTradeVolume = value; }

        /// <summary>
        /// Symbol trading amount step.
        /// </summary>
        public double TradeAmountStep { get => _tradeAmountStep; set => _tradeAmountStep = value; }

        /// <summary>
        /// Value of slippage in pips.
        /// </summary>
        public double? DefaultSlippage { get => _defaultSlippage; set => _defaultSlippage = value; }

        /// <summary>
        /// Slippage type.
        /// </summary>
        public SlippageType SlippageType { get => _slippageType; set => _slippageType = value; }

        /// <summary>
        /// Symbol profit calculation mode
        /// </summary>
        public ProfitCalculationMode ProfitMode { get => _profitMode; set => _profitMode = value; }

        /// <summary>
        /// Symbol margin caclulation mode
        /// </summary>
        public MarginCalculationMode MarginMode { get => _marginMode; set => _marginMode = value; }

        /// <summary>
        /// Symbol margin hedged percentage
        /// </summary>
        public double MarginHedged { get => _marginHedged; set => _marginHedged = value; }

        /// <summary>
        /// Margin factor.
        /// </summary>
        public double MarginFactor { get => _marginFactor; set => _marginFactor = value; }

        /// <summary>
        /// Hidden limit order margin reduction.
        /// </summary>
        public double? HiddenLimitOrderMarginReduction
        {
            get { return _hiddenLimitOrderMarginReduction; }
            set { _hiddenLimitOrderMarginReduction = value; }
        }

        /// <summary>
        /// Stop order margin reduction.
        /// </summary>
        public double? StopOrderMarginReduction
        {
            get { return _stopOrderMarginReduction; }
            set { _stopOrderMarginReduction = value; }
        }

        /// <summary>
        /// Color associated with symbol.
        /// </summary>
        public uint ColorRef
        {
            get => _colorRef;
            // ORs in 0xFF000000, so 0x00123456 is stored as 0xFF123456, and a value that already
            // has that top byte stays unchanged.
            set => _colorRef = value | 0xFF000000;
        }

        /// <summary>
        /// Indicates whether symbol is visible.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set => _isVisible = value;
        }

        /// <summary>
        /// Type of the commission calculation.
        /// </summary>
        public ClientCommissionType CommissionType
        {
            get => _commissionType;
            set => _commissionType = value;
        }

        /// <summary>
        /// Method for charging commissions
        /// </summary>
        public ClientCommissionChargeMethod CommissionChargeMethod
        {
            get => _commissionChargeMethod;
            set => _commissionChargeMethod = value;
        }

        /// <summary>
        /// Size of the commission in account currency
        /// </summary>
        public double CommissionValue
        {
            get => _commissionValue;
            set => _commissionValue = value;
        }

        /// <summary>
        /// Size of the commission for Limit and Stop orders in account currency
        /// </summary>
        public double CommissionValueForLimits
        {
            get => _commissionValueForLimits;
            set => _commissionValueForLimits = value;
        }

        /// <summary>
        /// Minimal currency amount charged as commission for one trade
        /// </summary>
        public double MinCommission
        {
            get => _minCommission;
            set => _minCommission = value;
        }

        /// <summary>
        /// Currency of minimal commission
        /// </summary>
        public string MinCommissionCurrency
        {
            get => _minCommissionCurrency;
            set => _minCommissionCurrency = value;
        }

        /// <summary>
        /// Currency of minimal commission precision
        /// </summary>
        public int? MinCommissionCurrencyPrecision => _minCommissionCurrencyPrecision;

        /// <summary>
        /// Commission calculation type
        /// </summary>
        public ClientCommissionChargeType CommissionChargeType
        {
            get => _commissionChargeType;
            set => _commissionChargeType = value;
        }

        /// <summary>
        /// Symbol trading state
        /// </summary>
        public TradingMode TradingMode
        {
            get => _tradingMode;
            set => _tradingMode = value;
        }

        /// <summary>
        /// Indicated whether symbol can be traded.
        /// </summary>
        public bool IsTradeEnabled => TradingMode != TradingMode.Disabled;

        /// <summary>
        /// Indicates if swaps are enabled on the symbol
        /// </summary>
        public bool IsSwapEnabled { get => _isSwapEnabled; set => _isSwapEnabled = value; }

        /// <summary>
        /// Client swap calucaltion mode
        /// </summary>
        public ClientSwapType SwapType { get => _swapType; set => _swapType = value; }

        /// <summary>
        /// Swap for short positions
        /// </summary>
        public double? SwapSizeShort { get => _swapSizeShort; set => _swapSizeShort = value; }

        /// <summary>
        /// Swap for long positions
        /// </summary>
        public double? SwapSizeLong
        {
            get => _swapSizeLong;
            set => _swapSizeLong = value;
        }

        /// <summary>
        /// Normally market maker uses T+2 execution, but on Wednesdays (triple is applied when market exchange is closed, usually on Wednesdays) prolongated orders have a date of (T+4), that means the market maker effectively keeps the position for 2 extra days, and you pay for it.
        /// </summary>
        public int TripleSwapDay { get => _tripleSwapDay; set => _tripleSwapDay = value; }

        /// <summary>
        /// Localized triple swap day string used in ui
        /// </summary>
        public string TripleSwapString
        {
            get
            {
                // 1 maps to Monday through 7 to Sunday. Any other value, including the default 0,
                // shows the localized "disabled" text.
                switch (_tripleSwapDay)
                {
                    case 1: return LocalizeDictionary.GetLocalizedString("Strings", "monday", null);
                    case 2: return LocalizeDictionary.GetLocalizedString("Strings", "tuesday", null);
                    case 3: return LocalizeDictionary.GetLocalizedString("Strings", "wednesday", null);
                    case 4: return LocalizeDictionary.GetLocalizedString("Strings", "thursday", null);
                    case 5: return LocalizeDictionary.GetLocalizedString("Strings", "friday", null);
                    case 6: return LocalizeDictionary.GetLocalizedString("Strings", "saturday", null);
                    case 7: return LocalizeDictionary.GetLocalizedString("Strings", "sunday", null);
                    default: return LocalizeDictionary.GetLocalizedString("Strings", "disabled", null);
                }
            }
        }

        /// <summary>
        /// Amount of rebate for the symbol
        /// </summary>
        public double Rebate { get => _rebate; set => _rebate = value; }

        /// <summary>
        /// Margin currency precision
        /// </summary>
        public int MarginCurrencyPrecision
        {
            get
            {
                // A currency object resolved by InitCurrencies wins. Otherwise the precision comes
                // from the Currency helper's default for the margin currency name.
                if (_marginCurrencyObj != null)
                    return _marginCurrencyObj.Precision;
                return Currency.GetDefaultPrecisionByCurrency(_marginCurrency);
            }
        }

        public int ProfitCurrencyPrecision
        {
            get
            {
                // Same rule as MarginCurrencyPrecision, applied to the profit currency.
                if (_profitCurrencyObj != null)
                    return _profitCurrencyObj.Precision;
                return Currency.GetDefaultPrecisionByCurrency(_profitCurrency);
            }
        }

        public string MarginCurrencyFormat
        {
            get
            {
                // Builds the format from the resolved currency's precision, or takes the default
                // format for the currency name when nothing was resolved.
                if (_marginCurrencyObj != null)
                    return Currency.GetFormatByPrecision(_marginCurrencyObj.Precision);
                return Currency.GetDefaultFormatByCurrency(_marginCurrency);
            }
        }

        public string ProfitCurrencyFormat
        {
            get
            {
                // Same rule as MarginCurrencyFormat, applied to the profit currency.
                if (_profitCurrencyObj != null)
                    return Currency.GetFormatByPrecision(_profitCurrencyObj.Precision);
                return Currency.GetDefaultFormatByCurrency(_profitCurrency);
            }
        }

        /// <summary>
        /// Never null. When unresolved, each read builds a fresh Currency from the name and the
        /// fallback precision, so changes made to the returned object are not kept.
        /// </summary>
        public Currency MarginCurrencyObj => _marginCurrencyObj ?? new Currency { Name = MarginCurrency, Precision = MarginCurrencyPrecision };

        /// <summary>
        /// Same fallback as MarginCurrencyObj, applied to the profit currency.
        /// </summary>
        public Currency ProfitCurrencyObj => _profitCurrencyObj ?? new Currency { Name = ProfitCurrency, Precision = ProfitCurrencyPrecision };

        public string StatusGroupId
        {
            get => _statusGroupId;
            set => _statusGroupId = value;
        }

        public string SecurityName
        {
            get => _securityName;
            set => _securityName = value;
        }

        public string SecurityDescription
        {
            get => _securityDescription;
            set => _securityDescription = value;
        }

        public int GroupSortOrder
        {
            get => _groupSortOrder;
            set => _groupSortOrder = value;
        }

        public int SortOrder
        {
            get => _sortOrder;
            set => _sortOrder = value;
        }

        public string[] AssetTypeGroups
        {
            get
            {
                // Covers deserialized symbols that lack this member by pointing them at the shared
                // default array.
                if (_assetTypeGroups == null)
                    _assetTypeGroups = DefaultAssetTypeGroups;
                return _assetTypeGroups;
            }
            set => _assetTypeGroups = value;
        }

        /// <summary>
        /// Actual asset type groups are without Undefined. This member is usefull when you need to compare with
        /// wider asset types e.g. with ExtraCurrencyTypeView.DefaultExtraCurrencyTypes
        /// </summary>
        public string[] MappedAssetTypeGroups
        {
            // in this way no need to update data in cache
            get
            {
                // Same fallback as AssetTypeGroups: a missing value points at the shared default
                // array.
                if (_mappedAssetTypeGroups == null)
                    _mappedAssetTypeGroups = DefaultAssetTypeGroups;
                return _mappedAssetTypeGroups;
            }
            set => _mappedAssetTypeGroups = value;
        }

        /// <summary>
        /// Not a DataMember and not copied by Clone, so serialized or cloned symbols start at 0.
        /// </summary>
        public int SubscriptionDepth { get; set; }

        public string CompanyExchange { get; set; }

        public string CompanyIndustry { get; set; }

        public double? Sentiment
        {
            get
            {
                // CompareExchange with 0 and 0 is an atomic read. It writes only when the value is
                // already 0, which leaves it unchanged, and it always returns the current value.
                var val = Interlocked.CompareExchange(ref _sentiment, 0, 0);
                // A stored NaN is reported as null; any other value is returned as is.
                return double.IsNaN(val) ? (double?)null : val;
            }
        }

        #endregion

        #region Constructors

        public Symbol()
        {
            UniqueName = string.Empty;
            DisplayName = string.Empty;

            // The precision follows the default contract size: (int)Math.Log10(100000) gives 5
            // digits.
            Precision = (int)Math.Log10(DefaultContractSize);
            ContractSize = DefaultContractSize;
            MarginFactor = DefaultMarginFactor;
            // Default volume limits are a 10000 minimum, a 100000000 maximum and a step of 1000.
            MaxTradeVolume = 100000000.0;
            MinTradeVolume = 10000.0;
            TradeAmountStep = 1000.0;
            GroupSortOrder = 0;
            SortOrder = 0;
            SubscriptionDepth = 0;
            MinCommission = 0;
            SwapType = DefaultSwapType;
            TripleSwapDay = DefaultTripleSwapDay;
            SlippageType = SlippageType.InPips;
            // Points at the shared default array rather than a copy.
            AssetTypeGroups = DefaultAssetTypeGroups;
        }

        #endregion

        #region Methods

        public void InitCurrencies(ICurrencyProvider currencyProvider)
        {
            // A null provider leaves every currency-related field as it was.
            if (currencyProvider == null)
                return;
            // An unknown currency name yields null here, so the precision, format and object
            // properties fall back to name-based defaults.
            _marginCurrencyObj = currencyProvider.GetCurrencyOrNull(MarginCurrency);
            _profitCurrencyObj = currencyProvider.GetCurrencyOrNull(ProfitCurrency);
            // Stays null when the minimum-commission currency is unknown or unset.
            _minCommissionCurrencyPrecision = currencyProvider.GetCurrencyOrNull(MinCommissionCurrency)?.Precision;
            // Replaces both asset group fields through out parameters, overwriting the defaults
            // from the constructor or deserialization.
            this.GetAssetTypeGroups(out _assetTypeGroups, out _mappedAssetTypeGroups);
        }

        /// <summary>
        /// The object initializer runs after the constructor, so every listed field overrides a
        /// default. The currency objects are cloned. The group arrays are shared with the original.
        /// SubscriptionDepth, CompanyExchange, CompanyIndustry and the sentiment are not copied, so
        /// the clone has 0, null, null and no sentiment.
        /// </summary>
        public Symbol Clone() => new Symbol
            {
                _name = _name,
                _displayName = _displayName,
                _description = _description,
                _isin = _isin,
                _marginCurrency = _marginCurrency,
                _profitCurrency = _profitCurrency,
                _precision = _precision,
                _contractSize = _contractSize,
                _minTradeVolume = _minTradeVolume,
                _maxTradeVolume = _maxTradeVolume,
                _tradeAmountStep = _tradeAmountStep,
                _defaultSlippage = _defaultSlippage,
                _slippageType = _slippageType,
                _stopOrderMarginReduction = _stopOrderMarginReduction,
                _hiddenLimitOrderMarginReduction = _hiddenLimitOrderMarginReduction,
                _profitMode = _profitMode,
                _marginMode = _marginMode,
                _marginHedged = _marginHedged,
                _marginFactor = _marginFactor,
                _colorRef = _colorRef,
                _isVisible = _isVisible,
                _commissionType = _commissionType,
                _commissionChargeMethod = _commissionChargeMethod,
                _commissionValue = _commissionValue,
                _commissionValueForLimits = _commissionValueForLimits,
                _minCommission = _minCommission,
                _minCommissionCurrency = _minCommissionCurrency,
                _minCommissionCurrencyPrecision = _minCommissionCurrencyPrecision,
                _commissionChargeType = _commissionChargeType,
                _tradingMode = _tradingMode,
                _isSwapEnabled = _isSwapEnabled,
                _swapType = _swapType,
                _swapSizeShort = _swapSizeShort,
                _swapSizeLong = _swapSizeLong,
                _tripleSwapDay = _tripleSwapDay,
                _rebate = _rebate,
                _marginCurrencyObj = _marginCurrencyObj?.Clone(),
                _profitCurrencyObj = _profitCurrencyObj?.Clone(),
                _statusGroupId = _statusGroupId,
                _securityName = _securityName,
                _securityDescription = _securityDescription,
                _groupSortOrder = _groupSortOrder,
                _sortOrder = _sortOrder,
                _assetTypeGroups = _assetTypeGroups,
                _mappedAssetTypeGroups = _mappedAssetTypeGroups
            };

        /// <summary>
        /// A standard fixed-point format string: Precision 5 gives "F5", which shows prices with
        /// five decimals.
        /// </summary>
        public string PriceFormat => string.Format("F{0}", Precision);

        /// <summary>
        /// Precision 5 gives 0.00001m. A zero or negative precision gives 0 instead of 1 or a
        /// larger step.
        /// </summary>
        public decimal PrecisionPoint => Precision <= 0 ? decimal.Zero : (decimal)Math.Pow(10, -1 * Precision);

        public bool UpdateSentiment(double sentiment)
        {
            // Exchange returns the previous value, so the result is true only when the stored
            // sentiment changed. For example, 0.4 replaced by 0.4 returns false. Because NaN never
            // equals NaN, storing NaN always reports a change.
            return Interlocked.Exchange(ref _sentiment, sentiment) != sentiment;
        }

        /// <summary>
        /// A null name returns false, and a name such as "EURUSD_L" returns true.
        /// </summary>
        public static bool IsLast(string uniqueSymbolName) => uniqueSymbolName != null && uniqueSymbolName.EndsWith(LastSuffix);

        public override string ToString() => DisplayName;

        #endregion
    }
}
