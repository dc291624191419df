/*
 * Collects the plugin, symbol, timeframes, period, mode, account and trade emulation settings of a
 * backtest. The choices are the bots and indicators in the package storage and the terminal's
 * traded plus custom feed symbols. Selecting a plugin builds a new BacktesterPluginSetupViewModel
 * for it, which this class owns and disposes. The settings windows are only requested through
 * events; the account and emulation windows hand their copies back via UpdateAccountConfig and
 * UpdateAdvancedConfig. Each change that validation depends on goes through OnConfigChanged, which
 * refreshes ValidationError, its text and IsValid and raises ConfigChanged. FillConfig writes the
 * page into an AlgoBacktesterConfig, and Load puts one back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using DelegateCommand = DevExpress.Mvvm.DelegateCommand;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    /// <summary>
    /// The first page of the backtester: the tested plugin, symbol, timeframes, range, account
    /// and trade emulation. The plugin, account and emulation settings open in their own windows,
    /// which the dialog owns; this view model only raises the requests.
    /// </summary>
    public class BacktesterSetupPageViewModel : ViewModelBase
    {
        private readonly IController _controller;
        private readonly IAlgoPackageStorage _packageStorage;
        private readonly AlgoMappingCollectionInfo _mappings;
        private List<AlgoPluginInfo> _plugins = new List<AlgoPluginInfo>();
        private AlgoPluginInfo _selectedPlugin;
        /// <summary>
        /// Settings of the selected plugin; replaced and disposed whenever the selection changes,
        /// and null when nothing is selected.
        /// </summary>
        private BacktesterPluginSetupViewModel _pluginSetup;
        private List<ISymbolKey> _symbols = new List<ISymbolKey>();
        private ISymbolKey _mainSymbol;
        private AlgoTimeframe _mainTimeframe = AlgoTimeframe.M1;
        private AlgoTimeframe _modelTimeframe = AlgoTimeframe.M1;
        private AlgoBacktesterMode _mode = AlgoBacktesterMode.Server;
        /// <summary>
        /// The default period is the last seven days, up to today's local midnight.
        /// </summary>
        private DateTime _emulateFrom = DateTime.Today.AddDays(-7);
        private DateTime _emulateTo = DateTime.Today;
        private bool _isEnabled = true;

        public BacktesterSetupPageViewModel(IController controller, IAlgoPackageStorage packageStorage, AlgoMappingCollectionInfo mappings)
        {
            _controller = controller;
            _packageStorage = packageStorage;
            _mappings = mappings;

            // Starts from the terminal's own account when it is known. An empty currency or a
            // leverage of 0 or below keeps the default.
            var accountInfo = controller.GetAccountInfo();
            if (accountInfo != null)
            {
                // Cash and Net map to themselves and every other type becomes Gross, so the type
                // is always one the account window offers.
                AccountConfig.Type = accountInfo.AccountingType == AccountingType.Cash ? AccountingType.Cash : accountInfo.AccountingType == AccountingType.Net ? AccountingType.Net : AccountingType.Gross;
                if (!string.IsNullOrEmpty(accountInfo.BalanceCurrency))
                    AccountConfig.BalanceCurrency = accountInfo.BalanceCurrency;
                if (accountInfo.Leverage > 0)
                    AccountConfig.Leverage = accountInfo.Leverage;
            }

            OpenPluginSetupCommand = new DelegateCommand(OnOpenPluginSetupCommand);
            // Both settings windows get a clone, so the page's values change only when the dialog
            // hands a copy back.
            OpenAccountSettingsCommand = new DelegateCommand(() => OpenAccountSettingsEvent?.Invoke(AccountConfig.Clone()));
            OpenTradeEmulationSettingsCommand = new DelegateCommand(() => OpenTradeEmulationSettingsEvent?.Invoke(AdvancedConfig.Clone()));

            if (_packageStorage != null)
                _packageStorage.AlgoPluginUpdated += OnAlgoPluginUpdated;
            // Symbols are filled before plugins, because selecting the first plugin builds its
            // settings from MainSymbol and Symbols.
            UpdateSymbols();
            UpdatePlugins();
        }

        public event Action<BacktesterPluginSetupViewModel> OpenPluginSetupDialogEvent;

        public event Action ClosePluginSetupDialogEvent;

        public event Action<BacktesterAccountConfig> OpenAccountSettingsEvent;

        public event Action<BacktesterAdvancedCoreConfig> OpenTradeEmulationSettingsEvent;

        /// <summary>
        /// Raised whenever something the validity depends on changes.
        /// </summary>
        public event Action ConfigChanged;

        public List<AlgoPluginInfo> Plugins
        {
            get => _plugins;
            private set { _plugins = value; RaisePropertyChanged(nameof(Plugins)); }
        }

        /// <summary>
        /// A new plugin gets new settings; the window of the old ones is closed.
        /// </summary>
        public AlgoPluginInfo SelectedPlugin
        {
            get => _selectedPlugin;
            set
            {
                // Setting the same plugin again keeps its current settings.
                if (_selectedPlugin == value)
                    return;
                _selectedPlugin = value;
                RaisePropertyChanged(nameof(SelectedPlugin));
                // ResetPluginSetup also raises ConfigChanged.
                ResetPluginSetup();
            }
        }

        public BacktesterPluginSetupViewModel PluginSetup => _pluginSetup;

        public List<ISymbolKey> Symbols
        {
            get => _symbols;
            private set { _symbols = value; RaisePropertyChanged(nameof(Symbols)); }
        }

        public ISymbolKey MainSymbol
        {
            get => _mainSymbol;
            set { _mainSymbol = value; RaisePropertyChanged(nameof(MainSymbol)); OnConfigChanged(); }
        }

        /// <summary>
        /// Shared by the main and model timeframe lists; these are also the timeframes offered to
        /// the plugin's settings.
        /// </summary>
        private static readonly AlgoTimeframe[] _timeFrames =
        {
            AlgoTimeframe.S1, AlgoTimeframe.S10, AlgoTimeframe.M1, AlgoTimeframe.M5, AlgoTimeframe.M15, AlgoTimeframe.M30,
            AlgoTimeframe.H1, AlgoTimeframe.H4, AlgoTimeframe.D1, AlgoTimeframe.W1, AlgoTimeframe.MN1
        };

        public IReadOnlyList<AlgoTimeframe> AvailableTimeFrames => _timeFrames;

        /// <summary>
        /// The model can also be emulated tick by tick.
        /// </summary>
        public IReadOnlyList<AlgoTimeframe> AvailableModelTimeFrames { get; } = new[] { AlgoTimeframe.Ticks }.Concat(_timeFrames).ToArray();

        public IReadOnlyList<AlgoBacktesterMode> AvailableModes { get; } = new[] { AlgoBacktesterMode.Server, AlgoBacktesterMode.File, AlgoBacktesterMode.ShortHistory };

        public AlgoTimeframe MainTimeframe
        {
            get => _mainTimeframe;
            set { _mainTimeframe = value; RaisePropertyChanged(nameof(MainTimeframe)); OnConfigChanged(); }
        }

        public AlgoTimeframe ModelTimeframe
        {
            get => _modelTimeframe;
            set { _modelTimeframe = value; RaisePropertyChanged(nameof(ModelTimeframe)); OnConfigChanged(); }
        }

        public AlgoBacktesterMode Mode
        {
            get => _mode;
            // Mode takes no part in validation, so its setter does not raise ConfigChanged.
            set { _mode = value; RaisePropertyChanged(nameof(Mode)); }
        }

        public DateTime EmulateFrom
        {
            get => _emulateFrom;
            set { _emulateFrom = value; RaisePropertyChanged(nameof(EmulateFrom)); OnConfigChanged(); }
        }

        public DateTime EmulateTo
        {
            get => _emulateTo;
            set { _emulateTo = value; RaisePropertyChanged(nameof(EmulateTo)); OnConfigChanged(); }
        }

        public BacktesterAccountConfig AccountConfig { get; } = new BacktesterAccountConfig();

        public BacktesterAdvancedCoreConfig AdvancedConfig { get; } = new BacktesterAdvancedCoreConfig();

        /// <summary>
        /// False while a backtest runs, so nothing changes under it.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set { _isEnabled = value; RaisePropertyChanged(nameof(IsEnabled)); }
        }

        /// <summary>
        /// The resource key of the first thing that keeps the backtest from starting, or null.
        /// </summary>
        public string ValidationError
        {
            get
            {
                // Checks run in this order and the first failure wins: with no symbol and From
                // after To, the key is backtesterNoSymbol.
                if (SelectedPlugin == null)
                    return "backtesterNoPlugin";
                if (PluginSetup == null || !PluginSetup.IsValid)
                    return "backtesterInvalidPluginSetup";
                if (MainSymbol == null)
                    return "backtesterNoSymbol";
                // An empty period counts as invalid: From equal to To fails as well.
                if (EmulateFrom >= EmulateTo)
                    return "backtesterInvalidPeriod";
                if (!AccountConfig.IsValid)
                    return "backtesterInvalidAccount";
                if (!AdvancedConfig.IsValid)
                    return "backtesterInvalidTradeEmulation";
                return null;
            }
        }

        public bool IsValid => ValidationError == null;

        /// <summary>
        /// The text is looked up on each read, so a language change only needs this property raised
        /// again.
        /// </summary>
        public string ValidationErrorText => ValidationError == null ? null : LocalizeDictionary.GetLocalizedString("Strings", ValidationError, null);

        public DelegateCommand OpenPluginSetupCommand { get; }

        public DelegateCommand OpenAccountSettingsCommand { get; }

        public DelegateCommand OpenTradeEmulationSettingsCommand { get; }

        public void UpdateAccountConfig(BacktesterAccountConfig config)
        {
            // The window's copy is copied into the page's own instance, so bindings to
            // AccountConfig stay on the same object.
            AccountConfig.Load(config);
            OnConfigChanged();
        }

        public void UpdateAdvancedConfig(BacktesterAdvancedCoreConfig config)
        {
            AdvancedConfig.Load(config);
            OnConfigChanged();
        }

        /// <summary>
        /// Writes the page into a backtester config. The main symbol is emulated from its own feed
        /// (online or custom) at the model timeframe; the trade server part holds that symbol and
        /// the currencies the terminal knows.
        /// </summary>
        public void FillConfig(AlgoBacktesterConfig config)
        {
            // MainSymbol must be set, which IsValid ensures.
            config.Core.Mode = Mode;
            config.Core.EmulateFrom = EmulateFrom;
            config.Core.EmulateTo = EmulateTo;
            config.Core.MainSymbol = MainSymbol.Name;
            config.Core.MainTimeframe = MainTimeframe;
            config.Core.ModelTimeframe = ModelTimeframe;
            // Only the main symbol gets a feed: ticks are read without a price type, bars from bid
            // prices. Example: model timeframe M5 on an online symbol gives a key with that name,
            // M5, Bid and the online origin.
            config.Core.FeedConfig = new Dictionary<string, IFeedSeriesKey>
            {
                [MainSymbol.Name] = new FeedSeriesKey(MainSymbol.Name, ModelTimeframe, ModelTimeframe == AlgoTimeframe.Ticks ? (PriceType?)null : PriceType.Bid, MainSymbol.Origin)
            };
            AdvancedConfig.Save(config.Core.Advanced);
            AccountConfig.Save(config.Account);

            // Online symbols are looked up by unique name among the traded symbols, and others in
            // the feed storage catalog by name and origin; when the lookup finds nothing, the
            // trade server gets no symbols.
            var symbol = MainSymbol.Origin == AlgoSymbolOrigin.Online ? _controller.GetTradedSymbolsCollection(false).FirstOrDefault(s => s.UniqueName == MainSymbol.Name) : _controller.GetFeedStorageCatalog().GetSymbol(MainSymbol.Name, MainSymbol.Origin)?.Info;
            config.TradeServer.Symbols = symbol == null ? new Dictionary<string, Symbol>() : new Dictionary<string, Symbol> { [MainSymbol.Name] = symbol };
            // Currencies are copied from the market watch, or left empty when it has none.
            config.TradeServer.Currencies = new Dictionary<string, Currency>(_controller.GetMarketWatchCurrenciesCollection() ?? new Dictionary<string, Currency>());

            // The package path is null when no plugin is selected or its package is not in the
            // storage.
            config.Env.PackagePath = GetPackagePath(SelectedPlugin);
            config.Env.FeedCachePath = Config.FeedCacheDirectory;
            config.Env.CustomFeedCachePath = Config.CustomFeedCacheDirectory;
            config.Env.WorkingFolderPath = Config.BacktestResultsDirectory;

            // The tested plugin runs on the page's symbol and timeframes, whatever its own
            // settings were made with.
            var pluginConfig = PluginSetup?.Config;
            if (pluginConfig != null)
            {
                pluginConfig.MainSymbol = MainSymbol.ToSymbolConfig();
                pluginConfig.Timeframe = MainTimeframe;
                pluginConfig.ModelTimeframe = ModelTimeframe;
            }
            // With no plugin settings, a null plugin config is passed on.
            config.SetPluginConfig(pluginConfig);
        }

        /// <summary>
        /// Puts a saved config back on the page. A plugin the storage no longer has is not
        /// selected, and its settings are lost.
        /// </summary>
        public void Load(AlgoBacktesterConfig config)
        {
            Mode = config.Core.Mode;
            EmulateFrom = config.Core.EmulateFrom;
            EmulateTo = config.Core.EmulateTo;
            MainTimeframe = config.Core.MainTimeframe;
            ModelTimeframe = config.Core.ModelTimeframe;
            // The saved feed entry of the main symbol gives its origin; without one, the symbol is
            // taken as online.
            var feedKey = config.Core.MainSymbol == null ? null : config.Core.FeedConfig?.GetValueOrDefault(config.Core.MainSymbol);
            // A symbol the terminal no longer lists leaves MainSymbol null, which validation then
            // reports.
            MainSymbol = Symbols.FirstOrDefault(s => s.Name == config.Core.MainSymbol && s.Origin == (feedKey?.Origin ?? AlgoSymbolOrigin.Online));
            AdvancedConfig.Load(config.Core.Advanced);
            AccountConfig.Load(config.Account);

            var key = config.PluginConfig?.Key;
            // Selecting the plugin first builds fresh default settings for it, which the next line
            // overwrites with the saved ones; if the same plugin was already selected, the saved
            // ones go into its existing settings.
            SelectedPlugin = key == null ? null : Plugins.FirstOrDefault(p => key.Equals(p.Key));
            PluginSetup?.Load(config.PluginConfig);
            // The account and emulation loads do not raise ConfigChanged themselves; this call
            // covers them.
            OnConfigChanged();
        }

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(ValidationErrorText));
            PluginSetup?.UpdateLanguage();
        }

        protected override void OnDispose()
        {
            if (_packageStorage != null)
                _packageStorage.AlgoPluginUpdated -= OnAlgoPluginUpdated;
            DisposePluginSetup();
            base.OnDispose();
        }

        private string GetPackagePath(AlgoPluginInfo plugin)
        {
            if (plugin?.Key?.PackageId == null || _packageStorage == null)
                return null;
            return _packageStorage.Packages.TryGetValue(plugin.Key.PackageId, out var package) ? package.Identity?.FilePath : null;
        }

        private void UpdateSymbols()
        {
            // Traded symbols count as online, while custom feed symbols keep their own origin; the
            // joined list is sorted with the keys' default ordering.
            Symbols = _controller.GetTradedSymbolsCollection(false).Select(s => (ISymbolKey)new FeedStorageSymbolKey(s.UniqueName, AlgoSymbolOrigin.Online))
                .Concat(_controller.GetFeedStorageCatalog().CustomCollection.Symbols.Select(s => new FeedStorageSymbolKey(s.Name, s.Origin)))
                .OrderBy(s => s).ToList();
            // The selection survives when the new list still contains it; otherwise the first
            // symbol is taken, or null for an empty list.
            if (MainSymbol == null || !Symbols.Contains(MainSymbol))
                MainSymbol = Symbols.FirstOrDefault();
        }

        /// <summary>
        /// Bots and indicators can be tested; the selection survives a refresh when its plugin is
        /// still there.
        /// </summary>
        private void UpdatePlugins()
        {
            // With no storage or no plugin table, the list is empty. Plugins without a descriptor
            // are left out, and the rest are sorted by display name.
            var plugins = _packageStorage?.Plugins?.Values
                .Where(p => p.Descriptor != null && (p.Descriptor.Type == AlgoPluginType.TradeBot || p.Descriptor.Type == AlgoPluginType.Indicator))
                .OrderBy(p => p.Descriptor.DisplayName)
                .ToList() ?? new List<AlgoPluginInfo>();
            var selectedKey = SelectedPlugin?.Key;
            Plugins = plugins;
            // Example: if the selected plugin's key is still in the new list, that entry is
            // selected again. If it vanished, or nothing was selected, the first plugin is taken,
            // or null when the list is empty.
            SelectedPlugin = (selectedKey == null ? null : plugins.FirstOrDefault(p => selectedKey.Equals(p.Key))) ?? plugins.FirstOrDefault();
        }

        private void ResetPluginSetup()
        {
            // The open settings window is closed before its view model is disposed.
            ClosePluginSetupDialogEvent?.Invoke();
            DisposePluginSetup();

            if (SelectedPlugin != null)
            {
                // The plugin's settings are built around the page's current main symbol and
                // timeframe and are offered every symbol of the page.
                var defaultSymbol = MainSymbol.ToSymbolConfig();
                var context = new AlgoSetupContextInfo { DefaultTimeFrame = MainTimeframe, DefaultSymbol = defaultSymbol, DefaultMapping = _mappings?.DefaultBarToBarMapping?.Key };
                var account = new AlgoAccountMetadataInfo { Symbols = Symbols.Select(s => s.ToSymbolConfig()).ToList(), DefaultSymbol = defaultSymbol };
                var api = new AlgoApiMetadataInfo
                {
                    TimeFrames = AvailableTimeFrames.ToList(),
                    LineStyles = Enum.GetValues(typeof(AlgoLineStyle)).Cast<AlgoLineStyle>().ToList(),
                    Thicknesses = new List<int> { 1, 2, 3, 4, 5 },
                    MarkerSizes = Enum.GetValues(typeof(AlgoMarkerSize)).Cast<AlgoMarkerSize>().ToList(),
                };
                // Without mappings, an empty collection is passed.
                _pluginSetup = new BacktesterPluginSetupViewModel(SelectedPlugin, new AlgoSetupMetadata(api, _mappings ?? new AlgoMappingCollectionInfo(), account, context));
                // OK or Load in the plugin settings then revalidates the page.
                _pluginSetup.ConfigChanged += OnConfigChanged;
            }

            // Raised even when no plugin is selected, so the view drops the old settings.
            RaisePropertyChanged(nameof(PluginSetup));
            OnConfigChanged();
        }

        private void DisposePluginSetup()
        {
            if (_pluginSetup != null)
            {
                // Detached before disposing, so the old settings can no longer revalidate the
                // page.
                _pluginSetup.ConfigChanged -= OnConfigChanged;
                _pluginSetup.Dispose();
                _pluginSetup = null;
            }
        }

        private void OnOpenPluginSetupCommand()
        {
            if (PluginSetup != null)
                OpenPluginSetupDialogEvent?.Invoke(PluginSetup);
        }

        private void OnAlgoPluginUpdated(ItemsUpdatedEventArgs<AlgoPluginInfo> e)
        {
            // The list is rebuilt on the UI dispatcher, queued after the storage's event; without
            // an application nothing is rebuilt.
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(UpdatePlugins));
        }

        private void OnConfigChanged()
        {
            RaisePropertyChanged(nameof(ValidationError));
            RaisePropertyChanged(nameof(ValidationErrorText));
            RaisePropertyChanged(nameof(IsValid));
            // The dialog listens to this event to re-query its commands.
            ConfigChanged?.Invoke();
        }
    }
}
