#region

using DevExpress.Mvvm;
using DevExpress.Utils.Commands;
using DevExpress.Xpf.LayoutControl;
using Infragistics.Windows.DockManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using ZalraVo.Algo.Async;
using ZalraVo.Algo.Async.Actors;
using ZalraVo.Algo.AppCommon;
using ZalraVo.Algo.Common.Model.Interop;
using ZalraVo.Algo.Common.Model.Setup;
using ZalraVo.Algo.Core.Lib;
using ZalraVo.Algo.Core.Metadata;
using ZalraVo.Terminal.Common.AccessManager;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Serialization;
using ZalraVo.Terminal.Controller.Infrastructure;
using ZalraVo.Terminal.ControlsLibrary.Converters;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.ControlsLibrary.Styles;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.HeatMap.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Navigator;
using ZalraVo.Terminal.Navigator.Helper;
using ZalraVo.Terminal.OctPanels.ViewModels;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Algo;
using ZalraVo.Terminal.PagesCollection.Algo.Alerts;
using ZalraVo.Terminal.PagesCollection.Agents;
using ZalraVo.Terminal.PagesCollection.AlgoTradeHistory;
using ZalraVo.Terminal.PagesCollection.PackageManager;
using ZalraVo.Terminal.PagesCollection.SymbolPropertiesDialog;
using ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog;
using ZalraVo.Terminal.PagesCollection.ToolBar;
using ZalraVo.Terminal.PagesCollection.OctManager;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.DockManager;
using ZalraVo.Terminal.SymbolsGrid.ViewModels;
using ZalraVo.Terminal.ViewModels;
using ZalraVo.Terminal.WindowsManager;
using System.Windows.Forms;
using ZalraVo.Algo.Core.Repository;

using DataGrid = System.Windows.Controls.DataGrid;
using MenuItem = System.Windows.Controls.MenuItem;
using Settings = ZalraVo.Terminal.Settings.Configs.Settings;
using SymbolInfo = ZalraVo.Algo.Common.Model.SymbolInfo;
using Application = System.Windows.Application;
using Window = System.Windows.Window;
using MessageBox = System.Windows.MessageBox;

#endregion

namespace ZalraVo.Terminal
{
    // restapi-remove-begin
    using WPFNevronChart.API;
    // restapi-remove-end

    /// <summary>
    /// Interaction logic for ClientLite.xaml
    /// </summary>
    public partial class ClientLite : Window, INotifyPropertyChanged, Common.Interfaces.IQuoteSubscriber, Common.Interfaces.IBarSubscriber
    {
        #region Ctor

        /// <summary>
        /// Readonly, so it is assigned only during construction and always refers to the same task
        /// for the window's lifetime.
        /// </summary>
        private readonly Task _initTask;
        private readonly Common.Interfaces.IController _controller;
        private PeriodicityToolBarController _guiPeriodicityToolBarController;
        private string _ticksLoc;

        // restapi-remove-begin
        private ITickChart _tickChart;
        // restapi-remove-end

        private PagesCollection.Shared.IToolBarControl _activeWindowWithToolBarcontrol;
        private ClientLiteMediaContenProvider _mediaContentProvider;
        private ProfileManager _profileManager;
        private ToolBarManager _toolBarManager;
        private List<AdvancedBook.AdvancedBook> _books;
        private EventSoundsPlayer _eventSoundsPlayer;
        private SymbolsInfoDialog _symbolsDlg;
        private SymbolPropertiesDialog _symbolPropDlg;
        private bool isProfileLoad;

        // restapi-remove-begin
        private bool _isReloadChartsIfLogon;
        /// <summary>
        /// Volatile, so every read fetches the latest written value instead of a cached one. This
        /// matters when the flag is written and read on different threads.
        /// </summary>
        private volatile bool _isReloadCloseBarsIfLogon;
        private TwoFactorAuthDialog _twoFactorAuthDialog;
        // restapi-remove-end

