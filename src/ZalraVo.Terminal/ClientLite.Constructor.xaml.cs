/*
 * Builds the main terminal window around one IController and wires every panel, view model and
 * service to it in a single constructor. It sets fields and process-wide library switches, builds
 * the XAML, then creates the trader, symbols grid, heat map, OCT panels and pulse tree map view
 * models. Their context-menu commands all go to SymbolsGridMenuClicked with an action key, and
 * their selection events go to QuotesGroup_SymbolSelected. The window then subscribes to
 * controller notifications, restores the docked layout through ProfileManager, and starts the
 * updater, logo loader and indicator setup. The order matters: named controls exist only after
 * InitializeComponent, and each callback is assigned before anything that may call it.
 */
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using Infragistics.Windows.DockManager.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.ViewModels;
using WPFLocalizeExtension.Engine;
using Infragistics.Windows.Controls;
using ZalraVo.Terminal.Controller;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.ControlsLibrary;
using ZalraVo.Terminal.Core;
using ZalraVo.Terminal.Debug;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Navigator;
using ZalraVo.Terminal.News.Views;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.News;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Update.Common;

namespace ZalraVo.Terminal
{
	/// <summary>
	/// Interaction logic for ClientLite.xaml
	/// </summary>
	public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
	{
		/// <summary>
		/// The controller is kept in _controller and used by every view model built here. There is
		/// no null check, and it is dereferenced directly from the Language assignment onward.
		/// </summary>
		public ClientLite(IController controller)
		{
			// Starts as a completed task so that awaiting _initTask never blocks before the
			// indicator setup task replaces it at the end of the constructor.
			_initTask = Task.CompletedTask;
			// Default for the window state remembered around an update; Maximized until something
			// records the real state.
			_windowStateBeforeUpdate = WindowState.Maximized;
			floatingPanes = new List<ContentPane>();
			_chartSymbolsContextMenu = new ContextMenu();
			// Help page keys for the trade and assets tabs, passed around as plain string keys.
			_tradeTabHelpPage = "tradeMarginAccounts";
			_assetsTabHelpPage = "exposureMarginAccounts";
			// A dedicated lock object created once; it must stay the same instance for the
			// window's lifetime so that every lock taken on it is shared.
			_requestsSync = new object();
			_barHistoryRequests = new Dictionary<string, PriceType>();
			_subscriptionQueue = new Common.TaskSequencer();
			_historyDirectoryToDeleteWhileClosing = string.Empty;
			// A HashSet, so the same dialog instance is tracked at most once however often it is
			// added.
			_sslProblemDialogs = new HashSet<SSlProblemDialog>();
			_LocalStorageControllers = new Dictionary<string, IController>();
			_additionalSessionsConfirmed = new Dictionary<string, bool>();

			// Initialize Nevron license
			Nevron.NLicense license = new Nevron.NLicense("<NEVRON_LICENSE_KEY>");
			// The license is registered before InitializeComponent, so chart controls declared in
			// the XAML are created after it is already in place.
			Nevron.NLicenseManager.Instance.SetLicense(license);
			Nevron.NLicenseManager.Instance.LockLicense = true;

			// Disable grid threading problems detection
			DevExpress.Xpf.Core.DXGridDataController.DisableThreadingProblemsDetection = true;

			// Set up window icon
			try
			{
				// The relative URI points to the icon file. If the file is missing or unreadable,
				// the catch falls back to a null Icon, so the window still opens with the default
				// icon.
				var iconUri = new Uri("terminal.ico", UriKind.RelativeOrAbsolute);
				this.Icon = BitmapFrame.Create(iconUri);
			}
			catch
			{
				this.Icon = null;
			}

			// Initialize fields
			_symbolsDlg = null;
			_symbolPropDlg = null;
			// The media content provider is created before the navigator grid, which receives it
			// below as ExtMediaContent.
			_mediaContentProvider = new ClientLiteMediaContenProvider();
			_controller = controller;

			// Initialize UI components
			InitializeComponent();

			// Initialize controller dependent components
			_books = new List<AdvancedBook.AdvancedBook>();
			// The handlers are attached right after construction so that they are in place before
			// any of these view model events can be raised from later steps in this constructor.
			_viewModel = new TraderClientViewModel(_controller);
			_viewModel.ProfileChanged += OnViewModel_ProfileChanged;
			_viewModel.ProfileSaved += OnViewModel_ProfileSaved;
			_viewModel.ProfileRemoved += OnViewModel_ProfileRemoved;
			_viewModel.OpenDeletedChart += OnViewModel_OpenDeletedChart;
			_viewModel.ShowSearchBox += OnViewModel_ShowSearchBox;
			_viewModel.DetachQuotesContentPane += OnViewModel_DetachPulsePane;
			_viewModel.OpenTnSSettings += NewOrderOnOpenSettings;
			_viewModel.SellMultipleAssetsManager.OrderMessage += SellMultipleAssetsManagerOnOrderMessage;
			_viewModel.QrCodeTimerElapsed += OnViewModel_QrCodeTimerElapsed;
			_viewModel.RefreshQrCode += OnViewModel_RefreshQrCode;
			// The OCT mode control is refreshed first and ChangeTradingMode is attached
			// afterwards, so the handler sees only mode changes made after this point.
			mainToolBar.UpdateOctModeControl();
			mainToolBar.ChangingOctTradingModeEvent += ChangeTradingMode;
			dockingManager.ExecutingCommand += DockingManagerExecutingCommand;
			dockingManager.PaneDragStarting += DockingManagerOnPaneDragStarting;
			dockingManager.PaneDragEnded += DockingManagerOnPaneDragEnded;

			// The switcher manager gets both the window and the dock manager; the two commands
			// below are created once and kept in fields.
			_lightWindowsSwitcherManager = new WindowsManager.LightWindowsSwitcherManager(this, dockingManager);
			_showWindowsMangerCommand = new DelegateCommand(OnShowWindowsMangerCommand);
			_showClockTableCommand = new DelegateCommand(OnShowClockTableCommand);

			InitializeDebugTab(false);
			// Persisted settings are copied into the controller so that its language, lot display,
			// histogram and TnS options match the saved config from startup.
			_controller.Language = Config.Instance.Language;
			_controller.IsVolumeInLots = Config.Instance.Trading.IsVolumeInLots;
			_controller.UpdateHistogramOptions(Config.Instance.Trading.HistogramType, Config.Instance.Trading.HistogramAlignment);
			_controller.UpdateTnSSettings(Config.Instance.Trading.TnsHistogramMode, Config.Instance.Trading.MaxTnSItemsCount, Config.Instance.Trading.ShowTnSAsset2Volume);
			
			// Lets the controller call back into this window to get a decision when it meets an
			// invalid certificate.
			_controller.GetSolutionOnInvalidCertificateCallBack = new GetSolutionOnInvalidCertificateCallBackHandler(GetSolutionOnInvalidCertificate);

			Title = LocalizeDictionary.GetLocalizedString("Strings", "appTitle");
			// Read once with the culture current at construction, so the stored text stays in that
			// language unless it is read again later.
			_ticksLoc = LocalizeDictionary.GetLocalizedString("Strings", "ticks", LocalizeDictionary.Instance.Culture);
			// These handlers are registered before the symbols, heat map and other view models
			// below are created. A notification handled during construction would therefore see
			// those fields still unset.
			_controller.SubscribeOnConnectionStatusUpdate(OnController_ConnectionStatusEvent);
			_controller.SubscribeOnTwoFactorAuthUpdate(OnController_TwoFactorAuthUpdate);
			_controller.SubscribeOnSymbolsUpdate(OnController_SymbolsUpdatedEvent);
			_controller.SubscribeOnSplitEvent(OnController_SplitEvent);
			_controller.SubscribeOnLogInNotification(OnCOntroller_LogInNotification);
			_controller.SubscribeOnNewDayEvent(OnController_OnNewDayEvent);
			_controller.SubscribeOnQuoteTimeEvent(OnController_OnQuoteTimeEvent);
			_controller.SubscribeOnOctSettingsChanged(OnOctSettingsChanged);
			_controller.SubscribeOnAlertNotification(OnAlertNotification);
			_controller.SubscribeOnAlertGetLastQuoteRequest(OnAlertActivationFinished);
			_controller.SubscribeOnBarsHistoryBySymbolsEvent(Controller_OnBarsHistoryReceived);
			_controller.SubscribeOnAssetLogosChanged(OnController_AssetLogosChangedEvent);
			_controller.SubscribeOnTradeTransactionsRequest(OnController_TradeTransactionsRequest);
			_controller.SubscribeOnThemeChanging(OnThemeChanging);
			_controller.SubscribeOnTradeServerInfoUpdate(OnController_TradeServerInfoUpdate);
			_controller.SubscribeOnAccountStateUpdate(OnAccountStateUpdate);
			_controller.SubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
			_controller.SubscribeOnOneClickTradingModeChanged(OnOneClickTradingModeChanged);
			_controller.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
			_controller.SubscribeOnBasicModeChanged(OnBasicModeChanged);
			_controller.SubscribeOnDefaultSettingsArrived(OnDefaultSettingsArrived);
			_controller.SubscribeOnDemoServerFundingStatusUpdated(OnDemoServerFundingStatusUpdated);
			_controller.SubscribeOnLevel2DepthChanged(OnLevel2DepthChanged);

			InitializeToolBar();
			pulseTreeMap.UpdateLanguage();
			// The symbols view model is created here because the heat map setup below takes one of
			// its methods as a tooltip callback.
			_symbolsViewModel = new SymbolsGrid.ViewModels.SymbolsGridViewModel(_controller);

			_viewModel.SymbolsGrid = _symbolsViewModel;
			// One view model feeds two grids: the flat grid binds SymbolsSource and the grouped
			// grid binds GroupSymbolSource.
			symbolsGridControl.ModelSource = _symbolsViewModel;
			symbolsGridControl.SetItemSource(_symbolsViewModel.SymbolsSource);
			GroupSymbolsGridControl.ModelSource = _symbolsViewModel;
			GroupSymbolsGridControl.SetItemSource(_symbolsViewModel.GroupSymbolSource);

			_symbolsViewModel.GridLinesVisible = Config.Instance.Quotes.Symbols.GridLines;
			// An explicit cast, so an InvalidCastException is thrown if the stored Columns object
			// is not a QuotesSymbolsColumns.
			var columns = (QuotesSymbolsColumns)Config.Instance.Quotes.Symbols.Columns;
			// Each column visibility flag is seeded from its own IsVisible setting, so the grid
			// opens with the saved column set.
			_symbolsViewModel.TimeColumnVisible = columns.Time.IsVisible;
			_symbolsViewModel.SpreadColumnVisible = columns.Spread.IsVisible;
			_symbolsViewModel.HighBidColumnVisible = columns.HighBid.IsVisible;
			_symbolsViewModel.LowBidColumnVisible = columns.LowBid.IsVisible;
			_symbolsViewModel.OpenBidColumnVisible = columns.OpenBid.IsVisible;
			_symbolsViewModel.CloseBidColumnVisible = columns.CloseBid.IsVisible;
			_symbolsViewModel.HighAskColumnVisible = columns.HighAsk.IsVisible;
			_symbolsViewModel.LowAskColumnVisible = columns.LowAsk.IsVisible;
			_symbolsViewModel.OpenAskColumnVisible = columns.OpenAsk.IsVisible;
			_symbolsViewModel.CloseAskColumnVisible = columns.CloseAsk.IsVisible;
			_symbolsViewModel.ChangeBidColumnVisible = columns.ChangeBid.IsVisible;
			_symbolsViewModel.TotalBidVolumeColumnVisible = columns.BidVolume.IsVisible;
			_symbolsViewModel.TotalAskVolumeColumnVisible = columns.AskVolume.IsVisible;
			_symbolsViewModel.LastTimeColumnVisible = columns.LastTime.IsVisible;
			_symbolsViewModel.LastPriceColumnVisible = columns.LastPrice.IsVisible;
			_symbolsViewModel.LastVolumeColumnVisible = columns.LastVolume.IsVisible;
			_symbolsViewModel.HighLastPriceColumnVisible = columns.HighLastPrice.IsVisible;
			_symbolsViewModel.LowLastPriceColumnVisible = columns.LowLastPrice.IsVisible;
			_symbolsViewModel.DailyVolumeColumnVisible = columns.DailyVolume.IsVisible;
			_symbolsViewModel.MarginCurrencyColumnVisible = columns.MarginCurrency.IsVisible;
			_symbolsViewModel.ProfitCurrencyColumnVisible = columns.ProfitCurrency.IsVisible;
			_symbolsViewModel.SentimentIndicatorColumnVisible = columns.SentimentIndicator.IsVisible;

			// Menu clicks arrive as a string key; the column and layout toggles below each get
			// their own parameterless command handler.
			_symbolsViewModel.SymbolsMenuClickedCommand = new DelegateCommand<string>(OnSymbolsMenuClickedCommand);
			_symbolsViewModel.SymbolsTimeColumnVisibleCommand = new DelegateCommand(OnSymbolsTimeColumnVisibleCommand);
			_symbolsViewModel.SymbolsSpreadColumnVisibleCommand = new DelegateCommand(OnSymbolsSpreadColumnVisibleCommand);
			_symbolsViewModel.SymbolsHighBidColumnVisibleCommand = new DelegateCommand(OnSymbolsHighBidColumnVisibleCommand);
			_symbolsViewModel.SymbolsLowBidColumnVisibleCommand = new DelegateCommand(OnSymbolsLowBidColumnVisibleCommand);
			_symbolsViewModel.SymbolsOpenBidColumnVisibleCommand = new DelegateCommand(OnSymbolsOpenBidColumnVisibleCommand);
			_symbolsViewModel.SymbolsCloseBidColumnVisibleCommand = new DelegateCommand(OnSymbolsCloseBidColumnVisibleCommand);
			_symbolsViewModel.SymbolsHighAskColumnVisibleCommand = new DelegateCommand(OnSymbolsHighAskColumnVisibleCommand);
			_symbolsViewModel.SymbolsLowAskColumnVisibleCommand = new DelegateCommand(OnSymbolsLowAskColumnVisibleCommand);
			_symbolsViewModel.SymbolsOpenAskColumnVisibleCommand = new DelegateCommand(OnSymbolsOpenAskColumnVisibleCommand);
			_symbolsViewModel.SymbolsCloseAskColumnVisibleCommand = new DelegateCommand(OnSymbolsCloseAskColumnVisibleCommand);
			_symbolsViewModel.SymbolsChangeBidColumnVisibleCommand = new DelegateCommand(OnSymbolsChangeBidColumnVisibleCommand);
			_symbolsViewModel.SymbolsTotalBidVolumeColumnVisibleCommand = new DelegateCommand(OnSymbolsTotalBidVolumeColumnVisibleCommand);
			_symbolsViewModel.SymbolsTotalAskVolumeColumnVisibleCommand = new DelegateCommand(OnSymbolsTotalAskVolumeColumnVisibleCommand);
			_symbolsViewModel.SymbolsLastTimeColumnVisibleCommand = new DelegateCommand(OnSymbolsLastTimeColumnVisibleCommand);
			_symbolsViewModel.SymbolsLastPriceColumnVisibleCommand = new DelegateCommand(OnSymbolsLastPriceColumnVisibleCommand);
			_symbolsViewModel.SymbolsLastVolumeColumnVisibleCommand = new DelegateCommand(OnSymbolsLastVolumeColumnVisibleCommand);
			_symbolsViewModel.SymbolsHighLastPriceColumnVisibleCommand = new DelegateCommand(OnSymbolsHighLastPriceColumnVisibleCommand);
			_symbolsViewModel.SymbolsLowLastPriceColumnVisibleCommand = new DelegateCommand(OnSymbolsLowLastPriceColumnVisibleCommand);
			_symbolsViewModel.SymbolsDailyVolumeColumnVisibleCommand = new DelegateCommand(OnSymbolsDailyVolumeColumnVisibleCommand);
			_symbolsViewModel.SymbolsMarginCurrencyColumnVisibleCommand = new DelegateCommand(OnSymbolsMarginCurrencyColumnVisibleCommand);
			_symbolsViewModel.SymbolsProfitCurrencyColumnVisibleCommand = new DelegateCommand(OnSymbolsProfitCurrencyColumnVisibleCommand);
			_symbolsViewModel.SymbolsSentimentIndicatorColumnVisibleCommand = new DelegateCommand(OnSymbolsSentimentIndicatorColumnVisibleCommand);
			_symbolsViewModel.SymbolsAutoArrangeCommand = new DelegateCommand(OnSymbolsAutoArrangeCommand);
			_symbolsViewModel.SymbolsGridLinesCommand = new DelegateCommand(OnSymbolsGridLinesCommand);

			_symbolsViewModel.SelectedItemChanged += QuotesGroup_SymbolSelected;
			_symbolsViewModel.OnSymbolsUpdated += OnSymbolsViewModel_SymbolsUpdated;
			_symbolsViewModel.OnSaveColumnWidths += OnSymbolsViewModel_SaveColumnWidths;
			_symbolsViewModel.OnSetColumnWidths += OnSymbolsViewModel_SetColumnWidths;
			// Filter changes and group changes both run the same visibility update for the other
			// modules.
			_symbolsViewModel.OnSymbolsFilterUpdated += () => SymbolsVisibilityUpdateForAtherModules();
			_symbolsViewModel.OnSymbolsGroupChanged += () => SymbolsVisibilityUpdateForAtherModules();
			_symbolsViewModel.SymbolsCountLimitMessageEvent += OnSymbolsViewModel_SymbolsCountLimitMessageEvent;
			// ShowSearchBox is invoked directly here as a delegate. It is non-null because
			// OnViewModel_ShowSearchBox was attached above, so the search box UI is synced to the
			// current IsShowSearchBox value at startup.
			_viewModel.ShowSearchBox(_viewModel.IsShowSearchBox);
			_heatmapViewModel = new HeatMap.ViewModels.HeatMapViewModel(_controller);
			// The heat map gets the daily close bid from the window through this callback; the OCT
			// panels and pulse map use the same GetCloseBid.
			_heatmapViewModel.GetCloseBidCallBack = GetCloseBid;
			_viewModel.HeatMap = _heatmapViewModel;
			heatmap.ModelSource = _heatmapViewModel;
			// Each menu command maps to an action key plus the clicked symbol. For example,
			// picking the chart item for a symbol runs SymbolsGridMenuClicked("CHART", symbol).
			_heatmapViewModel.TicksChartMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("TICKS", x));
			_heatmapViewModel.StockChartMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("CHART", x));
			_heatmapViewModel.TnSMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("TNS", x));
			_heatmapViewModel.QuotesAlertClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("Quotes_Alert", x));
			_heatmapViewModel.AdvancedBookMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("ADVANCED_BOOK", x));
			_heatmapViewModel.NewOrderMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("NEW_ORDER", x));
			_heatmapViewModel.SymbolPropertiesMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("SYMBOL_PROPERTIES", x));
			_heatmapViewModel.HideSymbolMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("SYMBOL_HIDE", x));
			_heatmapViewModel.CommonContextMenuClickedCommand = new DelegateCommand<string>(OnSymbolsMenuClickedCommand);
			// The parameterless hide command passes null as the symbol, so SymbolsGridMenuClicked
			// must handle a null symbol for "SYMBOL_HIDE".
			_heatmapViewModel.HideSymbolCommand = new DelegateCommand(() => SymbolsGridMenuClicked("SYMBOL_HIDE", null));
			_heatmapViewModel.SymbolSelectedChanged += QuotesGroup_SymbolSelected;
			_heatmapViewModel.ShowSettingsRequest += DisplayHeatMapSettingsDialogForSymbol;
			// This callback points at the symbols view model created above, which is why that view
			// model must be built first.
			_heatmapViewModel.GetSymbolDataToolTipRowsCallBack = _symbolsViewModel.GetSymbolDataToolTipRowsBySymbolName;
			_heatmapViewModel.GetSymbolToolTipRowsCallBack = GetSymbolToolTipRows;

			_octPanelsViewModel = new OctPanels.ViewModels.OctPanelsViewModel(_controller);
			// Beyond the shared menu keys, the OCT panels also ask the window for trading
			// parameters, raise new-order and settings requests, and start drag-and-drop.
			_octPanelsViewModel.GetTradingParametersCallBack = GetTradingParameters;
			_octPanelsViewModel.GetCloseBidCallBack = GetCloseBid;
			_viewModel.OctPanels = _octPanelsViewModel;
			octPanels.ModelSource = _octPanelsViewModel;
			_octPanelsViewModel.TicksChartMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("TICKS", x));
			_octPanelsViewModel.StockChartMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("CHART", x));
			_octPanelsViewModel.TnSMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("TNS", x));
			_octPanelsViewModel.QuotesAlertClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("Quotes_Alert", x));
			_octPanelsViewModel.AdvancedBookMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("ADVANCED_BOOK", x));
			_octPanelsViewModel.NewOrderMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("NEW_ORDER", x));
			_octPanelsViewModel.SymbolPropertiesMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("SYMBOL_PROPERTIES", x));
			_octPanelsViewModel.HideSymbolMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("SYMBOL_HIDE", x));
			_octPanelsViewModel.CommonContextMenuClickedCommand = new DelegateCommand<string>(OnSymbolsMenuClickedCommand);
			_octPanelsViewModel.HideSymbolCommand = new DelegateCommand(() => SymbolsGridMenuClicked("SYMBOL_HIDE", null));
			_octPanelsViewModel.SymbolSelectedChanged += QuotesGroup_SymbolSelected;
			_octPanelsViewModel.NewOrderRequest += OCT_NewOrderRequest;
			_octPanelsViewModel.ShowSettingsRequest += DisplayOctSettingsDialogForSymbol;
			_octPanelsViewModel.OctPanel_MouseDoubleClicked += OctPanel_OnMouseDoubleClick;
			_octPanelsViewModel.StartDragAndDrop += OnStartDragAndDrop;
			_octPanelsViewModel.OnSymbolsUpdated += OnMarketWatch_SymbolsUpdated;

			_pulseViewModel = new PulseTreeMap.ViewModels.PulseTreeMapViewModel(_controller);
			_pulseViewModel.GetDailyCloseBidCallBack = GetCloseBid;
			// The lambda reads Config.Instance.Trading.TradeTimeKind on each call, so a change to
			// that setting applies to the next time value without rewiring.
			_pulseViewModel.GetNowCallBack = () => Common.TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
			_pulseViewModel.SymbolSelectedChanged += QuotesGroup_SymbolSelected;
			// The view model asks the tree map control to recolor its items through this delegate.
			_pulseViewModel.RefreshColors = pulseTreeMap.CallColorizeItems;
			_viewModel.PulseTreeMap = _pulseViewModel;
			pulseTreeMap.ModelSource = _pulseViewModel;
			_pulseViewModel.TicksChartMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("TICKS", x));
			_pulseViewModel.StockChartMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("CHART", x));
			_pulseViewModel.TnSMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("TNS", x));
			_pulseViewModel.QuotesAlertClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("Quotes_Alert", x));
			_pulseViewModel.AdvancedBookMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("ADVANCED_BOOK", x));
			_pulseViewModel.NewOrderMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("NEW_ORDER", x));
			_pulseViewModel.SymbolPropertiesMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("SYMBOL_PROPERTIES", x));
			_pulseViewModel.HideSymbolMenuClickedCommand = new DelegateCommand<string>((x) => SymbolsGridMenuClicked("SYMBOL_HIDE", x));
			_pulseViewModel.CommonContextMenuClickedCommand = new DelegateCommand<string>(OnSymbolsMenuClickedCommand);
			_pulseViewModel.HideSymbolCommand = new DelegateCommand(() => SymbolsGridMenuClicked("SYMBOL_HIDE", null));
			// TnsPanes is created once here with the same controller.
			_tnsPanes = new TnsPanes(_controller);

			// Initialize Data Storages
			//navigatorGrid
			navigatorGrid.ExtMediaContent = _mediaContentProvider;
			navigatorGrid.FavoriteTreeView = favTreeView;
			// OfType keeps only TypeDataStorage instances from the controller's storages, so any
			// other storage kinds and null entries are dropped. Favorites come from a separate
			// storage.
			navigatorGrid.SetDataStorages(_controller, _controller.GetDataStorages().OfType<TypeDataStorage>(), _controller.GetFavoritesDataStorage());
			navigatorGrid.OnMenuButtonPressedEvent += navigatorGrid_OnMenuButtonPressedEvent;
			navigatorGrid.RootContextMenuActionEvent += navigatorGrid_OnRootContextMenuActionEvent;

			// The initial window state comes from the saved config: maximized if it says so,
			// otherwise Normal.
			WindowState = Config.Instance.Window.GetIsMaximized() ? WindowState.Maximized : WindowState.Normal;

			InitializeTopMenu();


			//ordersGrid
			ViewModel.Assets.ApplyFilterByAssetsEvent += OnAssets_ApplyFilterByAssetsEvent;
			ViewModel.Assets.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.GetAssetsPrintableControlLinkCallBack = assets.GetPrintableControlLink;
			ViewModel.Orders.OrderStatusAlertEvent += CreateAlertByOrderStatus;
			ViewModel.Orders.ModifyCloseOrderPressedEvent += OnOrdersGrid_ModifyOrderPressedEvent;
			ViewModel.Orders.MouseDoubleClickEvent += OnOrdersGrid_MouseDoubleClick;
			ViewModel.Orders.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.Orders.ResetStopLossPressed += OCT_ResetStopLoss;
			ViewModel.Orders.ResetTakeProfitPressed += OCT_ResetTakeProfit;
			ViewModel.Orders.CloseOrderPressed += OCT_CloseOrder;
			ViewModel.Orders.ReverseOrderPressed += OCT_ReverseOrder;
			ViewModel.Orders.CloseSeveralOrdersEvent += CloseOrders;
			ViewModel.Orders.ReverseSeveralOrdersEvent += OnOrdersGrid_ReverseSelectedOrdersPressedEvent;
			// Report and print callbacks point at methods on the XAML controls, so the view model
			// can pull data from them without holding the controls.
			ViewModel.GetOrdersReportEnvironmentsCallBack = ordersGrid.GetOrdersReportEnvironments;
			ViewModel.Orders.OpenModifyOrderDialogRequest += OnOrdersGrid_ModifyOcoOrderPressedEvent;
			ViewModel.Orders.LinkTwoOcoOrdersEvent += OnOrdersGrid_LinkTwoOcoOrdersEvent;
			ViewModel.Orders.UnlinkOcoEvent += OnOrdersGrid_UnlinkOcoEvent;
			ViewModel.Orders.UnlinkOcoAndDeleteEvent += OnOrdersGrid_UnlinkOcoAndDeleteEvent;

			// These callbacks let the view model switch tabs in the window without a reference to
			// the controls.
			ViewModel.SelectOrdersOrAssetsTabCallBack = SelectOrdersOrAssetsTab;
			ViewModel.SelectTradingWindowTabCallBack = SelectTradingWindowTab;

			//tradeHistory
			ViewModel.History.RequestHistoryPeriodEvent += tradeHistory_RequestHistoryPeriodEvent;
			ViewModel.History.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.History.HistoryTab_MouseDoubleClickEvent += OnHistoryTab_OnMouseDoubleClick;
			ViewModel.GetHistoryReportEnvironmentsCallBack = tradeHistory.GetHistoryReportEnvironments;
			ViewModel.HistoryRestoreGridLayoutCallBack = tradeHistory.RestoreGridLayout;
			ViewModel.History.TradeHistoryControl = tradeHistory;
			// alertsGrid
			ViewModel.Alerts.CreateAlertEvent += OnAlertsGrid_CreateAlert;
			ViewModel.Alerts.ModifyAlertEvent += OnAlertsGrid_ModifyAlert;
			ViewModel.Alerts.DeleteAlertEvent += OnAlertsGrid_RemoveAlert;
			ViewModel.Alerts.EnableOnOffAlertEvent += OnAlertsGrid_EnableOnOffAlert;
			ViewModel.Alerts.ExportAlertsEvent += OnAlertsGrid_ExportAlerts;
			ViewModel.Alerts.ImportAlertsEvent += OnAlertsGrid_ImportAlerts;
			//assetsHistory
			ViewModel.AssetHistory.RequestHistoryPeriodEvent += tradeHistory_RequestHistoryPeriodEvent;
			ViewModel.AssetHistory.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.AssetHistory.HistoryTab_MouseDoubleClickEvent += OnHistoryTab_OnMouseDoubleClick;
			ViewModel.GetAssetHistoryPrintableControlLinkCallBack = assetsHistory.GetPrintableControlLink;
			// Assigned with += rather than =, so these restore-layout callbacks are multicast and
			// can hold more than one target.
			ViewModel.AssetHistoryRestoreLayoutCallBack += assetsHistory.RestoreLayout;
			ViewModel.AssetHistory.AssetHistoryControl = assetsHistory;

			//triggerHistory
			ViewModel.TriggerHistory.RequestHistoryPeriodEvent += tradeHistory_RequestHistoryPeriodEvent;
			ViewModel.TriggerHistory.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.TriggerHistory.HistoryTab_MouseDoubleClickEvent += OnHistoryTab_OnMouseDoubleClick;
			ViewModel.GetTriggerHistoryPrintableControlLinkCallBack = triggerHistory.GetPrintableControlLink;
			ViewModel.TriggerHistoryRestoreLayoutCallBack += triggerHistory.RestoreGridLayout;
			ViewModel.TriggerHistory.TriggerHistoryControl = triggerHistory;

			ViewModel.News.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;

			// econNews
			ViewModel.News.EconomicCalendarAlertEvent += CreateEconomicCalendarEventsAlert;

			//dividendsTab
			ViewModel.News.UpcomingDividendsViewModel.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.News.UpcomingDividendsViewModel.StartDragAndDrop += OnStartDragAndDrop;
			ViewModel.News.UpcomingDividendsViewModel.MouseDoubleClickEvent += OnMarketWatchAction;

			ViewModel.News.RecentDividendsViewModel.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.News.RecentDividendsViewModel.StartDragAndDrop += OnStartDragAndDrop;
			ViewModel.News.RecentDividendsViewModel.MouseDoubleClickEvent += OnMarketWatchAction;

			//merAndAqisTab
			ViewModel.News.UpcomingMergerAndAcquisitionsViewModel.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.News.RecentMergerAndAcquisitionsViewModel.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;

			//ipoTab
			ViewModel.News.UpcomingIposViewModel.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.News.RecentIposViewModel.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;

			//epsTab
			ViewModel.News.UpcomingEarningsViewModel.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;
			ViewModel.News.RecentEarningsViewModel.NewOrderPressedEvent += ordersGrid_NewOrderPressedEvent;

			var version = Assembly.GetExecutingAssembly();
			LoggerClass.Instance.InfoFormat(LogSource.WPF, "{0} {1} {2}.{3} {4} {5}", version.GetName().Name,
				LocalizeDictionary.GetLocalizedString("Strings", "version"), version.GetName().Version.Major, version.GetName().Version.Minor,
				LocalizeDictionary.GetLocalizedString("Strings", "build"), version.GetName().Version.Build);

			// Logged at startup so the log shows that certificate checks were turned off by
			// config.
			if (!Config.Instance.IsCheckCertificates)
			{
				LoggerClass.Instance.Info(LogSource.WPF, "Terminal started without checking SSL certificates.");
			}

			// The language change handler and the traffic subscription are attached after the view
			// models exist, so these handlers can use them.
			_controller.LanguageChanged += OnController_LanguageChanged;
			_controller.SubscribeOnTrafficUpdate(OnController_NotifyTraffic);

			if (Config.Instance.Window.ShowMemoryUsage)
			{
				// This DispatcherTimer constructor starts the timer at once on the window's
				// dispatcher. It calls OnUpdateMemoryUsage every 5 seconds even though the local
				// reference is not kept.
				DispatcherTimer memoryTimer = new DispatcherTimer(new TimeSpan(0, 0, 5), DispatcherPriority.Normal, OnUpdateMemoryUsage, Dispatcher);
			}

			// The object initializer sets every pane creation and closing callback before
			// RestoreMainLayout runs, so panes rebuilt from the saved layout can be created and
			// hooked up.
			_profileManager = new ProfileManager(mainDockingManager, dockingManager, _controller)
			{
				DocContentExecutedCommandCallback = ContentPaneOnExecutedCommand,
				CreateBarsChartCallback = CreateBarsChart,
				CreateBarsChartPageCallback = CreateBarsChartPage,
				CreateTicksChartCallback = CreateTicksChart,
				CreateTicksChartPageCallback = CreateTicksChartPage,
				CreateBookCallback = CreateBook,
				SubscribeOnPaneEventsCallbac = SubscribeOnDomPaneEvents,
				CreateTnSCallback = CreateTnS,
				CreateNewOrderCallback = CreateNewOrderView,
				CreateClockTableCallback = CreateClockTableView,
				DocContentOnOptionsMenuOpeningCallback = DocContentOnOptionsMenuOpening,
				DocContentOnClosedCallback = DocContentOnClosed,
				DocContentOnClosingCallback = OnBarPageControlClosing,
				CreateAlertCallBack = CreateAlertBySymbolQuotes,
				OpenStockChartCallBack = OpenStockChartBySymbol,
				OpenTNSCallBack = OpenTNSBySymbol,
			};
			_profileManager.RestoreMainLayout();

			// The toolbar manager is built from the main toolbar and the periodicity toolbar
			// controller field, then SetToolbarControl applies it.
			_toolBarManager = new ToolBarManager(mainToolBar, _guiPeriodicityToolBarController);
			SetToolbarControl();

			// The sound player takes its own SoundViewModel over the shared controller.
			_eventSoundsPlayer = new EventSoundsPlayer(new SoundViewModel(_controller));

			// Order messages from the OCT manager come back through OctManagerOnOctOrderMessage.
			_octManager = new PagesCollection.OctManager.OctManager(_controller);
			_octManager.OctOrderMessage += OctManagerOnOctOrderMessage;

			// The updater gets this window and reports restart, forced version, and hide or show
			// requests back through the handlers below.
			_updater = new ZalraVo.Terminal.Update.Updater(this);

			_updater.OnRestartAsyncCallBack = Updater_OnRestartAsyncCallBack;

			_updater.ForcedVersionDiscovered += Updater_ForcedVersionDiscovered;
			_updater.HideTerminal += Updater_HideTerminal;
			_updater.ShowTerminal += Updater_ShowTerminal;

			// asset logo loader init
			_logosLoader = new Logos.LogosLoader(_controller);
			_logosLoader.AssetLogosUpdated += LogosLoader_AssetLogosUpdated;
			_logosLoader.CountryFlagsUpdated += LogosLoader_CountryFlagsUpdated;

			// Reacts when the QR code popup closes; the QR timer and refresh events come from the
			// view model subscriptions above.
			QrCodePopup.Closed += QrCodePopup_Closed;

			MessagesRegistration();

			//initialize indicator API
			Task initIndicators = WPFNevronChart.AlgoIndicators.AlgoAgent.Instance.Init(_controller);

			// Algo 2FA code callback
			_controller.GetAlgoServerTwoFaCodeCallBack = ViewModel.GetAlgoServerTwoFaCodeAsync;

			// Algo server restore connection function call
			_controller.RestoreAlgoServerConnectionStates();

			// Custom feed cache settings point at the config's cache directory.
			var customFeedStorageSettings = new ZalraVo.Terminal.Common.BusinessObjects.CustomFeedStorageSettings()
			{
				FolderPath = Config.CustomFeedCacheDirectory
			};

			// The null-conditional call means that when there is no feed storage catalog, the
			// custom storage is not started and no exception is thrown.
			_controller.GetFeedStorageCatalog()?.StartCustomStorage(customFeedStorageSettings);

			// XAML bindings resolve against the window itself (for example its ViewModel
			// property), and property change notices come through its INotifyPropertyChanged. This
			// is set after all fields are assigned.
			this.DataContext = this;

			// The indicator setup task is not awaited here, so the constructor returns while it
			// may still be running. Any fault in it surfaces only to code that awaits _initTask.
			_initTask = initIndicators;
		}
	}
}
