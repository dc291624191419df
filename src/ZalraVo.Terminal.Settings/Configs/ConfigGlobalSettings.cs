/*
 * Supplies the static side of Config: the single shared instance, every folder and file path the
 * terminal uses, and helpers that read or store per-server trading choices through that instance.
 * Paths are built from three roots. DataFolder holds user data, and is the install folder in
 * portable mode or when no user path is usable. ApplicationDirectory holds shipped files, and My
 * Documents holds the shared algo repository. The static constructor first creates or write-tests
 * each data folder, ending the process through AppExitOnError if one fails. It then calls Reload,
 * which reads Settings.xml, fills defaults and the extra files, and sets process-wide values from
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Exceptions;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Profiles;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Settings.Configs
{
    public partial class Config
    {
        #region Properties

        /// <summary>
        /// Set by Reload, which the static constructor calls, so Instance normally returns the
        /// loaded config; the ??= in Instance builds a bare Config only while _config is null.
        /// </summary>
        private static Config _config;

        public static Config Instance => _config ??= new Config();

        /// <summary>
        /// These three values feed the CurrentCulture setter: a space between thousands groups, no
        /// grouping in percentages, and percent pattern 1.
        /// </summary>
        public static string NumberGroupSeparator => " ";

        public static string PercentGroupSeparator => "";

        public static int PercentPattern => 1;

        public static bool IsWineDetected { get; set; }

        public static string ApplicationTitle { get; set; }

        private static string _dataFolder;

        /// <summary>
        /// Computed on first read and then cached. In portable mode it is the install folder.
        /// Otherwise it is the user data path when one is given and usable, and the install folder
        /// again when it is not.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                if (!string.IsNullOrEmpty(_dataFolder))
                    return _dataFolder;

                if (AppDataLoader.Instance.IsPortable)
                {
                    _dataFolder = ApplicationDirectory;
                }
                else
                {
                    _dataFolder = AppDataLoader.Instance.UserDataPath;

                    // An empty user path falls back to the install folder without touching the
                    // disk.
                    if (string.IsNullOrEmpty(_dataFolder))
                    {
                        _dataFolder = ApplicationDirectory;
                    }
                    else
                    {
                        // InitDirectory creates or write-tests the folder and ends the process on
                        // failure, unless an exit is already under way. The existence check that
                        // follows is the fallback for that case.
                        InitDirectory(_dataFolder);
                        if (!Directory.Exists(_dataFolder))
                        {
                            _dataFolder = ApplicationDirectory;
                        }
                    }
                }
                return _dataFolder;
            }
        }

        private static string _applicationDirectory;

        public static string ApplicationDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(_applicationDirectory))
                    return _applicationDirectory;

                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // Without an entry assembly, empty is returned and nothing is cached, so later
                // reads try again. Paths combined with an empty root are relative to the current
                // directory.
                if (entryAssembly == null)
                    return string.Empty;

                _applicationDirectory = Path.GetDirectoryName(entryAssembly.Location);

                return _applicationDirectory;
            }
        }

        private static string _myDocumentsDirectory;

        public static string MyDocumentsDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(_myDocumentsDirectory))
                    return _myDocumentsDirectory;

                // Cached after the first read, so the Documents location is resolved once per run.
                _myDocumentsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

                return _myDocumentsDirectory;
            }
        }

        public static readonly string _updaterDirectoryStr = @"Updater";

        /// <summary>
        /// Built on the install folder, so it does not move with DataFolder.
        /// </summary>
        public static string UpdaterDirectory => Path.Combine(ApplicationDirectory, _updaterDirectoryStr);

        public static readonly string _updateAgentFileName = @"ZalraVo.Update.UpdateAgent.exe";
        public static string UpdateAgentFilePath => Path.Combine(UpdaterDirectory, _updateAgentFileName);

        /// <summary>
        /// The relative form, "Updater" joined with the agent file name, is for callers that
        /// resolve it against a base folder of their own.
        /// </summary>
        public static string UpdateAgentRelativeFilePath => Path.Combine(_updaterDirectoryStr, _updateAgentFileName);

        #region Config

        private static readonly string _configDirectoryStr = @"Config";
        private static readonly string _oldConfigFileNameStr = @"SeldaLinTrader.Settings.xml";
        private static readonly string _configFileNameStr = @"Settings.xml";
        private static readonly string _tradeServersFileNameStr = "TradeServers.xml";
        private static readonly string _accountsFileNameStr = "Accounts.xml";
        /// <summary>
        /// The root for most saved settings. Many file paths below hang off it, so they all move
        /// with DataFolder.
        /// </summary>
        public static string ConfigDirectory => Path.Combine(DataFolder, _configDirectoryStr);

        #endregion Config

        #region Grid layouts

        /// <summary>
        /// The per-grid constants end in "GridLayout.xml", while the by-name helpers append only
        /// this postfix. The grid name "AlertsGrid" therefore gives the same file as
        /// AlertsGridLayoutFilePath.
        /// </summary>
        private const string _gridLayoutsPostfix = "Layout.xml";
        private const string _gridLayoutsDirectoryStr = "GridLayouts";
        /// <summary>
        /// Prefix for the default layout kept beside each user layout: "Default" plus
        /// "AlertsGridLayout.xml" gives "DefaultAlertsGridLayout.xml" in the same folder.
        /// </summary>
        private const string _defaultLayoutPrefix = "Default";
        private const string _alertsGridLayoutFileName = "AlertsGridLayout.xml";
        private const string _algoServerAlertsGridLayoutFileName = "AlgoServerAlertsGridLayout.xml";
        private const string _cashOrdersGridLayoutFileName = "CashOrdersGridLayout.xml";
        private const string _cashStrategyOrdersGridLayoutFileName = "CashStrategyOrdersGridLayout.xml";
        private const string _grossOrdersGridLayoutFileName = "GrossOrdersGridLayout.xml";
        private const string _grossStrategyOrdersGridLayoutFileName = "GrossStrategyOrdersGridLayout.xml";
        private const string _netOrdersGridLayoutFileName = "NetOrdersGridLayout.xml";
        private const string _netStrategyOrdersGridLayoutFileName = "NetStrategyOrdersGridLayout.xml";
        private const string _liveNewsGridLayoutFileName = "LiveNewsGridLayout.xml";
        private const string _liveCryptoNewsGridLayoutFileName = "LiveCryptoNewsGridLayout.xml";
        private const string _forexAnalyticsGridLayoutFileName = "ForexAnalyticsGridLayout.xml";
        private const string _economicCalendarGridLayoutFileName = "EconomicCalendarGridLayout.xml";
        private const string _upcomingEarningGridLayoutFileName = "UpcomingEarningsGridLayout.xml";
        private const string _recentEarningGridLayoutFileName = "RecentEarningsGridLayout.xml";
        private const string _cashAssetsGridLayoutFileName = "CashAssetsGridLayout.xml";
        private const string _exposureGridLayoutFileName = "ExposureGridLayout.xml";
        private const string _assetHistoryGridLayoutFileName = "AssetHistoryGridLayout.xml";
        private const string _cashHistoryGridLayoutFileName = "CashHistoryGridLayout.xml";
        private const string _grossHistoryGridLayoutFileName = "GrossHistoryGridLayout.xml";
        private const string _netHistoryGridLayoutFileName = "NetHistoryGridLayout.xml";
        private const string _cashHistoryBacktesterGridLayoutFileName = "CashHistoryBacktesterGridLayout.xml";
        private const string _grossHistoryBacktesterGridLayoutFileName = "GrossHistoryBacktesterGridLayout.xml";
        private const string _netHistoryBacktesterGridLayoutFileName = "NetHistoryBacktesterGridLayout.xml";
        private const string _triggerHistoryGridLayoutFileName = "TriggeHistoryGridLayout.xml";
        private const string _journalGridLayoutFileName = "JournalGridLayout.xml";

        /// <summary>
        /// Each pair of paths below differs only by the Default prefix on the file name, and both
        /// files sit in this one folder.
        /// </summary>
        public static string GridLayoutsDirectory => Path.Combine(ConfigDirectory, _gridLayoutsDirectoryStr);

        public static string DefaultAlertsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _alertsGridLayoutFileName);

        public static string AlertsGridLayoutFilePath => Path.Combine(GridLayoutsDirectory, _alertsGridLayoutFileName);

        public static string DefaultAlgoServerAlertsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _algoServerAlertsGridLayoutFileName);

        public static string AlgoServerAlertsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _algoServerAlertsGridLayoutFileName);

        public static string DefaultCashOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _cashOrdersGridLayoutFileName);

        public static string CashOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _cashOrdersGridLayoutFileName);

        public static string DefaultCashStrategyOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _cashStrategyOrdersGridLayoutFileName);

        public static string CashStrategyOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _cashStrategyOrdersGridLayoutFileName);

        public static string DefaultGrossOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _grossOrdersGridLayoutFileName);

        public static string GrossOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _grossOrdersGridLayoutFileName);

        public static string DefaultGrossStrategyOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _grossStrategyOrdersGridLayoutFileName);

        public static string GrossStrategyOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _grossStrategyOrdersGridLayoutFileName);

        public static string DefaultNetOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _netOrdersGridLayoutFileName);

        public static string NetOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _netOrdersGridLayoutFileName);

        public static string DefaultNetStrategyOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _netStrategyOrdersGridLayoutFileName);

        public static string NetStrategyOrdersGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _netStrategyOrdersGridLayoutFileName);

        public static string DefaultLiveNewsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _liveNewsGridLayoutFileName);

        public static string LiveNewsGridLayoutFilePath => Path.Combine(GridLayoutsDirectory, _liveNewsGridLayoutFileName);

        public static string DefaultLiveCryptoNewsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _liveCryptoNewsGridLayoutFileName);

        public static string LiveCryptoNewsGridLayoutFilePath => Path.Combine(GridLayoutsDirectory, _liveCryptoNewsGridLayoutFileName);

        public static string DefaultForexAnalyticsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _forexAnalyticsGridLayoutFileName);

        public static string ForexAnalyticsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _forexAnalyticsGridLayoutFileName);

        public static string DefaultEconomicCalendarGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _economicCalendarGridLayoutFileName);

        public static string EconomicCalendarGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _economicCalendarGridLayoutFileName);

        public static string DefaultUpcomingEarningGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _upcomingEarningGridLayoutFileName);

        public static string UpcomingEarningGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _upcomingEarningGridLayoutFileName);

        public static string DefaultRecentEarningGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _recentEarningGridLayoutFileName);

        public static string RecentEarningGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _recentEarningGridLayoutFileName);

        public static string DefaultCashAssetsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _cashAssetsGridLayoutFileName);

        public static string CashAssetsGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _cashAssetsGridLayoutFileName);

        public static string DefaultExposureGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _exposureGridLayoutFileName);

        public static string ExposureGridLayoutFilePath => Path.Combine(GridLayoutsDirectory, _exposureGridLayoutFileName);

        public static string DefaultAssetHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _assetHistoryGridLayoutFileName);

        public static string AssetHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _assetHistoryGridLayoutFileName);

        public static string DefaultCashHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _cashHistoryGridLayoutFileName);

        public static string CashHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _cashHistoryGridLayoutFileName);

        public static string DefaultGrossHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _grossHistoryGridLayoutFileName);

        public static string GrossHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _grossHistoryGridLayoutFileName);

        public static string DefaultNetHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _netHistoryGridLayoutFileName);

        public static string NetHistoryGridLayoutFilePath => Path.Combine(GridLayoutsDirectory, _netHistoryGridLayoutFileName);

        public static string DefaultCashHistoryBacktesterGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _cashHistoryBacktesterGridLayoutFileName);

        public static string CashHistoryBacktesterGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _cashHistoryBacktesterGridLayoutFileName);

        public static string DefaultGrossHistoryBacktesterGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _grossHistoryBacktesterGridLayoutFileName);

        public static string GrossHistoryBacktesterGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _grossHistoryBacktesterGridLayoutFileName);

        public static string DefaultNetHistoryBacktesterGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _netHistoryBacktesterGridLayoutFileName);

        public static string NetHistoryBacktesterGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _netHistoryBacktesterGridLayoutFileName);

        public static string DefaultTriggerHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + _triggerHistoryGridLayoutFileName);

        public static string TriggerHistoryGridLayoutFilePath =>
            Path.Combine(GridLayoutsDirectory, _triggerHistoryGridLayoutFileName);

        /// <summary>
        /// gridName is used as given, with no character check; "JournalGrid" becomes
        /// GridLayouts\DefaultJournalGridLayout.xml.
        /// </summary>
        public static string GetDefaultLayoutFilePathByGridName(string gridName) =>
            Path.Combine(GridLayoutsDirectory, _defaultLayoutPrefix + gridName + _gridLayoutsPostfix);

        /// <summary>
        /// The user counterpart of the method above: "JournalGrid" becomes
        /// GridLayouts\JournalGridLayout.xml.
        /// </summary>
        public static string GetLayoutFilePathByGridName(string gridName) =>
            Path.Combine(GridLayoutsDirectory, gridName + _gridLayoutsPostfix);

        #endregion Grid layouts

        #region Asset Logos and Country Flags

        private static readonly string _assetLogosDirectoryStr = @"AssetLogos";
        private static readonly string _countryFlagsDirectoryStr = @"CountryFlags";

        /// <summary>
        /// Both version files share one name but sit in separate folders, so each folder has a
        /// version file of its own.
        /// </summary>
        private static readonly string _assetLogosVersionFileNameStr = "version.txt";
        private static readonly string _countryFlagsVersionFileNameStr = "version.txt";

        /// <summary>
        /// Both the asset logo and country flag folders live under ConfigDirectory, and the static
        /// constructor creates them.
        /// </summary>
        public static string AssetLogosDirectory => Path.Combine(ConfigDirectory, _assetLogosDirectoryStr);

        public static string AssetLogosVersionFileName => _assetLogosVersionFileNameStr;

        public static string AssetLogosVersionFilePath => Path.Combine(AssetLogosDirectory, _assetLogosVersionFileNameStr);

        public static string CountryFlagsDirectory => Path.Combine(ConfigDirectory, _countryFlagsDirectoryStr);

        public static string CountryFlagsVersionFileName => _countryFlagsVersionFileNameStr;

        public static string CountryFlagsVersionFilePath => Path.Combine(CountryFlagsDirectory, _countryFlagsVersionFileNameStr);
        #endregion Asset Logos and Country Flags

        #region WebView2

        private const string _webView2DirectoryStr = @"WebView2";

        /// <summary>
        /// WebView2 browser data is kept under the config folder, so it moves with DataFolder.
        /// </summary>
        public static string WebViewUserDataFolder => Path.Combine(ConfigDirectory, _webView2DirectoryStr);
        #endregion WebView2

        #region Files

        private static readonly string _aboutBannerFileName = @"AboutBanner.png";
        private static readonly string _splashScreenFileName = @"SplashScreen.png";
        private static readonly string _logoFileName = @"Logo.png";
        private static readonly string _terminalIconFileName = @"terminal.ico";
        private static readonly string _appInfoFileName = @"AppInfo.xml";
        private static readonly string _appDataFileName = @"AppData.xml";
        private static readonly string _algoAppDataFileName = @"AlgoAppData.xml";
        private static readonly string _defaultTradeServersFileName = @"DefaultTradeServers.xml";

        public static string AboutBannerFilePath => Path.Combine(ConfigDirectory, _aboutBannerFileName);

        public static string SplashScreenFilePath => Path.Combine(ConfigDirectory, _splashScreenFileName);

        public static string LogoFilePath => Path.Combine(ConfigDirectory, _logoFileName);

        /// <summary>
        /// The icon sits in DataFolder itself, not in ConfigDirectory like the banner, splash
        /// screen and logo.
        /// </summary>
        public static string TerminalIconFilePath => Path.Combine(DataFolder, _terminalIconFileName);

        public static string AppInfoFilePath => Path.Combine(ConfigDirectory, _appInfoFileName);

        /// <summary>
        /// AppData.xml and AlgoAppData.xml are located in the install folder, so they do not follow
        /// DataFolder.
        /// </summary>
        public static string AppDataFilePath => Path.Combine(ApplicationDirectory, _appDataFileName);

        public static string AlgoAppDataFilePath => Path.Combine(ApplicationDirectory, _algoAppDataFileName);

        private static readonly string _installationConfigFileName = @"installationConfig.json";

        public static string InstallationConfigFilePath => Path.Combine(ConfigDirectory, _installationConfigFileName);

        /// <summary>
        /// Passed by LoadConnection and SaveConnection together with AccountsFile and
        /// TradeServersFile.
        /// </summary>
        public static string DefaultTradeServersFilePath => Path.Combine(ConfigDirectory, _defaultTradeServersFileName);

        #endregion Files

        #region Logs

        private static readonly string _logDirectoryStr = @"Logs";
        public static readonly string _traderLogDirectoryStr = @"Trader";
        public static readonly string _fdkDirectoryStr = @"FDK";
        public static readonly string _algoRuntimeLogDirectoryStr = @"Runtimes";
        public static readonly string _algoServerClientLogDirectoryStr = @"AlgoServerClient";
        private static readonly string _logFileNameStr = @"Trader.log";
        public static readonly string _dumpDirectoryStr = @"Dumps";

        /// <summary>
        /// Settings.xml, the file that Load deserializes and Save writes.
        /// </summary>
        public static string ConfigFile => Path.Combine(ConfigDirectory, _configFileNameStr);

        /// <summary>
        /// The FDK, runtime, algo server client and dump folders, along with the log file, all nest
        /// under this folder.
        /// </summary>
        public static string LogDirectory => Path.Combine(DataFolder, _logDirectoryStr);

        public static string FdkDirectory => Path.Combine(LogDirectory, _fdkDirectoryStr);

        public static string AlgoRuntimeLogDirectory => Path.Combine(LogDirectory, _algoRuntimeLogDirectoryStr);

        public static string AlgoServerClientLogDirectory => Path.Combine(LogDirectory, _algoServerClientLogDirectoryStr);

        public static string LogFile => Path.Combine(LogDirectory, _logFileNameStr);

        public static string DumpDirectory => Path.Combine(LogDirectory, _dumpDirectoryStr);

        public static string TradeServersFile => Path.Combine(ConfigDirectory, _tradeServersFileNameStr);

        public static string AccountsFile => Path.Combine(ConfigDirectory, _accountsFileNameStr);

        #endregion Logs

        #region Cache

        private static readonly string _historyDirectoryStr = @"History";
        private static readonly string _feedCacheDirectoryStr = @"FeedCache";
        private static readonly string _customFeedDirectoryStr = @"CustomFeed";

        /// <summary>
        /// Marked obsolete, yet the static constructor still creates it and GetServerDirectory uses
        /// it as the root of the per-server quote folders.
        /// </summary>
        [Obsolete("Use FeedCacheDirectory")]
        public static string HistoryDirectory => Path.Combine(DataFolder, _historyDirectoryStr);

        public static string FeedCacheDirectory => Path.Combine(DataFolder, _feedCacheDirectoryStr);

        /// <summary>
        /// A subfolder of FeedCache; the static constructor creates it after its parent.
        /// </summary>
        public static string CustomFeedCacheDirectory => Path.Combine(DataFolder, _feedCacheDirectoryStr, _customFeedDirectoryStr);

        #endregion Cache

        #region Algo

        private static readonly string _algoPackagesDirectoryStr = @"Packages";
        private static readonly string _symbolsDirectoryStr = @"Symbols";
        private static readonly string _quotesDirectoryStr = @"Quotes";
        private static readonly string _tradesDirectoryStr = @"Trades";
        private static readonly string _mailDirectoryStr = @"Mail";
        private static readonly string _newsDirectoryStr = @"News";

        private static readonly string _algoTerminalDirectoryStr = @"AlgoTerminal";
        private static readonly string _algoRepositoryDirectoryStr = "AlgoRepository";
        private static readonly string _binDirectoryStr = "bin";

        private static readonly string _algoDataDirectoryStr = @"AlgoData";
        private static readonly string _algoImagesDirectoryStr = @"Images";
        private static readonly string _backtestResultsDirectoryStr = @"BacktestResults";

        private static readonly string _backtesterHostBinDirectoryStr = @"BacktesterHost";
        private static readonly string _algoRuntimeBinDirectoryStr = @"AlgoRuntime";

        public static string AlgoPackagesDirectory => Path.Combine(DataFolder, _algoPackagesDirectoryStr);

        /// <summary>
        /// Under My Documents rather than DataFolder, so it stays the same whichever data folder is
        /// in use.
        /// </summary>
        public static string DefaultAlgoCommonPackagesDirectory => Path.Combine(MyDocumentsDirectory, _algoTerminalDirectoryStr, _algoRepositoryDirectoryStr);

        public static string AlgoDataDirectory => Path.Combine(DataFolder, _algoDataDirectoryStr);

        public static string AlgoImagesDirectory => Path.Combine(AlgoDataDirectory, _algoImagesDirectoryStr);

        public static string BacktestResultsDirectory => Path.Combine(DataFolder, _backtestResultsDirectoryStr);

        /// <summary>
        /// These two binary folders sit under the install folder's bin directory, not under
        /// DataFolder.
        /// </summary>
        public static string BacktesterHostBinDirectory => Path.Combine(ApplicationDirectory, _binDirectoryStr, _backtesterHostBinDirectoryStr);

        public static string AlgoRuntimeBinDirectory => Path.Combine(ApplicationDirectory, _binDirectoryStr, _algoRuntimeBinDirectoryStr);

        #endregion Algo

        #region Profile

        private static readonly string _profileDirectoryStr = @"Profiles";
        private static readonly string _profileExtensionStr = ".profile";
        private static readonly string _defaultProfileFileNameStr = @"Default.profile";

        /// <summary>
        /// Passed to ProfileConfig by the constructor and by LoadDefaults; Default.profile inside
        /// it is the default profile file.
        /// </summary>
        public static string ProfileDirectory => Path.Combine(DataFolder, _profileDirectoryStr);

        public static string ProfileExtension => _profileExtensionStr;

        public static string DefaultProfileFile => Path.Combine(ProfileDirectory, _defaultProfileFileNameStr);
        #endregion Profile

        #region Saved Settings

        private static readonly string _symbolsFileNameStr = @"Symbols.xml";
        private static readonly string _alertsFileNameStr = @"Alerts.xml";
        private static readonly string _defaultSymbolsFileNameStr = @"DefaultSymbols.xml";
        private static readonly string _defaultShapesFileNameStr = "DefaultShapes.xml";
        private static readonly string _favoriteNewsFileNameStr = @"FavoriteNews.xml";
        private static readonly string _algoConfigFileNameStr = @"AlgoSettings.xml";
        private static readonly string _assetLogosConfigFileNameStr = @"AssetLogos.xml";

        /// <summary>
        /// These two point to DLLs beside the executable; their file name constants are declared in
        /// the Indicator region.
        /// </summary>
        public static string IndicatorsFile => Path.Combine(ApplicationDirectory, _indicatorsFileStr);

        public static string AlgoApiFile => Path.Combine(ApplicationDirectory, _algoApiFileStr);

        /// <summary>
        /// All the saved-settings files below sit in ConfigDirectory, so they move with DataFolder.
        /// </summary>
        public static string SymbolsFile => Path.Combine(ConfigDirectory, _symbolsFileNameStr);

        public static string AlertsFile => Path.Combine(ConfigDirectory, _alertsFileNameStr);

        public static string DefaultSymbolsFile => Path.Combine(ConfigDirectory, _defaultSymbolsFileNameStr);

        public static string DefaultShapesFile => Path.Combine(ConfigDirectory, _defaultShapesFileNameStr);

        public static string FavoriteNewsFile => Path.Combine(ConfigDirectory, _favoriteNewsFileNameStr);

        public static string AlgoConfigFile => Path.Combine(ConfigDirectory, _algoConfigFileNameStr);

        public static string AssetLogosConfigFile => Path.Combine(ConfigDirectory, _assetLogosConfigFileNameStr);

        #endregion Saved Settings

        #region Report

        private static readonly string _reportsDirectoryStr = @"Reports";
        /// <summary>
        /// Empty means no custom screenshot folder has been set.
        /// </summary>
        private static string _screenShotDirectoryStr = "";

        public static string ReportsDirectory => Path.Combine(DataFolder, _reportsDirectoryStr);

        /// <summary>
        /// A custom folder is used only while it exists; when it is empty or missing, screenshots
        /// go to ReportsDirectory. The setter stores any string and creates nothing.
        /// </summary>
        public static string ScreenshotDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(_screenShotDirectoryStr) && Directory.Exists(_screenShotDirectoryStr))
                    return _screenShotDirectoryStr;

                return ReportsDirectory;
            }
            set => _screenShotDirectoryStr = value;
        }

        #endregion Report

        #region Sounds

        private static readonly string _soundsDirectoryStr = @"Sounds";

        public static string SoundsDirectory => Path.Combine(ApplicationDirectory, _soundsDirectoryStr);

        #endregion Sounds

        #region Resources

        private const string _manualsDirectoryStr = @"Manuals";
        private const string _resourcesDirectoryStr = @"Resources";
        /// <summary>
        /// The name already holds a separator, so Path.Combine gives Resources\Fonts below the
        /// install folder.
        /// </summary>
        private const string _fontsDirectoryStr = @"Resources\Fonts";
        private const string _algoVisualStudioExteinsionFileName = "ZalraVo.Algo.VS.Package.vsix";

        public static string ManualsDirectory => Path.Combine(ApplicationDirectory, _manualsDirectoryStr);

        public static string ResourcesDirectory => Path.Combine(ApplicationDirectory, _resourcesDirectoryStr);

        public static string FontsDirectory => Path.Combine(ApplicationDirectory, _fontsDirectoryStr);

        public static string AlgoVisualStudioExteinsionFile => Path.Combine(ResourcesDirectory, _algoVisualStudioExteinsionFileName);

        #endregion Resources

        #region Indicator

        private const string _indicatorsDirectoryStr = "Indicators";
        private const string _indicatorsInputsDirectoryStr = "Inputs";

        public static string IndicatorsDirectory => Path.Combine(DataFolder, _indicatorsDirectoryStr);

        /// <summary>
        /// The static constructor creates this folder, and because Directory.CreateDirectory also
        /// creates missing parents, IndicatorsDirectory comes into being with it.
        /// </summary>
        public static string IndicatorsInputsDirectory => Path.Combine(IndicatorsDirectory, _indicatorsInputsDirectoryStr);

        private const string _indicatorsFileStr = "ZalraVo.Algo.Indicators.dll";

        private const string _algoApiFileStr = "ZalraVo.Algo.Api.dll";

        #endregion Indicator

        #region One Click Trading

        /// <summary>
        /// A public field, so assigning it directly skips the change log written by the
        /// OneClickTrading setter.
        /// </summary>
        public static OneClickTradingModes _oneClickTrading;

        public static bool IsOctDisclaimerShownOnce = false;

        public static OneClickTradingModes OneClickTrading
        {
            get => _oneClickTrading;
            // The setter is private, so changes come through UpdateOneClickTradingMode. A log line
            // with the localized message and mode name is written only when the mode actually
            // changes.
            private set
            {
                if (_oneClickTrading != value)
                {
                    _oneClickTrading = value;
                    LoggerClass.Instance.InfoFormat(LogSource.FileSystem, "{0} {1}",
                        LocalizeDictionary.GetLocalizedString("Strings", "oneClickTradingModeChanged", null),
                        LocalizeDictionary.GetLocalizedString("Strings", value.ToString(), null));
                }
            }
        }

        /// <summary>
        /// Every mode except confirmTradeRequest counts as enabled.
        /// </summary>
        public static bool IsOctEnabled => OneClickTrading != OneClickTradingModes.confirmTradeRequest;

        #endregion One Click Trading

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs once, before the first use of any static member, and the static field initializers
        /// such as invalidPathChars and MaxVolumesCount have already run. It creates or write-tests
        /// each folder the terminal needs, then loads the settings.
        /// </summary>
        static Config()
        {
            ApplicationTitle = "ZalraVo Terminal";
            InitDirectory(ConfigDirectory);
            InitDirectory(LogDirectory);
            InitDirectory(FdkDirectory);
            InitDirectory(DumpDirectory);
            InitDirectory(HistoryDirectory);
            InitDirectory(FeedCacheDirectory);
            InitDirectory(CustomFeedCacheDirectory);
            InitDirectory(ProfileDirectory);
            InitDirectory(ReportsDirectory);
            InitDirectory(AlgoPackagesDirectory);
            InitDirectory(BacktestResultsDirectory);
            InitDirectory(AlgoDataDirectory);
            InitDirectory(AlgoImagesDirectory);
            InitDirectory(IndicatorsInputsDirectory);
            InitDirectory(GridLayoutsDirectory);
            InitDirectory(AssetLogosDirectory);
            InitDirectory(CountryFlagsDirectory);
            // Reload runs last so that the loaded config, and a new Config built as fallback, find
            // the profile and config folders in place.
            Reload();
        }

        /// <summary>
        /// Ensures a usable folder or ends the run. An existing folder is tested by creating a
        /// randomly named file with DeleteOnClose, which disappears when the using block closes it;
        /// this fails when the user cannot write there. A missing folder is created instead. Either
        /// failure goes to AppExitOnError.
        /// </summary>
        private static void InitDirectory(string directory)
        {
            if (Directory.Exists(directory))
            {
                try
                {
                    using (File.Create(Path.Combine(directory, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
                    {
                    }
                }
                catch (Exception e)
                {
                    AppExitOnError(directory, e);
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception e)
                {
                    AppExitOnError(directory, e);
                }
            }
        }

        /// <summary>
        /// Unlike InitDirectory, this makes no write test and ignores any failure, so the caller
        /// must check the folder itself.
        /// </summary>
        public static void CreateDirectoryIfNotExists(string directoryPath)
        {
            try
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Set before the message box is shown, so any later call, including one made while the box
        /// is open, returns at once without another message.
        /// </summary>
        private static bool _exitInstantiated = false;
        public static void AppExitOnError(string path, Exception ex)
        {
            if (!_exitInstantiated)
            {
                // When an exception is given, its message is shown and path is not; the path and
                // the permission hint appear only when the exception is null.
                string msg = string.Empty;
                if (ex != null)
                {
                    msg = string.Format(
                        format: "Sorry, an error occured: {0}{1}Application will be closed.",
                        arg0: ex.Message,
                        arg1: Environment.NewLine);
                }
                else
                {
                    msg = string.Format(
                        "Error access to:{0}{1}{2}Make sure that current user has read, write permission for this path.{3}Application will be closed.",
                        Environment.NewLine,
                        path,
                        Environment.NewLine,
                        Environment.NewLine);
                }

                _exitInstantiated = true;
                LoggerClass.Instance.Error(logSource: LogSource.FileSystem, text: msg);
                if (ex != null)
                    LoggerClass.Instance.Error(logSource: LogSource.FileSystem, text: ex.ToString());
                System.Windows.MessageBox.Show(messageBoxText: msg, caption: ApplicationTitle, button: MessageBoxButton.OK, icon: MessageBoxImage.Error);

                // Kill ends the process at once, without the normal shutdown path.
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Never throws. A missing, unreadable or invalid Settings.xml yields a new Config, and
        /// errors while filling defaults or extra files are swallowed, leaving whatever was filled
        /// before the failure.
        /// </summary>
        private static Config Load()
        {
            Config _loadedConfig;

            try
            {
                _loadedConfig = DataContractXmlSerializer<Config>.Deserialize(ConfigFile);
                // Runs only after a successful read, so a Config built in the catch below never
                // has its defaults marked as applied here.
                _loadedConfig.OnSuccesfulRestore();
            }
            catch (Exception)
            {
                _loadedConfig = new Config();
            }

            // Covers a deserializer that returns null instead of throwing.
            if (_loadedConfig == null)
                _loadedConfig = new Config();

            try
            {
                _loadedConfig.LoadDefaults();
                _loadedConfig.LoadExtras();
            }
            catch (Exception)
            {
            }

            return _loadedConfig;
        }

        /// <summary>
        /// Replaces the shared instance; code that still holds the previous one keeps it. The
        /// session time kind is only taken if none is held yet, so on later reloads that assignment
        /// has no effect until ResetCurrentSessionTimeKind runs.
        /// </summary>
        public static void Reload()
        {
            _config = Load();
            // Copies the loaded maximum volume precision into Symbol's static setting.
            Symbol.MaxVolumePrecision = _config.Trading.MaximumVolumePrecision;
            CurrentSessionTimeKind = _config.Trading.TradeTimeKind;
        }

        /// <summary>
        /// Writes Settings.xml first and the connection and algo server files second, so if the
        /// second step throws, Settings.xml has already been written. Any failure is rethrown,
        /// wrapped with the target path and the inner exception.
        /// </summary>
        public static void Save(Config config)
        {
            try
            {
                DataContractXmlSerializer<Config>.Serialize(config, ConfigFile);
                config.SaveExtras();
            }
            catch (Exception exception)
            {
                throw new Exception($"Error while saving config to {ConfigFile}\nException: {exception}", exception);
            }
        }

        public static void Save() => Save(Instance);
        #region Sound

        /// <summary>
        /// Returns bare file names such as "alert.wav", which GetSoundPath turns back into full
        /// paths; any error yields an empty list.
        /// </summary>
        public static IEnumerable<string> GetSounds()
        {
            try
            {
                return Directory.EnumerateFiles(SoundsDirectory, "*.wav").Select(path => Path.GetFileName(path));
            }
            catch
            {
                return new List<string>();
            }
        }

        public static string GetSoundPath(string soundFile)
        {
            // A rooted path, a null name or an empty name is returned unchanged; only a bare name
            // is joined to SoundsDirectory.
            if (Path.IsPathRooted(soundFile) || string.IsNullOrEmpty(soundFile))
                return soundFile;

            return Path.Combine(SoundsDirectory, soundFile);
        }
        #endregion Sound

        /// <summary>
        /// The name holds the first three version parts and the local time to the second, so two
        /// dumps made in the same second get the same name. The normal dump name below differs only
        /// by its suffix.
        /// </summary>
        public static string MakeFullDumpFileName()
        {
            Version appVersion = Assembly.GetEntryAssembly().GetName().Version;
            string dumpFileName = string.Format(format: "Terminal_{0}_{1}_full.dmp", arg0: appVersion.ToString(3), arg1: DateTime.Now.ToString(format: "yyyyMMdd_HHmmss"));
            return Path.Combine(DumpDirectory, dumpFileName);
        }

        public static string MakeNormalDumpFileName()
        {
            Version appVersion = Assembly.GetEntryAssembly().GetName().Version;
            string dumpFileName = string.Format(format: "Terminal_{0}_{1}_normal.dmp", arg0: appVersion.ToString(3), arg1: DateTime.Now.ToString(format: "yyyyMMdd_HHmmss"));
            return Path.Combine(DumpDirectory, dumpFileName);
        }

        /// <summary>
        /// Null until the first read or set; after that the value stays fixed for the session.
        /// </summary>
        private static TradeTimeKind? _currentSessionTimeKind;

        public static TradeTimeKind CurrentSessionTimeKind
        {
            get
            {
                // The first read takes the configured trade time kind from Instance.
                if (!_currentSessionTimeKind.HasValue)
                    _currentSessionTimeKind = Instance.Trading.TradeTimeKind;
                return _currentSessionTimeKind.Value;
            }
            set
            {
                // Later assignments are ignored while a value is held.
                if (!_currentSessionTimeKind.HasValue)
                    _currentSessionTimeKind = value;
            }
        }

        /// <summary>
        /// Clears the held value so the next read or set chooses again.
        /// </summary>
        public static void ResetCurrentSessionTimeKind()
        {
            _currentSessionTimeKind = null;
        }

        public static void UpdateOneClickTradingMode(OneClickTradingModes mode)
        {
            OneClickTrading = mode;
        }

        /// <summary>
        /// Built fresh on each call, so every caller gets its own copy. The keys are the display
        /// names that the Language property stores.
        /// </summary>
        private static Dictionary<string, LanguageItem> GetLanguages()
        {
            return new Dictionary<string, LanguageItem>
            {
                {"Arabic", new LanguageItem() { Culture = "ar", LanguageCode = "AR" } },
                {"German", new LanguageItem() { Culture = "de", LanguageCode = "DE" } },
                {"English", new LanguageItem() { Culture = "en-US", LanguageCode = "EN" } },
                {"Spanish", new LanguageItem() { Culture = "es", LanguageCode = "ES" } },
                {"Farsi", new LanguageItem() { Culture = "fa", LanguageCode = "FA" } },
                {"French", new LanguageItem() { Culture = "fr", LanguageCode = "FR" } },
                {"Indonesian", new LanguageItem() { Culture = "id", LanguageCode = "ID" } },
                {"Japanese", new LanguageItem() { Culture = "ja", LanguageCode = "JA" } },
                {"Korean", new LanguageItem() { Culture = "ko", LanguageCode = "KO" } },
                {"Malay", new LanguageItem() { Culture = "ms", LanguageCode = "MS" } },
                {"Portuguese", new LanguageItem() { Culture = "pt", LanguageCode = "PT" } },
                {"Russian", new LanguageItem() { Culture = "ru-RU", LanguageCode = "RU" } },
                {"Thai", new LanguageItem() { Culture = "th", LanguageCode = "TH" } },
                {"Turkish", new LanguageItem() { Culture = "tr", LanguageCode = "TR" } },
                {"Chinese", new LanguageItem() { Culture = "zh-CN", LanguageCode = "ZH" } }
            };
        }

        /// <summary>
        /// Filters GetLanguages by language code, so only the English entry remains.
        /// </summary>
        public static Dictionary<string, LanguageItem> GetLiveNewsAnalyticsLanguages()
        {
            var result = new Dictionary<string, LanguageItem>();
            var languages = new List<string> { "EN" };
            foreach (var item in GetLanguages())
            {
                if (languages.Contains(item.Value.LanguageCode))
                    result.Add(item.Key, item.Value);
            }

            return result;
        }

        public static Dictionary<string, LanguageItem> GetEconomicCalendarLanguages()
        {
            var result = new Dictionary<string, LanguageItem>();
            // Codes with no entry in GetLanguages, such as "IT", add nothing, so the result has 13
            // entries.
            var languages = new List<string> { "AR", "DE", "EN", "ES", "FA", "FR", "ID", "IT", "JA", "KO", "PT", "RU", "TR", "ZH" };
            foreach (var item in GetLanguages())
            {
                if (languages.Contains(item.Value.LanguageCode))
                    result.Add(item.Key, item.Value);
            }

            return result;
        }

        public static Dictionary<string, LanguageItem> GetCryptoPanicNewsLanguages()
        {
            var result = new Dictionary<string, LanguageItem>();
            // Matches six entries; "IT" has no entry in GetLanguages.
            var languages = new List<string> { "DE", "EN", "FR", "ES", "IT", "PT", "RU" };
            foreach (var item in GetLanguages())
            {
                if (languages.Contains(item.Value.LanguageCode))
                    result.Add(item.Key, item.Value);
            }

            return result;
        }

        #region Folders

        /// <summary>
        /// Joins the current platform's invalid file-name and path characters, computed once when
        /// the class initializes.
        /// </summary>
        private static readonly string invalidPathChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

        /// <summary>
        /// Uses the server name from the last used account's login info when that info exists, and
        /// ignores serverName in that case. The chosen folder under HistoryDirectory is created or
        /// write-tested. With no name at all, the History root itself is returned.
        /// </summary>
        private static string GetServerDirectory(string serverName)
        {
            LoginInfo loginInfo = Instance.Connection.GetLoginInformation(Instance.Connection.LastUsedAccountId);
            string serverDirectoryName = loginInfo != null ? loginInfo.ServerName : serverName;
            if (!string.IsNullOrEmpty(serverDirectoryName))
            {
                string serverDirectory = Path.Combine(HistoryDirectory, serverDirectoryName);
                InitDirectory(serverDirectory);
                return serverDirectory;
            }

            return HistoryDirectory;
        }

        /// <summary>
        /// The result is History\&lt;server&gt;\Quotes, with each level created or tested;
        /// serverName is first stripped of invalid characters.
        /// </summary>
        public static string GetQuotesDirectory(string serverName)
        {
            serverName = RemoveIllegalCharactersFromPath(serverName);
            string quotesDirectory = Path.Combine(GetServerDirectory(serverName), _quotesDirectoryStr);
            InitDirectory(quotesDirectory);
            return quotesDirectory;
        }

        /// <summary>
        /// Each invalid character is deleted rather than replaced, so "demo/live" becomes
        /// "demolive", and two names that differ only in such characters share one folder.
        /// </summary>
        private static string RemoveIllegalCharactersFromPath(string input)
        {
            foreach (char invalidChar in invalidPathChars)
            {
                input = input.Replace(invalidChar.ToString(), "");
            }

            return input;
        }

        /// <summary>
        /// True only for an existing folder whose last segment is exactly "Quotes", compared
        /// case-sensitively. A trailing separator is trimmed first, so a path ending in "Quotes\"
        /// also passes.
        /// </summary>
        public static bool IsCorrectStorageDir(string dir)
        {
            if (Directory.Exists(dir))
            {
                dir = dir.TrimEnd(Path.DirectorySeparatorChar);
                var folderName = Path.GetFileName(dir);
                if (folderName == _quotesDirectoryStr)
                    return true;
            }

            return false;
        }

        #endregion Folders

        #region Volume Methods
        /// <summary>
        /// Cap on the volumes remembered per symbol and server by StoreTradedVolumeInArray.
        /// </summary>
        static int MaxVolumesCount = 8;

        /// <summary>
        /// Without a last used server, the initial array and the configured default are used. With
        /// LastUsed, the newest stored volume, which is the last element, is the default; the
        /// result is 1 when the array is empty or that value is not positive. Any other usage
        /// returns the configured default.
        /// </summary>
        [Obsolete("Use SymbolVolumeExtension.GetDefaultVolumes instead")]
        public static decimal GetDefaultVolume(Symbol symbol, out decimal[] arVolume)
        {
            var lastUsedServerAddress = Instance.Connection.LastUsedServerAddress();

            if (string.IsNullOrEmpty(lastUsedServerAddress))
            {
                arVolume = Instance.Trading.InitialVolumeArray;
                return (decimal)Instance.Trading.DefaultVolumeInLots;
            }

            arVolume = Instance.Trading.GetVolumeArrayBySymbolAndServer(symbol, lastUsedServerAddress);
            if (Instance.Trading.VolumeUsage == VolumeUsage.LastUsed)
            {
                var minVolume = arVolume.FirstOrDefault();
                var defaultVolume = (arVolume.Length > 0) ? arVolume[arVolume.Length - 1] : -1.0M;
                return (defaultVolume > 0) ? defaultVolume : 1;
            }

            return (decimal)Instance.Trading.DefaultVolumeInLots;
        }

        /// <summary>
        /// Keeps a recency list: a repeated volume moves to the end, and past eight entries the
        /// oldest are dropped. With [1, 2, 5], storing 2 gives [1, 5, 2], and storing a ninth
        /// distinct value removes the first. Nothing happens without a last used server; otherwise
        /// the whole config is saved on each call.
        /// </summary>
        public static void StoreTradedVolumeInArray(Symbol symbol, decimal volumeInLots)
        {
            var lastUsedServerAddress = Instance.Connection.LastUsedServerAddress();
            if (!string.IsNullOrEmpty(lastUsedServerAddress))
            {
                var currentLastUsedVolumes = Instance.Trading.GetVolumeArrayBySymbolAndServer(symbol, lastUsedServerAddress).ToList();

                if (currentLastUsedVolumes.Contains(volumeInLots))
                    currentLastUsedVolumes.Remove(volumeInLots);

                currentLastUsedVolumes.Add(volumeInLots);

                if (currentLastUsedVolumes.Count > MaxVolumesCount)
                    currentLastUsedVolumes.RemoveRange(0, currentLastUsedVolumes.Count - MaxVolumesCount);

                Instance.Trading.StoreVolumeArrayBySymbolAndServer(symbol, lastUsedServerAddress, currentLastUsedVolumes.ToArray());

                Configs.Config.Save();
            }
        }

        /// <summary>
        /// Like GetDefaultVolume but with no single default: without a last used server, the
        /// initial volume array is returned.
        /// </summary>
        public static void GetDefaultIcebergVolumes(Symbol symbol, out decimal[] arVolume)
        {
            var lastUsedServerAddress = Instance.Connection.LastUsedServerAddress();

            if (string.IsNullOrEmpty(lastUsedServerAddress))
            {
                arVolume = Instance.Trading.InitialVolumeArray;
                return;
            }

            arVolume = Instance.Trading.GetIcebergVolumeArrayBySymbolAndServer(symbol, lastUsedServerAddress);
        }

        /// <summary>
        /// The array is stored only when a server is known, but Save runs either way.
        /// </summary>
        public static void StoreIcebergVolumeArray(Symbol symbol, decimal[] volumeArray)
        {
            var lastUsedServerAddress = Instance.Connection.LastUsedServerAddress();
            if (!string.IsNullOrEmpty(lastUsedServerAddress))
            {
                Instance.Trading.StoreIcebergVolumeArrayBySymbolAndServer(symbol, lastUsedServerAddress, volumeArray);
            }

            Save();
        }

        /// <summary>
        /// Needs both a server and a login; otherwise a new profile is returned that is stored
        /// nowhere.
        /// </summary>
        public static SlippageControlProfile GetSlippageControlProfile(Symbol symbol)
        {
            var lastUsedServerAddress = Instance.Connection.LastUsedServerAddress();
            var lastUsedLogin = Instance.Connection.LastUsedLogin;

            if (string.IsNullOrEmpty(lastUsedServerAddress) || string.IsNullOrEmpty(lastUsedLogin))
                return new SlippageControlProfile();

            return Instance.Trading.GetSlippageControlProfile(lastUsedServerAddress, lastUsedLogin, symbol);
        }

        /// <summary>
        /// Does nothing without both a server and a login, and unlike the volume helpers it does
        /// not save, so the change reaches disk on the next Save.
        /// </summary>
        public static void StoreSlippageControlProfile(Symbol symbol, SlippageControlProfile profile)
        {
            var lastUsedServerAddress = Instance.Connection.LastUsedServerAddress();
            var lastUsedLogin = Instance.Connection.LastUsedLogin;

            if (!string.IsNullOrEmpty(lastUsedServerAddress) && !string.IsNullOrEmpty(lastUsedLogin))
            {
                Instance.Trading.StoreSlippageControlProfile(lastUsedServerAddress, lastUsedLogin, symbol, profile);
            }
        }

        #endregion Volume Methods

        /// <summary>
        /// Automatic and LastUsed each fall back to the other when empty. Otherwise the default
        /// symbol, if it is not in LastGotSymbols, is replaced by a nearby listed symbol.
        /// </summary>
        public static string GetSymbolNameByConfiguration()
        {
            string symbol;

            switch (Instance.Trading.SymbolUsage)
            {
                case SymbolUsage.Automatic:
                    symbol = Instance.TradingState.SelectedSymbol;

                    if (String.IsNullOrEmpty(symbol))
                        symbol = Instance.TradingState.LastUsedSymbol;
                    break;

                case SymbolUsage.LastUsed:
                    symbol = Instance.TradingState.LastUsedSymbol;

                    if (string.IsNullOrEmpty(symbol))
                        symbol = Instance.TradingState.SelectedSymbol;
                    break;

                // Other usage values end up here. The default symbol stays as it is when
                // LastGotSymbols is null, empty or already contains it.
                default:
                    symbol = Instance.Trading.DefaultSymbol;

                    var lastSymbols = Instance.TradingState.LastGotSymbols;
                    if (lastSymbols != null && lastSymbols.Count > 0 && !lastSymbols.Contains(symbol))
                    {
                        // If the first listed symbol sorts after the default, ignoring case, that
                        // symbol is taken directly.
                        if (string.Compare(lastSymbols[0], symbol, StringComparison.CurrentCultureIgnoreCase) == 1) //1 if the first string argument is greater than the second string argument.
                            symbol = lastSymbols[0];
                        else
                        {
                            // Otherwise the loop takes the first symbol that follows a smaller
                            // neighbour and sorts after the default, or else the last symbol. With
                            // [AUDUSD, EURUSD, GBPUSD] and default EURJPY, i = 1 matches and
                            // EURUSD is chosen. A one-entry list that sorts below the default
                            // skips the loop and keeps the default.
                            for (int i = 1; i < lastSymbols.Count; i++)
                            {
                                if ((string.Compare(lastSymbols[i - 1], symbol, StringComparison.CurrentCultureIgnoreCase) == -1 && string.Compare(lastSymbols[i], symbol, StringComparison.CurrentCultureIgnoreCase) == 1) || i == lastSymbols.Count - 1)//compare < 0 if firstString < secondString; > 0 if firstString > secondString.
                                {
                                    symbol = lastSymbols[i];
                                    break;
                                }
                            }
                        }

                        // Only ByDefault writes the substitute back as the configured default, so
                        // later calls start from it.
                        if (Instance.Trading.SymbolUsage == SymbolUsage.ByDefault)
                            Instance.Trading.DefaultSymbol = symbol;
                    }
                    break;
            }

            return symbol;
        }

        #endregion Methods
    }

}
