/*
 * Defines the serializable settings for a quotes window: column layouts for the symbols grid,
 * sub-configurations for ticks, details and trading, five panel visibility flags, and a per-event
 * sound entry. QuotesSymbolsColumns builds one ColumnInfo per grid column from a shared static
 * table of width specs. SetAutoArrangeWidths later writes those spec widths back into the same
 * ColumnInfo objects. Because serialized data may lack newer members, each config's LoadDefaults
 * must run after reading to recreate missing sub-objects and fill unset flags.
 * QuotesConfig.LoadDefaults first creates any missing child config, then cascades into each child,
 * so callers only need to call it on the root.
 */
using System.Windows.Controls;

using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// The contract name, namespace and each member's Name are what appear in stored settings.
    /// Renaming any of them breaks reading files written with the old names, even if the C#
    /// identifiers stay the same.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "QuotesSymbolsColumns", Namespace = "ZalraVo.Terminal")]

    public class QuotesSymbolsColumns : ColumnsInfo
    {
        /// <summary>
        /// Width specs are static and shared by every instance; both the constructor and
        /// SetAutoArrangeWidths read them. Each spec takes a fixed pixel length and a star length.
        /// Star lengths split leftover grid width in proportion, so this Symbol column at 2* gets
        /// half the share of a 4* column such as Bid.
        /// </summary>
        public static readonly DataGridColumnAutoArrangeWidth SymbolColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(125), new DataGridLength(2, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth BidColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth AskColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth SpreadColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(50), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth TimeColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(80), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth HighBidColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth LowBidColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth OpenBidColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(67), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth CloseBidColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(96), new DataGridLength(4, DataGridLengthUnitType.Star));
        /// <summary>
        /// ChangeBid uses a 1-star length, so it takes a quarter of the spare width a 4-star column
        /// gets. With only ChangeBid and Bid sharing 100 spare pixels, ChangeBid gets 20 and Bid
        /// gets 80.
        /// </summary>
        public static readonly DataGridColumnAutoArrangeWidth ChangeBidColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(80), new DataGridLength(1, DataGridLengthUnitType.Star));
        /// <summary>
        /// The volume columns use 5-star lengths and a 90-pixel fixed length, wider than the 4-star
        /// price columns.
        /// </summary>
        public static readonly DataGridColumnAutoArrangeWidth BidVolumeColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(90), new DataGridLength(5, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth AskVolumeColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(90), new DataGridLength(5, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth MarginCurrencyColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(90), new DataGridLength(1, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth ProfitCurrencyColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(90), new DataGridLength(1, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth LastPriceColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth LastVolumeColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(90), new DataGridLength(5, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth DailyVolumeColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(90), new DataGridLength(5, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth HighAskColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth LowAskColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth OpenAskColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth CloseAskColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth LastTimeColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(80), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth HighLastPriceColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        public static readonly DataGridColumnAutoArrangeWidth LowLastPriceColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(60), new DataGridLength(4, DataGridLengthUnitType.Star));
        /// <summary>
        /// The sentiment column has the largest specs in the table: a 130-pixel fixed length and a
        /// 6-star length.
        /// </summary>
        public static readonly DataGridColumnAutoArrangeWidth SentimentIndicatorColumnAutoArrangeWidth = new DataGridColumnAutoArrangeWidth(new DataGridLength(130), new DataGridLength(6, DataGridLengthUnitType.Star));

        /// <summary>
        /// Order fixes the element sequence for the data contract serializer: Symbol is written
        /// first and Sentiment Indicator last, at 24. New columns need a fresh Order value so that
        /// existing data keeps reading in sequence. Names with spaces and parentheses are kept
        /// exactly as stored.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Symbol", Order = 0)]
        private ColumnInfo _symbol;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Bid", Order = 1)]
        private ColumnInfo _bid;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Ask", Order = 2)]
        private ColumnInfo _ask;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Spread", Order = 3)]
        private ColumnInfo _spread;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Time", Order = 4)]
        private ColumnInfo _time;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "High(Bid)", Order = 5)]
        private ColumnInfo _highBid;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Low(Bid)", Order = 6)]
        private ColumnInfo _lowBid;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Open(Bid)", Order = 7)]
        private ColumnInfo _openBid;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Close(Bid)", Order = 8)]
        private ColumnInfo _closeBid;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Change(Bid)", Order = 9)]
        private ColumnInfo _changeBid;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Bid Volume", Order = 10)]
        private ColumnInfo _bidVolume;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Ask Volume", Order = 11)]
        private ColumnInfo _askVolume;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Margin Currency", Order = 12)]
        private ColumnInfo _marginCurrency;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Profit Currency", Order = 13)]
        private ColumnInfo _profitCurrency;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Last Price", Order = 14)]
        private ColumnInfo _lastPrice;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Last Volume", Order = 15)]
        private ColumnInfo _lastVolume;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Daily Volume", Order = 16)]
        private ColumnInfo _dailyVolume;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "High(Ask)", Order = 17)]
        private ColumnInfo _highAsk;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Low(Ask)", Order = 18)]
        private ColumnInfo _lowAsk;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Open(Ask)", Order = 19)]
        private ColumnInfo _openAsk;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Close(Ask)", Order = 20)]
        private ColumnInfo _closeAsk;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Last Time", Order = 21)]
        private ColumnInfo _lastTime;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "High Last Price", Order = 22)]
        private ColumnInfo _highLastPrice;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Low Last Price", Order = 23)]
        private ColumnInfo _lowLastPrice;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Sentiment Indicator", Order = 24)]
        private ColumnInfo _sentimentIndicator;

        /// <summary>
        /// Properties are get-only and hand out the ColumnInfo objects themselves. Callers change a
        /// column by mutating that object, which is also what SetAutoArrangeWidths does, rather
        /// than by replacing it.
        /// </summary>
        public ColumnInfo Symbol { get { return _symbol; } }
        public ColumnInfo Bid { get { return _bid; } }
        public ColumnInfo Ask { get { return _ask; } }
        public ColumnInfo Spread { get { return _spread; } }
        public ColumnInfo Time { get { return _time; } }
        public ColumnInfo HighBid { get { return _highBid; } }
        public ColumnInfo LowBid { get { return _lowBid; } }
        public ColumnInfo OpenBid { get { return _openBid; } }
        public ColumnInfo CloseBid { get { return _closeBid; } }
        public ColumnInfo ChangeBid { get { return _changeBid; } }
        public ColumnInfo BidVolume { get { return _bidVolume; } }
        public ColumnInfo AskVolume { get { return _askVolume; } }
        public ColumnInfo MarginCurrency { get { return _marginCurrency; } }
        public ColumnInfo ProfitCurrency { get { return _profitCurrency; } }
        public ColumnInfo LastPrice { get { return _lastPrice; } }
        public ColumnInfo LastVolume { get { return _lastVolume; } }
        public ColumnInfo DailyVolume { get { return _dailyVolume; } }

        public ColumnInfo HighAsk { get { return _highAsk; } }
        public ColumnInfo LowAsk { get { return _lowAsk; } }
        public ColumnInfo OpenAsk { get { return _openAsk; } }
        public ColumnInfo CloseAsk { get { return _closeAsk; } }
        public ColumnInfo LastTime { get { return _lastTime; } }
        public ColumnInfo HighLastPrice { get { return _highLastPrice; } }
        public ColumnInfo LowLastPrice { get { return _lowLastPrice; } }
        public ColumnInfo SentimentIndicator { get { return _sentimentIndicator; } }

        /// <summary>
        /// Builds all 25 columns from the static specs, passing the text forms of each spec's
        /// MinLengthInPixels and Length. The third argument is true for Symbol, Bid, Ask, Spread,
        /// Time, HighBid, LowBid and ChangeBid, and false for the other seventeen. This constructor
        /// gives the baseline that QuotesSymbolsConfig.LoadDefaults falls back to.
        /// </summary>
        public QuotesSymbolsColumns()
        {
            // For Symbol, the spec was built from a 125-pixel length and a 2-star length;
            // Length.ToString() on a star DataGridLength gives text of the form "2*".
            _symbol = new ColumnInfo(SymbolColumnAutoArrangeWidth.MinLengthInPixels.ToString(), SymbolColumnAutoArrangeWidth.Length.ToString(), true);
            _bid = new ColumnInfo(BidColumnAutoArrangeWidth.MinLengthInPixels.ToString(), BidColumnAutoArrangeWidth.Length.ToString(), true);
            _ask = new ColumnInfo(AskColumnAutoArrangeWidth.MinLengthInPixels.ToString(), AskColumnAutoArrangeWidth.Length.ToString(), true);
            _spread = new ColumnInfo(SpreadColumnAutoArrangeWidth.MinLengthInPixels.ToString(), SpreadColumnAutoArrangeWidth.Length.ToString(), true);
            _time = new ColumnInfo(TimeColumnAutoArrangeWidth.MinLengthInPixels.ToString(), TimeColumnAutoArrangeWidth.Length.ToString(), true);
            _highBid = new ColumnInfo(HighBidColumnAutoArrangeWidth.MinLengthInPixels.ToString(), HighBidColumnAutoArrangeWidth.Length.ToString(), true);
            _lowBid = new ColumnInfo(LowBidColumnAutoArrangeWidth.MinLengthInPixels.ToString(), LowBidColumnAutoArrangeWidth.Length.ToString(), true);
            // OpenBid is the first column created with false; from here on every column gets false
            // except ChangeBid just below.
            _openBid = new ColumnInfo(OpenBidColumnAutoArrangeWidth.MinLengthInPixels.ToString(), OpenBidColumnAutoArrangeWidth.Length.ToString(), false);
            _closeBid = new ColumnInfo(CloseBidColumnAutoArrangeWidth.MinLengthInPixels.ToString(), CloseBidColumnAutoArrangeWidth.Length.ToString(), false);
            _changeBid = new ColumnInfo(ChangeBidColumnAutoArrangeWidth.MinLengthInPixels.ToString(), ChangeBidColumnAutoArrangeWidth.Length.ToString(), true);
            _bidVolume = new ColumnInfo(BidVolumeColumnAutoArrangeWidth.MinLengthInPixels.ToString(), BidVolumeColumnAutoArrangeWidth.Length.ToString(), false);
            _askVolume = new ColumnInfo(AskVolumeColumnAutoArrangeWidth.MinLengthInPixels.ToString(), AskVolumeColumnAutoArrangeWidth.Length.ToString(), false);
            _marginCurrency = new ColumnInfo(MarginCurrencyColumnAutoArrangeWidth.MinLengthInPixels.ToString(), MarginCurrencyColumnAutoArrangeWidth.Length.ToString(), false);
            _profitCurrency = new ColumnInfo(ProfitCurrencyColumnAutoArrangeWidth.MinLengthInPixels.ToString(), ProfitCurrencyColumnAutoArrangeWidth.Length.ToString(), false);
            _lastPrice = new ColumnInfo(LastPriceColumnAutoArrangeWidth.MinLengthInPixels.ToString(), LastPriceColumnAutoArrangeWidth.Length.ToString(), false);
            _lastVolume = new ColumnInfo(LastVolumeColumnAutoArrangeWidth.MinLengthInPixels.ToString(), LastVolumeColumnAutoArrangeWidth.Length.ToString(), false);
            _dailyVolume = new ColumnInfo(DailyVolumeColumnAutoArrangeWidth.MinLengthInPixels.ToString(), DailyVolumeColumnAutoArrangeWidth.Length.ToString(), false);

            _highAsk = new ColumnInfo(HighAskColumnAutoArrangeWidth.MinLengthInPixels.ToString(), HighAskColumnAutoArrangeWidth.Length.ToString(), false);
            _lowAsk = new ColumnInfo(LowAskColumnAutoArrangeWidth.MinLengthInPixels.ToString(), LowAskColumnAutoArrangeWidth.Length.ToString(), false);
            _openAsk = new ColumnInfo(OpenAskColumnAutoArrangeWidth.MinLengthInPixels.ToString(), OpenAskColumnAutoArrangeWidth.Length.ToString(), false);
            _closeAsk = new ColumnInfo(CloseAskColumnAutoArrangeWidth.MinLengthInPixels.ToString(), CloseAskColumnAutoArrangeWidth.Length.ToString(), false);
            _lastTime = new ColumnInfo(LastTimeColumnAutoArrangeWidth.MinLengthInPixels.ToString(), LastTimeColumnAutoArrangeWidth.Length.ToString(), false);
            _highLastPrice = new ColumnInfo(HighLastPriceColumnAutoArrangeWidth.MinLengthInPixels.ToString(), HighLastPriceColumnAutoArrangeWidth.Length.ToString(), false);
            _lowLastPrice = new ColumnInfo(LowLastPriceColumnAutoArrangeWidth.MinLengthInPixels.ToString(), LowLastPriceColumnAutoArrangeWidth.Length.ToString(), false);
            _sentimentIndicator = new ColumnInfo(SentimentIndicatorColumnAutoArrangeWidth.MinLengthInPixels.ToString(), SentimentIndicatorColumnAutoArrangeWidth.Length.ToString(), false);
        }

        /// <summary>
        /// Resets only the Width text of every column to its spec Length, for example "4*" for Bid.
        /// The other values given to each ColumnInfo at construction are left as they are, so user
        /// choices stored there survive an auto-arrange.
        /// </summary>
        public override void SetAutoArrangeWidths()
        {
            // Each line assigns into the existing ColumnInfo, so any code holding a reference from
            // the properties sees the new width right away.
            _symbol.Width = SymbolColumnAutoArrangeWidth.Length.ToString();
            _bid.Width = BidColumnAutoArrangeWidth.Length.ToString();
            _ask.Width = AskColumnAutoArrangeWidth.Length.ToString();
            _spread.Width = SpreadColumnAutoArrangeWidth.Length.ToString();
            _time.Width = TimeColumnAutoArrangeWidth.Length.ToString();
            _highBid.Width = HighBidColumnAutoArrangeWidth.Length.ToString();
            _lowBid.Width = LowBidColumnAutoArrangeWidth.Length.ToString();
            _openBid.Width = OpenBidColumnAutoArrangeWidth.Length.ToString();
            _closeBid.Width = CloseBidColumnAutoArrangeWidth.Length.ToString();
            _changeBid.Width = ChangeBidColumnAutoArrangeWidth.Length.ToString();
            _bidVolume.Width = BidVolumeColumnAutoArrangeWidth.Length.ToString();
            _askVolume.Width = AskVolumeColumnAutoArrangeWidth.Length.ToString();
            _marginCurrency.Width = MarginCurrencyColumnAutoArrangeWidth.Length.ToString();
            _profitCurrency.Width = ProfitCurrencyColumnAutoArrangeWidth.Length.ToString();
            _lastPrice.Width = LastPriceColumnAutoArrangeWidth.Length.ToString();
            _lastVolume.Width = LastVolumeColumnAutoArrangeWidth.Length.ToString();
            _dailyVolume.Width = DailyVolumeColumnAutoArrangeWidth.Length.ToString();

            _highAsk.Width = HighAskColumnAutoArrangeWidth.Length.ToString();
            _lowAsk.Width = LowAskColumnAutoArrangeWidth.Length.ToString();
            _openAsk.Width = OpenAskColumnAutoArrangeWidth.Length.ToString();
            _closeAsk.Width = CloseAskColumnAutoArrangeWidth.Length.ToString();
            _lastTime.Width = LastTimeColumnAutoArrangeWidth.Length.ToString();
            _highLastPrice.Width = HighLastPriceColumnAutoArrangeWidth.Length.ToString();
            _lowLastPrice.Width = LowLastPriceColumnAutoArrangeWidth.Length.ToString();
            _sentimentIndicator.Width = SentimentIndicatorColumnAutoArrangeWidth.Length.ToString();
        }
    }

    /// <summary>
    /// Settings for the symbols grid; its Columns must be a QuotesSymbolsColumns, which
    /// LoadDefaults enforces after reading.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "QuotesSymbolsConfig", Namespace = "ZalraVo.Terminal")]
    public class QuotesSymbolsConfig : GridConfig
    {
        /// <summary>
        /// Objects built in code start with a full default column set; deserialized ones depend on
        /// LoadDefaults instead.
        /// </summary>
        public QuotesSymbolsConfig()
        {
            Columns = new QuotesSymbolsColumns();
        }

        /// <summary>
        /// Repairs the column set after reading stored settings; QuotesConfig.LoadDefaults calls it
        /// through the cascade.
        /// </summary>
        internal override void LoadDefaults()
        {
            // GridConfig's own defaults run first; the column checks below then run on whatever
            // Columns holds afterward.
            base.LoadDefaults();

            if (Columns == null) Columns = new QuotesSymbolsColumns();

            // The as cast yields null when Columns holds some other ColumnsInfo type, and the test
            // below treats that the same as a missing column.
            var customRuntimeColumns = Columns as QuotesSymbolsColumns;

            // If any checked column is null, the whole set is replaced, not just the missing one.
            // For example, stored data lacking only Sentiment Indicator loses its saved Symbol and
            // Bid widths too, and every column returns to the constructor's defaults.
            if (customRuntimeColumns == null ||
                customRuntimeColumns.BidVolume == null || customRuntimeColumns.AskVolume == null ||
                customRuntimeColumns.HighBid == null || customRuntimeColumns.LowBid == null ||
                customRuntimeColumns.OpenBid == null || customRuntimeColumns.CloseBid == null ||
                customRuntimeColumns.ChangeBid == null || customRuntimeColumns.MarginCurrency == null ||
                customRuntimeColumns.ProfitCurrency == null || customRuntimeColumns.LastPrice == null ||
                customRuntimeColumns.LastVolume == null || customRuntimeColumns.DailyVolume == null ||
                customRuntimeColumns.HighAsk == null || customRuntimeColumns.LowAsk == null ||
                customRuntimeColumns.OpenAsk == null || customRuntimeColumns.CloseAsk == null ||
                customRuntimeColumns.LastTime == null || customRuntimeColumns.HighLastPrice == null ||
                customRuntimeColumns.LowLastPrice == null || customRuntimeColumns.SentimentIndicator == null)
                Columns = new QuotesSymbolsColumns();
        }
    }

    /// <summary>
    /// Adds no members, so it stores only what UIControlConfig stores; its own contract name still
    /// has to stay stable for reading.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "QuotesTicksConfig", Namespace = "ZalraVo.Terminal")]
    public class QuotesTicksConfig : UIControlConfig
    {
    }

    /// <summary>
    /// Adds nothing to GridConfig; the stored element name is QuotesDetailsConfig.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "QuotesDetailsConfig", Namespace = "ZalraVo.Terminal")]
    public class QuotesDetailsConfig : GridConfig
    {
    }

    /// <summary>
    /// Adds nothing to UIControlConfig; kept as its own contract type under the stored name
    /// QuotesTradingConfig.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "QuotesTradingConfig", Namespace = "ZalraVo.Terminal")]
    public class QuotesTradingConfig : UIControlConfig
    {
    }

    /// <summary>
    /// Root configuration for the quotes window. It holds four child configs and five visibility
    /// flags, and its LoadDefaults brings a freshly read instance to a complete state.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "QuotesConfig", Namespace = "ZalraVo.Terminal")]
    public class QuotesConfig : UIControlConfig
    {
        /// <summary>
        /// Each visibility default is true: a flag absent from stored data reads as visible.
        /// </summary>
        private const bool DefaultIsSymbolsVisible = true;
        private const bool DefaultIsHeatMapVisible = true;
        private const bool DefaultIsOCTVisible = true;
        private const bool DefaultIsPulseVisible = true;
        private const bool DefaultIsMarketWatchTicksVisible = true;

        /// <summary>
        /// None of these members set Order, so the data contract serializer writes them in
        /// alphabetical order of their Name values. The stored element is SymbolsGrid, not Symbols,
        /// so it must stay under that name to keep reading.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "SymbolsGrid")]
        private QuotesSymbolsConfig _symbols;

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Ticks")]
        private QuotesTicksConfig _ticks;

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Details")]
        private QuotesDetailsConfig _details;

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Trading")]
        private QuotesTradingConfig _trading;

        /// <summary>
        /// The flags are nullable so that "never stored" can be told apart from a stored false.
        /// Only a null is replaced by the default, and a saved false is kept.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsSymbolsVisible")]
        private bool? _isSymbolsVisible;

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsHeatMapVisible")]
        private bool? _isHeatMapVisible;

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsOCTVisible")]
        private bool? _isOCTVisible;

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsMarketWatchTicksVisible")]
        private bool? _isMarketWatchTicksVisible;

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsPulseVisible")]
        private bool? _isPulseVisible;

        /// <summary>
        /// Child configs are get-only; after the constructor or LoadDefaults runs, each of these is
        /// non-null.
        /// </summary>
        public QuotesSymbolsConfig Symbols { get { return _symbols; } }

        public QuotesTicksConfig Ticks { get { return _ticks; } }
        public QuotesDetailsConfig Details { get { return _details; } }
        public QuotesTradingConfig Trading { get { return _trading; } }
        /// <summary>
        /// Each getter uses ?? so it returns the default while the field is null, even before
        /// LoadDefaults runs. Each setter stores an explicit value that is then kept.
        /// </summary>
        public bool IsSymbolsVisible { get => _isSymbolsVisible ?? DefaultIsSymbolsVisible; set => _isSymbolsVisible = value; }
        public bool IsHeatMapVisible { get => _isHeatMapVisible ?? DefaultIsHeatMapVisible; set => _isHeatMapVisible = value; }
        public bool IsOCTVisible { get => _isOCTVisible ?? DefaultIsOCTVisible; set => _isOCTVisible = value; }
        public bool IsPulseVisible { get => _isPulseVisible ?? DefaultIsPulseVisible; set => _isPulseVisible = value; }
        public bool IsMarketWatchTicksVisible { get => _isMarketWatchTicksVisible ?? DefaultIsMarketWatchTicksVisible; set => _isMarketWatchTicksVisible = value; }

        /// <summary>
        /// The constructor creates the four child configs but leaves the flags null, so a new
        /// object reports defaults through the getters until LoadDefaults or a setter stores
        /// values.
        /// </summary>
        public QuotesConfig()
        {
            _symbols = new QuotesSymbolsConfig();
            _ticks = new QuotesTicksConfig();
            _details = new QuotesDetailsConfig();
            _trading = new QuotesTradingConfig();
        }

        /// <summary>
        /// Has to run after reading stored data. The null checks must come before the cascading
        /// calls below, or the calls would throw on a child missing from the data.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_symbols == null)
            {//If symbols config is no existent set default configs.
                _symbols = new QuotesSymbolsConfig();
            }
            if (_ticks == null)
            {//If ticks config is no existent set default configs.
                _ticks = new QuotesTicksConfig();
            }
            if (_details == null)
            {//If details config is no existent set default configs.
                _details = new QuotesDetailsConfig();
            }
            if (_trading == null)
            {//If trading config is no existent set default configs.
                _trading = new QuotesTradingConfig();
            }
            //load default setting to the symbols, ticks, details, trading.
            _symbols.LoadDefaults();
            // Each child's LoadDefaults runs even when the child was just created above, so a
            // fresh child also gets its repairs; for symbols that means the column check.
            _ticks.LoadDefaults();
            _details.LoadDefaults();
            _trading.LoadDefaults();
            //if settings from old configuration file. set default settings for the new fields.
            if (!_isSymbolsVisible.HasValue)
                _isSymbolsVisible = DefaultIsSymbolsVisible;
            // After these checks every flag has a value, so saving again writes all five
            // explicitly instead of leaving them unset.
            if (!_isHeatMapVisible.HasValue)
                _isHeatMapVisible = DefaultIsHeatMapVisible;
            if (!_isOCTVisible.HasValue)
                _isOCTVisible = DefaultIsOCTVisible;
            if (!_isPulseVisible.HasValue)
                _isPulseVisible = DefaultIsPulseVisible;
            if (!_isMarketWatchTicksVisible.HasValue)
                _isMarketWatchTicksVisible = DefaultIsMarketWatchTicksVisible;
        }
    }

    /// <summary>
    /// Links one trading event type to a sound and an enabled switch; the sound name is filled in
    /// lazily from the event type.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name = "EventSound", Namespace = "ZalraVo.Terminal")]
    public class EventSound
    {
        /// <summary>
        /// The Event value also drives the default lookup in Sound, so it should be set before
        /// Sound is first read.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Event")]
        private Terminal.Common.TradingEventType _event;
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Sound")]
        private string _sound;
        /// <summary>
        /// A plain bool, so when it is absent from stored data it stays false.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "IsEnabled")]
        private bool _isEnabled;

        public Terminal.Common.TradingEventType Event { get { return _event; } set { _event = value; } }
        /// <summary>
        /// On the first read with _sound null, this asks SoundsConfig for the default sound of the
        /// current event and caches the result. After that, changing Event does not update the
        /// sound. Setting Sound to null brings the lookup back on the next read. If the lookup
        /// itself returns null, it repeats on every read.
        /// </summary>
        public string Sound { get { return _sound ?? (_sound = SoundsConfig.GetDefaultSoundByType(_event)); } set { _sound = value; } }
        public bool IsEnabled { get { return _isEnabled; } set { _isEnabled = value; } }

        /// <summary>
        /// Reads Sound through its getter, so formatting an entry can also fill in and cache its
        /// default sound.
        /// </summary>
        public override string ToString()
        {
            return $"Event={Event}, Sound={Sound}, IsEnabled={IsEnabled}";
        }
    }
}
