/*
 * Holds the shared core of the settings window: it loads a Config profile into many tabs and
 * writes the edited values back into that same profile. The constructor builds the XAML controls,
 * keeps the controller, shows the application type in the update tab and hides the storage-history
 * group and the debug tab. Initialize must be called before SaveProfile, because it stores the
 * profile that every Save step writes into. It also prepares the config view model and edits
 * copies of the default chart template's histogram and colour scheme, not the template's own
 * objects. Each tab's Initialize call has a matching Save call, and both run in the same order.
 */
using StringsResources;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Algo.Core.Lib;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.SimpleNumericComboBox;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.ChartHistogramProperties;
using ZalraVo.Terminal.PagesCollection.SettingsDialog;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Логика взаимодействия для SettingDialog.xaml
    /// </summary>
    public partial class SettingDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the low 32 bits of a file's size on disk and puts the high 32 bits in
        /// lpFileSizeHigh, so the full size is (high &lt;&lt; 32) | low.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetCompressedFileSizeW")]
        private static extern uint GetCompressedFileSizeW(
            [In] [MarshalAs(UnmanagedType.LPWStr)] string lpFileName,
            [MarshalAs(UnmanagedType.U4)] out uint lpFileSizeHigh);
        /// <summary>
        /// Returns nonzero on success, and SetLastError lets the failure code be read afterwards;
        /// free bytes are sectors per cluster × bytes per sector × free clusters, for example 8 ×
        /// 512 × 1000 = 4,096,000.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetDiskFreeSpaceW", SetLastError = true)]
        private static extern int GetDiskFreeSpaceW(
            [In] [MarshalAs(UnmanagedType.LPWStr)]string lpRootPathName,
            out uint lpSectorsPerCluster,
            out uint lpBytesPerSector,
            out uint lpNumberOfFreeClusters,
            out uint lpTotalNumberOfClusters);
        #region private attributes
        /// <summary>
        /// Stays null until Initialize runs; every Save step writes into this one object in place.
        /// </summary>
        private Config _profile;
        private string _currentServerName;
        private bool _isUpdateRunning;
        private List<LoginInfo> _loginsList;
        private bool _init;
        private ConfigViewModel _settingsViewModel;
        private ChartColorScheme _chartColors;
        private ChartHistogramPropertiesViewModel _histogramViewModel;
        private IController _controller;
        private double defaultVolumeInLots;
        private bool _passwordChanged;
        private OneClickTradingModes _prevOneClickTradingMode;
        private bool _isConfirmClosing;
        private bool _isProxyEnabled;
        private bool _isLiveNewsAnalyticsEnabled;
        private bool _isEconomicCalendarEnabled;
        private bool _newsUpdatePeriodChanged;
        private bool _newsAndAnalyticsSettingsChanged;
        private bool _economicCalendarSettingsChanged;
        private ICommand _openProxyConfigCommand;
        private bool _isInitializingHistoryTab;
        private bool _oldDecodeFIXLogs;
        private LoggingLevel _logSeverityLevel;
        private Dictionary<string, decimal> _dictHistoryFolder;
        private Dictionary<string, decimal> _dictLogsFolder;
        private HistoryStorageType _oldDbType;
        private bool _oldIsLevel2Save;
        private ChartPriceType _candlePriceType;
        private ChartShowVolumes _showVolumes;
        private ChartVolumeModes _volumeMode;
        private BarPeriod _period;
        private int _zoomId;
        private int _timeKindSelectedIndex;
        private string _activeTab;
        #endregion

        /// <summary>
        /// Set when the object is constructed, from the global Config.Instance rather than from the
        /// profile later given to Initialize.
        /// </summary>
        private PriceType initialPriceType = Config.Instance.Chart.PriceTypeBar;

        /// <summary>
        /// Keys are tab control names and values are string keys for them; tabs with no key map to
        /// null.
        /// </summary>
        Dictionary<string, string> _tabItemsUrls = new Dictionary<string, string>() { { "tabItem1", "settingsServer" }, { "ChartsTab", "settingsCharts" }, { "TradeTab", "settingsTrade" }, { "OctTab", "oneDoubleClickTradingPanel" }, { "StorageTab", "settingsStorage" }, { "UpdatesTab", "settingsUpdates" }, { "tabDebug", null }, { "ObjectsTab", null }, { "EmailTab", null }, { "PublishTab", null }, { "tabItemEvents", "settingsEvents" }, { "NotificationsTab", "settingsNotifications" }, { "AlgoTab", "settingsAlgo"} , { "MiscellaneousTab", "settingsMiscellaneous" } };
        /// <summary>
        /// The same kind of map for the chart sub-tabs.
        /// </summary>
        Dictionary<string, string> _chartTabItemsUrls = new Dictionary<string, string>() { { "chartCommon", "commonTab" }, { "chartColors", "colorsTab" }, { "chartHistogram", "histogramTab" } };

        public ObservableCollection<MenuItemViewModel> ClockPanelItems { get; set; } = new ObservableCollection<MenuItemViewModel>();

        public event Action<string> HistoryDirectoryToDeleteChanged;
        public event Action<Version> NeedUpdateToVersion;
        public event Action<ChartTemplate> ApplyTemplateToAllAction;

        /// <summary>
        /// Read-only to callers; there is no setter for this flag.
        /// </summary>
        public bool PasswordChanged {
            get { return _passwordChanged; }
        }

        public SettingDialog(IController controller)
        {
            // Must run first, because the lines after it use named XAML controls that do not exist
            // before this call.
            InitializeComponent();

            ((UIElement)StorageHistoryGroupBox).Visibility = Visibility.Collapsed;

            _controller = controller;
            textBoxUpdateAppID.Text = AppInfoLoader.Instance.ApplicationType;
            ((UIElement)tabDebug).Visibility = Visibility.Collapsed;
        }

        public void Initialize(Config profile, string currentServerName, bool isUpdateRunning, SettingTabEnum selectTab, SettingSubtabEnum selectSubtab)
        {
            _profile = profile;
            _currentServerName = currentServerName;
            _isUpdateRunning = isUpdateRunning;
            // This is a static value shared by all EventSoundViewModel instances, and it is set
            // before the tab initializers run.
            EventSoundViewModel.ChooseOtherSoundPrompt = LocalizeDictionary.GetLocalizedString("Strings", "chooseOther", null);

            _settingsViewModel = new ConfigViewModel(profile);

            // The histogram is cloned so that the view model edits a copy and the default
            // template's histogram is not changed while the dialog is open.
            var tempHistogram = (ChartHistogram)profile.Chart.DefaultTemplate.Histogram.Clone();
            HistogramViewModel = new ChartHistogramPropertiesViewModel(tempHistogram, null);

            // The colour scheme is also cloned, for the same reason.
            ChartColors = (ChartColorScheme)profile.Chart.DefaultTemplate.ColorScheme.Clone();

            // server configuration
            InitializeServerTab(_profile);

            InitializeTradingTab(_profile);

            InitializeDebugTab(_profile);

            InitializeChartTab(_profile);

            InitializeUpdatesTab(_profile);

            InitializeEventsTab();

            InitializeHistoryTab(_profile);

            InitializeNotificationsTab(_profile);

            InitializeMiscellaneousTab(_profile);

            InitializeAlgoTab(_profile);

            // SelectTab values without a case here, such as any charts or storage value, leave
            // whichever tab the XAML selects by default.
            switch (selectTab)
            {
                case SettingTabEnum.Server: tabItem1.IsSelected = true; break;
                case SettingTabEnum.Trade: TradeTab.IsSelected = true; break;
                // Alerts is the only case that also uses selectSubtab.
                case SettingTabEnum.Alerts: OpenAlertSettings(selectSubtab); break;
                case SettingTabEnum.Miscellaneous: MiscellaneousTab.IsSelected = true; break;
                // The financial data service's symbol filters sit on the Miscellaneous tab.
                case SettingTabEnum.Plugins: MiscellaneousTab.IsSelected = true; break;
            }
        }

        /// <summary>
        /// The Notifications tab is always selected; any subtab other than the two alert kinds
        /// selects nothing more.
        /// </summary>
        private void OpenAlertSettings(SettingSubtabEnum subtab)
        {
            NotificationsTab.IsSelected = true;

            if (subtab == SettingSubtabEnum.LocalAlerts)
            {
                // If either channel is not yet set up, the communication page opens first. For
                // example, if email is set but Telegram is empty, the communication page is shown;
                // the alert list opens only when both are filled.
                if (LocalEmailSettings.IsEmpty || LocalTelegramSettings.IsEmpty)
                    LocalAlertCommunicationTabItem.IsSelected = true;
                else
                    LocalAlertNotificationsTabItem.IsSelected = true;
            }
            else if (subtab == SettingSubtabEnum.ServerAlerts)
            {
                // The same rule applies to the server-side email and Telegram settings.
                if (ServiceEmailSettings.IsEmpty || ServiceTelegramSettings.IsEmpty)
                    ServerAlertCommunicationTabItem.IsSelected = true;
                else
                    ServerAlertNotificationsTabItem.IsSelected = true;
            }
        }

        /// <summary>
        /// Writes each tab back in the same order Initialize loaded them, changing _profile in
        /// place; if Initialize has not been called, every step receives null.
        /// </summary>
        public void SaveProfile()
        {
            SaveServerTab(_profile);

            SaveTradingTab(_profile);

            SaveDebugTab(_profile);

            SaveChartTab(_profile);

            SaveUpdatesTab(_profile);

            SaveEventsTab();

            SaveHistoryTab(_profile);

            SaveNotificationsTab(_profile);

            SaveMiscellaneousTab(_profile);

            SaveAlgoTab(_profile);
        }
    }
}
