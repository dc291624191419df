/*
 * Holds the terminal's settings as one object built from section objects. Most sections are
 * written to Settings.xml through data-contract serialization, and some of the rest are read from
 * and written to files of their own. The constructor, or LoadDefaults after a file load, makes
 * sure every section exists. LoadExtras then fills the file-backed sections from paths supplied by
 * the static half of the class, and SaveExtras, SaveDefaultShapes and the Save...Profile methods
 * write them back. Language and culture are checked or applied when assigned. Start-at-login lives
 * in the Windows registry, and the certificate flags are held only in memory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Common.Exceptions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Profiles;
using Microsoft.Win32;
using WPFLocalizeExtension.Engine;
using System.Windows;
using System.Threading;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public partial class Config : BaseConfig
    {
        #region Configs

        /// <summary>
        /// The DataMember Name and Order values fix the element names and their order in
        /// Settings.xml. Renaming a field keeps old files readable, but changing a Name does not:
        /// that section then comes back null and LoadDefaults recreates it.
        /// </summary>
        [DataMember(Name = "Trading", Order = 0)]
        private TradingConfig _trading;

        [DataMember(Name = "TradingState", Order = 1)]
        private TradingStateConfig _tradingState;

        [DataMember(Name = "Connection", Order = 2)]
        private ConnectionConfig _connection;

        [DataMember(Name = "Quotes", Order = 3)]
        private QuotesConfig _quotes;

        [DataMember(Name = "Explorer", Order = 4)]
        private ExplorerConfig _explorer;

        [DataMember(Name = "ToolBox", Order = 5)]
        private ToolboxConfig _toolBox;

        [DataMember(Name = "Updates", Order = 6)]
        private UpdatesConfig _updates;

        [DataMember(Name = "Window", Order = 7)]
        private WindowConfig _window;

        [DataMember(Name = "ToolBars", Order = 8)]
        private ToolBarsConfig _toolBars;

        [DataMember(Name = "StatusBar", Order = 9)]
        private StatusBarConfig _statusBar;

        [DataMember(Name = "Chart", Order = 10)]
        private ChartConfig _chart;

        [DataMember(Name = "Profile", Order = 11)]
        private ProfileConfig _profile;

        /// <summary>
        /// Stored as the display key used by LanguageItems, such as "German", not as a culture
        /// code.
        /// </summary>
        [DataMember(Name = "Language", Order = 12)]
        private string _language;

        [DataMember(Name = "Sounds", Order = 13)]
        private SoundsConfig _sounds;

        [DataMember(Name = "History", Order = 14)]
        private HistoryConfig _history;

        /// <summary>
        /// Has no DataMember, so it is not part of Settings.xml; LoadSymbols fills it from
        /// SymbolsFile and SaveSymbolsProfile writes it back there.
        /// </summary>
        private SymbolsConfig _symbolsConfig;

        [DataMember(Name = "Alerts", Order = 16)]
        private AlertsConfig _alertsConfig;

        /// <summary>
        /// Not serialized with Config; LoadDefaultsSymbols fills it only when DefaultSymbolsFile
        /// exists.
        /// </summary>
        private DefaultSymbolsConfig _defaultSymbolsConfig;

        [DataMember(Name = "News", Order = 19)]
        private NewsConfig _newsConfig;

        [DataMember(Name = "Objects", Order = 20)]
        public ObjectsConfig _objects;

        [DataMember(Name = "Miscellaneous", Order = 21)]
        public MiscellaneousConfig _miscellaneousConfig;

        [DataMember(Name = "Theme", Order = 22)]
        public ThemeConfig _themeConfig;

        [DataMember(Name = "Email", Order = 23)]
        private EmailConfig _emailConfig;

        [DataMember(Name = "Telegram", Order = 24)]
        private TelegramConfig _telegramConfig;

        [DataMember(Name = "ClockPanel", Order = 25)]
        private ClockPanelConfig _clockPanelConfig;

        [DataMember(Name = "AlgoConfig", Order = 26)]
        private AlgoConfig _algoConfig;

        /// <summary>
        /// Not serialized with Config; it is loaded from and saved to AssetLogosConfigFile.
        /// </summary>
        private AssetLogosConfig _assetLogosConfig;

        /// <summary>
        /// Not serialized with Config; it is loaded from and saved to DefaultShapesFile, and only
        /// loaded when that file exists.
        /// </summary>
        private DefaultShapesConfig _defaultShapesConfig;

        /// <summary>
        /// Nullable so a file without this element can be told apart from one holding false. After
        /// a successful read, OnSuccesfulRestore turns null into true. A new Config reaches
        /// LoadDefaults with null and gets false.
        /// </summary>
        [DataMember(Name = "IsDefaultSettingsApplied", Order = 27)]
        private bool? _isDefaultSettingsApplied;

        [DataMember(Name = "DeletedCharts", Order = 28)]
        public DeletedChartsConfig _deletedChartsConfig;

        /// <summary>
        /// Public and not serialized; it is created by the constructor or LoadDefaults, and
        /// LoadDefaults makes no LoadDefaults call on it.
        /// </summary>
        public DebugConfig _debug;

        /// <summary>
        /// Built by GetLanguages; the Language property accepts only its keys.
        /// </summary>
        private Dictionary<string, LanguageItem> _languageItems;

        private System.Globalization.CultureInfo _currentCulture;

        public HistoryConfig History => _history;

        public TradingConfig Trading => _trading;

        public TradingStateConfig TradingState => _tradingState;

        public ConnectionConfig Connection => _connection;

        public QuotesConfig Quotes => _quotes;

        public ExplorerConfig Explorer => _explorer;

        public ToolboxConfig ToolBox => _toolBox;

        public UpdatesConfig Updates => _updates;

        public ObjectsConfig Objects => _objects;

        public DebugConfig Debug => _debug;

        public WindowConfig Window => _window;

        public ToolBarsConfig ToolBars => _toolBars;

        public StatusBarConfig StatusBar => _statusBar;

        public ChartConfig Chart => _chart;

        public ProfileConfig Profile => _profile;

        public SymbolsConfig SymbolsConfig => _symbolsConfig;

        public AlertsConfig AlertsConfig => _alertsConfig;

        public EmailConfig EmailConfig => _emailConfig;

        public TelegramConfig TelegramConfig => _telegramConfig;

        public DefaultSymbolsConfig DefaultSymbolsConfig => _defaultSymbolsConfig;

        public DefaultShapesConfig DefaultShapesConfig => _defaultShapesConfig;
        
        public NewsConfig NewsConfig => _newsConfig;

        public MiscellaneousConfig MiscellaneousConfig => _miscellaneousConfig;

        public ThemeConfig ThemeConfig => _themeConfig;

        public ClockPanelConfig ClockPanelConfig => _clockPanelConfig;

        public AlgoConfig AlgoConfig => _algoConfig;

        public AssetLogosConfig AssetLogosConfig => _assetLogosConfig;

        #endregion Configs

        #region Properties
        
        /// <summary>
        /// Both directions fall back to "English". A stored name that is empty or not a key of
        /// LanguageItems reads as "English", and an assigned name outside the keys, for example
        /// "Italian", is stored as "English".
        /// </summary>
        public string Language
        {
            get => !string.IsNullOrEmpty(_language) && _languageItems.ContainsKey(_language) ? _language : "English";
            set => _language = _languageItems.ContainsKey(value) ? value : "English";
        }

        public Dictionary<string, LanguageItem> LanguageItems => _languageItems;

        public System.Globalization.CultureInfo CurrentCulture
        {
            get => _currentCulture;
            // Changes the culture object it is given, so value must be writable, such as one made
            // with new CultureInfo(name); a read-only instance makes the format assignments throw.
            set
            {
                _currentCulture = value;
                CalendarUtilities.ChangeCalendar(_currentCulture, new System.Globalization.GregorianCalendar());
                // A space as group separator and the invariant "." as decimal point mean that
                // 1234567.891 formatted with "N2" gives "1 234 567.89", whatever the language.
                _currentCulture.NumberFormat.NumberGroupSeparator = NumberGroupSeparator;
                _currentCulture.NumberFormat.NumberDecimalSeparator = System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
                _currentCulture.NumberFormat.PercentGroupSeparator = PercentGroupSeparator;
                _currentCulture.NumberFormat.PercentDecimalSeparator = System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
                // Pattern 1 places the percent sign right after the number with no space, so 0.125
                // with "P1" gives "12.5%" and -0.125 gives "-12.5%".
                _currentCulture.NumberFormat.PercentPositivePattern = PercentPattern;
                _currentCulture.NumberFormat.PercentNegativePattern = PercentPattern;
                _currentCulture.DateTimeFormat.DateSeparator = ".";
                _currentCulture.DateTimeFormat.TimeSeparator = ":";

                // The calling thread is switched directly; the DefaultThread values below set the
                // application-wide default cultures for other threads.
                Thread.CurrentThread.CurrentCulture = _currentCulture;
                Thread.CurrentThread.CurrentUICulture = _currentCulture;

                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = _currentCulture;
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = _currentCulture;
            }
        }

        public SoundsConfig Sounds => _sounds;

        public bool IsDefaultSettingsApplied
        {
            // A null flag reads as false.
            get => _isDefaultSettingsApplied == true;
            set => _isDefaultSettingsApplied = value;
        }

        public DeletedChartsConfig DeletedChartsConfig => _deletedChartsConfig;

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Builds every section so a new Config is usable before LoadDefaults runs; the profile
        /// section receives the current profile folder and default profile file from the static
        /// half of the class.
        /// </summary>
        public Config()
        {
            _trading = new TradingConfig();
            _tradingState = new TradingStateConfig();
            _connection = new ConnectionConfig();
            _quotes = new QuotesConfig();
            _explorer = new ExplorerConfig();
            _toolBox = new ToolboxConfig();
            _updates = new UpdatesConfig();
            _debug = new DebugConfig();
            _objects = new ObjectsConfig();
            _window = new WindowConfig();
            _toolBars = new ToolBarsConfig();
            _statusBar = new StatusBarConfig();
            _chart = new ChartConfig();
            _profile = new ProfileConfig(ProfileDirectory, DefaultProfileFile);
            _languageItems = GetLanguages();
            _sounds = new SoundsConfig();
            _history = new HistoryConfig();
            _symbolsConfig = new SymbolsConfig();
            _alertsConfig = new AlertsConfig();
            _emailConfig = new EmailConfig();
            _telegramConfig = new TelegramConfig();
            _defaultSymbolsConfig = new DefaultSymbolsConfig();
            _newsConfig = new NewsConfig();
            _miscellaneousConfig = new MiscellaneousConfig();
            _themeConfig = new ThemeConfig();
            _clockPanelConfig = new ClockPanelConfig();
            _algoConfig = new AlgoConfig();
            _assetLogosConfig = new AssetLogosConfig();
            _defaultShapesConfig = new DefaultShapesConfig();
            _deletedChartsConfig = new DeletedChartsConfig();
        }

        #endregion Constructor

        #region Methods

        public void LoadConnection() =>
            _connection.LoadAccountsTradeServers(AccountsFile, DefaultTradeServersFilePath, TradeServersFile);

        public void LoadProfile() => _profile.LoadCurrentProfile();

        /// <summary>
        /// Fills the sections kept in files of their own, in this order. An exception stops the
        /// steps after it, and Load, its caller in this class, swallows that exception, so the
        /// later sections keep whatever they already held.
        /// </summary>
        public void LoadExtras()
        {
            LoadConnection();
            LoadProfile();
            LoadSymbols();
            LoadAlerts();
            LoadDefaultsSymbols();
            LoadFavoriteNews();
            LoadAlgoServers();
            LoadAssetsLogosConfig();
            LoadDefaultShapes();
        }

        public void LoadSymbols() => _symbolsConfig.LoadSymbols(SymbolsFile);

        public void LoadAlerts() => _alertsConfig.LoadAlerts(AlertsFile);

        /// <summary>
        /// Only this method, LoadFavoriteNews and LoadDefaultShapes check for the file first; the
        /// other loaders pass the path on whether or not it exists.
        /// </summary>
        public void LoadDefaultsSymbols()
        {
            if (File.Exists(DefaultSymbolsFile))
                _defaultSymbolsConfig.LoadSymbols(DefaultSymbolsFile);
        }

        public void LoadFavoriteNews()
        {
            if (File.Exists(FavoriteNewsFile))
                _newsConfig.LoadFavoriteNews(FavoriteNewsFile);
        }

        public void LoadAlgoServers() => _algoConfig.LoadAlgoServers(AlgoConfigFile);

        public void LoadAssetsLogosConfig() => _assetLogosConfig.LoadAssetsStorage(AssetLogosConfigFile);

        public void LoadDefaultShapes()
        {
            if (File.Exists(DefaultShapesFile))
                _defaultShapesConfig.LoadDefaultShapes(DefaultShapesFile);
        }

        public void SaveConnection() =>
            _connection.SaveAccountsTradeServers(AccountsFile, DefaultTradeServersFilePath, TradeServersFile);

        public void SaveAlgoServers() => _algoConfig.SaveAlgoServers(AlgoConfigFile);

        public void SaveAssetsLogosConfig() => _assetLogosConfig.SaveAssetsStorage(AssetLogosConfigFile);

        public void SaveSymbolsProfile(SymbolsProfile symbolsProfile) =>
            _symbolsConfig.SaveSymbolsProfile(symbolsProfile, SymbolsFile);

        public void SaveAlertsProfile(AlertsProfile alertsProfile) => _alertsConfig.SaveAlertsProfile(alertsProfile, AlertsFile);

        public void UpdateAlertsProfiles(Func<AlertsProfile, bool> updateHandler) =>
            _alertsConfig.UpdateAlertsProfiles(updateHandler, AlertsFile);

        public void SaveFavoriteNewsProfile(FavoriteNewsProfile favoriteNewsProfile) =>
            _newsConfig.SaveFavoriteNews(favoriteNewsProfile, FavoriteNewsFile);

        public void SaveDefaultShapes() => _defaultShapesConfig.SaveDefaultShapes(DefaultShapesFile);

        /// <summary>
        /// Writes back only the connection and algo server files; the other file-backed sections
        /// are written by their own Save methods as they change.
        /// </summary>
        public void SaveExtras()
        {
            SaveConnection();
            SaveAlgoServers();
        }

        /// <summary>
        /// Runs after deserialization, when a section missing from the file, or one not serialized
        /// at all, may be null. Each null field gets a new object before the sections' own
        /// LoadDefaults calls, so those calls never reach a null field.
        /// </summary>
        internal override void LoadDefaults()
        {
            base.LoadDefaults();

            _trading ??= new TradingConfig();
            _tradingState ??= new TradingStateConfig();
            _connection ??= new ConnectionConfig();
            _quotes ??= new QuotesConfig();
            _explorer ??= new ExplorerConfig();
            _toolBox ??= new ToolboxConfig();
            _updates ??= new UpdatesConfig();
            _debug ??= new DebugConfig();
            _objects ??= new ObjectsConfig();
            _window ??= new WindowConfig();
            _toolBars ??= new ToolBarsConfig();
            _statusBar ??= new StatusBarConfig();
            _chart ??= new ChartConfig();
            _history ??= new HistoryConfig();
            _clockPanelConfig ??= new ClockPanelConfig();

            // An existing profile section is pointed at the current ProfileDirectory before
            // LoadProfileNames, so the names are read from the data folder in effect now. It is
            // then given the current default profile file.
            if (_profile == null)
            {
                _profile = new ProfileConfig(ProfileDirectory, DefaultProfileFile);
            }
            else
            {
                _profile.ProfileDirectory = ProfileDirectory;
                _profile.LoadProfileNames();
                _profile.DefaultProfileFile = DefaultProfileFile;
            }

            if (_languageItems == null)
                _languageItems = GetLanguages();

            _sounds ??= new SoundsConfig();
            _symbolsConfig ??= new SymbolsConfig();
            _alertsConfig ??= new AlertsConfig();
            _emailConfig ??= new EmailConfig();
            _telegramConfig ??= new TelegramConfig();
            _defaultSymbolsConfig ??= new DefaultSymbolsConfig();
            _newsConfig ??= new NewsConfig();
            _miscellaneousConfig ??= new MiscellaneousConfig();
            _themeConfig ??= new ThemeConfig();
            _algoConfig ??= new AlgoConfig();
            _assetLogosConfig ??= new AssetLogosConfig();
            _defaultShapesConfig ??= new DefaultShapesConfig();
            // Stays true if OnSuccesfulRestore already set it; only a flag that is still null
            // becomes false.
            _isDefaultSettingsApplied ??= false;
            _deletedChartsConfig ??= new DeletedChartsConfig();

            _trading.LoadDefaults();
            _tradingState.LoadDefaults();
            _connection.LoadDefaults();
            _quotes.LoadDefaults();
            _explorer.LoadDefaults();
            _toolBox.LoadDefaults();
            _updates.LoadDefaults();
            _window.LoadDefaults();
            _toolBars.LoadDefaults();
            _statusBar.LoadDefaults();
            _chart.LoadDefaults();
            _profile.LoadDefaults();
            _sounds.LoadDefaults();
            _history.LoadDefaults();
            _symbolsConfig.LoadDefaults();
            _alertsConfig.LoadDefaults();
            _emailConfig.LoadDefaults();
            _defaultSymbolsConfig.LoadDefaults();
            _newsConfig.LoadDefaults();
            _miscellaneousConfig.LoadDefaults();
            _algoConfig.LoadDefaults();
            _assetLogosConfig.LoadDefaults();
            _defaultShapesConfig.LoadDefaults();
        }

        /// <summary>
        /// Beyond the base reset, only the connection section is asked to restore its defaults.
        /// </summary>
        internal override void RestoreDefaults()
        {
            base.RestoreDefaults();
            _connection.RestoreDefaults();
        }

        /// <summary>
        /// Load calls this right after a successful read of Settings.xml. It marks the defaults as
        /// applied only when the file held no value for the flag, and a stored true or false is
        /// kept as it is.
        /// </summary>
        internal void OnSuccesfulRestore()
        {
            _isDefaultSettingsApplied ??= true;
        }

        private const string _rkAppPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private const string _appName = @"ZalraVoTerminal";

        /// <summary>
        /// Kept in the current user's Windows Run registry key under the _appName value, not in
        /// Settings.xml. The setter writes the running executable's path there or removes the
        /// value. Removing a value that is absent does not throw, because DeleteValue is passed
        /// false.
        /// </summary>
        public bool IsRunAtStartup
        {
            get=>Registry.CurrentUser.OpenSubKey(_rkAppPath, true)?.GetValue(_appName) != null;
            set
            {
                var key = Registry.CurrentUser.OpenSubKey(_rkAppPath, true);
                if (value)
                {
                    string path = Process.GetCurrentProcess().MainModule.FileName;
                    key.SetValue(_appName, path);
                }
                else
                    key.DeleteValue(_appName, false);
            }
        }

        /// <summary>
        /// A plain property with no DataMember, so it is not written to Settings.xml and lasts only
        /// for the current run.
        /// </summary>
        public bool IsCheckCertificates { get; set; }

        /// <summary>
        /// Declared volatile so that a value written on one thread is seen by reads on other
        /// threads without a lock.
        /// </summary>
        private volatile bool _isProceedAfterSslValidationFailed;

        public bool IsProceedAfterSslValidationFailed { get => _isProceedAfterSslValidationFailed; set => _isProceedAfterSslValidationFailed = value; }

        #endregion Methods
    }

}
