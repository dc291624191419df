/*
 * Holds general display, printing and double-click settings that are saved and loaded through
 * data-contract serialization. Each setting is kept in a nullable backing field, and its getter
 * swaps in the matching static default on first read when the field is null, then stores it. The
 * data-contract serializer does not run constructors, so members missing from saved data stay null
 * until read. The constructor fills most fields up front for new instances. LoadDefaults does
 * nothing, because the getters already cover every null.
 */
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;


namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class MiscellaneousConfig : BaseConfig
    {
        /// <summary>
        /// These public defaults are mutable static fields. Changing one affects only instances
        /// whose field is still null at first read, such as loaded ones missing that member,
        /// because the constructor copies values into new instances when they are created.
        /// </summary>
        public static bool DefaultShowAssetIcons = true;
        public static bool DefaultShowStocksAsset2Icons = false;
        public static bool DefaultShowCountryFlags = true;
        public static bool DefaultIsBasicMode = false;
        public static bool DefaultFdsShowAllSymbols = false;
        public static bool DefaultFdsShowMarketWatchSymbols = true;
        public static bool DefaultFdsShowPortfolioSymbols = true;
        public static SymbolDisplayNameMode DefaultSymbolDisplayNameMode = SymbolDisplayNameMode.Name;
        public static PaperLayout DefaultPaperLayout = PaperLayout.Landscape;
        public static PaperSize DefaultPaperSize = PaperSize.A4;

        /// <summary>
        /// The double-click action defaults are private, so only this class sees them; each is the
        /// fallback for the property of the same suffix below.
        /// </summary>
        private static MarketWatchAction DefaultSymbolsDoubleClickAction = MarketWatchAction.NewOrder;
        private static MarketWatchAction DefaultHeatMapDoubleClickAction = MarketWatchAction.AddSymbol;
        private static MarketWatchAction DefaultOctDoubleClickAction = MarketWatchAction.AddSymbol;
        private static MarketWatchAction DefaultPulseDoubleClickAction = MarketWatchAction.AddSymbol;
        private static TradeTabAction DefaultTradeDoubleClickAction = TradeTabAction.ModifyOrCancelItem;
        private static MarketWatchAction DefaultHistoryDoubleClickAction = MarketWatchAction.NewOrder;
        private static MarketWatchAction DefaultNewsDividendsDoubleClickAction = MarketWatchAction.NewOrder;

        #region Properties

        /// <summary>
        /// The Name given here is the key in saved data. Changing it leaves earlier saved values
        /// unread, and the property then falls back to its default.
        /// </summary>
        [DataMember(Name = "ShowAssetIcons")]
        private bool? _showAssetIcons;
        public bool ShowAssetIcons
        {
            get
            {
                // Null means the member was absent from the loaded data. Writing the default back
                // means the value is stored explicitly on the next save.
                if (_showAssetIcons == null)
                    _showAssetIcons = DefaultShowAssetIcons;

                return _showAssetIcons.Value;
            }

            set { _showAssetIcons = value; }
        }

        [DataMember(Name = "ShowStocksAsset2Icons")]
        private bool? _showStocksAsset2Icons;
        public bool ShowStocksAsset2Icons
        {
            get
            {
                if (_showStocksAsset2Icons == null)
                    _showStocksAsset2Icons = DefaultShowStocksAsset2Icons;

                return _showStocksAsset2Icons.Value;
            }

            set { _showStocksAsset2Icons = value; }
        }

        [DataMember(Name = "ShowCountryFlags")]
        private bool? _showCountryFlags;
        public bool ShowCountryFlags
        {
            get
            {
                if (_showCountryFlags == null)
                    _showCountryFlags = DefaultShowCountryFlags;

                return _showCountryFlags.Value;
            }

            set { _showCountryFlags = value; }
        }

        /// <summary>
        /// The constructor never assigns this field, so on a new instance the default comes only
        /// from this fallback.
        /// </summary>
        [DataMember(Name = "IsBasicMode")]
        private bool? _isBasicMode;
        public bool IsBasicMode
        {
            get
            {
                if (_isBasicMode == null)
                    _isBasicMode = DefaultIsBasicMode;

                return _isBasicMode.Value;
            }

            set { _isBasicMode = value; }
        }

        /// <summary>
        /// The field name differs from the stored name; saved data uses "SymbolDisplayNameMode",
        /// not the field name.
        /// </summary>
        [DataMember(Name = "SymbolDisplayNameMode")]
        private SymbolDisplayNameMode? _symbolNameMode;
        public SymbolDisplayNameMode SymbolDisplayNameMode
        {
            get
            {
                if (_symbolNameMode == null)
                    _symbolNameMode = DefaultSymbolDisplayNameMode;

                return _symbolNameMode.Value;
            }

            set { _symbolNameMode = value; }
        }

        /// <summary>
        /// Like IsBasicMode, PaperLayout and PaperSize are left null by the constructor and get
        /// their defaults only through the getter.
        /// </summary>
        [DataMember(Name = "PaperLayout")]
        private PaperLayout? _paperLayout;
        public PaperLayout PaperLayout
        {
            get
            {
                if (_paperLayout == null)
                    _paperLayout = DefaultPaperLayout;

                return _paperLayout.Value;
            }

            set { _paperLayout = value; }
        }

        [DataMember(Name = "PaperSize")]
        private PaperSize? _paperSize;
        public PaperSize PaperSize
        {
            get
            {
                if (_paperSize == null)
                    _paperSize = DefaultPaperSize;

                return _paperSize.Value;
            }

            set { _paperSize = value; }
        }

        [DataMember(Name = "SymbolsDoubleClickAction")]
        private MarketWatchAction? _symbolsDoubleClickAction;
        public MarketWatchAction SymbolsDoubleClickAction
        {
            get
            {
                if (_symbolsDoubleClickAction == null)
                    _symbolsDoubleClickAction = DefaultSymbolsDoubleClickAction;

                return _symbolsDoubleClickAction.Value;
            }

            set { _symbolsDoubleClickAction = value; }
        }

        [DataMember(Name = "HeatMapDoubleClickAction")]
        private MarketWatchAction? _heatMapDoubleClickAction;
        public MarketWatchAction HeatMapDoubleClickAction
        {
            get
            {
                if (_heatMapDoubleClickAction == null)
                    _heatMapDoubleClickAction = DefaultHeatMapDoubleClickAction;

                return _heatMapDoubleClickAction.Value;
            }

            set { _heatMapDoubleClickAction = value; }
        }

        [DataMember(Name = "OctDoubleClickAction")]
        private MarketWatchAction? _octDoubleClickAction;
        public MarketWatchAction OctDoubleClickAction
        {
            get
            {
                if (_octDoubleClickAction == null)
                    _octDoubleClickAction = DefaultOctDoubleClickAction;

                return _octDoubleClickAction.Value;
            }

            set { _octDoubleClickAction = value; }
        }

        [DataMember(Name = "PulseDoubleClickAction")]
        private MarketWatchAction? _pulseDoubleClickAction;
        public MarketWatchAction PulseDoubleClickAction
        {
            get
            {
                if (_pulseDoubleClickAction == null)
                    _pulseDoubleClickAction = DefaultPulseDoubleClickAction;

                return _pulseDoubleClickAction.Value;
            }

            set { _pulseDoubleClickAction = value; }
        }

        /// <summary>
        /// This is typed by TradeTabAction, unlike the other double-click actions, so its value
        /// comes from a different enum.
        /// </summary>
        [DataMember(Name = "TradeDoubleClickAction")]
        private TradeTabAction? _tradeDoubleClickAction;
        public TradeTabAction TradeDoubleClickAction
        {
            get
            {
                if (_tradeDoubleClickAction == null)
                    _tradeDoubleClickAction = DefaultTradeDoubleClickAction;

                return _tradeDoubleClickAction.Value;
            }

            set { _tradeDoubleClickAction = value; }
        }

        [DataMember(Name = "HistoryDoubleClickAction")]
        private MarketWatchAction? _historyDoubleClickAction;
        public MarketWatchAction HistoryDoubleClickAction
        {
            get
            {
                if (_historyDoubleClickAction == null)
                    _historyDoubleClickAction = DefaultHistoryDoubleClickAction;

                return _historyDoubleClickAction.Value;
            }

            set { _historyDoubleClickAction = value; }
        }

        [DataMember(Name = "NewsDividendsDoubleClickAction")]
        private MarketWatchAction? _newsDividendsDoubleClickAction;
        public MarketWatchAction NewsDividendsDoubleClickAction
        {
            get
            {
                if (_newsDividendsDoubleClickAction == null)
                    _newsDividendsDoubleClickAction = DefaultNewsDividendsDoubleClickAction;

                return _newsDividendsDoubleClickAction.Value;
            }

            set { _newsDividendsDoubleClickAction = value; }
        }

        #endregion

        /// <summary>
        /// Assigns 14 of the 17 backing fields; IsBasicMode, PaperLayout and PaperSize are left to
        /// their getters. Deserialized instances skip this constructor, which is why every getter
        /// keeps its own null check.
        /// </summary>
        public MiscellaneousConfig()
        {
            _showAssetIcons = DefaultShowAssetIcons;
            _showStocksAsset2Icons = DefaultShowStocksAsset2Icons;
            _showCountryFlags = DefaultShowCountryFlags;
            _symbolNameMode = DefaultSymbolDisplayNameMode;
            _symbolsDoubleClickAction = DefaultSymbolsDoubleClickAction;
            _heatMapDoubleClickAction = DefaultHeatMapDoubleClickAction;
            _octDoubleClickAction = DefaultOctDoubleClickAction;
            _pulseDoubleClickAction = DefaultPulseDoubleClickAction;
            _tradeDoubleClickAction = DefaultTradeDoubleClickAction;
            _historyDoubleClickAction = DefaultHistoryDoubleClickAction;
            _newsDividendsDoubleClickAction = DefaultNewsDividendsDoubleClickAction;
            _fdsShowAllSymbols = DefaultFdsShowAllSymbols;
            _fdsShowMarketWatchSymbols = DefaultFdsShowMarketWatchSymbols;
            _fdsShowPortfolioSymbols = DefaultFdsShowPortfolioSymbols;
        }

        /// <summary>
        /// Saved as "FdsAllSymbols", not the property name; the other two Fds settings use the same
        /// shortened keys.
        /// </summary>
        [DataMember(Name = "FdsAllSymbols")]
        private bool? _fdsShowAllSymbols;
        public bool FdsShowAllSymbols
        {
            get
            {
                if (_fdsShowAllSymbols == null)
                    _fdsShowAllSymbols = DefaultFdsShowAllSymbols;

                return _fdsShowAllSymbols.Value;
            }

            set { _fdsShowAllSymbols = value; }
        }

        [DataMember(Name = "FdsMarketWatchSymbols")]
        private bool? _fdsShowMarketWatchSymbols;
        public bool FdsShowMarketWatchSymbols
        {
            get
            {
                if (_fdsShowMarketWatchSymbols == null)
                    _fdsShowMarketWatchSymbols = DefaultFdsShowMarketWatchSymbols;

                return _fdsShowMarketWatchSymbols.Value;
            }

            set { _fdsShowMarketWatchSymbols = value; }
        }

        [DataMember(Name = "FdsPortfolioSymbols")]
        private bool? _fdsShowPortfolioSymbols;
        public bool FdsShowPortfolioSymbols
        {
            get
            {
                if (_fdsShowPortfolioSymbols == null)
                    _fdsShowPortfolioSymbols = DefaultFdsShowPortfolioSymbols;

                return _fdsShowPortfolioSymbols.Value;
            }

            set { _fdsShowPortfolioSymbols = value; }
        }

        /// <summary>
        /// Does no work; each getter supplies its own default when its field is null.
        /// </summary>
        internal override void LoadDefaults()
        {
        }
    }
}