        private ZalraVo.Terminal.PagesCollection.OctManager.OctManager _octManager;
        private TnsPanes _tnsPanes;
        private Update.Updater _updater;
        private SymbolsGridViewModel _symbolsViewModel;
        private HeatMapViewModel _heatmapViewModel;
        private OctPanelsViewModel _octPanelsViewModel;
        private PulseTreeMapViewModel _pulseViewModel;
        private LightWindowsSwitcherManager _lightWindowsSwitcherManager;
        private WindowState _windowStateBeforeUpdate;

        private List<ContentPane> floatingPanes;
        private List<ContentPane> _tileChartList;
        private System.Windows.Controls.ContextMenu _chartSymbolsContextMenu;
        private readonly TraderClientViewModel _viewModel;
        private ObservableCollection<ThemeMenuItemViewModel> _themeMenuItems;
        private ICommand _selectThemeCommand;
        private ObservableCollection<LanguageMenuItemViewModel> _languageMenuItems;
        private ICommand _selectLanguageCommand;
        private bool _isConnectedStatus;
        private string _tradeTabHelpPage;
        private string _assetsTabHelpPage;
        private readonly DelegateCommand _showWindowsMangerCommand;
        private object _requestsSync;
        private Dictionary<string, PriceType> _barHistoryRequests;
        /// <summary>
        /// Readonly, so the sequencer instance is never replaced after construction.
        /// </summary>
        private readonly Common.TaskSequencer _subscriptionQueue;
        private bool _isClosing;
        private bool _isForceClose;
        private string _historyDirectoryToDeleteWhileClosing;
        private string _messageForDialog;
        /// <summary>
        /// Readonly, so the set object stays the same for the window's lifetime, while its contents
        /// can still change.
        /// </summary>
        private readonly HashSet<SSlProblemDialog> _sslProblemDialogs;
        private Dictionary<string, Common.Interfaces.IController> _LocalStorageControllers;
        private DelegateCommand _showIndicatorsListCommand;
        private DelegateCommand _showObjectsListCommand;
        private DelegateCommand<Settings.Templates.ShapeTemplates.ShapeType> _addObjectCommand;
        private DelegateCommand _undoDeleteObjectCommand;
        private DelegateCommand _removeAllArrowsCommand;
        private System.Windows.Controls.MenuItem[] _arMiTmpl;
        private System.Windows.Controls.MenuItem[] _arMiTmplToDel;

        /// <summary>
        /// Readonly reference. Entries can be added or changed, but the dictionary itself is never
        /// swapped.
        /// </summary>
        private readonly Dictionary<string, bool> _additionalSessionsConfirmed;

        private Action<bool> _delegateOnlineModeChanged;

        public void TryDeleteUpdateFolder()
        {
            // Runs on a thread-pool task so the caller returns at once and none of the waits below
            // block the UI thread. Nothing is reported back; success and failure show up only in
            // the debug log.
            Task.Run(() =>
            {
                try
                {
                    // The folder path is optional. When it is null or empty there is nothing to
                    // delete, so the task ends without waiting or logging.
                    if (!string.IsNullOrEmpty(Config.Instance.Updates.UpdateFolder))
                    {
                        // Waits 2000 ms before the first attempt. Combined with the 500 ms pause
                        // inside the loop, the first delete runs about 2.5 s after the call. If
                        // all five attempts fail, the sleeps alone add up to 2000 + 5 × 500 = 4500
                        // ms.
                        Thread.Sleep(2000);
                        // The loop runs while c <= count, with c starting at 1. That gives exactly
                        // five delete attempts, and count also appears in the final log message.
                        // Changing either starting value changes the number of attempts.
                        var count = 5;
                        var c = 1;
                        while (c <= count)
                        {
                            // This pause comes before every attempt, including the first, so the
                            // attempts are spaced 500 ms apart.
                            Thread.Sleep(500);
                            try
                            {
                                // The path is read from the config again on each attempt, not
                                // cached. The recursive flag removes all files and subfolders, not
                                // only an empty directory. If the folder does not exist, this call
                                // throws, which counts as a failed attempt. That leads through all
                                // five retries to the failure log.
                                Directory.Delete(Config.Instance.Updates.UpdateFolder, true);
                                // Returning on success skips both the remaining attempts and the
                                // failure log below.
                                return;
                            }
                            catch
                            {
                                // Every exception from the delete is swallowed here and only
                                // advances the counter. The exception type and message are
                                // dropped, so the final log line cannot say why the attempts
                                // failed.
                                c++;
                            }
                        }
                        // Reached only after all five attempts have thrown. The task then ends
                        // quietly, with nothing retried later.
                        LoggerClass.Instance.Debug(LogSource.Terminal, $"Failed to delete update folder after {count} retries");
                    }
                }
                catch (Exception ex)
                {
                    // The outer handler covers exceptions thrown outside the retry loop's own try,
                    // such as reading the config path. Those are logged with their full text
                    // instead of being retried.
                    LoggerClass.Instance.Debug(LogSource.Terminal, "Failed to delete update folder: " + ex.ToString());
                }
            });
        }

