/*
 * Acts as the main window's view model. It builds the account, history, news and algo child view
 * models from one controller, subscribes to their events, and answers each one by opening a dialog
 * or calling the controller. The profile menus keep four lists in step by title: switch entries,
 * remove entries, the context menu and ProfileList. The deleted-chart menus are rebuilt from
 * config on every change. Panel flags, the clock panel and the volume mode read or write the
 * shared Config.Instance. Dialogs are held in fields or keyed dictionaries that their Closed
 * handlers clear, and reports rely on grid callbacks assigned from outside before any export runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Linq;
using System.IO;
using System.Windows.Threading;
using DevExpress.Mvvm;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.Logger;
using MessageBox = System.Windows.MessageBox;
using Panel = ZalraVo.Terminal.ControlsLibrary.ClockPanel.ViewModels.ClockPanelViewModel;
using CollectionConverterDecorator = ZalraVo.Terminal.AssetHistory.Views.CollectionConverterDecorator;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.Events;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.News.ViewModels;
using ZalraVo.Terminal.TriggerHistory.ViewModels;
using WPFLocalizeExtension.Engine;

#region Dialogs

using Microsoft.Win32;
using ZalraVo.Terminal.AssetHistory.ViewModels;
using ZalraVo.Terminal.AlgoServers.ViewModels;
using ZalraVo.Terminal.AlertsGrid.ViewModels;
using ZalraVo.Terminal.Misc.Reports;
using ZalraVo.Terminal.News;
using ZalraVo.Terminal.OctPanels.ViewModels;
using ZalraVo.Terminal.OrdersGrid.ViewModels;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Algo.Account;
using ZalraVo.Terminal.PagesCollection.Algo.AlgoPackages;
using ZalraVo.Terminal.PagesCollection.Algo.Login;
using ZalraVo.Terminal.PagesCollection.Algo.Setup;
using ZalraVo.Terminal.PagesCollection.Algo.Status;
using ZalraVo.Terminal.PagesCollection.Algo.Alerts;
using ZalraVo.Terminal.PagesCollection.Algo.Backtester;
using ZalraVo.Terminal.PagesCollection.Algo.FilesManagement;
using ZalraVo.Terminal.PagesCollection.FeedStorage.LoadingSeries;
using ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolEditor;
using ZalraVo.Terminal.PagesCollection.FeedStorage.SymbolManager;
using ZalraVo.Terminal.PagesCollection.News;
using ZalraVo.Terminal.PagesCollection.SellMultipleAssets;
using ZalraVo.Terminal.PagesCollection.SellMultipleAssets.Views;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;

#endregion

using ZalraVo.Terminal.Assets.ViewModels;
using ZalraVo.Terminal.HeatMap.ViewModels;
using ZalraVo.Terminal.Journal.ViewModels;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using ZalraVo.Terminal.SymbolsGrid.ViewModels;
using ZalraVo.Terminal.TradeHistory.ViewModels;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Helpers;
using ZalraVo.Terminal.Debug.ViewModels;

namespace ZalraVo.Terminal.ViewModels
{
    public partial class TraderClientViewModel : Misc.ViewModels.ViewModelBase
    {
        #region ControlToggleButtons

        /// <summary>
        /// Internal name stored in _currentProfile for the default profile. SetCurrentProfile and
        /// IsDefaultProfile compare against it, while the menus and ProfileList show the localized
        /// title instead. It is static and not readonly, so every instance shares one value.
        /// </summary>
        private static string DefaultProfileName = "Default";
        /// <summary>
        /// The five fixed profile menu items are kept in fields because
        /// OnController_LanguageChanged rewrites their titles, and the profile methods toggle their
        /// check and enabled state.
        /// </summary>
        private readonly MenuItemViewModel _nextProfile;
        private readonly MenuItemViewModel _previousProfile;
        private readonly MenuItemViewModel _saveAsProfile;
        private readonly MenuItemViewModel _removeProfiles;
        private readonly MenuItemViewModel _defaultProfile;
        /// <summary>
        /// Holds next, previous, save as, remove, a null separator and the default entry, in that
        /// order, followed by one switch entry per custom profile appended at the end.
        /// </summary>
        private readonly ObservableCollection<MenuItemViewModel> _profilesContextMenu;
        /// <summary>
        /// Every profile command is created in the constructor before any menu item that uses it as
        /// its Command.
        /// </summary>
        private readonly DelegateCommand _nextProfileCommand;
        private readonly DelegateCommand _previousProfileCommand;
        private readonly DelegateCommand _saveProfileCommand;
        private readonly DelegateCommand<string> _removeProfileCommand;
        private readonly DelegateCommand _defaultProfileCommand;
        private readonly DelegateCommand<string> _setCustomProfileCommand;
        /// <summary>
        /// Written only by SetCurrentProfile, where every profile switch ends. It holds
        /// DefaultProfileName for the default and the profile's own name otherwise.
        /// </summary>
        private string _currentProfile;
        /// <summary>
        /// Switch entries and remove entries for custom profiles. The two lists are matched to each
        /// other and to ProfileList by Title, not by position.
        /// </summary>
        private readonly ObservableCollection<MenuItemViewModel> _customProfilesMenuItems;
        private readonly ObservableCollection<MenuItemViewModel> _customProfilesToRemoveMenuItems;

        /// <summary>
        /// Initialized with empty delegates so they can be invoked without a null check, as
        /// SetCurrentProfile and the save and remove handlers do.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<string>> ProfileChanged = delegate { };
        public event EventHandler<ValueChangedEventArgs<string>> ProfileSaved = delegate { };
        public event EventHandler<TypedEventArgs<string>> ProfileRemoved = delegate { };

        /// <summary>
        /// Index 0 is the default's localized title and later entries are custom names in the order
        /// they were added. The CurrentProfile setter reads index 0, so the list must not be empty
        /// when a view writes that property.
        /// </summary>
        public ObservableCollection<string> ProfileList { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Submenu placed at the end of the deleted-charts menu. RefreshDeletedChartMenu points its
        /// Children at the remove entries and adds it only when at least one deleted chart exists.
        /// </summary>
        private readonly MenuItemViewModel _removeDeletedCharts;
        /// <summary>
        /// Raised with the chosen profile before it is dropped from DeletedChartsConfig.
        /// Subscribers do the actual reopening.
        /// </summary>
        public event Action<ChartProfile> OpenDeletedChart = delegate { };
        /// <summary>
        /// The menu the view binds to: the open entries, then a separator and the remove submenu
        /// when there is anything to show.
        /// </summary>
        private readonly ObservableCollection<MenuItemViewModel> _openDeletedContextMenu;
        /// <summary>
        /// Both entry lists are cleared and refilled from config on every refresh, with one open
        /// entry and one remove entry per deleted chart.
        /// </summary>
        private readonly ObservableCollection<MenuItemViewModel> _deletedChartsMenuItems;
        private readonly ObservableCollection<MenuItemViewModel> _deletedChartsToRemoveMenuItems;
        public ObservableCollection<string> DeletedChartsList { get; set; } = new ObservableCollection<string>();

        private readonly DelegateCommand<ChartProfile> _openDeletedChartCommand;
        private readonly DelegateCommand<ChartProfile> _removeDeletedChartCommand;

        /// <summary>
        /// A localization key, not display text. DocumentMaximizeButtonToolTip looks it up in the
        /// "Strings" dictionary.
        /// </summary>
        private string _documentMaximizeButtonStringKey = "maximize";

        /// <summary>
        /// Each panel below has a toggle command, a public name constant used in change
        /// notifications, and a backing flag that starts at true until LoadPanelStates copies the
        /// saved value in.
        /// </summary>
        private readonly DelegateCommand _changeToolBoxStateCommand;
        public const string ShowToolBoxPropertyName = "ShowToolBox";
        private bool _showToolBox = true;
        private readonly DelegateCommand _changeNavigatorStateCommand;
        public const string ShowNavigatorPropertyName = "ShowNavigator";
        private bool _showNavigator = true;
        private readonly DelegateCommand _changeSymbolsStateCommand;
        public const string ShowSymbolsPropertyName = "ShowSymbols";
        private bool _showSymbols = true;
        private readonly DelegateCommand _changeHeatMapStateCommand;
        public const string ShowHeatMapPropertyName = "ShowHeatMap";
        private bool _showHeatMap = true;
        private readonly DelegateCommand _changeOCTStateCommand;
        public const string ShowOCTPropertyName = "ShowOCT";
        private bool _showOCT = true;
        private readonly DelegateCommand _changePulseStateCommand;
        public const string ShowPulsePropertyName = "ShowPulse";
        private bool _showPulse = true;
        private readonly DelegateCommand _changeMarketWatchTicksCommand;
        public const string ShowMarketWatchTicksPropertyName = "ShowMarketWatchTicks";
        private bool _showMarketWatchTicks = true;
        private readonly DelegateCommand _changeStatusBarStateCommand;
        public const string ShowStatusBarPropertyName = "ShowStatusBar";
        private bool _showStatusBar = true;

        /// <summary>
        /// Raised by DetachContentPaneCommand with the pane to detach. The view model itself does
        /// not move the pane.
        /// </summary>
        public event Action<ContentPane> DetachQuotesContentPane = delegate { };
        private readonly DelegateCommand<ContentPane> _detachContentPaneCommand;
        private readonly DelegateCommand<bool> _showSearchBoxCommand;
        /// <summary>
        /// A public delegate field rather than an event, so any holder can replace or call it.
        /// OnShowSearchBoxCommand calls it after updating the symbols grid.
        /// </summary>
        public Action<bool> ShowSearchBox = delegate { };
        /// <summary>
        /// Backing value of IsShowSearchBox. OnShowSearchBoxCommand pushes its parameter elsewhere
        /// and leaves this field as it is.
        /// </summary>
        private bool _isShowSearchBox;
        private readonly DelegateCommand _showFilterSymbolsMenuCommand;

        /// <summary>
        /// One manager for the lifetime of this object. It is subscribed to in the constructor and
        /// handed to every sell dialog.
        /// </summary>
        private SellMultipleAssetsManager _sellMultipleAssetsManager;
        /// <summary>
        /// At most one dialog of each kind below is referenced at a time. Its Closed handler sets
        /// the field back to null, so the next request creates a fresh window.
        /// </summary>
        private SellMultipleAssetsDialog _sellMultipleAssetsDialog;
        private DailySnapshotsDialog _dailySnapshotsDialog;
        private NewsReaderDialog _newsReaderDialog;
        /// <summary>
        /// Non-modal merger and IPO detail windows that are still open. NewsWindow_OnClosing
        /// removes each one as it closes.
        /// </summary>
        public List<Window> NewsWindows = new List<Window>();
        /// <summary>
        /// Raised unchanged by OpenTnSSettingsCommand. Whoever subscribes opens the settings.
        /// </summary>
        public event Action OpenTnSSettings = delegate { };
        private readonly DelegateCommand _openTnSSettingsCommand;

        /// <summary>
        /// The algo dialogs follow one pattern: opening a dialog closes the previous instance of
        /// that kind, and its Closed handler clears the field.
        /// </summary>
        private AlgoAccountDialog _algoAccountDialog;
        private UploadPackageDialog _uploadPackageDialog;
        private DownloadPackageDialog _downloadPackageDialog;
        private AlgoPackagesDialog _algoPackagesDialog;
        private AlgoPluginSetupDialog _addBotDialog;
        private AlgoFilesManagementDialog _algoFilesManagementDialog;
        /// <summary>
        /// Initial and maximum count are both one, so only one GetAlgoServerTwoFaCodeAsync caller
        /// shows its dialog while the others wait their turn.
        /// </summary>
        private readonly SemaphoreSlim _algo2FaDialogLocker = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per-bot dialogs keyed by the tuple from CreateBotDialogKey. Several can be open at once,
        /// and each dialog's Key lets its Closed handler remove only its own entry.
        /// </summary>
        private Dictionary<object, AlgoPluginSetupDialog> _changeBotDialogs = new Dictionary<object, AlgoPluginSetupDialog>();
        private Dictionary<object, AlgoBotStatusDialog> _botStatusDialogs = new Dictionary<object, AlgoBotStatusDialog>();

        /// <summary>
        /// Feed storage dialogs. The download, import, export and editor dialogs are opened from
        /// the symbol manager's events, and the manager opens only when IsFeedStorageAvailable
        /// allows it.
        /// </summary>
        private readonly DelegateCommand _openSymbolsFeedCacheManagerCommand;
        private SymbolManagerDialog _symbolManagerDialog;
        private DownloadSeriresDialog _downloadSeriresDialog;
        private ImportSeriresDialog _importSeriresDialog;
        private ExportSeriresDialog _exportSeriresDialog;
        private SymbolEditorDialog _symbolEditorDialog;

        /// <summary>
        /// A single backtester window, which is brought to the front rather than opened again.
        /// </summary>
        private readonly DelegateCommand _openBacktesterCommand;
        private BacktesterDialog _backtesterDialog;

        /// <summary>
        /// These four are assigned through public setters after construction and may be null until
        /// then.
        /// </summary>
        private SymbolsGridViewModel _symbolsGrid;
        private HeatMapViewModel _heatMap;
        private OctPanelsViewModel _octPanels;
        private PulseTreeMapViewModel _pulseTreeMap;
        private readonly DebugViewModel _debug;
        private readonly AssetsViewModel _assets;
        private readonly TradeHistoryViewModel _history;
        private readonly AssetHistoryViewModel _assetHistory;
        private readonly TriggerHistoryViewModel _triggerHistory;
        private readonly OrdersViewModel _orders;
        private readonly AlertsViewModel _alerts;
        private readonly NewsViewModel _news;
        private readonly JournalViewModel _journal;
        /// <summary>
        /// A second DebugViewModel, built with LoggingLevel.Error and exposed as IndicatorLog.
        /// </summary>
        private readonly DebugViewModel _indicatorLog;
        private readonly AlgoServersListViewModel _algoServers;
        private readonly AlgoAlertsViewModel _algoAlerts;
        public const string ControllerPropertyName = "Controller";
        /// <summary>
        /// Source of data for every child view model, dialog and report. It is never null after the
        /// constructor's check.
        /// </summary>
        private readonly IController _controller;
        /// <summary>
        /// Time of the last market watch header update. It starts at construction time, so a tick
        /// within the first second after construction does not change the header.
        /// </summary>
        private DateTime _tittleUpdateTime = DateTime.Now;
        /// <summary>
        /// Localized prefix of the market watch header, refreshed on a language change.
        /// </summary>
        private string _marketWatchText = LocalizeDictionary.GetLocalizedString("Strings", "quotes");
        /// <summary>
        /// Full header text. It starts as the bare prefix until the first throttled tick appends a
        /// time.
        /// </summary>
        private string _marketWatchHeader = LocalizeDictionary.GetLocalizedString("Strings", "quotes");
        /// <summary>
        /// Null until SetLoadedHistoryRange is called, and while null LoadedHistoryRangeStr returns
        /// an empty string.
        /// </summary>
        private LoadedHistoryRange _loadedHistoryRange;
        /// <summary>
        /// Replaced, not edited, by InitOneClickTradingList on construction and on every language
        /// change.
        /// </summary>
        private ObservableCollection<string> _oneClickTradingList = new ObservableCollection<string>();

        /// <summary>
        /// Clock panel view model, started or reset by ChangeClockPanelVisibility according to the
        /// config flag.
        /// </summary>
        private readonly Panel _clockPanelVm;
        private readonly DelegateCommand _changeClockPanelStateCommand;
        /// <summary>
        /// Created lazily by InitQrCodeTimer and dropped by ResetQrCodeTimer when the QR window
        /// closes.
        /// </summary>
        private DispatcherTimer _qrCodeTimer;
        /// <summary>
        /// Time left on the QR code countdown. Its default of TimeSpan.Zero counts as expired.
        /// </summary>
        private TimeSpan _qrCodeTimerValue;
        /// <summary>
        /// Parameters of the QR window that is currently open. It is null when no QR window is
        /// open, and then the refresh command does nothing.
        /// </summary>
        private RunCommandParameters _qrCodeRunParams; 
        /// <summary>
        /// Raised once each time the countdown reaches zero.
        /// </summary>
        public event Action QrCodeTimerElapsed = delegate { };
        /// <summary>
        /// Raised by the refresh command with the stored parameters, so a subscriber can fetch a
        /// new code.
        /// </summary>
        public event Action<RunCommandParameters> RefreshQrCode = delegate { };
        private readonly DelegateCommand _refreshQrCodeCommand;
        /// <summary>
        /// Used both as the timer interval and as the amount each tick subtracts from the
        /// countdown.
        /// </summary>
        private static readonly TimeSpan QrCodeTimerInterval = TimeSpan.FromSeconds(1);

        #endregion

        /// <summary>
        /// Builds the child view models and menus in a fixed order. The Alerts view model must
        /// exist before SetCurrentProfile runs, and the history view models need
        /// Application.Current for its Dispatcher.
        /// </summary>
        public TraderClientViewModel(IController controller)
        {
            // The controller is required because every child view model and dialog in this class
            // is built from it.
            if(controller == null)
                throw new ArgumentNullException("controller");

            _controller = controller;
            // Subscribed first so that a language switch during construction still reaches this
            // handler.
            _controller.LanguageChanged += OnController_LanguageChanged;

            #region init tab items

                        // The journal gets the controller and the indicator log only a logging
                        // level. Neither needs an event subscription here.
                        _journal = new JournalViewModel(_controller);
            _indicatorLog = new DebugViewModel(LoggingLevel.Error);

            #region Account

            // The assets view model gets the controller through a property rather than its
            // constructor. It raises three events handled below: sell several assets, add funds,
            // and export a report.
            _assets = new AssetsViewModel();
            Assets.Controller = Controller;
            Assets.SellMultipleAssetsEvent += OnSellMultipleAssetsEvent;
            Assets.AddFundsRequested += OnAddFundsRequested;
            Assets.ReportToDevexpress += OnTradeReportUsingDevexpress;

            // Orders shares the add-funds and trade-report handlers with Assets.
            // OnTradeReportUsingDevexpress tells the two apart by the sender's type.
            _orders = new OrdersViewModel();
            Orders.Controller = controller;
            Orders.AddFundsRequested += OnAddFundsRequested;
            Orders.ReportToDevexpress += OnTradeReportUsingDevexpress;

            // The history view model gets the UI dispatcher and the toolbox history settings
            // section.
            _history = new TradeHistoryViewModel(controller, Application.Current.Dispatcher, Config.Instance.ToolBox.History);
            // Seeded with whatever account info the controller holds at construction time.
            _history.UpdateAccountInfo(controller.GetAccountInfo());
            // All three history view models share one snapshots handler, which keeps a single
            // snapshots window.
            History.RequestOpenDailyAccountSnapshotsWindow += OnOpenDailyAccountSnapshotsWindow;
            // Each history view model has its own report handler, because each exports a different
            // grid under a different title and file prefix.
            History.ReportToDevexpress += OnHistoryReportUsingDevexpress;

            _assetHistory = new AssetHistoryViewModel(controller, Application.Current.Dispatcher);
            AssetHistory.RequestOpenDailyAccountSnapshotsWindow += OnOpenDailyAccountSnapshotsWindow;
            AssetHistory.ReportToDevexpress += OnAssetHistoryReportUsingDevexpress;

            _triggerHistory = new TriggerHistoryViewModel(controller);
            TriggerHistory.RequestOpenDailyAccountSnapshotsWindow += OnOpenDailyAccountSnapshotsWindow;
            TriggerHistory.ReportToDevexpress += OnTriggerHistoryReportUsingDevexpress;

            // Must be created before the SetCurrentProfile call below, which calls
            // Alerts.ProfileChanged on every profile switch.
            _alerts = new AlertsViewModel();
            Alerts.Controller = controller;

            // News raises requests for the reader, the calendar settings, and the merger and IPO
            // detail windows. The IPO requests have separate handlers so the details window can
            // tell upcoming from recent.
            _news = new NewsViewModel(controller);
            News.OpenRssFeedItemEvent += OnNews_OpenRssFeedItem;
            News.OpenEconomicCalendarSettingsEvent += OnNews_OpenEconomicCalendarSettingsEvent;
            News.UpcomingMergerAndAcquisitionsViewModel.RequestOpenMergerAndAcquisitionDetailsWindow += OnNews_OpenMergerAndAcquisitionDetailsWindow;
            News.RecentMergerAndAcquisitionsViewModel.RequestOpenMergerAndAcquisitionDetailsWindow += OnNews_OpenMergerAndAcquisitionDetailsWindow;
            News.UpcomingIposViewModel.RequestOpenIpoDetailsWindow += OnNews_OpenUpcomingIpoDetailsWindow;
            News.RecentIposViewModel.RequestOpenIpoDetailsWindow += OnNews_OpenRecentIpoDetailsWindow;

            // Each algo server action the list raises is answered below, either by a dialog or by
            // a controller call.
            _algoServers = new AlgoServersListViewModel(controller);
            _algoServers.RegisterAlgoServerEvent += OnAlgoServers_RegisterAlgoServerEvent;
            _algoServers.ConnectAlgoServerEvent += OnAlgoServers_ConnectAlgoServerEvent;
            _algoServers.RemoveAlgoServerEvent += OnAlgoServers_RemoveAlgoServerEvent;
            _algoServers.ChangeAlgoServerConnectionEvent += OnAlgoServers_ChangeAlgoServerConnectionEvent;
            _algoServers.AddAccountEvent += OnAlgoServers_AddAccountEvent;
            _algoServers.ChangeAccountEvent += OnAlgoServers_ChangeAccountEvent;
            _algoServers.RemoveAccountEvent += OnAlgoServers_RemoveAccountEvent;
            _algoServers.UploadPackageEvent += OnAlgoServers_UploadPackageEvent;
            _algoServers.DownloadPackageEvent += OnAlgoServers_DownloadPackageEvent;
            _algoServers.OpenPackageManagerEvent += OnAlgoServers_OpenPackageManagerEvent;
            _algoServers.AddBotEvent += OnAlgoServers_AddBotEvent;
            _algoServers.OpenBotSettingsEvent += OnAlgoServers_OpenBotSettingsEvent;
            _algoServers.RemoveBotEvent += OnAlgoServers_RemoveBotEvent;
            _algoServers.OpenBotStatusEvent += OnAlgoServers_OpenBotStatusEvent;
            _algoServers.ManageBotFilesEvent += OnAlgoServers_ManageBotFilesEvent;

            // Popup notifications raised by algo alerts go to OnAlgoAlerts_PopupNotificationEvent.
            _algoAlerts = new AlgoAlertsViewModel(controller, 500);
            _algoAlerts.PopupNotificationEvent += OnAlgoAlerts_PopupNotificationEvent;

            #endregion

            #endregion

            #region Configs

            #region Profile

            // The profile commands are created before SetCurrentProfile and the menu items, which
            // take them as Command values.
            this._nextProfileCommand = new DelegateCommand(OnNextProfileCommand);
            this._previousProfileCommand = new DelegateCommand(OnPreviousProfileCommand);
            this._saveProfileCommand = new DelegateCommand(OnSaveProfileCommand);
            // A profile can be removed only when it is not the active one; the active profile's
            // entry stays disabled.
            this._removeProfileCommand = new DelegateCommand<string>(OnRemoveProfileCommand, param => param != CurrentProfile);
            // Both the custom profile entries and the CurrentProfile setter route through this
            // command.
            this._setCustomProfileCommand = new DelegateCommand<string>(OnSetCustomProfileCommand);
            this._defaultProfileCommand = new DelegateCommand(OnDefaultProfileCommand);

            // The current profile must be set before the menu items are built, because each item's
            // IsChecked is taken from CurrentProfile. Passing false marks it as an existing
            // profile rather than a newly saved one.
            this.SetCurrentProfile(Config.Instance.Profile.CurrentProfileName, false);

            // Filled next from the saved custom profile names, in the order config returns them.
            this._customProfilesMenuItems = new ObservableCollection<MenuItemViewModel>();
            this._customProfilesToRemoveMenuItems = new ObservableCollection<MenuItemViewModel>();
            // Two parallel entries are made per custom profile: one that switches to it
            // (checkable) and one that removes it.
            var profiles = Config.Instance.Profile.GetCustomProfilesList();
            foreach (var element in profiles)
            {
                // IsChecked relies on CurrentProfile, which the call above has already set.
                _customProfilesMenuItems.Add(new MenuItemViewModel
                {
                    Title = element,
                    Command = SetCustomProfileCommand,
                    CommandParameter = element,
                    IsCheckable = true,
                    IsChecked = element == CurrentProfile
                });

                // Remove entries are not checkable. The CanExecute on RemoveProfileCommand keeps
                // the active profile's entry disabled.
                _customProfilesToRemoveMenuItems.Add(new MenuItemViewModel
                {
                    Title = element,
                    Command = RemoveProfileCommand,
                    CommandParameter = element
                });
            }

            // Next and previous cycle through the custom profiles and the default, following the
            // wrap rules on OnNextProfileCommand and OnPreviousProfileCommand.
            this._nextProfile = new MenuItemViewModel
            {
                Title = LocalizeDictionary.GetLocalizedString("Strings", "next"),
                Command = _nextProfileCommand,
                InputGestureText = "Ctrl+F5"
            };

            this._previousProfile = new MenuItemViewModel
            {
                Title = LocalizeDictionary.GetLocalizedString("Strings", "previous"),
                Command = _previousProfileCommand,
                InputGestureText = "Shift+F5"
            };

            // Save As has no CanExecute, so it is always enabled and always opens the name prompt.
            this._saveAsProfile = new MenuItemViewModel
            {
                Title = LocalizeDictionary.GetLocalizedString("Strings", "saveAs"),
                Command = _saveProfileCommand,
            };

            // Children is the same collection instance as CustomProfilesToRemoveMenuItems, so
            // later adds and removes show up without reassigning it. IsEnabled is updated in
            // SetCustomProfileName and RemoveCustomProfileName.
            this._removeProfiles = new MenuItemViewModel
            {
                Title = LocalizeDictionary.GetLocalizedString("Strings", "remove"),
                Children = CustomProfilesToRemoveMenuItems
            };

            // Checked when CurrentProfile equals DefaultProfileName, as set just above.
            this._defaultProfile = new MenuItemViewModel
            {
                Title = LocalizeDictionary.GetLocalizedString("Strings", "defaultStr"),
                IsCheckable = true,
                IsChecked = IsDefaultProfile,
                Command = DefaultProfileCommand
            };

            // The null entry sits between the navigation commands and the profile choices; custom
            // profiles are appended after the default entry below.
            this._profilesContextMenu = new ObservableCollection<MenuItemViewModel>
            (new[]
            {
                _nextProfile,
                _previousProfile,
                _saveAsProfile,
                _removeProfiles,
                null,
                _defaultProfile
            });

            // ProfileList[0] is always the default profile's localized title. The CurrentProfile
            // setter depends on that position to tell default from custom.
            this.ProfileList.Add(_defaultProfile.Title);

            // Customs are appended to the context menu and to ProfileList in the same order, so at
            // this point ProfileList[i + 1] holds the title of CustomProfilesMenuItems[i].
            foreach (var element in _customProfilesMenuItems)
            {
                _profilesContextMenu.Add(element);
                this.ProfileList.Add(element.Title);
            }


            // ProfileList keeps the same instance, so this raise is what tells bindings that were
            // read before the items were added.
            RaisePropertyChanged(nameof(ProfileList));
            #endregion

            #region Deleted Charts

            // Both deleted-chart commands receive the ChartProfile through the menu entry's
            // CommandParameter.
            this._openDeletedChartCommand = new DelegateCommand<ChartProfile>(OnOpenDeletedChartCommand);
            this._removeDeletedChartCommand = new DelegateCommand<ChartProfile>(OnRemoveDeletedChartCommand);
            this._deletedChartsMenuItems = new ObservableCollection<MenuItemViewModel>();
            this._deletedChartsToRemoveMenuItems = new ObservableCollection<MenuItemViewModel>();
            // Its Children are assigned in RefreshDeletedChartMenu.
            _removeDeletedCharts = new MenuItemViewModel
            {
                Title = LocalizeDictionary.GetLocalizedString("Strings", "remove")
            };
            // Filled by RefreshDeletedChartMenu. The instance is never replaced, so the view's
            // binding stays valid.
            _openDeletedContextMenu = new ObservableCollection<MenuItemViewModel>();
            // Builds the deleted-charts menus from the saved config, so they are populated before
            // the view binds to them.
            RefreshDeletedChartMenu();

            #endregion

            #region oneClickTradingList

            // The one-click trading list holds localized names, so it is built here and rebuilt on
            // each language change.
            InitOneClickTradingList();

            #endregion

            #endregion

            #region ControlToggleButtons & ClockPanel

            // Created before ChangeClockPanelVisibility, which calls Init or Reset on it.
            _clockPanelVm = new Panel(_controller);
            // Starts or resets the clock panel according to the saved visibility before any toggle
            // command exists.
            ChangeClockPanelVisibility();

            // Each toggle command flips one Show property, and that property's setter saves the
            // new value to config.
            this._changeToolBoxStateCommand = new DelegateCommand(this.OnChangeToolBoxStateCommand);
            this._changeNavigatorStateCommand = new DelegateCommand(this.OnChangeNavigatorStateCommand);
            this._changeSymbolsStateCommand = new DelegateCommand(this.OnChangeSymbolsStateCommand);
            this._changeHeatMapStateCommand = new DelegateCommand(this.OnChangeHeatMapStateCommand);
            this._changeOCTStateCommand = new DelegateCommand(this.OnChangeOCTStateCommand);
            this._changePulseStateCommand = new DelegateCommand(this.OnChangePulseStateCommand);
            this._changeMarketWatchTicksCommand = new DelegateCommand(this.OnChangeMarketWatchTicksCommand);
            this._changeStatusBarStateCommand = new DelegateCommand(this.OnChangeStatusBarStateCommand);
            this._changeClockPanelStateCommand = new DelegateCommand(this.OnChangeClockPanelStateCommand);
            this._showSearchBoxCommand = new DelegateCommand<bool>(this.OnShowSearchBoxCommand);
            this._showFilterSymbolsMenuCommand = new DelegateCommand(this.OnShowFilterSymbolsMenuCommand);
            this._detachContentPaneCommand = new DelegateCommand<ContentPane>(this.OnDetachContentPaneCommand);
            // These three commands are auto-properties with private setters, unlike the
            // field-backed commands above, and are assigned only here.
            this.OpenAccountCommand = new DelegateCommand(this.OnOpenAccountCommand);
            this.OpenLiveAccountCommand = new DelegateCommand(this.OnOpenLiveAccountCommand);
            this.OpenAccountManagementWizardCommand = new DelegateCommand(this.OnOpenAccountManagementWizardCommand);

            this._openTnSSettingsCommand = new DelegateCommand(this.OnOpenTnSSettingsCommand);

            _openSymbolsFeedCacheManagerCommand = new DelegateCommand(this.OnOpenSymbolsFeedCacheManagerCommand);
            _openBacktesterCommand = new DelegateCommand(this.OnOpenBacktesterCommand);

            // Runs after the commands are created. Each setter writes back to Config, but the
            // equality guard skips any flag that already matches its field default of true.
            LoadPanelStates();
            
            #endregion

            // The manager outlives the sell dialog. Every dialog instance gets this one manager,
            // so its status messages keep arriving after the dialog closes.
            _sellMultipleAssetsManager = new SellMultipleAssetsManager(_controller);
            // Status messages from the manager are shown as modal OK dialogs; see
            // SellMultipleAssetsManagerOnStatusMessage.
            _sellMultipleAssetsManager.StatusMessage += SellMultipleAssetsManagerOnStatusMessage;

            // Has no CanExecute. The handler itself ignores the command when no QR window is
            // active.
            _refreshQrCodeCommand = new DelegateCommand(OnRefreshQrCodeCommand);
        }

        /// <summary>
        /// Copies saved visibility flags into the properties. The same setters persist user
        /// toggles, so load and save use one path.
        /// </summary>
        private void LoadPanelStates()
        {
            // For example, a saved IsSymbolsVisible of false changes ShowSymbols from true to
            // false, raises ShowSymbols, and writes the same false back to Config.Instance.Quotes.
            ShowSymbols = Config.Instance.Quotes.IsSymbolsVisible;
            ShowHeatMap = Config.Instance.Quotes.IsHeatMapVisible;
            ShowOCT = Config.Instance.Quotes.IsOCTVisible;
            ShowPulse = Config.Instance.Quotes.IsPulseVisible;
            ShowMarketWatchTicks = Config.Instance.Quotes.IsMarketWatchTicksVisible;
            // The navigator flag is kept in the Explorer section, the toolbox and status bar flags
            // in their own sections, and the rest in Quotes.
            ShowNavigator = Config.Instance.Explorer.IsVisible;
            ShowToolBox = Config.Instance.ToolBox.IsVisible;
            ShowStatusBar = Config.Instance.StatusBar.IsVisible;
        }

        #region private methods

        /// <summary>
        /// Runs on a language change. Menu titles are reassigned by hand because they were set from
        /// localized strings once, not bound to them.
        /// </summary>
        private void OnController_LanguageChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the prefix is refreshed here; the market watch header picks it up on the
                // next tick that passes the one-second throttle.
                _marketWatchText = LocalizeDictionary.GetLocalizedString("Strings", "quotes");
                // LoadedHistoryRangeStr builds its text from localized format strings on every
                // read, so raising the change is enough to relabel it.
                RaisePropertyChanged("LoadedHistoryRangeStr");

                // These entries took their titles once at construction, so each one is rewritten
                // here.
                this._nextProfile.Title = LocalizeDictionary.GetLocalizedString("Strings", "next");
                this._previousProfile.Title = LocalizeDictionary.GetLocalizedString("Strings", "previous");
                this._saveAsProfile.Title = LocalizeDictionary.GetLocalizedString("Strings", "saveAs");
                this._removeProfiles.Title = LocalizeDictionary.GetLocalizedString("Strings", "remove");
                this._defaultProfile.Title = LocalizeDictionary.GetLocalizedString("Strings", "defaultStr");
                this._removeDeletedCharts.Title = LocalizeDictionary.GetLocalizedString("Strings", "remove");

                // These four are always constructed, so they need no null check.
                _assets.UpdateLanguage();
                _history.UpdateLanguage();
                _assetHistory.UpdateLanguage();
                _triggerHistory.UpdateLanguage();

                // These grids are assigned from outside after construction and may still be null.
                if (_symbolsGrid != null)
                    _symbolsGrid.UpdateLanguage();

                if (_heatMap != null)
                    _heatMap.UpdateLanguage();

                if (_pulseTreeMap != null)
                    _pulseTreeMap.UpdateLanguage();

                // Dialogs are null when not open; only open ones are relabelled.
                _algoAccountDialog?.UpdateLanguage();
                _uploadPackageDialog?.UpdateLanguage();
                _downloadPackageDialog?.UpdateLanguage();
                _algoPackagesDialog?.UpdateLanguage();
                // Each bot status dialog held in the dictionary is relabelled.
                _botStatusDialogs?.Values.ForEach(dialog => dialog?.UpdateLanguage());

                // The list is replaced, not edited, so the combo box reloads every localized
                // entry.
                InitOneClickTradingList();

                // The OCT tooltip is a localized lookup, so raising its change relabels it.
                UpdateOneClickTradingModeControls();

                // The volume unit label is built from localized strings on read, so a raise
                // relabels it.
                UpdateVolumeUnitQtyLot();

                RaisePropertyChanged(nameof(DocumentMaximizeButtonToolTip));
            }
            catch (Exception exception)
            {
                // A failure is logged and swallowed, so every step after the failing one is
                // skipped for this language change.
                LoggerClass.Instance.ErrorFormat(LogSource.Common, "Failed to update language: {0}", exception);
            }
        }

        /// <summary>
        /// Called by SetCurrentProfile after every profile switch.
        /// </summary>
        private void UpdateCommands()
        {
            this._removeProfileCommand.CanExecute(CurrentProfile);
        }

        #endregion

        #region Profile

        /// <summary>
        /// Contains a null entry that acts as the separator, so whatever renders the items has to
        /// accept null.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> ProfilesContextMenu
        {
            get { return this._profilesContextMenu; }
        }

        public DelegateCommand NextProfileCommand
        {
            get { return this._nextProfileCommand; }
        }

        /// <summary>
        /// Cycles forward through custom profiles in menu order, with the last one wrapping to the
        /// default. From the default, activeIndex is -1, so the first custom profile is chosen. For
        /// example, with three customs, index 2 goes to the default and -1 goes to index 0. With no
        /// customs, nothing happens.
        /// </summary>
        private void OnNextProfileCommand()
        {
            if (CustomProfilesMenuItems.Count > 0)
            {
                var activeElement = CustomProfilesMenuItems.FirstOrDefault(x => x.Title == CurrentProfile);
                var activeIndex = activeElement != null ? CustomProfilesMenuItems.IndexOf(activeElement) : -1;
                
                // The last custom profile wraps around to the default.
                if (activeIndex == (CustomProfilesMenuItems.Count - 1))
                {
                    OnDefaultProfileCommand();
                }               
                else if (activeIndex < (CustomProfilesMenuItems.Count - 1))
                {
                    // SetCustomProfileName unchecks every entry before checking the target, so
                    // only the target ends up checked.
                    SetCustomProfileName(CustomProfilesMenuItems[activeIndex + 1].Title);
                }
            }
        }

        public DelegateCommand PreviousProfileCommand
        {
            get { return this._previousProfileCommand; }
        }

        /// <summary>
        /// Cycles backward. The default is treated as sitting after the last custom profile, so
        /// Shift+F5 from the default picks the last custom. From the first custom (index 0) it
        /// falls through to the default. With no customs it always lands on the default.
        /// </summary>
        private void OnPreviousProfileCommand()
        {
            if (CustomProfilesMenuItems.Count > 0)
            {
                var activeElement = CustomProfilesMenuItems.FirstOrDefault(x => x.Title == CurrentProfile);
                var activeIndex = activeElement != null ? CustomProfilesMenuItems.IndexOf(activeElement) : -1;

                // The default is checked separately because it has no custom entry for the lookup
                // above to find.
                if (IsDefaultProfile)
                {
                    // With three customs this sets index 3, so the next step picks index 2, the
                    // last one.
                    activeIndex = CustomProfilesMenuItems.Count;
                }

                if(activeIndex > 0)
                {
                    // For example, from index 2 this switches to index 1.
                    SetCustomProfileName(CustomProfilesMenuItems[activeIndex - 1].Title);
                    return;
                }
            }
            // Reached when there are no customs, when the current profile is the first custom, and
            // when the current name has no entry and is not the default.
            OnDefaultProfileCommand();
        }

        public DelegateCommand SaveProfileCommand
        {
            get { return this._saveProfileCommand; }
        }

        /// <summary>
        /// Asks for a name; existing profile names are offered as choices, so an existing name can
        /// be picked and the layout saved under it.
        /// </summary>
        private void OnSaveProfileCommand()
        {
            // Owned by the main window and shown modally below.
            var inputDlg = new InputDialog
            {
                Title = LocalizeDictionary.GetLocalizedString("Strings", "saveProfile"),
                Prompt = LocalizeDictionary.GetLocalizedString("Strings", "enterNewProfileName"),
                AvailableValues = Config.Instance.Profile.ProfileNames,
                Owner = Application.Current.MainWindow
            };

            // ShowDialog returns bool?, and null is treated the same as a cancel.
            if (inputDlg.ShowDialog() ?? false)
            {
                // An empty or null name saves nothing and raises no event. No other check is made
                // on the name.
                if (!string.IsNullOrEmpty(inputDlg.SelectedValue))
                {
                    // The old name must be read before SetCustomProfileName switches the current
                    // profile, so ProfileSaved can report both names.
                    string oldProfileName = Config.Instance.Profile.CurrentProfileName;
                    string newProfileName = inputDlg.SelectedValue;

                    // true marks the profile as new in the ProfileChanged event that fires inside
                    // this call.
                    SetCustomProfileName(newProfileName, true);
                    // SetCurrentProfile skips ProfileChanged when the name is already current, but
                    // ProfileSaved is still raised here. Saving over the active profile is
                    // therefore reported only through this event.
                    ProfileSaved(this, new ValueChangedEventArgs<string>()
                    {
                        OldValue = oldProfileName,
                        NewValue = newProfileName
                    });
                }
            }
        }

        public DelegateCommand<string> RemoveProfileCommand
        {
            get { return this._removeProfileCommand; }
        }

        /// <summary>
        /// The menu entries go first and the event is raised afterwards, so handlers see the
        /// profile already gone from every list.
        /// </summary>
        private void OnRemoveProfileCommand(string profile)
        {
            RemoveCustomProfileName(profile);
            ProfileRemoved(this, new TypedEventArgs<string>(profile));
        }

        public DelegateCommand DefaultProfileCommand
        {
            get { return this._defaultProfileCommand; }
        }

        /// <summary>
        /// Switches to the default profile and makes its entry the only checked one in the menu.
        /// </summary>
        private void OnDefaultProfileCommand()
        {
            // Stores DefaultProfileName, not the localized title, as the current profile.
            SetCurrentProfile(DefaultProfileName);

            foreach(var profile in CustomProfilesMenuItems)
            {
                profile.IsChecked = false;
            }

            // Set after SetCurrentProfile, so ProfileChanged listeners still see the old check
            // marks.
            _defaultProfile.IsChecked = true;
            RaisePropertyChanged(nameof(IsDefaultProfile));
            RaisePropertyChanged(nameof(CustomProfilesToRemoveMenuItems));
            RaisePropertyChanged(nameof(CustomProfilesMenuItems));
        }

        public DelegateCommand<string> SetCustomProfileCommand
        {
            get { return this._setCustomProfileCommand; }
        }

        /// <summary>
        /// Any name is accepted. An unknown name becomes a new custom entry inside
        /// SetCustomProfileName.
        /// </summary>
        private void OnSetCustomProfileCommand(string name)
        {
            SetCustomProfileName(name);
        }

        /// <summary>
        /// Compares with the internal name, not with the localized title in ProfileList[0].
        /// </summary>
        public bool IsDefaultProfile => CurrentProfile == DefaultProfileName;

        /// <summary>
        /// The setter is the entry point for a view that picks a profile from ProfileList. It
        /// routes into the same handlers the menu commands use.
        /// </summary>
        public string CurrentProfile
        {
            get { return _currentProfile; }
            set
            {
                // Re-selecting the current value does nothing.
                if (_currentProfile != value)
                {
                    // The default is detected by matching the localized title in ProfileList[0];
                    // every other value is treated as a custom profile name.
                    if (ProfileList[0] == value)
                    {
                        OnDefaultProfileCommand();
                    }
                    else
                    {
                        // Any other string is switched to, and entries are created for it if it is
                        // new.
                        OnSetCustomProfileCommand(value);
                    }
                    RaisePropertyChanged(nameof(CurrentProfile));
                }
            }
        }


        /// <summary>
        /// Setting the same name again is a no-op, so no event is raised. ProfileChanged listeners
        /// run before alerts are switched to the new profile.
        /// </summary>
        private void SetCurrentProfile(string newProfile, bool isNewProfile = false)
        {
            // For example, switching from "A" to "A" returns here, while switching from "A" to "B"
            // raises ProfileChanged with old value "A" and new value "B".
            if (_currentProfile == newProfile)
            {
                return;
            }
            var oldValue = _currentProfile;
            _currentProfile = newProfile;

            // IsNew is true only on the save path through OnSaveProfileCommand.
            ProfileChanged(this, new ValueChangedEventArgs<string>
            {
                OldValue = oldValue,
                NewValue = newProfile,
                IsNew = isNewProfile
            });
            // Alerts is told only after the ProfileChanged subscribers have run.
            Alerts.ProfileChanged(_currentProfile);
            UpdateCommands();
            RaisePropertyChanged(nameof(CurrentProfile));
        }

        public ObservableCollection<MenuItemViewModel> CustomProfilesMenuItems { get => _customProfilesMenuItems; }

        public ObservableCollection<MenuItemViewModel> CustomProfilesToRemoveMenuItems { get => _customProfilesToRemoveMenuItems; }

        /// <summary>
        /// Switches to a profile by name and adds it to all lists if it is not there yet. This is
        /// how a name saved through the dialog first becomes a menu entry. All check marks are
        /// cleared first so only the target ends up checked.
        /// </summary>
        private void SetCustomProfileName(string name, bool isNewProfile = false)
        {
            foreach (var element in CustomProfilesMenuItems)
            {
                element.IsChecked = false;
            }

            // The default's check mark is cleared too, because the target may be a custom profile.
            _defaultProfile.IsChecked = false;
            
            // Runs before any new entry is added, so ProfileChanged subscribers see the menus
            // without the new name.
            SetCurrentProfile(name, isNewProfile);

            // Found by title. When none is found, either the default's own entry or a newly built
            // entry is used.
            var customProfile = CustomProfilesMenuItems.FirstOrDefault(x => x.Title == name);
            if (customProfile == null)
            {
                // The default profile has no custom entry, so its own menu item is the one
                // checked.
                if (_defaultProfile.Title == name)
                {
                    customProfile = _defaultProfile;
                }
                else
                {
                    // Built the same way as the entries made in the constructor.
                    customProfile = new MenuItemViewModel
                    {
                        Title = name,
                        Command = SetCustomProfileCommand,
                        CommandParameter = name,
                        IsCheckable = true
                    };

                    // Appended to the end of both the switch list and the context menu.
                    CustomProfilesMenuItems.Add(customProfile);
                    ProfilesContextMenu.Add(customProfile);
                    
                    // ProfileList gains the name too, which keeps it aligned with the switch list
                    // because both are appended in the same call.
                    ProfileList.Add(customProfile.Title);
                    RaisePropertyChanged("ProfileList");
                }
            }
            // Checked last, after every other entry was cleared above.
            customProfile.IsChecked = true;

            // Guards against duplicate remove entries when switching to a profile that is already
            // listed.
            if (!CustomProfilesToRemoveMenuItems.Any(x => x.Title == name)) //Available to remove
            {

                // Uses the same command instance as the remove entries built in the constructor.
                var customProfileToRemove = new MenuItemViewModel
                {
                    Title = name,
                    Command = _removeProfileCommand,
                    CommandParameter = name
                };

                CustomProfilesToRemoveMenuItems.Add(customProfileToRemove);
            }

            RaisePropertyChanged(nameof(CustomProfilesMenuItems));
            RaisePropertyChanged(nameof(CustomProfilesToRemoveMenuItems));
            RaisePropertyChanged(nameof(IsDefaultProfile));
            // The remove submenu is disabled when no custom profiles are left.
            _removeProfiles.IsEnabled = CustomProfilesMenuItems.Count > 0;
        }

        /// <summary>
        /// Removes the name from all three lists; an unknown name leaves them unchanged. Any
        /// exception is swallowed, so a failed removal still lets ProfileRemoved fire.
        /// </summary>
        private void RemoveCustomProfileName(string name)
        {
            try
            {
                // The remove entry is dropped on its own. ProfileList and the context menu are
                // updated only when a switch entry with that title exists.
                var customProfileToRemove = CustomProfilesToRemoveMenuItems.FirstOrDefault(mi => mi.Title == name);
                if (customProfileToRemove != null)
                {
                    CustomProfilesToRemoveMenuItems.Remove(customProfileToRemove);
                }

                var customProfile = CustomProfilesMenuItems.FirstOrDefault(mi => mi.Title == name);
                if (customProfile != null)
                {
                    CustomProfilesMenuItems.Remove(customProfile);

                    // The Contains check makes this a no-op for an entry that is not in the
                    // context menu.
                    if (ProfilesContextMenu.Contains(customProfile))
                        ProfilesContextMenu.Remove(customProfile);

                    // Remove takes the first equal string, which is the only one as long as
                    // profile names are distinct.
                    if (ProfileList.Contains(name))
                    {
                        ProfileList.Remove(name);
                        RaisePropertyChanged("ProfileList");
                    }
                }

                RaisePropertyChanged(nameof(CustomProfilesToRemoveMenuItems));
                RaisePropertyChanged(nameof(CustomProfilesMenuItems));
                // Disabled once the last custom profile is removed.
                _removeProfiles.IsEnabled = CustomProfilesMenuItems.Count > 0;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region deleted charts

        /// <summary>
        /// Bound by the view and rebuilt in place by RefreshDeletedChartMenu.
        /// </summary>
        public ObservableCollection<MenuItemViewModel> OpenDeletedContextMenu
        {
            get { return this._openDeletedContextMenu; }
        }
        public ObservableCollection<MenuItemViewModel> DeletedChartsMenuItems { get => _deletedChartsMenuItems; }

        public ObservableCollection<MenuItemViewModel> DeletedChartsToRemoveMenuItems { get => _deletedChartsToRemoveMenuItems; }

        public DelegateCommand<ChartProfile> OpenDeletedChartCommand
        {
            get { return this._openDeletedChartCommand; }
        }

        /// <summary>
        /// The event is raised before the entry is dropped from config, so handlers receive a
        /// profile that is still present there.
        /// </summary>
        private void OnOpenDeletedChartCommand(ChartProfile chartProfile)
        {
            OpenDeletedChart(chartProfile);
            Config.Instance.DeletedChartsConfig.Remove(chartProfile);
            RefreshDeletedChartMenu();
        }

        public DelegateCommand<ChartProfile> RemoveDeletedChartCommand
        {
            get { return this._removeDeletedChartCommand; }
        }

        private void OnRemoveDeletedChartCommand(ChartProfile chartProfile)
        {
            // Dropped without reopening. The menus are then rebuilt from the remaining entries.
            Config.Instance.DeletedChartsConfig.Remove(chartProfile);
            RefreshDeletedChartMenu();
        }

        /// <summary>
        /// Rebuilds both menus from config on every change instead of patching them, so they always
        /// mirror DeletedChartsConfig.
        /// </summary>
        public void RefreshDeletedChartMenu()
        {
            // Cleared in place rather than replaced, so bindings and the remove submenu's Children
            // keep pointing at the same collections.
            _deletedChartsMenuItems.Clear();
            _deletedChartsToRemoveMenuItems.Clear();

            // Menu order follows the order of DeletedCharts in config.
            var list = Config.Instance.DeletedChartsConfig.DeletedCharts;

            foreach (var chartProfile in list)
            {
                // The title is ChartProfile.ToString(), so two charts with the same text show the
                // same title.
                _deletedChartsMenuItems.Add(new MenuItemViewModel
                {
                    Title = chartProfile.ToString(),
                    Command = OpenDeletedChartCommand,
                    CommandParameter = chartProfile
                });

                _deletedChartsToRemoveMenuItems.Add(new MenuItemViewModel
                {
                    Title = chartProfile.ToString(),
                    Command = RemoveDeletedChartCommand,
                    CommandParameter = chartProfile
                });
            }

            // The same collection instance is reassigned each time; its contents were refilled
            // above.
            _removeDeletedCharts.Children = DeletedChartsToRemoveMenuItems;


            // Rebuilt from the open entries made above, so both menus hold the same item
            // instances.
            _openDeletedContextMenu.Clear();
            foreach (var element in _deletedChartsMenuItems)
            {
                _openDeletedContextMenu.Add(element);
            }
            // The separator and the remove submenu are added only when at least one deleted chart
            // exists; an empty list gives an empty menu.
            if (_openDeletedContextMenu.Count > 0)
            {
                // A null entry acts as a separator, as in the profiles menu.
                _openDeletedContextMenu.Add(null);
                _openDeletedContextMenu.Add(_removeDeletedCharts);
            }
        }

        #endregion

        /// <summary>
        /// Starts as "maximize". Setting a new key re-raises DocumentMaximizeButtonToolTip, so the
        /// shown text follows it.
        /// </summary>
        public string DocumentMaximizeButtonStringKey
        {
            get { return _documentMaximizeButtonStringKey; }
            set
            {
                _documentMaximizeButtonStringKey = value;
                RaisePropertyChanged(nameof(DocumentMaximizeButtonToolTip));
            }
        }

        /// <summary>
        /// Re-read on every access, so a language change only needs a property-changed raise.
        /// </summary>
        public string DocumentMaximizeButtonToolTip => LocalizeDictionary.GetLocalizedString("Strings", DocumentMaximizeButtonStringKey);

        #region ControlToggleButtons

        public DelegateCommand ChangeToolBoxStateCommand
        {
            get { return _changeToolBoxStateCommand; }
        }

        private void OnChangeToolBoxStateCommand()
        {
            // XOR with true flips the flag; the setter then persists it to config.
            ShowToolBox ^= true;
        }

        public bool ShowToolBox
        {
            get { return _showToolBox; }
            set
            {
                // The equality guard avoids a config write and a redundant notification when the
                // value is unchanged.
                if (_showToolBox == value) return;
                _showToolBox = value;
                // Each real change is written to Config.Instance straight away.
                Config.Instance.ToolBox.IsVisible = value;
                RaisePropertyChanged(ShowToolBoxPropertyName);
            }
        }

        public DelegateCommand ChangeNavigatorStateCommand
        {
            get { return _changeNavigatorStateCommand; }
        }

        private void OnChangeNavigatorStateCommand()
        {
            // Same XOR flip as the toolbox toggle: true becomes false and false becomes true.
            ShowNavigator ^= true;
        }

        public bool ShowNavigator
        {
            get { return _showNavigator; }
            set
            {
                if (_showNavigator == value) return;
                _showNavigator = value;
                // The navigator's flag lives in the Explorer config section.
                Config.Instance.Explorer.IsVisible = value;
                RaisePropertyChanged(ShowNavigatorPropertyName);
            }
        }

        public DelegateCommand ChangeSymbolsStateCommand
        {
            get { return _changeSymbolsStateCommand; }
        }

        private void OnChangeSymbolsStateCommand()
        {
            ShowSymbols ^= true;
        }

        public bool ShowSymbols
        {
            get { return _showSymbols; }
            set
            {
                if (_showSymbols == value) return;
                _showSymbols = value;
                // The symbols, heat map, OCT, pulse and market watch ticks flags all live in the
                // Quotes section.
                Config.Instance.Quotes.IsSymbolsVisible = value;
                RaisePropertyChanged(ShowSymbolsPropertyName);
            }
        }

        public DelegateCommand ChangeHeatMapStateCommand
        {
            get { return _changeHeatMapStateCommand; }
        }

        private void OnChangeHeatMapStateCommand()
        {
            ShowHeatMap ^= true;
        }

        public bool ShowHeatMap
        {
            get { return _showHeatMap; }
            set
            {
                if (_showHeatMap == value) return;
                _showHeatMap = value;
                Config.Instance.Quotes.IsHeatMapVisible = value;
                RaisePropertyChanged(ShowHeatMapPropertyName);
            }
        }

        public DelegateCommand ChangeOCTStateCommand
        {
            get { return _changeOCTStateCommand; }
        }

        private void OnChangeOCTStateCommand()
        {
            ShowOCT ^= true;
        }

        public bool ShowOCT
        {
            get { return _showOCT; }
            set
            {
                if (_showOCT == value) return;
                _showOCT = value;
                Config.Instance.Quotes.IsOCTVisible = value;
                RaisePropertyChanged(ShowOCTPropertyName);
            }
        }

        public DelegateCommand ChangePulseStateCommand
        {
            get { return _changePulseStateCommand; }
        }

        private void OnChangePulseStateCommand()
        {
            ShowPulse ^= true;
        }

        public bool ShowPulse
        {
            get { return _showPulse; }
            set
            {
                if (_showPulse == value) return;
                _showPulse = value;
                Config.Instance.Quotes.IsPulseVisible = value;
                RaisePropertyChanged(ShowPulsePropertyName);
            }
        }

        public DelegateCommand ChangeMarketWatchTicksCommand
        {
            get { return _changeMarketWatchTicksCommand; }
        }

        private void OnChangeMarketWatchTicksCommand()
        {
            ShowMarketWatchTicks ^= true;
        }

        public bool ShowMarketWatchTicks
        {
            get { return _showMarketWatchTicks; }
            set
            {
                if (_showMarketWatchTicks == value) return;
                _showMarketWatchTicks = value;
                Config.Instance.Quotes.IsMarketWatchTicksVisible = value;
                RaisePropertyChanged(ShowMarketWatchTicksPropertyName);
            }
        }

        public DelegateCommand ChangeStatusBarStateCommand
        {
            get { return _changeStatusBarStateCommand; }
        }

        private void OnChangeStatusBarStateCommand()
        {
            ShowStatusBar ^= true;
        }

        public bool ShowStatusBar
        {
            get { return _showStatusBar; }
            set
            {
                if (_showStatusBar == value) return;
                _showStatusBar = value;
                // The status bar flag has its own StatusBar section.
                Config.Instance.StatusBar.IsVisible = value;
                RaisePropertyChanged(ShowStatusBarPropertyName);
            }
        }

        public DelegateCommand<ContentPane> DetachContentPaneCommand
        {
            get { return _detachContentPaneCommand; }
        }

        private void OnDetachContentPaneCommand(ContentPane contentPane)
        {
            // The event carries the pane, and subscribers do the detaching.
            DetachQuotesContentPane(contentPane);
        }

        public DelegateCommand<bool> ShowSearchBoxCommand
        {
            get { return _showSearchBoxCommand; }
        }

        /// <summary>
        /// The parameter goes both to the symbols grid, when it has been set, and to the
        /// ShowSearchBox delegate.
        /// </summary>
        private void OnShowSearchBoxCommand(bool param)
        {
            // The grid is assigned from outside and may still be null here.
            if (_symbolsGrid != null)
            {
                _symbolsGrid.SearchBoxVisible = param;
            }
            // ShowSearchBox starts as an empty delegate, so it is null only if someone assigned
            // null to it.
            if (ShowSearchBox != null)
                ShowSearchBox(param);
        }

        public bool IsShowSearchBox
        {
            get { return _isShowSearchBox; }
            set
            {
                if (_isShowSearchBox != value)
                {
                    _isShowSearchBox = value;
                    // The new value is pushed to the symbols grid before the change is raised.
                    _symbolsGrid.SearchBoxVisible = value;
                    RaisePropertyChanged("IsShowSearchBox");
                }
            }
        }

        public DelegateCommand ShowFilterSymbolsMenuCommand
        {
            get { return _showFilterSymbolsMenuCommand; }
        }

        private void OnShowFilterSymbolsMenuCommand()
        {
            // Relies on the symbols grid that was assigned from outside.
            SymbolsGrid.ShowFilterSymbolsContextMenu();
        }

        public DelegateCommand OpenAccountCommand { get; private set; }

        public DelegateCommand OpenLiveAccountCommand { get; private set; }

        /// <summary>
        /// Uses the current login only when a session is online; offline, both server and domain
        /// stay null and the registration site opens without them. All errors are ignored.
        /// </summary>
        public void OnOpenAccountCommand()
        {
            try
            {
                // When no registration address is configured, the command does nothing.
                if (!string.IsNullOrEmpty(AppInfoLoader.Instance.RegistrationServiceAddress))
                {
                    var currentLogin = GetCurrentLoginOrNull();
                    // Null when offline or when the login has no server.
                    var serverAddress = currentLogin?.Server?.Address;
                    // When offline, ServerName is null, so GetDomainByServerName returns the
                    // configured domain for it.
                    var domainName = GetDomainByServerName(currentLogin?.ServerName);

                    // isLive is left false, so the demo registration flow is used.
                    OpenAccountRegistrationSite(domainName, serverAddress);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Uses the embedded wizard when WebView2 is present, otherwise the system browser. isLive
        /// selects the live rather than the demo registration flow.
        /// </summary>
        public void OpenAccountRegistrationSite(string domainName, string server, bool isLive = false)
        {
            // Checked again because this method is public and is also called from the live account
            // path.
            if (string.IsNullOrEmpty(AppInfoLoader.Instance.RegistrationServiceAddress))
                return;

            try
            {
                // The embedded wizard is modal and owned by the main window. The fallback hands
                // the URL to the shell.
                if (WebBrowserHelper.IsWebView2Available())
                {
                    var wizard = new RegistrationWizardDialog(domainName, server, isLive)
                    {
                        Owner = Application.Current.MainWindow,
                    };

                    wizard.ShowDialog();
                }
                else
                {
                    // WebBrowserHelper builds the URL string from the server address, the domain
                    // and isLive.
                    var startInfo = WebBrowserHelper.GetAccountRegistrationUrlString(server, domainName, isLive);
                    // UseShellExecute is needed on .NET 6 to open a URL in the default browser;
                    // without it Process.Start expects an executable.
                    Process.Start(new ProcessStartInfo { FileName = startInfo, UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.UI, "Error opening account registration site: {0}", ex);
            }
        }

        public void OnOpenLiveAccountCommand()
        {
            try
            {
                // Null when no session is online.
                var currentLogin = GetCurrentLoginOrNull();

                // A configuration flag chooses between the registration wizard and a plain web
                // page for live accounts.
                if (AppInfoLoader.Instance.OpenLiveAccountUsingRegistrationWizard)
                {
                    // The wizard path needs this live address here, and the general registration
                    // address inside OpenAccountRegistrationSite, or nothing opens.
                    if (string.IsNullOrEmpty(AppInfoLoader.Instance.LiveRegistrationServiceAddress))
                        return;

                    var serverAddress = currentLogin?.Server?.Address;
                    var domainName = GetDomainByServerName(currentLogin?.ServerName);
                    // true selects the live flow.
                    OpenAccountRegistrationSite(domainName, serverAddress, true);
                }
                else
                {
                    // The plain path starts from the configured live page.
                    string liveRegistrationPageUrl = AppInfoLoader.Instance.LiveRegistrationServiceAddress;
                    // A login on a non-default trade server uses that server's web cabinet address
                    // when it has one; otherwise the configured live registration page is used.
                    if (currentLogin != null && !IsDefaultTradeServer(currentLogin.ServerName))
                    {
                        // The controller's trade server info supplies the web cabinet address.
                        var tradeServerInfo = _controller.GetTradeServerInfo();
                        if (tradeServerInfo != null && !string.IsNullOrEmpty(tradeServerInfo.WebCabinetAddress))
                        {
                            liveRegistrationPageUrl = tradeServerInfo.WebCabinetAddress;
                        }
                    }

                    if (!string.IsNullOrEmpty(liveRegistrationPageUrl))
                    {
                        try
                        {
                            // A relative or malformed address throws here, and the catch below
                            // logs it as a warning.
                            Uri liveRegistrationPageUri = new Uri(liveRegistrationPageUrl, UriKind.Absolute);
                            // Only http and https links are launched; any other scheme is silently
                            // skipped.
                            if (liveRegistrationPageUri.Scheme == Uri.UriSchemeHttp || liveRegistrationPageUri.Scheme == Uri.UriSchemeHttps)
                                Process.Start(new ProcessStartInfo(liveRegistrationPageUri.AbsoluteUri) { UseShellExecute = true });
                        }
                        catch (Exception ex)
                        {
                            LoggerClass.Instance.Warn(LogSource.UI, "Cannot open Live Account Registration link: " + ex.Message);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns null when no session is online, even if a login is remembered.
        /// </summary>
        public LoginInfo GetCurrentLoginOrNull()
        {
            // Returns null while offline even when a login is stored.
            if (!(_controller.IsAtLeastOneSessionOnline))
                return null;

            return _controller.GetCurrentLogin();
        }

        /// <summary>
        /// Returns the configured domain for default servers and for a null or empty name. Any
        /// other named server gets an empty string.
        /// </summary>
        public string GetDomainByServerName(string serverName)
        {
            // For example, a name listed in DefaultTradeServers, or null, returns AppInfoLoader's
            // DomainName, while an unlisted "OtherServer" returns an empty string.
            if (!string.IsNullOrEmpty(serverName) && !IsDefaultTradeServer(serverName))
                return string.Empty;

            return AppInfoLoader.Instance.DomainName;
        }

        public bool IsDefaultTradeServer(string serverName)
        {
            // Names are compared with string ==, which is ordinal and case-sensitive.
            try
            {
                // Any failure while reading the server list counts as not a default server.
                return Config.Instance.Connection.DefaultTradeServers.Any(server => server.Name == serverName);
            }
            catch
            {
                return false;
            }
        }

        public DelegateCommand OpenAccountManagementWizardCommand { get; private set; }

        private void OnOpenAccountManagementWizardCommand()
        {
            try
            {
                // Nothing happens without an account management address.
                if (!string.IsNullOrEmpty(AppInfoLoader.Instance.AccountManagementServiceAddress))
                {
                    var currentLogin = GetCurrentLoginOrNull();
                    var domainName = GetDomainByServerName(currentLogin?.ServerName);

                    // false selects the normal wizard entry point.
                    OpenAccountManagementSite(currentLogin, domainName, false);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// userMustChangePassword picks the wizard entry point for a forced password change. The
        /// browser fallback does not use it.
        /// </summary>
        public void OpenAccountManagementSite(LoginInfo loginInfo, string domainName, bool userMustChangePassword)
        {
            if (string.IsNullOrEmpty(AppInfoLoader.Instance.AccountManagementServiceAddress))
                return;

            try
            {
                // The wizard variants are static calls on AccountManagementWizardDialog.
                if (WebBrowserHelper.IsWebView2Available())
                {
                    if (userMustChangePassword)
                    {
                        AccountManagementWizardDialog.ShowWizardWhenUserMustChangePassword(loginInfo, domainName);
                    }
                    else
                    {
                        AccountManagementWizardDialog.ShowWizard(loginInfo, domainName);
                    }
                }
                else
                {
                    // In the browser fallback the login and domain travel in the URL built by
                    // WebBrowserHelper.
                    var startInfo = WebBrowserHelper.GetAccountManagementUrlString(loginInfo, domainName);
                    Process.Start(new ProcessStartInfo { FileName = startInfo, UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.UI, "Error opening account management site: {0}", ex);
            }
        }

        public void OnAddFundsRequested(LoginInfo loginInfo)
        {
            // The bool result is ignored here.
            OpenAccountFundingSite(loginInfo);
        }

        /// <summary>
        /// Returns true only when a funding page was actually opened. Broker funding needs a
        /// non-empty domain, so it applies to default servers only. Otherwise general funding is
        /// used when the server allows it. A missing server address or status returns false.
        /// </summary>
        public bool OpenAccountFundingSite(LoginInfo loginInfo)
        {
            try
            {
                // A missing login or server address falls through to the false return below.
                var server = loginInfo?.Server?.Address;
                if (server != null)
                {
                    // Funding status is requested by server address. A null status also returns
                    // false.
                    var fundingStatus = _controller.GetDemoServerFundingStatus(server);
                    if (fundingStatus != null)
                    {
                        // A default server yields the configured domain, so broker funding is used
                        // when that domain is non-empty and broker funding is available. A
                        // non-default server yields "" and goes straight to the general funding
                        // check.
                        var domainName = GetDomainByServerName(loginInfo?.ServerName);
                        if (!string.IsNullOrEmpty(domainName) && fundingStatus.IsBrokerFundingAvailable)
                        {
                            // Calls the private overload with the domain.
                            return OpenAccountFundingSite(loginInfo, domainName);
                        }
                        else if (fundingStatus.IsFundingAvailable)
                        {
                            // The private overload is called with an empty domain for general
                            // funding.
                            return OpenAccountFundingSite(loginInfo, string.Empty);
                        }
                    }
                }
                // Reached when the server address is missing, the status is null, or neither kind
                // of funding is available.
                return false;
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.UI, "Error opening account funding site: {0}", ex);
                return false;
            }

        }

        /// <summary>
        /// Fails with false when no account management address is configured, since funding pages
        /// are served from it.
        /// </summary>
        private bool OpenAccountFundingSite(LoginInfo loginInfo, string domainName)
        {
            // Funding pages need the account management address.
            if (string.IsNullOrEmpty(AppInfoLoader.Instance.AccountManagementServiceAddress))
                return false;

            try
            {
                if (WebBrowserHelper.IsWebView2Available())
                {
                    // The wizard is opened through a static call on AccountFundingWizardDialog.
                    AccountFundingWizardDialog.ShowWizard(loginInfo, domainName);
                }
                else
                {
                    var startInfo = WebBrowserHelper.GetAccountFundingUrlString(loginInfo, domainName);
                    Process.Start(new ProcessStartInfo { FileName = startInfo, UseShellExecute = true });
                }
                // Returns true once the wizard call or Process.Start returns without throwing.
                return true;
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.UI, "Error opening account funding site: {0}", ex);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Exposed through its interface while the concrete field stays private.
        /// </summary>
        public ISellMultipleAssetsManager SellMultipleAssetsManager => _sellMultipleAssetsManager;

        private void SellMultipleAssetsManagerOnStatusMessage(object sender, MessageEventArgs e)
        {
            // Status messages may arrive off the UI thread, so the dialog is posted to the
            // dispatcher. Application.Current can be null during shutdown, and then the message is
            // dropped.
            Application.Current?.Dispatcher.BeginInvoke((Delegate) new Action(() =>
            {
                // An OK dialog with an information icon, titled with the localized
                // sellMultipleAssets text.
                var dialog = new OkDialog(e.EventText, LocalizeDictionary.GetLocalizedString("Strings", "sellMultipleAssets"), SystemIcons.Information)
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                };

                dialog.ShowDialog();
            }));
        }

        private void OnSellMultipleAssetsEvent(IEnumerable<string> selectedAssets)
        {
            // Only one sell dialog is kept; opening a new one closes the previous.
            _sellMultipleAssetsDialog?.Close();

            // Gets the shared manager and the selected asset names carried by the event.
            _sellMultipleAssetsDialog = new SellMultipleAssetsDialog(_controller, _sellMultipleAssetsManager, selectedAssets)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            // The Closed handler clears the field, so a closed dialog is never reused.
            _sellMultipleAssetsDialog.Closed += SellMultipleAssetsDialogOnClosed;

            // Shown non-modally, so the main window stays usable.
            _sellMultipleAssetsDialog.Show();
        }

        private void SellMultipleAssetsDialogOnClosed(object sender, EventArgs e)
        {
            // Closing the previous dialog in OnSellMultipleAssetsEvent runs this handler, which
            // clears the field before the new dialog is stored in it.
            if (_sellMultipleAssetsDialog != null)
            {
                _sellMultipleAssetsDialog.Closed -= SellMultipleAssetsDialogOnClosed;
                _sellMultipleAssetsDialog = null;
            }
        }

        private void OnOpenDailyAccountSnapshotsWindow(object sender, EventArgs eventArgs)
        {
            // Snapshots are opened only while the trade connection is online; a null anywhere in
            // the chain counts as offline.
            if (_controller.GetTradeSessionInfo()?.Trade?.ConnectionState?.State != ConnectionState.Online)
                return;

            // Single instance: a second request brings the open window to the front.
            if (_dailySnapshotsDialog == null)
            {
                // Owned by the main window and centred on it, then shown non-modally.
                _dailySnapshotsDialog = new DailySnapshotsDialog(_controller)
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                };
                _dailySnapshotsDialog.Closed += DailySnapshotsDialogOnClosed;
                _dailySnapshotsDialog.Show();
            }
            else
            {
                // Activate brings the existing window forward instead of opening a second one.
                _dailySnapshotsDialog.Activate();
            }
        }

        private void DailySnapshotsDialogOnClosed(object sender, EventArgs eventArgs)
        {
            ResetDailySnapshotsDialog();
        }

        private void ResetDailySnapshotsDialog()
        {
            // Unsubscribes before dropping the reference, so the closed window no longer calls
            // back into this view model.
            if (_dailySnapshotsDialog != null)
            {
                _dailySnapshotsDialog.Closed -= DailySnapshotsDialogOnClosed;
                _dailySnapshotsDialog = null;
            }
        }

        /// <summary>
        /// One reader window is reused. An open one gets the new item and is brought to the front
        /// instead of opening a second window.
        /// </summary>
        private void OpenNewsReaderDialog(RssFeedItem rssFeedItem, bool addLink)
        {
            using (new WaitCursor())
            {
                // Decides between Show for a new window and Activate for a reused one.
                bool isNew = false;
                if (_newsReaderDialog == null)
                {
                    // addLink is applied only when the window is created. A reused window keeps
                    // the value it was created with.
                    _newsReaderDialog = new NewsReaderDialog(rssFeedItem, addLink)
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    };
                    _newsReaderDialog.Closed += NewsReaderDialogOnClosed;
                    isNew = true;
                }
                else
                {
                    // The content is replaced before activation, so the reused window shows the
                    // new item.
                    _newsReaderDialog.UpdateRssFeedItem(rssFeedItem);
                    _newsReaderDialog.Activate();
                }

                // Show is needed once for a new window; later requests only activate it.
                if (isNew)
                    _newsReaderDialog.Show();
                else
                    _newsReaderDialog.Activate();
            }
        }

        private void NewsReaderDialogOnClosed(object sender, EventArgs eventArgs)
        {
            _newsReaderDialog.Closed -= NewsReaderDialogOnClosed;
            _newsReaderDialog = null;
        }

        private void OnNews_OpenRssFeedItem(RssFeedItem rssFeedItem)
        {
            // Feed items open without the extra link.
            OpenNewsReaderDialog(rssFeedItem, false);
        }

        private void OnNews_OpenEconomicCalendarSettingsEvent()
        {
            // Modal; its result is checked below.
            var calendarCountriesSettingsDialog = new CalendarCountriesDialog(_controller)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            // Settings are reapplied only when the dialog is confirmed; cancel or close leaves the
            // calendar unchanged.
            var dialogResult = calendarCountriesSettingsDialog.ShowDialog();
            if (dialogResult != null && dialogResult.Value)
            {
                // News reloads the calendar with the confirmed settings.
                News.OnEconomicCalendarSettingChanged();
            }
        }

        private void OnNews_OpenMergerAndAcquisitionDetailsWindow(object sender, MergerAndAcquisitionViewModel vm)
        {
            // A null view model opens nothing.
            if (vm == null)
                return;

            var mergerAndAcquisitionsDetails = new MergerAndAcquisitionsDetails(vm)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // Detail windows may be opened many times. NewsWindows tracks every open one, and
            // Closing takes it out again.
            mergerAndAcquisitionsDetails.Closing += NewsWindow_OnClosing;
            // Tracked before Show, so the list already holds the window while it is shown.
            NewsWindows.Add(mergerAndAcquisitionsDetails);
            mergerAndAcquisitionsDetails.Show();
        }

        /// <summary>
        /// The modal variant is not tracked in NewsWindows because ShowDialog returns only after
        /// the window has closed.
        /// </summary>
        public void ShowMergerAndAcquisitionDetailsWindowModal(MergerAndAcquisitionViewModel vm)
        {
            if (vm == null)
                return;

            var mergerAndAcquisitionsDetails = new MergerAndAcquisitionsDetails(vm)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // Blocks until the window closes.
            mergerAndAcquisitionsDetails.ShowDialog();
        }

        private void OnNews_OpenUpcomingIpoDetailsWindow(object sender, IpoViewModel e)
        {
            if (e == null)
                return;

            // true marks the upcoming list, while the recent handler below passes false. The
            // window title is the sender's ToString.
            var ipoDetails = new IpoDetails(_controller, e, true)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Title = sender.ToString(),
            };
            ipoDetails.Closing += NewsWindow_OnClosing;
            NewsWindows.Add(ipoDetails);
            ipoDetails.Show();
        }

        private void OnNews_OpenRecentIpoDetailsWindow(object sender, IpoViewModel e)
        {
            if (e == null)
                return;

            var ipoDetails = new IpoDetails(_controller, e, false)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Title = sender.ToString(),
            };
            ipoDetails.Closing += NewsWindow_OnClosing;
            NewsWindows.Add(ipoDetails);
            ipoDetails.Show();
        }

        /// <summary>
        /// Unsubscribes and removes the window from tracking; any sender that is not a Window is
        /// ignored.
        /// </summary>
        private void NewsWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var window = sender as Window;
            if (window == null)
                return;
            window.Closing -= NewsWindow_OnClosing;
            // The Contains check leaves the list unchanged for a window that was never added.
            if (NewsWindows.Contains(window))
                NewsWindows.Remove(window);
        }

        public DelegateCommand OpenTnSSettingsCommand
        {
            get { return _openTnSSettingsCommand; }
        }

        private void OnOpenTnSSettingsCommand()
        {
            // Forwarded unchanged to subscribers.
            OpenTnSSettings();
        }

        /// <summary>
        /// The semaphore serializes 2FA prompts, so concurrent connections get one dialog at a
        /// time. An empty string means no code: either cancelled or failed.
        /// </summary>
        internal async Task<string> GetAlgoServerTwoFaCodeAsync(string serverName, string login)
        {
            // There is no timeout or cancellation, so a caller waits until every earlier prompt
            // has finished.
            await _algo2FaDialogLocker.WaitAsync();

            try
            {
                // The dialog must be created on the UI thread, while callers may await from
                // elsewhere.
                var result = await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    try
                    {
                        // Created inside the dispatcher callback on the UI thread and owned by the
                        // main window.
                        var dialog = new AlgoServerTwoFactorAuthDialog(serverName, login)
                        {
                            Owner = Application.Current.MainWindow,
                        };
                        // Modal, so the callback does not return until the user closes the dialog.
                        var dialogResult = dialog.ShowDialog();
                        if (dialogResult != null && dialogResult.Value)
                        {
                            return dialog.Code;
                        }

                        // A cancelled prompt disconnects the server without waiting; only a
                        // faulted disconnect is logged.
                        _controller.DisconnectAlgoServerAsync(serverName)
                            .ContinueWith(t => LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Error disconnecting Algo Server '{0}': {1}", serverName, t.Exception), TaskContinuationOptions.OnlyOnFaulted);
                        return string.Empty;
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to get 2FA code for Algo Server '{0}', login '{1}': {2}", serverName, login, ex);
                    }
                    // Reached only after the exception above has been logged.
                    return string.Empty;
                });

                // The dispatcher's result becomes the method's result.
                return result;
            }
            catch
            {
                // Covers failures outside the dialog callback, such as a null Application.Current.
                return string.Empty;
            }
            finally
            {
                // Released in finally, so a failed prompt does not block later ones.
                _algo2FaDialogLocker.Release();
            }
        }

        private async void OnAlgoServers_RegisterAlgoServerEvent()
        {
            // No config is passed, so the dialog starts empty for a new server.
            var loginDialog = new AlgoServerLoginDialog(_controller)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            // The connection is attempted only when the dialog is confirmed.
            var connectResult = loginDialog.ShowDialog();
            if (connectResult != null && connectResult.Value)
            {
                try
                {
                    // A copy is passed so the controller does not share the dialog's config
                    // object.
                    var connectionResult = await _controller.ChangeAlgoServerConnectionAsync(loginDialog.Config.Copy());
                    // A failed result that carries error text shows a message dialog.
                    HandleAlgoServerConnectionResult(connectionResult);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to connect algo server: {0}", ex);
                }
            }
        }

        private async void OnAlgoServers_ConnectAlgoServerEvent(string serverName)
        {
            // An unknown server name is ignored.
            var serverConfig = Config.Instance.AlgoConfig.GetAlgoServer(serverName);
            if (serverConfig == null)
                return;

            // Servers with a saved password connect directly; otherwise the password is asked for
            // first.
            if (serverConfig.SavePassword)
            {
                try
                {
                    // Connects by name using the stored password.
                    var connectionResult = await _controller.ConnectAlgoServerAsync(serverConfig.Name);
                    HandleAlgoServerConnectionResult(connectionResult);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to connect Algo Server '{0}': {1}", serverConfig?.Name, ex);
                }
            }
            else
            {
                // Gets a copy, so edits made in the dialog do not touch the stored config.
                var passwordDialog = new AlgoServerPasswordDialog(serverConfig.Copy())
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                };
                var dialogResult = passwordDialog.ShowDialog();
                if (dialogResult != null && dialogResult.Value)
                {
                    try
                    {
                        // The password and its save flag both come from the dialog.
                        var connectionResult = await _controller.ConnectAlgoServerAsync(serverConfig.Name, passwordDialog.Password, passwordDialog.IsSavePassword);
                        HandleAlgoServerConnectionResult(connectionResult);
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to connect Algo Server '{0}': {1}", serverConfig.Name, ex);
                    }
                }
            }
        }

        private async void OnAlgoServers_RemoveAlgoServerEvent(string serverName)
        {
            // Confirmation dialog; the server is removed only on Yes.
            var question = new YesNoDialog(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToRemoveAlgoServer"), serverName),
                LocalizeDictionary.GetLocalizedString("Strings", "removeAlgoServerConnection"), SystemIcons.Question)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            var dialogResult = question.ShowDialog();
            if (dialogResult != null && dialogResult.Value)
            {
                try
                {
                    // Exceptions are logged and not shown to the user.
                    await _controller.RemoveAlgoServerAsync(serverName);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to remove Algo Server '{0}': {1}", serverName, ex);
                }
            }
        }

        private async void OnAlgoServers_ChangeAlgoServerConnectionEvent(string serverName)
        {
            // Looks up the stored config to prefill the dialog.
            var serverConfig = Config.Instance.AlgoConfig.GetAlgoServer(serverName);

            // serverConfig may be null for an unknown name; the dialog then receives null.
            var loginDialog = new AlgoServerLoginDialog(_controller, serverConfig?.Copy())
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            var connectResult = loginDialog.ShowDialog();
            if (connectResult != null && connectResult.Value)
            {
                try
                {
                    // The edited config is passed as a copy, as when registering a new server.
                    var connectionResult = await _controller.ChangeAlgoServerConnectionAsync(loginDialog.Config.Copy());
                    HandleAlgoServerConnectionResult(connectionResult);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to change Algo Server '{0}' connection: {1}", serverName, ex);
                }
            }
        }

        private async void OnAlgoServers_RemoveBotEvent(IAlgoServerModel serverModel, IAlgoBot bot)
        {
            if (serverModel == null || bot == null)
                return;

            // The question names the bot by its instance id.
            var question = new YesNoDialog(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToRemoveBot"), bot.InstanceId),
                LocalizeDictionary.GetLocalizedString("Strings", "removeBot"), SystemIcons.Question)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            var dialogResult = question.ShowDialog();
            if (dialogResult != null && dialogResult.Value)
            {
                try
                {
                    // Errors here are both logged and shown to the user, unlike the other algo
                    // removals, which only log.
                    await serverModel.RemoveBotAsync(bot.InstanceId, true, false);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to remove bot '{0}' for Algo Server '{1}': {2}", bot.InstanceId, serverModel.Name, ex);
                    // Shown non-modally with a warning icon.
                    var errDialog = new OkDialog(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorRemovingBot"), ex.Message),
                        LocalizeDictionary.GetLocalizedString("Strings", "removeBot"), SystemIcons.Warning)
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    };
                    errDialog.Show();
                }
            }
        }

        /// <summary>
        /// Shows an error only when the result failed and carries error text; a null result or a
        /// silent failure shows nothing.
        /// </summary>
        private void HandleAlgoServerConnectionResult(AlgoServerConnectionResult connectionResult)
        {
            if (connectionResult == null)
                return;

            // For example, Success false with error text "x" shows a dialog, while Success false
            // with empty text, or Success true, shows nothing.
            var showError = !string.IsNullOrEmpty(connectionResult.Error) && !connectionResult.Success;
            if (showError)
            {
                var error = connectionResult.Error.GetLocalizedAlgoServerLoginError();
                var errorMsg = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorConnectingToAlgoServer"), error);
                var dialog = new OkDialog(
                    errorMsg,
                    LocalizeDictionary.GetLocalizedString("Strings", "algoServerConnectionError"),
                    SystemIcons.Warning)
                {
                    Owner = Application.Current?.MainWindow,
                };
                // Modal, so the calling handler waits until the user dismisses it.
                dialog.ShowDialog();
            }
        }

        private void OnAlgoServers_AddAccountEvent(IAlgoServerModel serverModel, AlgoAccountCredentials credentials)
        {
            // A null owner falls back to the main window.
            ShowAddAlgoAccountDialog(serverModel, credentials, null);
        }

        /// <summary>
        /// owner lets the dialog sit over a child window such as the bot setup dialog, instead of
        /// the main window.
        /// </summary>
        public void ShowAddAlgoAccountDialog(IAlgoServerModel serverModel, AlgoAccountCredentials credentials, Window owner = null)
        {
            if (serverModel == null)
                return;

            // One account dialog at a time; opening another closes the current one.
            _algoAccountDialog?.Close();

            // The add path passes true and no account id. The change path below passes false and
            // the id.
            _algoAccountDialog = new AlgoAccountDialog(serverModel, true, credentials)
            {
                Owner = owner ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            _algoAccountDialog.Closed += AlgoAccountDialogOnClosed;

            _algoAccountDialog.Show();
        }

        private void OnAlgoServers_ChangeAccountEvent(IAlgoServerModel serverModel, string accountId, AlgoAccountCredentials credentials)
        {
            if (serverModel == null)
                return;

            _algoAccountDialog?.Close();

            // Any open account dialog is closed first, so only one is open at a time.
            _algoAccountDialog = new AlgoAccountDialog(serverModel, false, credentials, accountId)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            _algoAccountDialog.Closed += AlgoAccountDialogOnClosed;

            _algoAccountDialog.Show();
        }

        /// <summary>
        /// Clears the field whatever the sender is. Each Show path closes the previous dialog
        /// first, so the field still refers to the dialog that is closing.
        /// </summary>
        private void AlgoAccountDialogOnClosed(object sender, EventArgs e)
        {
            if (_algoAccountDialog != null)
            {
                _algoAccountDialog.Closed -= AlgoAccountDialogOnClosed;
                _algoAccountDialog = null;
            }
        }

        private void OnAlgoServers_UploadPackageEvent(IAlgoServerModel serverModel)
        {
            // Opened from the server list, so it sits over the main window.
            ShowUploadPackageDialog(serverModel, null);
        }

        private void ShowUploadPackageDialog(IAlgoServerModel serverModel, Window owner = null)
        {
            if (serverModel == null)
                return;

            _uploadPackageDialog?.Close();

            // Single instance: any previous upload dialog was closed just above.
            _uploadPackageDialog = new UploadPackageDialog(serverModel)
            {
                Owner = owner ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            _uploadPackageDialog.Closed += UploadPackageDialogOnClosed;

            _uploadPackageDialog.Show();
        }

        private void UploadPackageDialogOnClosed(object sender, EventArgs e)
        {
            if (_uploadPackageDialog != null)
            {
                _uploadPackageDialog.Closed -= UploadPackageDialogOnClosed;
                _uploadPackageDialog = null;
            }
        }

        private void OnAlgoServers_DownloadPackageEvent(IAlgoServerModel serverModel, AlgoPackageInfo package = null)
        {
            ShowDownloadPackageDialog(serverModel, package);
        }

        private void ShowDownloadPackageDialog(IAlgoServerModel serverModel, AlgoPackageInfo package = null, Window owner = null)
        {
            if (serverModel == null)
                return;

            _downloadPackageDialog?.Close();

            // package is passed through as given and may be null.
            _downloadPackageDialog = new DownloadPackageDialog(serverModel, package)
            {
                Owner = owner ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            _downloadPackageDialog.Closed += DownloadPackageDialogOnClosed;

            _downloadPackageDialog.Show();
        }

        private void DownloadPackageDialogOnClosed(object sender, EventArgs e)
        {
            if (_downloadPackageDialog != null)
            {
                _downloadPackageDialog.Closed -= DownloadPackageDialogOnClosed;
                _downloadPackageDialog = null;
            }
        }

        private void OnAlgoServers_OpenPackageManagerEvent(IAlgoServerModel serverModel)
        {
            if (serverModel == null)
                return;

            _algoPackagesDialog?.Close();

            // Gets upload and download handlers that open child dialogs owned by the package
            // manager.
            _algoPackagesDialog = new AlgoPackagesDialog(serverModel)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            _algoPackagesDialog.Closed += AlgoPackagesDialogOnClosed;
            // The package manager can open upload and download dialogs owned by itself; these
            // handlers are removed again on close.
            _algoPackagesDialog.UploadPackageEvent += AlgoPackagesDialogUploadPackageEvent;
            _algoPackagesDialog.DownloadPackageEvent += AlgoPackagesDialogOnDownloadPackageEvent;

            _algoPackagesDialog.Show();
        }

        private void AlgoPackagesDialogOnDownloadPackageEvent(IAlgoServerModel serverModel, AlgoPackageInfo packageInfo)
        {
            // Owned by the package manager, so it opens over it.
            ShowDownloadPackageDialog(serverModel, packageInfo, _algoPackagesDialog);
        }

        private void AlgoPackagesDialogUploadPackageEvent(IAlgoServerModel serverModel)
        {
            ShowUploadPackageDialog(serverModel, _algoPackagesDialog);
        }

        private void AlgoPackagesDialogOnClosed(object sender, EventArgs e)
        {
            // All three handlers are removed before the field is cleared.
            if (_algoPackagesDialog != null)
            {
                _algoPackagesDialog.Closed -= AlgoPackagesDialogOnClosed;
                _algoPackagesDialog.UploadPackageEvent -= AlgoPackagesDialogUploadPackageEvent;
                _algoPackagesDialog.DownloadPackageEvent -= AlgoPackagesDialogOnDownloadPackageEvent;
                _algoPackagesDialog = null;
            }
        }

        private void OnAlgoServers_AddBotEvent(IAlgoServerModel serverModel, string accountId, AlgoPluginKey pluginKey)
        {
            if (serverModel == null)
                return;

            // Only the server's name is passed on; the dialog gets the controller to reach the
            // server.
            OpenAddBotDialog(serverModel.Name, accountId, pluginKey);
        }

        private void OnAlgoServers_OpenBotSettingsEvent(IAlgoServerModel serverModel, IAlgoBot bot)
        {
            if (serverModel == null || bot == null)
                return;

            // Opens the settings dialog for this bot, replacing one that is already open.
            OpenChangeBotDialog(serverModel.Name, bot);
        }

        private void OpenAddBotDialog(string serverName, string accountId = null, AlgoPluginKey pluginKey = null)
        {
            // Only one add-bot dialog is open at a time.
            _addBotDialog?.Close();

            _addBotDialog = new AlgoPluginSetupDialog(_controller, serverName, accountId, pluginKey)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            // The four subscriptions made here are removed again in AddBotDialogOnClosed.
            _addBotDialog.Closed += AddBotDialogOnClosed;
            _addBotDialog.AddAccountEvent += AlgoPluginSetupDialogOnAddAccountEvent;
            _addBotDialog.UploadPackageEvent += AlgoPluginSetupDialogOnUploadPackageEvent;
            _addBotDialog.OpenBotStatusDialogEvent += AlgoPluginSetupDialogOnOpenBotStatusDialogEvent;

            _addBotDialog.Show();
        }

        /// <summary>
        /// One settings dialog per bot. Reopening the same server and bot closes the old dialog and
        /// replaces it in the dictionary.
        /// </summary>
        private void OpenChangeBotDialog(string serverName, IAlgoBot bot, Window owner = null)
        {
            if (string.IsNullOrEmpty(serverName) || bot == null)
                return;

            var key = CreateBotDialogKey(serverName, bot.InstanceId);
            // The old dialog's Close runs ChangeBotDialogOnClosed, which removes its key before
            // the new dialog is stored.
            if (_changeBotDialogs.TryGetValue(key, out var dialog))
            {
                dialog.Close();
            }

            // Uses the overload that takes the bot, so the dialog edits that existing bot.
            dialog = new AlgoPluginSetupDialog(_controller, serverName, bot)
            {
                Owner = owner ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            dialog.Closed += ChangeBotDialogOnClosed;
            dialog.AddAccountEvent += AlgoPluginSetupDialogOnAddAccountEvent;
            dialog.UploadPackageEvent += AlgoPluginSetupDialogOnUploadPackageEvent;
            dialog.OpenBotStatusDialogEvent += AlgoPluginSetupDialogOnOpenBotStatusDialogEvent;
            // The key is stored on the dialog so the Closed handler can find its dictionary entry
            // without a search.
            dialog.Key = key;
            // The indexer is used, so an entry still present would be overwritten rather than
            // throw.
            _changeBotDialogs[key] = dialog;

            dialog.Show();
        }

        /// <summary>
        /// Tuple compares by value, so equal server and bot ids produce equal dictionary keys
        /// across calls.
        /// </summary>
        private object CreateBotDialogKey(string serverName, string botInstanceId)
        {
            // For example, ("S1", "b7") built twice gives two keys that are equal and hash alike.
            return new Tuple<string, string>(serverName, botInstanceId);
        }

        private void AddBotDialogOnClosed(object sender, EventArgs e)
        {
            if (_addBotDialog != null)
            {
                _addBotDialog.Closed -= AddBotDialogOnClosed;
                _addBotDialog.AddAccountEvent -= AlgoPluginSetupDialogOnAddAccountEvent;
                _addBotDialog.UploadPackageEvent -= AlgoPluginSetupDialogOnUploadPackageEvent;
                _addBotDialog.OpenBotStatusDialogEvent -= AlgoPluginSetupDialogOnOpenBotStatusDialogEvent;
                _addBotDialog = null;
            }
        }

        /// <summary>
        /// Uses the sender rather than a field because several settings dialogs can be open at
        /// once.
        /// </summary>
        private void ChangeBotDialogOnClosed(object sender, EventArgs e)
        {
            if (sender is AlgoPluginSetupDialog dialog)
            {
                // All four subscriptions made in OpenChangeBotDialog are removed.
                dialog.Closed -= ChangeBotDialogOnClosed;
                dialog.AddAccountEvent -= AlgoPluginSetupDialogOnAddAccountEvent;
                dialog.UploadPackageEvent -= AlgoPluginSetupDialogOnUploadPackageEvent;
                dialog.OpenBotStatusDialogEvent -= AlgoPluginSetupDialogOnOpenBotStatusDialogEvent;

                // Key is set before Show, so a dialog opened through OpenChangeBotDialog always
                // has one.
                if (dialog.Key != null)
                    _changeBotDialogs.Remove(dialog.Key);
            }
        }

        private void AlgoPluginSetupDialogOnAddAccountEvent(Window sender, IAlgoServerModel serverModel)
        {
            // The setup dialog becomes the owner of the account dialog, and no credentials are
            // passed.
            ShowAddAlgoAccountDialog(serverModel, null, sender);
        }

        private void AlgoPluginSetupDialogOnUploadPackageEvent(Window sender, IAlgoServerModel serverModel)
        {
            // Owned by the setup dialog, so it opens over it.
            ShowUploadPackageDialog(serverModel, sender);
        }

        private void AlgoPluginSetupDialogOnOpenBotStatusDialogEvent(IAlgoServerModel serverModel, string botId)
        {
            // Both routes to the status dialog share OpenBotStatusDialog.
            OpenBotStatusDialog(serverModel, botId);
        }

        private void OnAlgoServers_OpenBotStatusEvent(IAlgoServerModel serverModel, string botId)
        {
            OpenBotStatusDialog(serverModel, botId);
        }

        /// <summary>
        /// One status dialog per server and bot pair, keyed like the settings dialogs.
        /// </summary>
        private void OpenBotStatusDialog(IAlgoServerModel serverModel, string botInstanceId)
        {
            if (serverModel == null || string.IsNullOrEmpty(botInstanceId))
                return;

            var key = CreateBotDialogKey(serverModel.Name, botInstanceId);
            // Same replace-on-reopen rule as the settings dialogs: the old dialog is closed and
            // its entry removed before the new one is stored.
            if (_botStatusDialogs.TryGetValue(key, out var dialog))
            {
                dialog.Close();
            }

            dialog = new AlgoBotStatusDialog(serverModel, botInstanceId)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            // The status dialog can open the bot's settings over itself through this event.
            dialog.ChangeBotEvent += AlgoBotStatusDialogOnChangeBotEvent;
            dialog.Closed += AlgoBotStatusDialogOnClosed;
            dialog.Key = key;
            _botStatusDialogs[key] = dialog;

            dialog.Show();
        }

        private void AlgoBotStatusDialogOnChangeBotEvent(Window sender, IAlgoServerModel serverModel, IAlgoBot bot)
        {
            if (serverModel == null || bot == null)
                return;

            // Passes the status dialog as the owner.
            OpenChangeBotDialog(serverModel.Name, bot, sender);
        }

        private void AlgoBotStatusDialogOnClosed(object sender, EventArgs e)
        {
            if (sender is AlgoBotStatusDialog dialog)
            {
                dialog.ChangeBotEvent -= AlgoBotStatusDialogOnChangeBotEvent;
                dialog.Closed -= AlgoBotStatusDialogOnClosed;

                // Removed by its own key, so dialogs for other bots stay registered.
                if (dialog.Key != null)
                    _botStatusDialogs.Remove(dialog.Key);
            }
        }

        private void OnAlgoServers_ManageBotFilesEvent(IAlgoServerModel serverModel, string botId)
        {
            if (serverModel == null)
                return;

            // botId is passed through and may be null.
            OpenAlgoFilesManagementDialog(serverModel.Name, botId);
        }

        public void OpenAlgoFilesManagementDialog(string serverName, string botInstanceId)
        {
            _algoFilesManagementDialog?.Close();

            // Always opens the AlgoData folder.
            _algoFilesManagementDialog = new AlgoFilesManagementDialog(_controller, serverName, botInstanceId, AlgoPluginFolderId.AlgoData)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            _algoFilesManagementDialog.Closed += AlgoFilesManagementDialogOnClosed;

            _algoFilesManagementDialog.Show();
        }

        private void AlgoFilesManagementDialogOnClosed(object sender, EventArgs e)
        {
            if (_algoFilesManagementDialog != null)
            {
                _algoFilesManagementDialog.Closed -= AlgoFilesManagementDialogOnClosed;
                _algoFilesManagementDialog = null;
            }
        }

        private void OnAlgoAlerts_PopupNotificationEvent(string message, string title)
        {
            try
            {
                // The owner may be null during shutdown, and any exception is logged.
                AlgoAlertPopupDialog.ShowPopup(title, message, Application.Current?.MainWindow);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to open pop-up for Algo alert: {0}", ex);
            }
        }

        /// <summary>
        /// Removal is asked for confirmation; failures are only logged.
        /// </summary>
        private async void OnAlgoServers_RemoveAccountEvent(IAlgoServerModel serverModel, AlgoAccountModel model)
        {
            if (serverModel == null || model == null)
                return;

            // The question shows the account's login, while removal uses its AccountId.
            var question = new YesNoDialog(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToRemoveAccount"), model.Login),
                LocalizeDictionary.GetLocalizedString("Strings", "removeAccount"), SystemIcons.Question)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            var dialogResult = question.ShowDialog();
            if (dialogResult != null && dialogResult.Value)
            {
                try
                {
                    await serverModel.RemoveAccountAsync(model.AccountId);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to remove account '{0}' for algo server '{1}': {2}", model.AccountId, serverModel.Name, ex);
                }
            }
        }

        public bool IsFeedStorageAvailable
        {
            // Feed storage features are turned off when the app runs under Wine.
            get => !Config.IsWineDetected;
        }

        public DelegateCommand OpenSymbolsFeedCacheManagerCommand
        {
            get { return _openSymbolsFeedCacheManagerCommand; }
        }

        private void OnOpenSymbolsFeedCacheManagerCommand()
        {
            OpenSymbolManagerDialog();
        }

        /// <summary>
        /// Single instance: an open manager is activated rather than reopened, and a symbolKey
        /// passed then is ignored.
        /// </summary>
        private void OpenSymbolManagerDialog(ISymbolKey symbolKey = null)
        {
            if (!IsFeedStorageAvailable)
                return;

            if (_symbolManagerDialog != null)
            {
                _symbolManagerDialog.Activate();
                return;
            }

            // symbolKey is null when the dialog is opened from the command.
            _symbolManagerDialog = new SymbolManagerDialog(_controller, symbolKey)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            // Each child event opens a dialog owned by the manager; all five subscriptions are
            // removed in SymbolManagerDialogOnClosed.
            _symbolManagerDialog.DownloadSeriesEvent += SymbolManagerDialogOnDownloadSeriesEvent;
            _symbolManagerDialog.ImportSeriesEvent += SymbolManagerDialogOnImportSeriesEvent;
            _symbolManagerDialog.ExportSeriesEvent += SymbolManagerDialogOnExportSeriesEvent;
            _symbolManagerDialog.SymbolConfigEvent += SymbolManagerDialogOnSymbolConfigEvent;
            _symbolManagerDialog.Closed += SymbolManagerDialogOnClosed;

            _symbolManagerDialog.Show();
        }

        private void SymbolManagerDialogOnDownloadSeriesEvent(ISymbolKey symbolKey)
        {
            // The manager is the owner, so the child opens over it.
            OpenDownloadSeriresDialog(symbolKey, _symbolManagerDialog);
        }

        private void SymbolManagerDialogOnImportSeriesEvent(ISymbolKey symbolKey)
        {
            OpenImportSeriresDialog(symbolKey, _symbolManagerDialog);
        }

        private void SymbolManagerDialogOnExportSeriesEvent(IStorageSeries series)
        {
            OpenExportSeriresDialog(series, _symbolManagerDialog);
        }

        private void SymbolManagerDialogOnSymbolConfigEvent(Symbol symbolConfig, bool isAddNew)
        {
            OpenSymbolEditorDialog(symbolConfig, isAddNew, _symbolManagerDialog);
        }

        private void SymbolManagerDialogOnClosed(object sender, EventArgs e)
        {
            if (_symbolManagerDialog != null)
            {
                _symbolManagerDialog.DownloadSeriesEvent -= SymbolManagerDialogOnDownloadSeriesEvent;
                _symbolManagerDialog.ImportSeriesEvent -= SymbolManagerDialogOnImportSeriesEvent;
                _symbolManagerDialog.ExportSeriesEvent -= SymbolManagerDialogOnExportSeriesEvent;
                _symbolManagerDialog.SymbolConfigEvent -= SymbolManagerDialogOnSymbolConfigEvent;
                _symbolManagerDialog.Closed -= SymbolManagerDialogOnClosed;
                _symbolManagerDialog = null;
            }
        }

        /// <summary>
        /// Modal, so the symbol manager is blocked until this dialog closes.
        /// </summary>
        private void OpenDownloadSeriresDialog(ISymbolKey symbolKey, Window owner = null)
        {
            _downloadSeriresDialog?.Close();

            _downloadSeriresDialog = new DownloadSeriresDialog(_controller, symbolKey)
            {
                Owner = owner ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            _downloadSeriresDialog.ExportSeriesEvent += DownloadSeriresDialogOnExportSeriesEvent;
            _downloadSeriresDialog.Closed += DownloadSeriresDialogOnClosed;

            // ShowDialog blocks here until the dialog closes.
            _downloadSeriresDialog.ShowDialog();
        }

        private void DownloadSeriresDialogOnExportSeriesEvent(IStorageSeries series)
        {
            // An export started from the download dialog is owned by the download dialog.
            OpenExportSeriresDialog(series, _downloadSeriresDialog);
        }

        private void DownloadSeriresDialogOnClosed(object sender, EventArgs e)
        {
            if (_downloadSeriresDialog != null)
            {
                _downloadSeriresDialog.ExportSeriesEvent -= DownloadSeriresDialogOnExportSeriesEvent;
                _downloadSeriresDialog.Closed -= DownloadSeriresDialogOnClosed;
                _downloadSeriresDialog = null;
            }
        }

        private void OpenImportSeriresDialog(ISymbolKey symbolKey, Window owner = null)
        {
            _importSeriresDialog?.Close();

            _importSeriresDialog = new ImportSeriresDialog(_controller, symbolKey)
            {
                Owner = owner ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            _importSeriresDialog.Closed += ImportSeriresDialogOnClosed;

            // Modal, like the download dialog.
            _importSeriresDialog.ShowDialog();
        }

        private void ImportSeriresDialogOnClosed(object sender, EventArgs e)
        {
            if (_importSeriresDialog != null)
            {
                _importSeriresDialog.Closed -= ImportSeriresDialogOnClosed;
                _importSeriresDialog = null;
            }
        }

        private void OpenExportSeriresDialog(IStorageSeries storageSeries, Window owner = null)
        {
            _exportSeriresDialog?.Close();

            _exportSeriresDialog = new ExportSeriresDialog(_controller, storageSeries)
            {
                Owner = owner ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            _exportSeriresDialog.Closed += ExportSeriresDialogOnClosed;

            // Modal as well.
            _exportSeriresDialog.ShowDialog();
        }

        private void ExportSeriresDialogOnClosed(object sender, EventArgs e)
        {
            if (_exportSeriresDialog != null)
            {
                _exportSeriresDialog.Closed -= ExportSeriresDialogOnClosed;
                _exportSeriresDialog = null;
            }
        }

        private void OpenSymbolEditorDialog(Symbol symbol = null, bool isCreateNew = true, Window owner = null)
        {
            _symbolEditorDialog?.Close();

            // A call without arguments passes a null symbol with isCreateNew set to true.
            _symbolEditorDialog = new SymbolEditorDialog(_controller, symbol, isCreateNew)
            {
                Owner = owner ?? Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            _symbolEditorDialog.Closed += SymbolEditorDialogOnClosed;

            // Non-modal, unlike the series dialogs.
            _symbolEditorDialog.Show();
        }

        private void SymbolEditorDialogOnClosed(object sender, EventArgs e)
        {
            if (_symbolEditorDialog != null)
            {
                _symbolEditorDialog.Closed -= SymbolEditorDialogOnClosed;
                _symbolEditorDialog = null;
            }
        }

        public DelegateCommand OpenBacktesterCommand
        {
            get { return _openBacktesterCommand; }
        }

        private void OnOpenBacktesterCommand()
        {
            OpenBacktesterDialog();
        }

        public void OpenBacktesterDialog()
        {
            if (!IsFeedStorageAvailable)
                return;

            // Single instance: an open backtester is brought to the front.
            if (_backtesterDialog != null)
            {
                _backtesterDialog.Activate();
                return;
            }

            // Takes the package storage and mappings from the AlgoAgent singleton.
            _backtesterDialog = new BacktesterDialog(_controller, AlgoAgent.Instance.PackageStorage, AlgoAgent.Instance.Mappings)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            _backtesterDialog.Closed += BacktesterDialogOnClosed;

            _backtesterDialog.Show();
        }

        private void BacktesterDialogOnClosed(object sender, EventArgs e)
        {
            if (_backtesterDialog != null)
            {
                _backtesterDialog.Closed -= BacktesterDialogOnClosed;
                _backtesterDialog = null;
            }
        }

        /// <summary>
        /// Emulation is cancelled before the window closes.
        /// </summary>
        public async Task StopBacktesterAsync()
        {
            // Does nothing when no backtester is open.
            if (_backtesterDialog != null)
            {
                // Awaited first, so emulation has stopped before Close runs the Closed handler and
                // clears the field.
                await _backtesterDialog.CancelEmulationAsync();
                _backtesterDialog.Close();
            }
        }

        /// <summary>
        /// A plain setter with no change notification, assigned from outside.
        /// </summary>
        public SymbolsGridViewModel SymbolsGrid
        {
            get { return _symbolsGrid; }
            set { _symbolsGrid = value; }
        }

        public HeatMapViewModel HeatMap
        {
            get { return _heatMap; }
            set { _heatMap = value; }
        }

        public OctPanelsViewModel OctPanels
        {
            get { return _octPanels; }
            set { _octPanels = value; }
        }
        public PulseTreeMapViewModel PulseTreeMap
        {
            get { return _pulseTreeMap; }
            set { _pulseTreeMap = value; }
        }
        public DebugViewModel Debug => _debug;

        public AssetsViewModel Assets => _assets;
        public TradeHistoryViewModel History => _history;
        public AssetHistoryViewModel AssetHistory => _assetHistory;
        public TriggerHistoryViewModel TriggerHistory => _triggerHistory;

        public OrdersViewModel Orders => _orders;
        public AlertsViewModel Alerts => _alerts;
        public NewsViewModel News => _news;
        public JournalViewModel Journal => _journal;
        public DebugViewModel IndicatorLog => _indicatorLog;

        public AlgoServersListViewModel AlgoServers => _algoServers;

        public AlgoAlertsViewModel AlgoAlerts => _algoAlerts;

        public IController Controller => _controller;

        /// <summary>
        /// Throttles header updates to at most one per second, however often ticks arrive.
        /// </summary>
        public void SetMarketTimeFromTick(DateTime dt)
        {
            // For example, if the last update was at 10:00:00.4, a tick at 10:00:01.2 comes 0.8 s
            // later and is skipped, while a tick at 10:00:01.5 updates the header. The throttle
            // uses the local clock, not the tick time.
            if ((DateTime.Now - _tittleUpdateTime).TotalSeconds >= 1)
            {
                // The header is the localized prefix, then ": ", then the tick time in
                // TimeCommon.TimeOutputFormat.
                MarketWatchHeader = _marketWatchText + @": " + dt.ToString(TimeCommon.TimeOutputFormat);
                // Reset after the update, so the next one-second window starts now.
                _tittleUpdateTime = DateTime.Now;
            }
        }

        public string MarketWatchHeader
        {
            get { lock (_marketWatchHeader) { return _marketWatchHeader; } }
            private set
            {
                lock (_marketWatchHeader)
                {
                    if (_marketWatchHeader == value)
                        return;
                    _marketWatchHeader = value;
                }
                // Raised outside the lock, and only when the text changed.
                RaisePropertyChanged(nameof(MarketWatchHeader));
            }
        }

        /// <summary>
        /// Only stores the range; the text is built when the property is read.
        /// </summary>
        public void SetLoadedHistoryRange(LoadedHistoryRange loadedHistoryRange)
        {
            // null is allowed and makes the label empty.
            _loadedHistoryRange = loadedHistoryRange;
            RaisePropertyChanged("LoadedHistoryRangeStr");
        }

        /// <summary>
        /// Builds the label from the nullable bounds: both missing gives the all-history text, one
        /// missing gives a from-only or to-only phrase, and both present gives "from - to".
        /// </summary>
        public string LoadedHistoryRangeStr
        {
            get
            {
                if (_loadedHistoryRange == null)
                    return String.Empty;

                string result;

                // Has one placeholder, filled with the from, to, or from-to phrase.
                var labelWithDates = LocalizeDictionary.GetLocalizedString("Strings", "fmtStrRequestedHistoryPeriod");

                // For example, with From set and To null, the requested-period text wraps the
                // from-only phrase with From shown in DateTimeOutputFormat.
                if (_loadedHistoryRange.From == null && _loadedHistoryRange.To == null)
                    result = LocalizeDictionary.GetLocalizedString("Strings", "allHistory");
                else if (_loadedHistoryRange.From == null)
                    result = string.Format(labelWithDates, string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrHitoryRangeTo"), _loadedHistoryRange.To?.ToString(TimeCommon.DateTimeOutputFormat)));
                else if (_loadedHistoryRange.To == null)
                    result = string.Format(labelWithDates, string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrHitoryRangeFrom"), _loadedHistoryRange.From?.ToString(TimeCommon.DateTimeOutputFormat)));
                else
                    result = string.Format(labelWithDates, string.Format("{0} - {1}",  _loadedHistoryRange.From?.ToString(TimeCommon.DateTimeOutputFormat), _loadedHistoryRange.To?.ToString(TimeCommon.DateTimeOutputFormat)));

                return result;
            }
        }

        /// <summary>
        /// The enum name of the current mode serves as the localization key.
        /// </summary>
        public string OctModeToolTip => LocalizeDictionary.GetLocalizedString("Strings", Config.OneClickTrading.ToString());

        /// <summary>
        /// Used as the selected index into OneClickTradingList, which is built in enum order.
        /// </summary>
        public int OctMode => (int) Config.OneClickTrading;

        /// <summary>
        /// Public so the mode controls can be refreshed from outside; it is also called on a
        /// language change.
        /// </summary>
        public void UpdateOneClickTradingModeControls()
        {
            RaisePropertyChanged(nameof(OctMode));
            RaisePropertyChanged(nameof(OctModeToolTip));
        }

        /// <summary>
        /// Assigned by InitOneClickTradingList.
        /// </summary>
        public ObservableCollection<string> OneClickTradingList
        {
            get { return _oneClickTradingList; }
            set
            {
                // Notification is raised even when the same instance is assigned, so the view
                // reloads it.
                if (_oneClickTradingList != value)
                {
                    _oneClickTradingList = value;
                }

                RaisePropertyChanged(nameof(OneClickTradingList));
                // OctMode is raised after the list, so the view re-selects the current mode in the
                // new list.
                RaisePropertyChanged(nameof(OctMode));
            }
        }

        /// <summary>
        /// One localized entry per enum value, in enum order, so the index matches the mode.
        /// </summary>
        private void InitOneClickTradingList()
        {
            var list = new ObservableCollection<string>();

            // Enum.GetValues returns the values sorted by their numeric value.
            foreach (var mode in Enum.GetValues(typeof(OneClickTradingModes)))
            {
                // Each mode's name is its localization key.
                list.Add(LocalizeDictionary.GetLocalizedString("Strings", mode.ToString()));
            }
            OneClickTradingList = list;
        }

        public string VolumeUnitQtyLot
        {
            get
            {
                // For example, with volume in lots the text is the localized volumeUnits label,
                // then ": ", then the localized lot_upper text.
                var qtyLot = Config.Instance.Trading.IsVolumeInLots ? LocalizeDictionary.GetLocalizedString("Strings", "lot_upper") : LocalizeDictionary.GetLocalizedString("Strings", "qty_upper");
                return $"{LocalizeDictionary.GetLocalizedString("Strings", "volumeUnits")}: {qtyLot}";
            }
        }

        /// <summary>
        /// Raises both the label and the index.
        /// </summary>
        public void UpdateVolumeUnitQtyLot()
        {
            RaisePropertyChanged(nameof(VolumeUnitQtyLot));
            RaisePropertyChanged(nameof(VolumeUnitIndex));
        }

        /// <summary>
        /// Setting goes through the controller, not straight to config; the getter reads config.
        /// </summary>
        public int VolumeUnitIndex
        {
            get
            {
                return Config.Instance.Trading.IsVolumeInLots ? 0 : 1; // (0/1) = (Lot/Qty)
            }

            set
            {
                bool isVolumeInLots = value == 0; // (0/1) = (Lot/Qty)
                // No notification is raised here; UpdateVolumeUnitQtyLot raises both volume
                // properties.
                _controller.ChangeLotQtyModeByUser(isVolumeInLots);
            }
        }

        #region Report 

        /// <summary>
        /// isSuccess is set by the history view model.
        /// </summary>
        public List<TradeTransaction> GetHistoryBySymbol(string uniqueSymbolName, out bool isSuccess)
        {
            return History.GetHistoryBySymbol(uniqueSymbolName, out isSuccess);
        }

        #endregion

        /// <summary>
        /// Exposed so the view can bind to the clock panel.
        /// </summary>
        public Panel ClockPanelVm => _clockPanelVm;

        public DelegateCommand ChangeClockPanelStateCommand
        {
            get { return _changeClockPanelStateCommand; }
        }

        private void OnChangeClockPanelStateCommand()
        {
            // Same XOR flip as the other toggles, and the setter saves the result.
            ShowClockPanel ^= true;
        }

        /// <summary>
        /// Backed directly by config and not by a field, so there is no separate load step.
        /// </summary>
        public bool ShowClockPanel
        {
            get { return Config.Instance.ClockPanelConfig.IsVisible; }
            set
            {
                // An unchanged value skips both the save and the Init or Reset call.
                if (Config.Instance.ClockPanelConfig.IsVisible != value)
                {
                    Config.Instance.ClockPanelConfig.IsVisible = value;
                    RaisePropertyChanged(nameof(ShowClockPanel));

                    // Runs after config is updated, because ChangeClockPanelVisibility reads the
                    // config flag.
                    ChangeClockPanelVisibility();
                }
            }
        }

        private void ChangeClockPanelVisibility()
        {
            // Called from the constructor and from the setter, and reads only config.
            if (Config.Instance.ClockPanelConfig.IsVisible)
            {
                ClockPanelVm.Init();
            }
            else
            {
                ClockPanelVm.Reset();
            }
        }

        public DelegateCommand RefreshQrCodeCommand
        {
            get { return _refreshQrCodeCommand; }
        }

        private void InitQrCodeTimer()
        {
            // The timer is created once per QR window; later starts reuse it.
            if (_qrCodeTimer == null)
            {
                _qrCodeTimer = new DispatcherTimer();
                _qrCodeTimer.Interval = QrCodeTimerInterval;
                _qrCodeTimer.Tick += QrCodeTimer_Tick;
            }
            // Ticks run on the dispatcher of the thread that created the timer.
            _qrCodeTimer.Start();
        }

        private void ResetQrCodeTimer()
        {
            // Unhooked before the reference is dropped, so the old timer cannot call back.
            if (_qrCodeTimer != null)
            {
                _qrCodeTimer.Stop();
                _qrCodeTimer.Tick -= QrCodeTimer_Tick;
                _qrCodeTimer = null;
            }
        }

        /// <summary>
        /// Starts a 30 second countdown. Each tick takes one second off, so 30 ticks reach zero,
        /// show 00:00 and reveal the refresh button.
        /// </summary>
        public void StartQrCodeTimer(RunCommandParameters runParams)
        {
            // Stored so the refresh command can request a new code later.
            _qrCodeRunParams = runParams;
            // Every start, a refresh included, restarts from 30 seconds.
            _qrCodeTimerValue = TimeSpan.FromSeconds(30);

            // Raised before the first tick, so the view shows the full time and hides the refresh
            // button right away.
            RefreshQrCodeProperties();
            // The timer is reused if it exists; Start resumes it.
            InitQrCodeTimer();
        }

        /// <summary>
        /// The timer is dropped entirely, so the next start builds a fresh one.
        /// </summary>
        public void QrCodeWindowClosed()
        {
            ResetQrCodeTimer();
            // Clearing the parameters makes the refresh command do nothing until the next start.
            _qrCodeRunParams = null;
        }

        private void QrCodeTimer_Tick(object sender, EventArgs e)
        {
            _qrCodeTimerValue -= QrCodeTimerInterval;
            RefreshQrCodeProperties();

            // The exact comparison works because 30 seconds is a whole number of one-second steps.
            if (_qrCodeTimerValue == TimeSpan.Zero)
            {
                // Stopped but kept, so the value stays zero and the refresh button stays visible.
                _qrCodeTimer.Stop();
                // Raised once per countdown.
                QrCodeTimerElapsed();
            }
        }

        private void RefreshQrCodeProperties()
        {
            RaisePropertyChanged(nameof(QrCodeTimerValue));
            RaisePropertyChanged(nameof(IsRefreshQrCodeVisible));
        }

        public string QrCodeTimerValue
        {
            get
            {
                // Shown as minutes and seconds, for example "00:30" at the start.
                return _qrCodeTimerValue.ToString("mm\\:ss");
            }
        }

        public bool IsRefreshQrCodeVisible
        {
            get
            {
                // Also true before any countdown has started, because the field defaults to zero.
                return _qrCodeTimerValue == TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Ignored when no QR window is active. Otherwise it asks for a new code and restarts the
        /// 30 second countdown.
        /// </summary>
        private void OnRefreshQrCodeCommand()
        {
            // The parameters are set only between StartQrCodeTimer and QrCodeWindowClosed.
            if (_qrCodeRunParams != null)
            {
                // The event is raised before the countdown restarts, so the new code and the fresh
                // 30 seconds begin together.
                RefreshQrCode(_qrCodeRunParams);
                StartQrCodeTimer(_qrCodeRunParams);
            }
        }

        /// <summary>
        /// Values are explicit. Each block of four follows the same order: trade, exposure,
        /// history, asset history.
        /// </summary>
        internal enum ReportType
        {
            /// <summary>
            /// Each value is the format block times four plus the report index; for example,
            /// HistoryToPdf is 2 * 4 + 2 = 10.
            /// </summary>
            TradeToExcel = 0,
            ExposureToExcel = 1,
            HistoryToExcel = 2,
            AssetHistoryToExcel = 3,
            /// <summary>
            /// The Html block starts at 4.
            /// </summary>
            TradeToHtml = 4,
            ExposureToHtml = 5,
            HistoryToHtml = 6,
            AssetHistoryToHtml = 7,
            /// <summary>
            /// The Pdf block starts at 8.
            /// </summary>
            TradeToPdf = 8,
            ExposureToPdf = 9,
            HistoryToPdf = 10,
            AssetHistoryToPdf = 11,
        }

        /// <summary>
        /// Builds a file-name suffix. Today gives "_" plus the date as dd.MM.yyyy. SelectedPeriod gives
        /// the full from-to timestamps. Other periods give from-to dates with the time set to midnight.
        /// When From or To is missing, the suffix is "_" plus the period's enum name.
        /// </summary>
        public string GetReportPeriod(ToolboxHistoryFilter history)
        {
            // Empty until one of the cases below fills it.
            var title = "";

            // Both bounds must be present for a date-based suffix.
            if (history.From.HasValue)
            {
                if (history.To.HasValue)
                {
                    switch (history.Period)
                    {
                        // Today uses only the date part of From; To is not used.
                        case HistoryPeriod.Today: title = $"_{history.From.Value.Date:dd.MM.yyyy}"; break;

                        // Keeps the full times of both bounds, with dots in place of colons.
                        case HistoryPeriod.SelectedPeriod: title = $"_{history.From.Value:dd.MM.yyyy_HH.mm.ss}-{history.To.Value:dd.MM.yyyy_HH.mm.ss}"; break;

                        default:
                            // Date drops the time of day, so the HH.mm.ss parts always come out as
                            // 00.00.00.
                            title = $"_{history.From.Value.Date:dd.MM.yyyy_HH.mm.ss}-{history.To.Value.Date:dd.MM.yyyy_HH.mm.ss}"; break;
                    }
                }
            }

            if (string.IsNullOrEmpty(title))
            {
                // For example, Period Today with To missing gives "_Today".
                title = $"_{history.Period}";
            }
            return title;
        }

        /// <summary>
        /// These callbacks are set from outside, so the report handlers can reach view objects such
        /// as grids and tabs.
        /// </summary>
        public SelectTradingWindowTabCallBackHandler SelectTradingWindowTabCallBack { get; set; }

        public GridControlReportEnvironmentsCallBackHandler GetOrdersReportEnvironmentsCallBack { get; set; }

        public GetPrintableControlLinkCallBackHandler GetAssetsPrintableControlLinkCallBack { get; set; }

        public SelectOrdersOrAssetsTabCallBackHandler SelectOrdersOrAssetsTabCallBack { get; set; }

        /// <summary>
        /// All three objects are required for report headers; the first missing one is logged and
        /// stops the report.
        /// </summary>
        private bool GetInfoObjects(out AccountInfo accountInfo, out LoginInfo loginInfo, out AccountState accountState)
        {
            // All three are fetched before any of them is checked.
            accountInfo = Controller.GetAccountInfo();
            loginInfo = Controller.GetCurrentLogin();
            accountState = Controller.GetAccountState();

            if (accountInfo == null)
            {
                LoggerClass.Instance.Warn(LogSource.Common, "AccountInfo is not initialized");
                return false;
            }
            if (loginInfo == null)
            {
                LoggerClass.Instance.Warn(LogSource.Common, "LoginInfo is not initialized");
                return false;
            }
            if (accountState == null)
            {
                LoggerClass.Instance.Warn(LogSource.Common, "AccountState is not initialized");
                return false;
            }
            return true;
        }

        private void SavePieChartsToFile(AccountInfo accountInfo, AccountState accountState, string reportFileName,
           out string longPositionsFilePath, out string shortPositionsFilePath)
        {
            ObservableCollection<PieChartItem> pieChartItems;

            // Gross accounts colour the live asset view models; other accounting types build
            // throwaway ones from the account state.
            if (accountInfo.AccountingType == AccountingType.Gross)
            {
                // In the Gross branch, the asset view models from Assets.GetCurrentAssetList
                // receive the pie colours.
                var assetsList = Assets.GetCurrentAssetList();
                // Both branches build the pie items from the account state.
                pieChartItems = Assets.GetPieChartItems(accountState);

                foreach (var item in pieChartItems)
                {
                    // Matched by a currency equal to the pie item's title.
                    var assetViewModel = assetsList.Where(x => x.Currency == item.Title).FirstOrDefault();
                    if (assetViewModel != null)
                        assetViewModel.Color = item.Color;
                }
            }
            else
            {
                // A fresh view model is made for each asset in the account state.
                var assetsList = accountState.Assets.Values.Select(item => new AssetViewModel(item)).ToList();
                pieChartItems = Assets.GetPieChartItems(accountState);

                foreach (var item in pieChartItems)
                {
                    var assetViewModel = assetsList.Where(x => x.Currency == item.Title).FirstOrDefault();
                    if (assetViewModel != null)
                        assetViewModel.Color = item.Color;
                }
            }

            // For "Report.pdf" this gives unique names starting "Report_pdf_long" and
            // "Report_pdf_short" with a png extension in the reports directory.
            var currentFilePath = Path.GetFileNameWithoutExtension(reportFileName);
            // For "Report.pdf" the format part is "pdf".
            var format = Path.GetExtension(reportFileName).Replace(".", "");
            var positiveFile = FileExtensions.GetUniqueFileName(Config.ReportsDirectory, string.Format("{0}_{1}_long", currentFilePath, format), "png");
            longPositionsFilePath = Path.Combine(Config.ReportsDirectory, positiveFile);
            var negativeFile = FileExtensions.GetUniqueFileName(Config.ReportsDirectory, string.Format("{0}_{1}_short", currentFilePath, format), "png");
            shortPositionsFilePath = Path.Combine(Config.ReportsDirectory, negativeFile);

            // Paths are always returned, but files are written only when there are items. Long
            // takes values of zero or more, short takes negatives.
            if (pieChartItems.Count > 0)
            {
                // Zero counts as long.
                var longPos = new ObservableCollection<PieChart.Interfaces.IPieChartItem>(pieChartItems.Where(x => x.Value >= 0));
                RenderAndSavePieChartToFIle(longPos, longPositionsFilePath);

                var shortPos = new ObservableCollection<PieChart.Interfaces.IPieChartItem>(pieChartItems.Where(x => x.Value < 0));
                RenderAndSavePieChartToFIle(shortPos, shortPositionsFilePath);
            }
        }

        private void RenderAndSavePieChartToFIle(ObservableCollection<PieChart.Interfaces.IPieChartItem> items, string filePath)
        {
            // Built off-screen only to be exported.
            var pieChart = new PieChart.Views.PieChartControl();
            pieChart.ItemsSource = items;

            var viewBox = new System.Windows.Controls.Viewbox();

            // Gives the saved image a white background.
            pieChart.ChartBackgroundColor = System.Windows.Media.Brushes.White;

            viewBox.Child = pieChart;

            // Measure and arrange are needed to lay out a control that is never shown on screen;
            // without them it has no size. Here it is a 400 pixel square.
            viewBox.Measure(new System.Windows.Size(ExportChartSide, ExportChartSide));
            viewBox.Arrange(new System.Windows.Rect(0, 0, ExportChartSide, ExportChartSide));
            viewBox.UpdateLayout();

            RenderTargetBitmap rtb = new RenderTargetBitmap(ExportChartSide, ExportChartSide, ExportChartLocation, ExportChartLocation, System.Windows.Media.PixelFormats.Pbgra32);
            rtb.Render(viewBox);

            // The control's own export writes the PNG to filePath.
            pieChart.ExportToPng(filePath);
        }

        /// <summary>
        /// Set from outside, like the other report callbacks.
        /// </summary>
        public GridControlReportEnvironmentsCallBackHandler GetHistoryReportEnvironmentsCallBack { get; set; }
        public GridControlRestoreLayoutCallBackHandler HistoryRestoreGridLayoutCallBack { get; set; }

        public GetPrintableControlLinkCallBackHandler GetAssetHistoryPrintableControlLinkCallBack { get; set; }

        /// <summary>
        /// Called in finally to put the asset history grid back after the export.
        /// </summary>
        public Action AssetHistoryRestoreLayoutCallBack { get; set; }

        private void OnAssetHistoryReportUsingDevexpress(object sender, TradesExportEventArgs e)
        {
            // Fetched before the check and may be null; it is passed to the header as is.
            var tradeServerInfo = Controller.GetTradeServerInfo();
            // Returns before the try, so the finally restore does not run when the info is
            // missing.
            if (!GetInfoObjects(out AccountInfo accountInfo, out LoginInfo loginInfo, out AccountState accountState))
                return;

            var title = LocalizeDictionary.GetLocalizedString("Strings", "assetsHistoryReportTitle");
            // Stays null until the callback returns, which the ?. in finally allows for.
            DevExpress.Xpf.Printing.PrintableControlLink htmlLink = null;
            try
            {
                // Enum.Parse throws on an unknown export name; the catch below reports it to the
                // user.
                var exportTo = (ExportTo)Enum.Parse(typeof(ExportTo), e.ExportTo);
                // The static flag switches value-mode converters for pdfByValue. It is always
                // reset in finally so normal grids are not affected.
                CollectionConverterDecorator.IsReportByValue = exportTo == ExportTo.pdfByValue;

                // The extension comes from the parsed format together with the raw name.
                var extension = ExportToExt.GetExtensionsByExportTo(exportTo, e.ExportTo);
                // A unique name in the reports directory, built from "Report_Assets_History", the
                // account and the login.
                var reportName = FileExtensions.GetReportUniqueFileName("Report_Assets_History", Config.ReportsDirectory, extension, accountInfo, loginInfo);
                var fileName = DevExpressGridControlReport.GetFilePath(exportTo, reportName);
                // An empty path means no file was chosen; the finally block still restores the
                // layout.
                if (string.IsNullOrEmpty(fileName))
                    return;

                using (new WaitCursor())
                {
                    // Switch to block required for assets to get the rows 
                    SelectTradingWindowTabCallBack?.Invoke(TradingWindowTabs.AssetsHistory);
                    // The row count fills the header's RowCount.
                    htmlLink = GetAssetHistoryPrintableControlLinkCallBack(accountInfo.AccountingType, exportTo, out int rowCount);

                    // pdfByValue gets the decimal variant of the header data.
                    if (exportTo == ExportTo.pdfByValue)
                    {
                        htmlLink.ReportHeaderData = new HistoryReportHeaderDataAsDecimal(exportTo, accountInfo, loginInfo, accountState, tradeServerInfo, Config.Instance.ToolBox.History.Filter)
                        {
                            RowCount = rowCount.ToString(),
                            ReportTitle = title
                        };
                    }
                    else
                    {
                        htmlLink.ReportHeaderData = new HistoryReportHeaderData(exportTo, accountInfo, loginInfo, accountState, tradeServerInfo, Config.Instance.ToolBox.History.Filter)
                        {
                            RowCount = rowCount.ToString(),
                            ReportTitle = title
                        };
                    }

                    if (exportTo == ExportTo.Pdf)
                    {
                        // Thin margins and the configured paper size apply only to plain pdf
                        // export.
                        htmlLink.Margins = new System.Drawing.Printing.Margins(1, 1, 1, 1);
                        htmlLink.PaperKind = PaperSizeToPaperKind(Config.Instance.MiscellaneousConfig.PaperSize);
                    }
                    // Landscape applies to every format, not only pdf.
                    htmlLink.Landscape = Config.Instance.MiscellaneousConfig.PaperLayout == PaperLayout.Landscape;

                    // Writes the export to fileName.
                    DevExpressGridControlReport.ExportGridControl(exportTo, fileName, htmlLink);
                }
            }
            catch (Exception exception)
            {
                // The full exception goes to the log, while the user sees only its message.
                LoggerClass.Instance.Error(LogSource.Common, exception.ToString());
                System.Windows.Forms.MessageBox.Show(LocalizeDictionary.GetLocalizedString("Strings", "reportCreateError") + " " + exception.Message,
                    LocalizeDictionary.GetLocalizedString("Strings", "appTitle"));
            }
            finally
            {
                // Disposed and layout restored even after a failed export.
                htmlLink?.Dispose();
                CollectionConverterDecorator.IsReportByValue = false;
                AssetHistoryRestoreLayoutCallBack?.Invoke();
            }
        }

        /// <summary>
        /// Used by the trigger history export below.
        /// </summary>
        public GetPrintableControlLinkCallBackHandler GetTriggerHistoryPrintableControlLinkCallBack { get; set; }

        public Action TriggerHistoryRestoreLayoutCallBack { get; set; }

        private void OnTriggerHistoryReportUsingDevexpress(object sender, TradesExportEventArgs e)
        {
            // Same structure as the asset history export, with the triggers tab, its own file
            // prefix and its own restore callback.
            var tradeServerInfo = Controller.GetTradeServerInfo();
            if (!GetInfoObjects(out AccountInfo accountInfo, out LoginInfo loginInfo, out AccountState accountState))
                return;

            var title = LocalizeDictionary.GetLocalizedString("Strings", "triggerHistoryReportTitle");
            DevExpress.Xpf.Printing.PrintableControlLink htmlLink = null;
            try
            {
                var exportTo = (ExportTo)Enum.Parse(typeof(ExportTo), e.ExportTo);
                CollectionConverterDecorator.IsReportByValue = exportTo == ExportTo.pdfByValue;

                var extension = ExportToExt.GetExtensionsByExportTo(exportTo, e.ExportTo);
                // The file prefix here is "Report_Triggers_History".
                var reportName = FileExtensions.GetReportUniqueFileName("Report_Triggers_History", Config.ReportsDirectory, extension, accountInfo, loginInfo);
                var fileName = DevExpressGridControlReport.GetFilePath(exportTo, reportName);
                if (string.IsNullOrEmpty(fileName))
                    return;

                using (new WaitCursor())
                {
                    // Switches to the triggers history tab before the link is requested, in the
                    // same way as the asset history export above.
                    SelectTradingWindowTabCallBack?.Invoke(TradingWindowTabs.TriggerHistory);
                    // The row count goes into the header below.
                    htmlLink = GetTriggerHistoryPrintableControlLinkCallBack(accountInfo.AccountingType, exportTo, out int rowCount);

                    if (exportTo == ExportTo.pdfByValue)
                    {
                        htmlLink.ReportHeaderData = new HistoryReportHeaderDataAsDecimal(exportTo, accountInfo, loginInfo, accountState, tradeServerInfo, Config.Instance.ToolBox.History.Filter)
                        {
                            RowCount = rowCount.ToString(),
                            ReportTitle = title
                        };
                    }
                    else
                    {
                        htmlLink.ReportHeaderData = new HistoryReportHeaderData(exportTo, accountInfo, loginInfo, accountState, tradeServerInfo, Config.Instance.ToolBox.History.Filter)
                        {
                            RowCount = rowCount.ToString(),
                            ReportTitle = title
                        };
                    }

                    if (exportTo == ExportTo.Pdf)
                    {
                        htmlLink.Margins = new System.Drawing.Printing.Margins(1, 1, 1, 1);
                        htmlLink.PaperKind = PaperSizeToPaperKind(Config.Instance.MiscellaneousConfig.PaperSize);
                    }
                    htmlLink.Landscape = Config.Instance.MiscellaneousConfig.PaperLayout == PaperLayout.Landscape;

                    DevExpressGridControlReport.ExportGridControl(exportTo, fileName, htmlLink);
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Error(LogSource.Common, exception.ToString());
                System.Windows.Forms.MessageBox.Show(LocalizeDictionary.GetLocalizedString("Strings", "reportCreateError") + " " + exception.Message,
                    LocalizeDictionary.GetLocalizedString("Strings", "appTitle"));
            }
            finally
            {
                htmlLink?.Dispose();
                CollectionConverterDecorator.IsReportByValue = false;
                // Restores the trigger history grid after the export, whatever the outcome.
                TriggerHistoryRestoreLayoutCallBack?.Invoke();
            }
        }

        /// <summary>
        /// The trade report: from the assets tab the assets grid (with the pie charts of long and
        /// short assets saved beside the report), from the orders tab every grid the orders view
        /// offers for the account type.
        /// </summary>
        private void OnTradeReportUsingDevexpress(object sender, TradesExportEventArgs e)
        {
            var tradeServerInfo = Controller.GetTradeServerInfo();
            if (!GetInfoObjects(out AccountInfo accountInfo, out LoginInfo loginInfo, out AccountState accountState))
                return;

            // The sender decides between the assets and the orders report.
            var isAssets = sender is AssetsViewModel;
            var title = LocalizeDictionary.GetLocalizedString("Strings", "tradeReportTitle");
            DevExpress.Xpf.Printing.PrintableControlLink htmlLink = null;
            try
            {
                var exportTo = (ExportTo)Enum.Parse(typeof(ExportTo), e.ExportTo);
                var extension = ExportToExt.GetExtensionsByExportTo(exportTo, e.ExportTo);
                // "Report_Assets" or "Report_Trade" becomes the file prefix.
                var reportName = FileExtensions.GetReportUniqueFileName(isAssets ? "Report_Assets" : "Report_Trade", Config.ReportsDirectory, extension, accountInfo, loginInfo);
                var fileName = DevExpressGridControlReport.GetFilePath(exportTo, reportName);
                if (string.IsNullOrEmpty(fileName))
                    return;

                using (new WaitCursor())
                {
                    // Passes true for the orders report and false for assets.
                    SelectOrdersOrAssetsTabCallBack?.Invoke(!isAssets);
                    if (isAssets)
                    {
                        // One link for the assets grid, along with its visible row count.
                        htmlLink = GetAssetsPrintableControlLinkCallBack(accountInfo.AccountingType, exportTo, out int rowCount);
                        htmlLink.ReportHeaderData = new ReportHeaderData(exportTo, accountInfo, loginInfo, tradeServerInfo) { RowCount = rowCount.ToString(), ReportTitle = title };
                        // Sets pdf margins and paper size, and landscape for any format.
                        SetPageSettings(htmlLink, exportTo);
                        DevExpressGridControlReport.ExportGridControl(exportTo, fileName, htmlLink);
                        // The chart file names are built from fileName, and the returned paths are
                        // discarded.
                        SavePieChartsToFile(accountInfo, accountState, fileName, out _, out _);
                    }
                    else
                    {
                        // The callback may be missing or return null, and then nothing is
                        // exported.
                        var environments = GetOrdersReportEnvironmentsCallBack?.Invoke(accountInfo.AccountingType, exportTo);
                        // Each grid gets its own header with its own visible row count, and
                        // IsPositionsExist is false for an empty grid.
                        ExportGridEnvironments(environments, exportTo, fileName, env => new ReportHeaderData(exportTo, accountInfo, loginInfo, tradeServerInfo)
                        {
                            RowCount = env.Grid.VisibleRowCount.ToString(),
                            ReportTitle = title,
                            IsPositionsExist = env.Grid.VisibleRowCount > 0
                        });
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Error(LogSource.Common, exception.ToString());
                System.Windows.Forms.MessageBox.Show(LocalizeDictionary.GetLocalizedString("Strings", "reportCreateError") + " " + exception.Message,
                    LocalizeDictionary.GetLocalizedString("Strings", "appTitle"));
            }
            finally
            {
                // Only the assets path sets htmlLink; the orders path disposes its links inside
                // ExportGridEnvironments.
                htmlLink?.Dispose();
            }
        }

        /// <summary>
        /// The history report: every grid the history view offers, with the balance and period
        /// of the history filter in the header; the grids' layout is restored afterwards.
        /// </summary>
        private void OnHistoryReportUsingDevexpress(object sender, TradesExportEventArgs e)
        {
            var tradeServerInfo = Controller.GetTradeServerInfo();
            if (!GetInfoObjects(out AccountInfo accountInfo, out LoginInfo loginInfo, out AccountState accountState))
                return;

            var title = LocalizeDictionary.GetLocalizedString("Strings", "historyReportTitle");
            // Preset, so finally has a format even when parsing fails.
            ExportTo exportTo = ExportTo.Pdf;
            try
            {
                exportTo = (ExportTo)Enum.Parse(typeof(ExportTo), e.ExportTo);
                CollectionConverterDecorator.IsReportByValue = exportTo == ExportTo.pdfByValue;

                var extension = ExportToExt.GetExtensionsByExportTo(exportTo, e.ExportTo);
                // The file prefix here is "Report_History".
                var reportName = FileExtensions.GetReportUniqueFileName("Report_History", Config.ReportsDirectory, extension, accountInfo, loginInfo);
                var fileName = DevExpressGridControlReport.GetFilePath(exportTo, reportName);
                if (string.IsNullOrEmpty(fileName))
                    return;

                using (new WaitCursor())
                {
                    // Switches to the history tab before the grids are requested.
                    SelectTradingWindowTabCallBack?.Invoke(TradingWindowTabs.History);
                    var environments = GetHistoryReportEnvironmentsCallBack?.Invoke(accountInfo.AccountingType, exportTo);
                    // The same filter is used for every grid's header.
                    var filter = Config.Instance.ToolBox.History.Filter;
                    ExportGridEnvironments(environments, exportTo, fileName, env => exportTo == ExportTo.pdfByValue
                        ? new HistoryReportHeaderDataAsDecimal(exportTo, accountInfo, loginInfo, accountState, tradeServerInfo, filter) { RowCount = env.Grid.VisibleRowCount.ToString(), ReportTitle = title }
                        : new HistoryReportHeaderData(exportTo, accountInfo, loginInfo, accountState, tradeServerInfo, filter) { RowCount = env.Grid.VisibleRowCount.ToString(), ReportTitle = title });
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Error(LogSource.Common, exception.ToString());
                System.Windows.Forms.MessageBox.Show(LocalizeDictionary.GetLocalizedString("Strings", "reportCreateError") + " " + exception.Message,
                    LocalizeDictionary.GetLocalizedString("Strings", "appTitle"));
            }
            finally
            {
                CollectionConverterDecorator.IsReportByValue = false;
                // Re-fetches the account info for the restore, and skips the restore if any of the
                // three objects is missing. After a parse failure the restore receives Pdf.
                if (GetInfoObjects(out accountInfo, out _, out _))
                    HistoryRestoreGridLayoutCallBack?.Invoke(accountInfo.AccountingType, exportTo);
            }
        }

        /// <summary>
        /// One file per grid: the first takes the chosen name, the next ones the name with "_2",
        /// "_3" and so on before the extension.
        /// </summary>
        private void ExportGridEnvironments(List<GridControlReportEnvironment> environments, ExportTo exportTo, string fileName, Func<GridControlReportEnvironment, ReportHeaderData> getHeaderData)
        {
            // A null list exports nothing.
            if (environments == null)
                return;

            for (int i = 0; i < environments.Count; i++)
            {
                var env = environments[i];
                // Skipped entries still use up their index, so file numbers follow list position:
                // for [A, null, C], C is written to "_3".
                if (env?.Grid == null)
                    continue;
                if (env.CustomColumnDisplayCallback != null)
                    env.Grid.CustomColumnDisplayText += env.CustomColumnDisplayCallback;

                // For example, "Report.pdf" becomes "Report_2.pdf" for the second grid. When the
                // directory part is null, an empty string is used.
                var path = i == 0 ? fileName : Path.Combine(Path.GetDirectoryName(fileName) ?? string.Empty, $"{Path.GetFileNameWithoutExtension(fileName)}_{i + 1}{Path.GetExtension(fileName)}");
                // Each link is disposed after its own export.
                using (var link = new DevExpress.Xpf.Printing.PrintableControlLink(env.Grid.View)
                {
                    ReportHeaderTemplate = env.ReportHeaderTemplate,
                    ReportFooterTemplate = env.ReportFooterTemplate,
                    ReportHeaderData = getHeaderData(env)
                })
                {
                    SetPageSettings(link, exportTo);
                    DevExpressGridControlReport.ExportGridControl(exportTo, path, link);
                }
            }
        }

        private static void SetPageSettings(DevExpress.Xpf.Printing.PrintableControlLink link, ExportTo exportTo)
        {
            // Only plain pdf gets margins and a paper size.
            if (exportTo == ExportTo.Pdf)
            {
                // Margins are in hundredths of an inch.
                link.Margins = new System.Drawing.Printing.Margins(1, 1, 1, 1);
                link.PaperKind = PaperSizeToPaperKind(Config.Instance.MiscellaneousConfig.PaperSize);
            }
            // Landscape follows the configured layout for every format.
            link.Landscape = Config.Instance.MiscellaneousConfig.PaperLayout == PaperLayout.Landscape;
        }

        /// <summary>
        /// Only four sizes are mapped; any other value throws, and the report handlers catch it.
        /// </summary>
        private static System.Drawing.Printing.PaperKind PaperSizeToPaperKind(PaperSize paperSize)
        {
            // For example, A4 maps to PaperKind.A4.
            switch (paperSize)
            {
                case PaperSize.Letter:
                    return System.Drawing.Printing.PaperKind.Letter;
                case PaperSize.A4:
                    return System.Drawing.Printing.PaperKind.A4;
                case PaperSize.A3:
                    return System.Drawing.Printing.PaperKind.A3;
                case PaperSize.A2:
                    return System.Drawing.Printing.PaperKind.A2;
                default:
                    throw new ArgumentOutOfRangeException(nameof(paperSize), paperSize, null);
            }
        }

        /// <summary>
        /// Side length in pixels of the exported pie chart images.
        /// </summary>
        private static int ExportChartSide = 400;
        /// <summary>
        /// Passed as the dpi for both axes of the render target.
        /// </summary>
        private static int ExportChartLocation = 150;
    }
}