        /// <summary>
        /// The setter is private, so only this window can replace the symbols grid view model.
        /// Other code can only read it.
        /// </summary>
        public SymbolsGridViewModel SymbolsViewModel
        {
            get { return _symbolsViewModel; }
            private set { _symbolsViewModel = value; }
        }

        /// <summary>
        /// Unlike SymbolsViewModel, this property has a public setter, so any caller holding the
        /// window can replace the heat map view model.
        /// </summary>
        public HeatMapViewModel HeatmapViewModel
        {
            get { return _heatmapViewModel; }
            set { _heatmapViewModel = value; }
        }

        /// <summary>
        /// Public setter, as with HeatmapViewModel. External code may replace the oct panels view
        /// model.
        /// </summary>
        public OctPanelsViewModel OctPanelsViewModel
        {
            get { return _octPanelsViewModel; }
            set { _octPanelsViewModel = value; }
        }

        /// <summary>
        /// Public setter, as with the other panel view models.
        /// </summary>
        public PulseTreeMapViewModel PulseViewModel
        {
            get { return _pulseViewModel; }
            set { _pulseViewModel = value; }
        }

        #endregion

        private Infragistics.Windows.DockManager.ContentPane _lastActiveContentPane;
        private DelegateCommand _activePaneChangedCommand;

        /// <summary>
        /// A fixed default install path for the algo server, written with escaped backslashes. It
        /// is a constant, so changing it requires a rebuild.
        /// </summary>
        private const string DefaultAlgoServerPath = "C:\\Program Files\\ZalraVo\\AlgoServer";
        private Logos.LogosLoader _logosLoader;
        private readonly DelegateCommand _showClockTableCommand;

        #region Layout elements

        /// <summary>
        /// These fields carry the names of elements declared in ClientLite.xaml. A field's name
        /// must match the element's x:Name in the markup, or that field is never connected to its
        /// element.
        /// </summary>
        internal ClientLite mainWindow;
        internal System.Windows.Controls.Grid mainGrid;
        internal System.Windows.Controls.Primitives.Popup DragPopup;
        internal System.Windows.Controls.Border DragPopupBorder;
        internal System.Windows.Controls.TextBlock DragPopupTextBlock;
        internal System.Windows.Controls.Primitives.Popup MessagePopUp;
        internal System.Windows.Controls.TextBlock MessagePopUpTxt;
        internal System.Windows.Controls.Primitives.Popup QrCodePopup;
        internal System.Windows.Controls.Border QrCodePopupBorder;
        internal DevExpress.Xpf.Editors.BarCodeEdit QrCodePopupBarCode;
        internal System.Windows.Controls.TextBlock txtQrCodeTimer;
        internal System.Windows.Controls.Grid MenuGrid;
        internal System.Windows.Controls.Menu menuMainBar;
        internal System.Windows.Controls.MenuItem menuFile;
        internal System.Windows.Controls.MenuItem menuOpenAnAccount;
        internal System.Windows.Controls.MenuItem menuOpenLiveAccount;
        internal System.Windows.Controls.MenuItem menuOpenAccountManagementWizard;
        internal System.Windows.Controls.MenuItem menuLogin;
        internal System.Windows.Controls.MenuItem profilesMenuItem;
        internal System.Windows.Controls.MenuItem openDeletedMenuItem;
        internal System.Windows.Controls.MenuItem menuClose;
        internal System.Windows.Controls.MenuItem menuView;
        internal System.Windows.Controls.MenuItem newChartWindowMenuItem;
        internal System.Windows.Controls.MenuItem newTickChartWindowMenuItem;
        internal System.Windows.Controls.MenuItem menuDepthOfMarket;
        internal System.Windows.Controls.MenuItem menuTnS;
        internal System.Windows.Controls.MenuItem menuCharts;
        internal System.Windows.Controls.MenuItem menuLoadIndicator;
        internal System.Windows.Controls.MenuItem menuIndicatorsList;
        internal System.Windows.Controls.Separator separatorChartIndicators;
        internal System.Windows.Controls.MenuItem menuObjectAdd;
        internal System.Windows.Controls.MenuItem menuLinesAdd;
        internal System.Windows.Controls.MenuItem menuChannelsAdd;
        internal System.Windows.Controls.MenuItem menuGannAdd;
        internal System.Windows.Controls.MenuItem menuFibonacciAdd;
        internal System.Windows.Controls.MenuItem menuShapesAdd;
        internal System.Windows.Controls.MenuItem menuArrowsAdd;
        internal System.Windows.Controls.MenuItem menuShapeObjectsList;
        internal System.Windows.Controls.Separator separatorChartObjects;
        internal System.Windows.Controls.MenuItem menuChartTemplates;
        internal System.Windows.Controls.MenuItem menuChartSaveTemplate;
        internal System.Windows.Controls.MenuItem menuChartLoadTemplate;
        internal System.Windows.Controls.MenuItem menuChartRemoveTemplate;
        internal System.Windows.Controls.Separator separatorChartTemplates;
        internal System.Windows.Controls.MenuItem menuPrintPreview;
        internal System.Windows.Controls.MenuItem menuPrint;
        internal System.Windows.Controls.MenuItem menuPrintSetup;
        internal System.Windows.Controls.Separator separatorPrintChart;
        internal System.Windows.Controls.MenuItem menuFullScreenMode;
        internal System.Windows.Controls.MenuItem menuTools;
        internal System.Windows.Controls.MenuItem menuNewOrder;
        internal System.Windows.Controls.MenuItem OpenPackagesMenuItem;
        internal System.Windows.Controls.MenuItem InstallOrUpdateAlgoVsExtension;
        internal System.Windows.Controls.MenuItem menuToolsOptions;
        internal System.Windows.Controls.MenuItem menuWindow;
        internal System.Windows.Controls.MenuItem chartsArrangementMenuItem;
        internal System.Windows.Controls.MenuItem allChartsMenuItem;
        internal System.Windows.Controls.MenuItem allTnSMenuItem;
        internal System.Windows.Controls.MenuItem allDepthOfMarketMenuItem;
        internal System.Windows.Controls.MenuItem menuHelp;
        internal System.Windows.Controls.MenuItem menuManual;
        internal System.Windows.Controls.MenuItem onlineKnowledgeBaseLink;
        internal System.Windows.Controls.MenuItem submitTicketLink;
        internal System.Windows.Controls.MenuItem addFundsLink;
        internal System.Windows.Controls.MenuItem webTTT;
        internal System.Windows.Controls.MenuItem androidTTT;
        internal System.Windows.Controls.MenuItem iphoneTTT;
        internal System.Windows.Controls.MenuItem huaweiTTT;
        internal System.Windows.Controls.MenuItem algoServerConfigurator;
        internal System.Windows.Controls.MenuItem menuAbout;
        internal PagesCollection.ToolBar.ToolBarControl mainToolBar;
        /// <summary>
        /// There are two dock managers, this one and dockingManager further down. Code that looks
        /// up panes must use the manager that actually hosts the pane.
        /// </summary>
        internal Infragistics.Windows.DockManager.XamDockManager mainDockingManager;
        internal Infragistics.Windows.DockManager.SplitPane ClockPanelSplitPane;
        internal Infragistics.Windows.DockManager.ContentPane ClockPanelContentPane;
        internal Infragistics.Windows.DockManager.SplitPane ToolBoxSplitPane;
        internal Infragistics.Windows.DockManager.ContentPane ToolBoxContentPane;
        internal ControlsLibrary.ExtendedControls.XamTabControlEx tabControlTerminal;
        internal System.Windows.Controls.TabItem tabItemTerminalTrade;
        internal OrdersGrid.Views.OrdersGrid ordersGrid;
        internal System.Windows.Controls.TabItem tabItemAssets;
        internal Assets.Views.Assets assets;
        internal System.Windows.Controls.TabItem tabItemTerminalHistory;
        internal TradeHistory.Views.TradeHistory tradeHistory;
        internal System.Windows.Controls.TabItem tabItemTerminalAssetsHistory;
        internal AssetHistory.Views.AssetHistory assetsHistory;
        internal System.Windows.Controls.TabItem tabItemTerminalTriggerHistory;
        internal TriggerHistory.Views.TriggerHistoryGrid triggerHistory;
        internal System.Windows.Controls.TabItem tabItemAlerts;
        internal AlertsGrid.Views.AlertsGrid alertsGrid;
        internal System.Windows.Controls.TabItem tabItemAlgoServerAlerts;
        internal PagesCollection.Algo.Alerts.AlgoAlertsControl algoAlertsGrid;
        internal System.Windows.Controls.TabItem tabItemNews;
        internal News.Views.NewsControl news;
        internal System.Windows.Controls.TabItem tabItemJournal;
        internal ControlsLibrary.ExtendedControls.XamTabControlEx tabControlJournal;
        internal System.Windows.Controls.TabItem tabItemJournalCommon;
        internal Journal.Views.Journal JournalGrid;
        internal System.Windows.Controls.TabItem tabItemIndicators;
        internal Journal.Views.Journal IndicatorsGrid;
        internal System.Windows.Controls.TabItem tabItemDebug;
        internal Debug.Views.Debug debug;
        internal Infragistics.Windows.DockManager.SplitPane DockedLeftSplitPane;
        internal Infragistics.Windows.DockManager.TabGroupPane tabGroupPaneQuotes;
        internal ControlsLibrary.ExtendedControls.ContentPaneHeaderButtons ContentPaneSymbols;
        internal System.Windows.Controls.Grid SymbolGroupsTabGrid;
        internal System.Windows.Controls.RadioButton rbtnFavoriteSymbols;
        internal System.Windows.Controls.RadioButton rbtnMostTraded;
        internal System.Windows.Controls.RadioButton rbtnTopRisers;
        internal System.Windows.Controls.RadioButton rbtnTopFallers;
        internal System.Windows.Controls.RadioButton rbtnMostVolatile;
        internal SymbolsGrid.SymbolsGrid symbolsGridControl;
        internal SymbolsGrid.SymbolsGrid GroupSymbolsGridControl;
        internal System.Windows.Controls.MenuItem symbolsGridHeatMapColoringModeMenuItem;
        internal ControlsLibrary.ExtendedControls.ContentPaneHeaderButtons ContentPaneHeatMap;
        internal System.Windows.Controls.Grid heatMapGrid;
        internal HeatMap.HeatMap heatmap;
        internal System.Windows.Controls.ContextMenu heatMapContextMenu;
        internal System.Windows.Controls.MenuItem openMenuItem;
        internal System.Windows.Controls.Separator openContextMenuSeparator;
        internal System.Windows.Controls.MenuItem hideMenuItem;
        internal System.Windows.Controls.MenuItem hideAllMenuItem;
        internal System.Windows.Controls.MenuItem showAllMenuItem;
        internal System.Windows.Controls.MenuItem resetToDefaultMenuItem;
        internal System.Windows.Controls.MenuItem propertiesMenuItem;
        internal System.Windows.Controls.MenuItem symbolsMenuItem;
        internal System.Windows.Controls.MenuItem heatMapColoringModeMenuItem;
        internal System.Windows.Controls.MenuItem simpleModeMenuItem;
        internal System.Windows.Controls.MenuItem simpleModePriceMenuItem;
        internal ControlsLibrary.ExtendedControls.ContentPaneHeaderButtons ContentPaneOctPanels;
        internal System.Windows.Controls.Grid OctPanelsGrid;
        internal OctPanels.Views.OctPanels octPanels;
        internal System.Windows.Controls.ContextMenu OctPanelsContextMenu;
        internal ControlsLibrary.ExtendedControls.ContentPaneHeaderButtons ContentPanePulseTreeMap;
        internal System.Windows.Controls.Grid PulseTreeMapGrid;
        internal PulseTreeMap.Views.PulseTreeMap pulseTreeMap;
        internal System.Windows.Controls.ContextMenu PulseTreeMapContextMenu;
        internal ControlsLibrary.ExtendedControls.ContentPaneHeaderButtons ContentPaneMarketWatchTicks;
        internal WPFNevronChart.NevronChartControl ticksHistoryNevronChartControl;
        internal Infragistics.Windows.DockManager.ContentPane NavigatorContentPane;
        internal ControlsLibrary.ExtendedControls.XamTabControlEx tabControl1;
        internal System.Windows.Controls.TabItem tabItem1;
        internal Navigator.Navigator navigatorGrid;
        internal System.Windows.Controls.TabItem tabItem2;
        internal System.Windows.Controls.TreeView favTreeView;
        internal System.Windows.Controls.TabItem algoServersTabItem;
        /// <summary>
        /// This is the second dock manager; it holds the document host for the main tab pane.
        /// </summary>
        internal Infragistics.Windows.DockManager.XamDockManager dockingManager;
        internal Infragistics.Windows.DockManager.DocumentContentHost mainDocumentHost;
        internal Infragistics.Windows.DockManager.SplitPane mainDocumentPane;
        internal Infragistics.Windows.DockManager.TabGroupPane mainTabPane;
        internal System.Windows.Controls.Primitives.StatusBar statusBar;
        internal System.Windows.Controls.Primitives.StatusBarItem sbiProfile;
        internal System.Windows.Controls.TextBlock textProfileName;
        internal ConnectionStatusBox.OhlcStatusBar OhlcStatusBar;
        internal System.Windows.Controls.Primitives.StatusBarItem sbiMemoryUsage;
        internal System.Windows.Controls.TextBlock textMemoryUsage;
        internal System.Windows.Controls.Primitives.StatusBarItem sbiConnection;
        internal ConnectionStatusBox.ConnectionStatusBox connectionStatusControl;
        internal Misc.Helpers.AutoClosePopUp popupOct;
        internal System.Windows.Controls.Border LocalMessageBox;
        internal System.Windows.Controls.DockPanel LayoutRoot;
        internal System.Windows.Controls.TextBlock popupOctText;
        internal System.Windows.Controls.StackPanel popupOctAddFundsButtons;
        internal System.Windows.Controls.Button popupOctBtnAddFunds;
        internal System.Windows.Controls.Button popupOctBtnClose;
        internal System.Windows.Controls.Grid DisableWindowGrid;

        #endregion
    }
}
