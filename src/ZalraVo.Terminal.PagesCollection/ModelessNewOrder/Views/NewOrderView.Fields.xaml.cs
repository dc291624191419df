/*
 * Holds the state of the floating new-order panel and drives it from the chosen symbol. Init drops
 * the old symbol's subscriptions, loads the new symbol into four Order objects, the body model and
 * view model, the tick chart and the balances, and only then subscribes to quotes and daily bars.
 * User edits arrive as handlers from the order body and its view model; these copy prices and
 * volume into the limit and stop orders the validators watch, redraw the chart lines and
 * recalculate locked balances. Plain orders and OCO, OTA and order-by-date strategies go out
 * through SendRequests, which records the requests and marks the panel as waiting under the
 * trading timeout. Ladders are built here but handed to the host's callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Components.Validation;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.PagesCollection.CacheControllers;
using ZalraVo.Terminal.PagesCollection.L2Control;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels;
using ZalraVo.Terminal.PagesCollection.OrderDialog;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using Color = System.Drawing.Color;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    /// <summary>
    /// Fields, constructor, symbol initialisation and the handlers the other pieces attach.
    /// </summary>
    public partial class NewOrderView : UserControl, IQuoteSubscriber, IBarSubscriber
    {
        #region Fields

        private readonly IController _controller;
        /// <summary>
        /// The same controller object, kept through its session interface.
        /// </summary>
        private readonly ISession _session;
        private readonly ModelessNewOrderBodyModel _newOrderBodyModel;
        /// <summary>
        /// Not readonly, unlike the model, although only the constructor assigns it here.
        /// </summary>
        private ModelessNewOrderBodyViewModel _newOrderBodyViewModel;
        private readonly AvailableBalance _availableBalance = new AvailableBalance();
        /// <summary>
        /// The requests of the latest send; SendRequests replaces the whole list each time and
        /// leaves out null entries.
        /// </summary>
        private readonly List<NewOrderRequest> _requests = new List<NewOrderRequest>();

        // One order per purpose: the market and regular order, the market buy template, and the
        // limit and stop orders the validators watch.
        private readonly Order _newOrder = new Order { Type = OrderType.Market, InitialType = OrderType.Market, Side = OrderSide.Buy };
        private readonly Order _newOrderMarketBuy = new Order { Type = OrderType.Market, InitialType = OrderType.Market, Side = OrderSide.Buy };
        private readonly Order _newOrderLimit = new Order { Type = OrderType.Limit, InitialType = OrderType.Limit, Side = OrderSide.Buy };
        private readonly Order _newOrderStop = new Order { Type = OrderType.Stop, InitialType = OrderType.Stop, Side = OrderSide.Buy };

        private Symbol _symbol;
        /// <summary>
        /// The unique name of the last symbol shown. The symbol-changed handler compares the new
        /// choice with it, and puts the selector back to it when a change is refused.
        /// </summary>
        private string _uniqueSymbolName;
        /// <summary>
        /// Latest quote of the shown symbol. It is null until a quote arrives and after the symbol
        /// is cleared. Market prices, tooltip prices and strategy S/L and T/P bases fall back to
        /// its best ask or bid.
        /// </summary>
        private FeedTick _lastTick;
        /// <summary>
        /// Raised at the start of every Init. It is lowered only after the new quote and bar
        /// subscriptions are made, so it stays raised while no symbol is shown.
        /// </summary>
        private bool _stopGettingTicks;
        /// <summary>
        /// True once the symbol storage holds at least one symbol; the constructor sets it first.
        /// </summary>
        private bool _isSymbolsArrived;
        /// <summary>
        /// Records whether the constructor's Init found its symbol.
        /// </summary>
        private bool _isSymbolInitialized;
        /// <summary>
        /// While this is set, the two slippage handlers return at once, so values the controls
        /// report during filling are not written to the slippage profile.
        /// </summary>
        private bool _isSlippageInitialising;
        /// <summary>
        /// Set back to null by each Init before UpdateSlippageControls runs for the new symbol.
        /// </summary>
        private decimal? _bestPriceForSlippageCalculation;
        /// <summary>
        /// Cleared at the start of every send.
        /// </summary>
        private DateTime? _prevReportTime;
        private bool _isPendingOperation;
        /// <summary>
        /// Created on the first wait and then reused. Its interval is read from the config only at
        /// creation, so a later change of the trading timeout does not reach an existing timer.
        /// </summary>
        private DispatcherTimer _timer;

        private NotifyOrderValidation _orderValidationNotifierLimit;
        private NotifyOrderValidation _orderValidationNotifierStop;
        /// <summary>
        /// Handed to every S/L and T/P price calculation in this view.
        /// </summary>
        private IProfitConversionRateSubscription _profitConversionRateSubscription;

        private Brush _tpBackgroundInProfit;
        private Brush _slBackgroundInProfit;

        private ITickChart _tickChart;
        /// <summary>
        /// Tick buffer shared by the chart and the history controller. InitTickChart replaces it
        /// with a new one for 100,000 items on every symbol change.
        /// </summary>
        private CacheItemsArray<EasyTick> _tickSource;
        private NevronHistoryTickController _historyTickController;
        private IDynamicLabeledLine _slLine;
        private IDynamicLabeledLine _tpLine;
        private IDynamicLabeledLine _pendingLine;
        private IDynamicLabeledLine _stopLimitOrderLimitLine;
        /// <summary>
        /// Lines of the open strategy. OnOcoDataChanged fills it after RemoveStrategyLines and adds
        /// each line to the chart.
        /// </summary>
        private readonly List<IDynamicLabeledLine> _strategyLines = new List<IDynamicLabeledLine>();

        // Menu items with the string keys of their headers.
        private readonly Dictionary<MenuItem, string> _contextMenuItems = new Dictionary<MenuItem, string>();

        #endregion

        #region Callbacks and events

        /// <summary>
        /// Each callback may be null; every call to them here is guarded by ?.Invoke or a null
        /// test.
        /// </summary>
        public GetVolumesBySymbolCallBackHandler GetVolumesBySymbolCallBack { get; set; }
        public CheckTraderAvailabilityCallBackHandler CheckTraderAvailabilityCallBack { get; set; }
        public ModifyOrderCallBackHandler ModifyOrderCallBack { get; set; }
        public GetCloseBidCallBackHandler GetCloseBidCallBack { get; set; }
        public GetMarketWatchFavoriteSymbolsCallBackHandler GetMarketWatchFavoriteSymbolsCallBack { get; set; }
        public Action OpenSettingsCallBack { get; set; }
        public Action<List<NewOrderRequest>> OpenNewLadderCallBack { get; set; }
        public AddFundsCallBackHandler AddFundsCallBack { get; set; }

        // The pane hands these on; the context menu calls them with the current symbol.
        internal Action<string> CreateAlertCallBack { get; set; }
        internal Action<string> OpenStockChartCallBack { get; set; }
        internal Action<string> OpenTNSCallBack { get; set; }

        /// <summary>
        /// The pane listens to this to widen or narrow its floating window.
        /// </summary>
        public event Action<bool> ShowChartEvent;

        #endregion

        public NewOrderView(IController controller, string symbol, decimal volume,
            GetVolumesBySymbolCallBackHandler getVolumesBySymbolCallBack,
            CheckTraderAvailabilityCallBackHandler checkTraderAvailabilityCallBack,
            ModifyOrderCallBackHandler modifyOrderCallBack,
            GetCloseBidCallBackHandler getCloseBidCallBack,
            GetMarketWatchFavoriteSymbolsCallBackHandler getMarketWatchFavoriteSymbolsCallBack,
            OrderType orderType = OrderType.Market, OrderSide side = OrderSide.Buy, decimal price = 0,
            bool instantExecute = false, bool openStrategies = false)
        {
            // Must come first, because the steps below use the named parts from the XAML, such as
            // newOrderBody and the chart control.
            InitializeComponent();

            _controller = controller;
            _session = controller;
            GetVolumesBySymbolCallBack = getVolumesBySymbolCallBack;
            CheckTraderAvailabilityCallBack = checkTraderAvailabilityCallBack;
            ModifyOrderCallBack = modifyOrderCallBack;
            GetCloseBidCallBack = getCloseBidCallBack;
            GetMarketWatchFavoriteSymbolsCallBack = getMarketWatchFavoriteSymbolsCallBack;

            // TryFindResource returns null for a missing key and the as-cast keeps that null, so
            // these brushes may be null.
            _tpBackgroundInProfit = TryFindResource("TpBackgroundInProfit") as Brush;
            _slBackgroundInProfit = TryFindResource("SlBackgroundInProfit") as Brush;

            // The model starts with the requested order type. The view model wraps both the model
            // and the body's high/low slider, and becomes the body's DataContext.
            _newOrderBodyModel = new ModelessNewOrderBodyModel(controller, orderType);
            _newOrderBodyModel.AccountInfo = controller.GetAccountInfo();
            _newOrderBodyViewModel = new ModelessNewOrderBodyViewModel(_newOrderBodyModel, newOrderBody.HighLowSlider);
            newOrderBody.DataContext = _newOrderBodyViewModel;
            // This has to run after the view model exists, because it attaches every view-model
            // handler this view reacts to.
            SubscribeOnViewModelEvents();

            InitLocalMessageBox();
            InitContextMenu();
            Loaded += NewOrderView_OnLoaded;
            // InitTickChart detaches and reattaches this handler on every symbol change, so it
            // stays attached only once.
            ticksHistoryNevronChartControl.ChangePositionRequest += TickChart_ChangeTradeLevel;

            SubscribeOnCotrollerEvents();
            SubscribeOnControlEvent();

            InitMarketWatchSymbols();
            InitPortfolioSymbols();
            // An empty storage means the symbol list has not arrived yet; a later symbols update
            // can then show the symbol.
            _isSymbolsArrived = _controller.GetSymbolsDataStorage().ItemsCount > 0;

            // The first Init also builds the symbol list, which later calls do not do by default.
            Init(symbol, volume, orderType, side, price, instantExecute, openStrategies, true);
            _isSymbolInitialized = _symbol != null;
        }

        #region Properties

        public Symbol Symbol => _symbol;

        /// <summary>
        /// Null when no account info is available.
        /// </summary>
        private AccountingType? AccountType => GetAccountInfo()?.AccountingType;

        /// <summary>
        /// Follows the body's buy/sell choice for pending orders; market buttons set their own
        /// side.
        /// </summary>
        private OrderSide PendingOrderSide => _newOrderBodyModel.IsPendingOrderBuy ? OrderSide.Buy : OrderSide.Sell;

        /// <summary>
        /// True while a request from this panel waits for its result. The trading timeout ends
        /// the wait if no result arrives, as the one-click panels do.
        /// </summary>
        private bool IsPendingOperation
        {
            get => _isPendingOperation;
            set
            {
                _isPendingOperation = value;
                if (value)
                {
                    if (_timer == null)
                    {
                        _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(Config.Instance.Trading.TradingTimeOut) };
                        _timer.Tick += OnTradingTimeOut;
                    }
                    // Stopping before starting resets the countdown, so every new send gets the
                    // full timeout even if an earlier wait was still running.
                    _timer.Stop();
                    _timer.Start();
                }
                else
                {
                    // The timer exists only after the first wait, so the null test covers a panel
                    // that has never sent anything.
                    _timer?.Stop();
                }
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Shows the given symbol with the given order parameters. An unknown symbol leaves the
        /// panel empty. The previous symbol's feeds are released before the new ones are taken,
        /// also when the symbol stays the same.
        /// </summary>
        public void Init(string uniqueSymbolName, decimal volume = 0, OrderType orderType = OrderType.Market, OrderSide side = OrderSide.Buy,
            decimal price = 0, bool instantExecute = false, bool openStrategies = false, bool initSymbolsList = false)
        {
            // An empty name gives null without asking the storage, and the unknown-symbol branch
            // below then runs.
            var symbol = string.IsNullOrEmpty(uniqueSymbolName) ? null : _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, false);

            // These run with the previous symbol, which is null on the constructor's call.
            UnsubscribeOfL2(_symbol);
            UnsubscribeOfBarUpdates(_symbol);

            if (symbol == null)
            {
                _stopGettingTicks = true;
                _symbol = null;
                _lastTick = null;
                // All four orders lose their symbol together, so no validator or line keeps a
                // stale one.
                _newOrder.Symbol = _newOrderMarketBuy.Symbol = _newOrderLimit.Symbol = _newOrderStop.Symbol = null;
                newOrderBody.Symbol = null;
                newOrderBody.ResetLastTick();
                _newOrderBodyModel.ResetSymbolProps();
                ClearTickChart();
                ResetTickHistory();
                // With no symbol, the balance precisions are reset along with everything else.
                UpdateAvailableVolumePrecision(null);
                SetInitialState(initSymbolsList);
                return;
            }

            _stopGettingTicks = true;
            _symbol = symbol;
            _uniqueSymbolName = symbol.UniqueName;
            // All four orders share the symbol, but only the market order takes the requested side
            // and type; the pending orders get theirs in UpdatePendingOrders.
            _newOrder.Symbol = _newOrderMarketBuy.Symbol = _newOrderLimit.Symbol = _newOrderStop.Symbol = symbol;
            _newOrder.Side = side;
            _newOrder.Type = _newOrder.InitialType = orderType;

            // May be null when no quote has arrived yet, which the price helpers below handle.
            _lastTick = _controller.GetLastTick(symbol.UniqueName);
            newOrderBody.Symbol = symbol;
            newOrderBody.ResetLastTick();
            _newOrderBodyModel.UpdateSymbolProps(symbol, _lastTick);
            SetOrderType(orderType);
            _newOrderBodyViewModel.IsPendingOrderBuy = side == OrderSide.Buy;
            // NaN when the host gave no close-bid callback.
            _newOrderBodyModel.CloseBid = GetCloseBidCallBack?.Invoke(symbol.UniqueName) ?? double.NaN;
            // High and low are rebuilt from the current daily-bar snapshot, so a switch of symbol
            // does not keep the old symbol's range.
            ResetHighLow(_controller.GetSubscribedBarsSnapshot(BarPeriod.D1));

            _newOrderBodyViewModel.UpdateOcoSymbol(symbol);
            _newOrderBodyViewModel.UpdateOtaSymbol(symbol);
            _newOrderBodyViewModel.UpdateLadderSymbol(symbol);
            _newOrderBodyViewModel.UpdateObdSymbol(symbol);
            UpdateNewSymbolVolume(symbol, volume);

            var accountState = _controller.GetAccountState();
            newOrderBody.StopLevelType = Config.Instance.Trading.StopLevelType;
            newOrderBody.InitializeStopLevelSpinBoxes(symbol, accountState);
            _newOrderBodyViewModel.UpdateStrategyStopLevelControls(symbol, accountState, _tpBackgroundInProfit, _slBackgroundInProfit, true);
            // Cleared before UpdateSlippageControls, so nothing from the previous symbol is
            // carried into the new symbol's slippage.
            _bestPriceForSlippageCalculation = null;
            UpdateSlippageControls(symbol, _newOrderBodyModel.SlippageControlMdl, _lastTick);

            // Only a positive price is written; 0, the default, leaves the pending price the body
            // already has.
            if (price > 0)
                newOrderBody.SetPendingPriceValue(price);

            InitTickChart(symbol);
            InitializeStopLimitValidation();
            // UpdatePendingOrders copies the price and volume set above into the limit and stop
            // orders, after the validators are set up by InitializeStopLimitValidation.
            UpdatePendingOrders();

            UpdateAvailableVolumePrecision(symbol);
            UpdateAvailableBalance(accountState, true);
            ManageProfitConversionSubscription();

            // Quotes go to this view as a quote subscriber, with the depth of book from the
            // trading settings.
            _controller.SubscribeToQuotes(symbol.UniqueName, new ModuleQuoteSubscribeRequest(this, Config.Instance.Trading.DepthOfBook, true) { ModuleName = ModuleNameEnum.NewOrderDialog });
            _controller.SubscribeToBars(symbol.UniqueName, new ModuleBarSubscribeRequest(this, BarPeriod.D1) { ModuleName = ModuleNameEnum.NewOrderDialog });
            // Lowered only here, after both subscriptions exist, so Init's whole switch runs with
            // the flag raised.
            _stopGettingTicks = false;

            SetInitialState(initSymbolsList);
            // This only switches strategies on; false leaves the current state as it is.
            if (openStrategies)
                _newOrderBodyViewModel.IsStrategies = true;
            // Lines are drawn once type, prices, side and chart are all in place.
            ChangeLinesByOrderType();

            // Runs last, so an instant order uses the fully loaded symbol, quote and volume.
            if (instantExecute)
                InstantExecute();
        }

        /// <summary>
        /// The chart is rebuilt for each symbol: the old one is cleared with its lines, then the
        /// history of the new symbol is requested from the current time.
        /// </summary>
        private void InitTickChart(Symbol symbol)
        {
            ClearTickChart();
            ResetTickHistory();
            // Removing a handler that is not attached does nothing, so detaching before adding
            // keeps exactly one registration however often this runs.
            ticksHistoryNevronChartControl.ChangePositionRequest -= TickChart_ChangeTradeLevel;

            _tickSource = new CacheItemsArray<EasyTick>(100000);
            _tickChart = ticksHistoryNevronChartControl.AddTickChart(symbol.UniqueName, symbol.DisplayName, _tickSource, symbol.PriceFormat, symbol.Precision, true, false);
            // The lambda reads the view model at each call, so the chart tooltip shows the session
            // status current at that moment.
            _tickChart.DataMdl.GetSymbolStatusToolTipRows = () => _newOrderBodyViewModel?.SymbolSessionStatusToolTipRows;
            _tickChart.UpdateColors(Config.Instance.ThemeConfig.CurrentTickChartTheme);
            ticksHistoryNevronChartControl.ChangePositionRequest += TickChart_ChangeTradeLevel;

            // The controller fills two constructor roles here.
            _historyTickController = new NevronHistoryTickController(symbol.UniqueName, _controller, _controller, _tickChart, _tickSource);
            // History is requested back from the present moment, taken in the time kind the
            // trading settings use.
            _historyTickController.InitialDataStartReceive(TimeCommon.Now(Config.Instance.Trading.TradeTimeKind));
        }

        /// <summary>
        /// The type is set through the view model, so the order-type buttons follow it; any other
        /// type keeps the current one.
        /// </summary>
        private void SetOrderType(OrderType orderType)
        {
            switch (orderType)
            {
                case OrderType.Market:
                    _newOrderBodyViewModel.IsMarketOrder = true;
                    break;
                case OrderType.Limit:
                    _newOrderBodyViewModel.IsLimitOrder = true;
                    break;
                case OrderType.Stop:
                    _newOrderBodyViewModel.IsStopOrder = true;
                    break;
                case OrderType.StopLimit:
                    _newOrderBodyViewModel.IsStopLimitOrder = true;
                    break;
            }
        }

        private void ResetTickHistory()
        {
            // Safe to call twice; the null test skips a controller that is already released.
            _historyTickController?.Reset();
            _historyTickController = null;
        }

        /// <summary>
        /// Releases the chart history, which OnClosing leaves to the pane. The pane calls it after
        /// OnClosing.
        /// </summary>
        internal void OnPaneClosed()
        {
            ResetTickHistory();
        }

        private void SubscribeOnViewModelEvents()
        {
            _newOrderBodyViewModel.OnSelectedSymbolChanged += NewOrderBodyViewModelOnOnSelectedSymbolChanged;
            _newOrderBodyViewModel.OnPendingValueChanged += NewOrderBodyViewModelOnOnPendingValueChanged;
            _newOrderBodyViewModel.OnStopLimitOrderLimitPriceChanged += NewOrderBodyViewModelOnStopLimitOrderLimitPriceChanged;
            _newOrderBodyViewModel.OnPendingSellOrderAvailableBalanceClick += NewOrderBodyViewModelOnPendingSellOrderAvailableBalanceClick;
            _newOrderBodyViewModel.OnPendingBuyOrderAvailableBalanceClick += NewOrderBodyViewModelOnPendingBuyOrderAvailableBalanceClick;
            _newOrderBodyViewModel.OnLadderOrdersAvailableBalanceClick += NewOrderBodyViewModelOnLadderOrdersAvailableBalanceClick;
            _newOrderBodyViewModel.OnMarketOrderAvailableBalanceClick += NewOrderBodyViewModelOnMarketOrderAvailableBalanceClick;
            _newOrderBodyViewModel.LadderDataChanged += OnLadderDataChanged;
            _newOrderBodyViewModel.OcoDataChanged += OnOcoDataChanged;
            _newOrderBodyViewModel.OtaDataChanged += OnOtaDataChanged;
            _newOrderBodyViewModel.OtaAvailableBalanceClick += OnOtaAvailableBalanceClick;
            _newOrderBodyViewModel.ObdDataChanged += OnObdDataChanged;
            _newOrderBodyViewModel.ObdAvailableBalanceClick += OnObdAvailableBalanceClick;
            _newOrderBodyViewModel.ObdOrderTypeChanged += OnObdOrderTypeChanged;
            _newOrderBodyViewModel.OrderTypeChanged += ChangeLinesByOrderType;
            _newOrderBodyViewModel.FocusStrategyEvent += NewOrderBodyViewModelOnFocusStrategyEvent;
            // Without a Level2 view model, edits from the depth view are not connected.
            if (_newOrderBodyViewModel.Level2VM != null)
                _newOrderBodyViewModel.Level2VM.EditOrder += Level2OnEditOrder;
        }

        #endregion

        /// <summary>
        /// The fixed size from the XAML is the floating window's first size, which the host reads
        /// before showing the pane. Once shown, the view fills its pane, so a narrow pane shows
        /// only the order body and the chart column takes what is left.
        /// </summary>
        private void NewOrderView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so the size is released only on the first load and not
            // on later reloads after docking.
            Loaded -= NewOrderView_OnLoaded;
            // NaN is WPF's automatic size, so from here on the pane decides the size.
            Width = double.NaN;
            Height = double.NaN;
        }

        #region Calls from the pane

        public void ClearCloseBid()
        {
            _newOrderBodyModel.ClearCloseBid();
        }

        /// <summary>
        /// A new day starts high and low again from today's daily bar of the shown symbol, if the
        /// snapshot has one.
        /// </summary>
        public void ResetHighLow(IReadOnlyDictionary<string, EasyPairBar> eodBarsBySymbols)
        {
            // High and low are reset first, so stale values clear even when no bar for today
            // exists.
            _newOrderBodyModel.ResetHighLow();
            // Only a bar for today, judged against UTC now, feeds the range. An older bar or a
            // missing symbol leaves the range empty.
            if (_symbol != null && eodBarsBySymbols != null && eodBarsBySymbols.TryGetValue(_symbol.UniqueName, out var bar)
                && bar != null && bar.IsTodayBar(DateTime.UtcNow))
                _newOrderBodyModel.UpdateHighLowByBar(bar);
            _newOrderBodyViewModel?.UpdateHighLowSlider();
        }

        public void UpdateCloseBidValues(IReadOnlyDictionary<string, EasyBar> closeBarsBySymbol)
        {
            // When the dictionary has no entry for the shown symbol, the current close bid is
            // kept.
            if (_symbol != null && closeBarsBySymbol != null && closeBarsBySymbol.TryGetValue(_symbol.UniqueName, out var closeBar))
                _newOrderBodyModel.UpdateCloseValue(closeBar);
        }

        public void ResetCloseBidValues(Func<string, bool> predicate)
        {
            // The caller's predicate decides per symbol whether the close bid is cleared; a null
            // predicate clears nothing.
            if (_symbol != null && predicate != null && predicate(_symbol.UniqueName))
                _newOrderBodyModel.ClearCloseBid();
        }

        #endregion

        #region Context menu and local message

        private void InitContextMenu()
        {
            ContextMenu = new ContextMenu();
            ContextMenu.Opened += ContextMenu_Opened;
            // The callback is wrapped in a Func and read at click time, not at construction. A
            // callback assigned later, as the pane does through its properties, is therefore the
            // one that runs.
            AddContextMenuItem("alert", () => CreateAlertCallBack);
            AddContextMenuItem("chart", () => OpenStockChartCallBack);
            AddContextMenuItem("tns", () => OpenTNSCallBack);
            var settingsItem = new MenuItem();
            settingsItem.Click += SettingsMenuItem_Click;
            ContextMenu.Items.Add(settingsItem);
            // Headers stay empty until the menu first opens, when each key is looked up.
            _contextMenuItems.Add(settingsItem, "tools");
        }

        private void AddContextMenuItem(string header, Func<Action<string>> callBack)
        {
            // The Tag carries the closure, and SymbolMenuItem_Click unpacks it.
            var item = new MenuItem { Tag = callBack };
            item.Click += SymbolMenuItem_Click;
            ContextMenu.Items.Add(item);
            _contextMenuItems.Add(item, header);
        }

        /// <summary>
        /// Headers are read at each opening, so they follow the current language.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            foreach (var pair in _contextMenuItems)
                pair.Key.Header = LocalizeDictionary.GetLocalizedString("Strings", pair.Value);
        }

        private void SymbolMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without a symbol, or when the host has not set the callback behind
            // the item.
            if (_symbol != null && (sender as MenuItem)?.Tag is Func<Action<string>> callBack)
                callBack()?.Invoke(_symbol.UniqueName);
        }

        private void SettingsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            OpenSettingsCallBack?.Invoke();
        }

        private void ResetContextMenuItems()
        {
            foreach (var item in _contextMenuItems.Keys)
            {
                // Each item has only one of these attached; removing the other one does nothing.
                item.Click -= SymbolMenuItem_Click;
                item.Click -= SettingsMenuItem_Click;
            }
            _contextMenuItems.Clear();
            if (ContextMenu != null)
                ContextMenu.Opened -= ContextMenu_Opened;
            ContextMenu = null;
            // Clearing the callbacks leaves any closure still held elsewhere calling null, which
            // the click handler tests for.
            CreateAlertCallBack = OpenStockChartCallBack = OpenTNSCallBack = null;
        }

        private void InitLocalMessageBox()
        {
            localMessageScrollViewer.MaxHeight = LocalMessageBoxMaxHeight;
            addFundsButton.Content = LocalizeDictionary.GetLocalizedString("Strings", "addFunds");
            closeLocalMessageButton.Content = LocalizeDictionary.GetLocalizedString("Strings", "close");
        }

        private void AddFundsButton_Click(object sender, RoutedEventArgs e)
        {
            // The host gets the current login, so funds are added to the account this panel trades
            // on.
            AddFundsCallBack?.Invoke(_controller.GetCurrentLogin());
        }

        private void CloseLocalMessageButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty message hides the box, whatever the first argument says.
            ShowLocalMessageBox(false, string.Empty);
        }

        /// <summary>
        /// Shows a result inside the panel instead of a modal box. A not-enough-money result also
        /// offers the add-funds action, when the host gave one.
        /// </summary>
        private void ShowLocalMessageBox(bool isVisible, string message, bool isNotEnoughMoney = false)
        {
            localMessageText.Text = message;
            // The add-funds button is set on every call, so it never stays visible from an earlier
            // not-enough-money result.
            addFundsButton.Visibility = isNotEnoughMoney && AddFundsCallBack != null ? Visibility.Visible : Visibility.Collapsed;
            localMessageBox.Visibility = isVisible && !string.IsNullOrEmpty(message) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnTradingTimeOut(object sender, EventArgs e)
        {
            // Stopping first makes the timeout fire only once per wait.
            _timer?.Stop();
            // If the result has already arrived and ended the wait, the tick does nothing.
            if (!IsPendingOperation)
                return;
            IsPendingOperation = false;
            // The body is disabled after a successful send and enabled again here, so a lost
            // result does not leave the panel locked.
            EnableNewOrderBody(true);
            ShowLocalMessageBox(true, LocalizeDictionary.GetLocalizedString("Strings", "requestResultTimeOut"));
        }

        #endregion

        #region Order body handlers

        private void NewOrderOnButtonClick(ButtonClickType2 clickType)
        {
            if (_symbol == null)
                return;

            switch (clickType)
            {
                case ButtonClickType2.SellButton:
                case ButtonClickType2.BuyButton:
                    // Market buttons ignore the body's type selection and always send a market
                    // order.
                    _newOrder.Type = _newOrder.InitialType = OrderType.Market;
                    _newOrder.Side = clickType == ButtonClickType2.BuyButton ? OrderSide.Buy : OrderSide.Sell;
                    // The price comes from the last quote: the ask for a buy and the bid for a
                    // sell. It is null when no quote has arrived.
                    _newOrder.Price = _newOrder.Side == OrderSide.Buy ? _lastTick?.BestAskPrice : _lastTick?.BestBidPrice;
                    _newOrder.StopPrice = null;
                    break;
                case ButtonClickType2.BuyLimitButton:
                case ButtonClickType2.SellLimitButton:
                    _newOrder.Type = _newOrder.InitialType = OrderType.Limit;
                    _newOrder.Side = clickType == ButtonClickType2.BuyLimitButton ? OrderSide.Buy : OrderSide.Sell;
                    // For a limit order, the pending spin holds the limit price.
                    _newOrder.Price = newOrderBody.spinPending2.Value;
                    _newOrder.StopPrice = null;
                    break;
                case ButtonClickType2.BuyStopButton:
                case ButtonClickType2.SellStopButton:
                    _newOrder.Type = _newOrder.InitialType = OrderType.Stop;
                    _newOrder.Side = clickType == ButtonClickType2.BuyStopButton ? OrderSide.Buy : OrderSide.Sell;
                    _newOrder.Price = null;
                    // For a stop order, the same spin holds the trigger price, and Price stays
                    // empty.
                    _newOrder.StopPrice = newOrderBody.spinPending2.Value;
                    break;
                case ButtonClickType2.BuyStopLimitButton:
                case ButtonClickType2.SellStopLimitButton:
                    _newOrder.Type = _newOrder.InitialType = OrderType.StopLimit;
                    _newOrder.Side = clickType == ButtonClickType2.BuyStopLimitButton ? OrderSide.Buy : OrderSide.Sell;
                    // A stop-limit uses both spins: the pending spin is the trigger and the limit
                    // spin is the limit price. For example, a buy stop-limit with 1.2000 and
                    // 1.2010 triggers at 1.2000 and buys at no more than 1.2010.
                    _newOrder.Price = newOrderBody.spinLimitPrice2.Value;
                    _newOrder.StopPrice = newOrderBody.spinPending2.Value;
                    break;
            }
            // The body's volume is in lots and is turned into units for the order.
            _newOrder.Amount = _symbol.LotQtyToVolume(_newOrderBodyModel.Volume);
            OrderOpen();
        }

        private void PendingBodyOrderParameterPriceChanged(decimal price)
        {
            // The pending orders are refreshed first, so the validators that watch them check the
            // new price.
            UpdatePendingOrders();
            UpdateLimitValidation();
            _orderValidationNotifierStop?.UpdateQuotes(_lastTick, true);
            CalculateLockedAvailableBalance();
            ChangeLinesByOrderType();
        }

        private void OnStopLimitOrder_LimitPriceChanged(decimal price)
        {
            // Only the stop validator is refreshed, because the limit price of a stop-limit
            // belongs to the stop order alone.
            UpdatePendingOrders();
            _orderValidationNotifierStop?.UpdateQuotes(_lastTick, true);
            CalculateLockedAvailableBalance();
            ChangeLinesByOrderType();
        }

        private void OnPendingOrderSideChanged()
        {
            UpdatePendingOrders();
            UpdateLimitValidation();
            _orderValidationNotifierStop?.UpdateQuotes(_lastTick, true);
            CalculateLockedAvailableBalance();
            ChangeLinesByOrderType();
        }

        private void OnPendingOrderTimeInForceChanged()
        {
            // Only the limit validator is refreshed, since the choice of IOC changes which rule
            // checks the limit order.
            UpdateLimitValidation();
        }

        /// <summary>
        /// An IOC limit is checked by the IOC rule, as OnTick does.
        /// </summary>
        private void UpdateLimitValidation()
        {
            // The view model may not exist yet, and then the regular rule is used.
            if (_newOrderBodyViewModel != null && _newOrderBodyViewModel.IsPendingOrderIoc)
                _orderValidationNotifierLimit?.UpdateQuotesIoc(_lastTick, true);
            else
                _orderValidationNotifierLimit?.UpdateQuotes(_lastTick, true);
        }

        private void NewOrderBodyOnOnTpSlChanged(double tp, double sl)
        {
            // The arguments are not used; the lines are recalculated from the spins and the
            // current open price.
            UpdateTpSlLines();
        }

        private void NewOrderBodyOnSlippageForMarketChanged(double value)
        {
            // Values reported while the controls are being filled, or with no symbol, are not
            // stored.
            if (_isSlippageInitialising || _symbol == null)
                return;
            _newOrderBodyModel.SlippageControlMdl.SlippageForMarket = value;
            // The model is updated first, so the profile saved for the symbol holds the new value.
            _controller.UpdateSlippageControlProfile(_symbol, _newOrderBodyModel.SlippageControlMdl);
            CalculateMarketAvailableBalance();
        }

        private void NewOrderBodyOnSlippageForStopChanged(double value)
        {
            if (_isSlippageInitialising || _symbol == null)
                return;
            _newOrderBodyModel.SlippageControlMdl.SlippageForStop = value;
            _controller.UpdateSlippageControlProfile(_symbol, _newOrderBodyModel.SlippageControlMdl);
            // Stop slippage changes the worst fill of pending stops, so the locked balance is
            // recalculated rather than the market one.
            CalculateLockedAvailableBalance();
        }

        private void NewOrderBodyModelOnIsDefaultSlippageChanged()
        {
            if (_symbol == null)
                return;
            _controller.UpdateSlippageControlProfile(_symbol, _newOrderBodyModel.SlippageControlMdl);
            // The default switch affects both kinds of slippage, so both balances are
            // recalculated.
            CalculateLockedAvailableBalance();
            CalculateMarketAvailableBalance();
        }

        private void NewOrderBodyOnStopLossToolTipOpeningEvent()
        {
            // The rows are built only when the tooltip opens, so they reflect the spin value and
            // quote at that moment.
            _newOrderBodyViewModel.StopLossToolTipRows = GetSlTpToolTipRows(newOrderBody.spinSL2.Value, false);
        }

        private void NewOrderBodyOnTakeProfitToolTipOpeningEvent()
        {
            _newOrderBodyViewModel.TakeProfitToolTipRows = GetSlTpToolTipRows(newOrderBody.spinTP2.Value, true);
        }

        private void ObdEditorControl_StopLossToolTipOpeningEvent()
        {
            var vm = _newOrderBodyViewModel.ObdOrderVm;
            // For a market order-by-date the price is null, and GetSlTpToolTipRows then falls back
            // to the quote. Without a symbol the volume is 0.
            vm.StopLossToolTipRows = GetSlTpToolTipRows(vm.StopLossValue, false, vm.OrderSide, GetStrategyOrderPrice(vm), _symbol?.LotQtyToVolume(vm.OrderVolumeVM.Volume) ?? 0);
        }

        private void ObdEditorControl_TakeProfitToolTipOpeningEvent()
        {
            var vm = _newOrderBodyViewModel.ObdOrderVm;
            vm.TakeProfitToolTipRows = GetSlTpToolTipRows(vm.TakeProfitValue, true, vm.OrderSide, GetStrategyOrderPrice(vm), _symbol?.LotQtyToVolume(vm.OrderVolumeVM.Volume) ?? 0);
        }

        private void NewOrderBody_OnL2TooltipForSelectedItemOpening(Level2Item item)
        {
            // The level under the tooltip, or null when that side is already selected.
            _newOrderBodyModel.Level2Mdl.NonSelectedItemForL2Tooltip = item;
        }

        #endregion

        #region View model handlers

        private void NewOrderBodyViewModelOnOnSelectedSymbolChanged(string uniqueSymbolName)
        {
            // An empty name, or the symbol already shown, changes nothing.
            if (string.IsNullOrEmpty(uniqueSymbolName) || uniqueSymbolName == _uniqueSymbolName)
                return;
            // A refused symbol puts the selector back to the current one, so the panel never shows
            // a symbol it is not trading.
            if (CheckTraderAvailabilityCallBack != null && !CheckTraderAvailabilityCallBack(uniqueSymbolName, true, false, false, false, false, true, true, false))
            {
                _newOrderBodyViewModel.SelectSymbol(_uniqueSymbolName);
                return;
            }
            // The switch keeps the order type, the pending side and whether strategies are open.
            // Volume 0 and price 0 leave the new symbol's defaults in place.
            Init(uniqueSymbolName, 0, _newOrderBodyModel.CurrentOrderType, PendingOrderSide, 0, false, _newOrderBodyViewModel.IsStrategies);
        }

        private void NewOrderBodyViewModelOnOnPendingValueChanged(double value)
        {
            newOrderBody.SetPendingPriceValue((decimal)value);
        }

        private void NewOrderBodyViewModelOnStopLimitOrderLimitPriceChanged(double value)
        {
            newOrderBody.SetStopLimitOrderLimitPriceValue((decimal)value);
        }

        private void NewOrderBodyViewModelOnFocusStrategyEvent()
        {
            newOrderBody.FocusStrategy();
        }

        private void Level2OnEditOrder(List<Order> orders)
        {
            // Only the first order of the list is handed on for editing; an empty or null list
            // does nothing.
            var order = orders?.FirstOrDefault();
            if (order != null)
                ModifyOrderCallBack?.Invoke(order);
        }

        private void OnOcoDataChanged()
        {
            RemoveStrategyLines();
            // Lines are added only while an OCO can be placed. The chart is refreshed either way,
            // so lines that were removed disappear.
            if (_newOrderBodyViewModel.IsPlaceOcoEnabled && _tickChart != null && _symbol != null)
            {
                _strategyLines.Add(GetLineByOcoVm(_newOrderBodyViewModel.OcoOrder1Vm, _symbol));
                _strategyLines.Add(GetLineByOcoVm(_newOrderBodyViewModel.OcoOrder2Vm, _symbol));
                foreach (var strategyLine in _strategyLines)
                    _tickChart.Annotations.AddDynamicLine(strategyLine);
            }
            ticksHistoryNevronChartControl.RefreshChartControl();
        }

        #endregion

        #region Pending orders and chart lines

        /// <summary>
        /// Copies the body's pending price, stop-limit price, side and volume into the limit and
        /// stop orders the validators watch.
        /// </summary>
        private void UpdatePendingOrders()
        {
            var side = PendingOrderSide;
            // Without a symbol the amount is 0.
            var amount = _symbol?.LotQtyToVolume(_newOrderBodyModel.Volume) ?? 0;
            // One spin serves as the limit order's price and as the stop order's trigger.
            var pendingPrice = newOrderBody.spinPending2.Value;

            _newOrderLimit.Side = side;
            _newOrderLimit.Amount = amount;
            _newOrderLimit.Price = pendingPrice;

            _newOrderStop.Side = side;
            _newOrderStop.Amount = amount;
            _newOrderStop.StopPrice = pendingPrice;
            // The stop order becomes a stop-limit that carries the limit price. Otherwise Price is
            // cleared, so a limit price left from an earlier stop-limit does not stay on a plain
            // stop.
            if (_newOrderBodyModel.CurrentOrderType == OrderType.StopLimit)
            {
                _newOrderStop.Type = _newOrderStop.InitialType = OrderType.StopLimit;
                _newOrderStop.Price = newOrderBody.spinLimitPrice2.Value;
            }
            else
            {
                _newOrderStop.Type = _newOrderStop.InitialType = OrderType.Stop;
                _newOrderStop.Price = null;
            }
        }

        /// <summary>
        /// Draws the lines of the selected order type: the pending price, the stop-limit's limit
        /// price, S/L and T/P, or the lines of the open strategy.
        /// </summary>
        private void ChangeLinesByOrderType()
        {
            // Old lines are removed before any check, so a switch to a state with no chart or
            // symbol still clears them.
            RemovePendingLines();
            RemoveStrategyLines();

            if (_tickChart == null || _symbol == null || _newOrderBodyViewModel == null)
                return;

            // Strategy grids are checked in this order: OCO, OTA, ladder, order by date. The first
            // visible one draws its own lines, and S/L and T/P are hidden.
            if (_newOrderBodyViewModel.IsOcoOrderGridVisible)
            {
                SetTpSlLineAtGraph(0, 0);
                OnOcoDataChanged();
                return;
            }
            if (_newOrderBodyViewModel.IsOtaOrderGridVisible)
            {
                SetTpSlLineAtGraph(0, 0);
                OnOtaDataChanged();
                return;
            }
            if (_newOrderBodyViewModel.IsLadderOrderGridVisible)
            {
                SetTpSlLineAtGraph(0, 0);
                OnLadderDataChanged();
                return;
            }
            if (_newOrderBodyViewModel.IsObdOrderGridVisible)
            {
                SetTpSlLineAtGraph(0, 0);
                OnObdDataChanged();
                return;
            }

            var type = _newOrderBodyModel.CurrentOrderType;
            // A market order has no pending line, and a pending price of 0 draws none.
            if (type != OrderType.Market && newOrderBody.spinPending2.Value > 0)
            {
                // The stop-limit trigger is labelled as a stop. For example, a sell stop-limit
                // shows "Sell Stop" at the trigger and, below, "Sell Limit" at the limit price.
                _pendingLine = CreatePendingLine((double)newOrderBody.spinPending2.Value, string.Format("{0} {1}", PendingOrderSide, type == OrderType.StopLimit ? OrderType.Stop : type));
                _tickChart.Annotations.AddDynamicLine(_pendingLine);

                if (type == OrderType.StopLimit && newOrderBody.spinLimitPrice2.Value > 0)
                {
                    _stopLimitOrderLimitLine = CreatePendingLine((double)newOrderBody.spinLimitPrice2.Value, string.Format("{0} {1}", PendingOrderSide, OrderType.Limit));
                    _tickChart.Annotations.AddDynamicLine(_stopLimitOrderLimitLine);
                }
            }

            UpdateTpSlLines();
        }

        private IDynamicLabeledLine CreatePendingLine(double price, string text)
        {
            // Pending lines are grey, use the theme's text colour and the symbol's price format,
            // and have no close button.
            var line = new DynamicLabeledLine(PositionLineType.Horizontal, price, text, 0)
            {
                LineColor = Color.Gray,
                TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.ForegroundColor),
                TextFormat = _symbol.PriceFormat,
                IsLimitOrStop = true,
                IsDrawCloseButton = false
            };
            return line;
        }

        private void RemovePendingLines()
        {
            if (_pendingLine != null)
            {
                // Each line is removed from the chart, then disposed, then nulled, so the next
                // call skips it. The chart may already be gone, hence the ?.
                _tickChart?.Annotations.RemoveDynamicLine(_pendingLine);
                _pendingLine.Dispose();
                _pendingLine = null;
            }
            if (_stopLimitOrderLimitLine != null)
            {
                _tickChart?.Annotations.RemoveDynamicLine(_stopLimitOrderLimitLine);
                _stopLimitOrderLimitLine.Dispose();
                _stopLimitOrderLimitLine = null;
            }
        }

        /// <summary>
        /// S/L and T/P are drawn at the prices they would be sent with, taken from the pending
        /// price for pending orders and from the current quote for market orders.
        /// </summary>
        private void UpdateTpSlLines()
        {
            if (_symbol == null || !_newOrderBodyViewModel.IsAllowSetTpSl)
            {
                // Zero stands for no level, as the tp ?? 0 below also uses it.
                SetTpSlLineAtGraph(0, 0);
                return;
            }

            // A pending order uses its chosen side. A market order is priced as a buy, from the
            // best ask.
            var isBuy = IsPendingOrder ? PendingOrderSide == OrderSide.Buy : true;
            var openPrice = GetOpenPrice(isBuy);
            if (openPrice == null)
            {
                SetTpSlLineAtGraph(0, 0);
                return;
            }

            // Levels are calculated for the volume in units, not lots.
            var volume = _symbol.LotQtyToVolume(_newOrderBodyModel.Volume);
            var stopLevelType = Config.Instance.Trading.StopLevelType;
            var tp = StopLossTakeProfit.GetTakeProfitPrice(stopLevelType, newOrderBody.spinTP2.Value, _profitConversionRateSubscription, _symbol, isBuy, volume, openPrice.Value);
            var sl = StopLossTakeProfit.GetStopLossPrice(stopLevelType, newOrderBody.spinSL2.Value, _profitConversionRateSubscription, _symbol, isBuy, volume, openPrice.Value);
            // A level that cannot be calculated comes back null and is drawn as 0, so only that
            // line is missing.
            SetTpSlLineAtGraph((double)(tp ?? 0), (double)(sl ?? 0));
        }

        private decimal? GetOpenPrice(bool isBuy)
        {
            // A pending price of 0 gives no open price and therefore no S/L or T/P lines.
            if (IsPendingOrder)
                return newOrderBody.spinPending2.Value > 0 ? newOrderBody.spinPending2.Value : (decimal?)null;
            return isBuy ? _lastTick?.BestAskPrice : _lastTick?.BestBidPrice;
        }

        private static decimal? GetStrategyOrderPrice(OcoOrderEditorViewModel vm)
        {
            // A market strategy order has no price of its own; callers then fall back to the
            // quote.
            return vm.IsMarketOrder ? (decimal?)null : vm.PendingPriceValue;
        }

        /// <summary>
        /// The tooltip of an S/L or T/P editor shows the price the level would be sent at.
        /// </summary>
        private List<ToolTipRow> GetSlTpToolTipRows(decimal value, bool isTp)
        {
            var isBuy = IsPendingOrder ? PendingOrderSide == OrderSide.Buy : true;
            return GetSlTpToolTipRows(value, isTp, isBuy ? OrderSide.Buy : OrderSide.Sell, GetOpenPrice(isBuy), _symbol?.LotQtyToVolume(_newOrderBodyModel.Volume) ?? 0);
        }

        private List<ToolTipRow> GetSlTpToolTipRows(decimal value, bool isTp, OrderSide side, decimal? openPrice, decimal volume)
        {
            // A zero level means none is set, so the tooltip gets no rows.
            if (_symbol == null || value == 0)
                return null;
            if (openPrice == null)
                openPrice = side == OrderSide.Buy ? _lastTick?.BestAskPrice : _lastTick?.BestBidPrice;
            if (openPrice == null)
                return null;

            var stopLevelType = Config.Instance.Trading.StopLevelType;
            var price = isTp
                ? StopLossTakeProfit.GetTakeProfitPrice(stopLevelType, value, _profitConversionRateSubscription, _symbol, side == OrderSide.Buy, volume, openPrice.Value)
                : StopLossTakeProfit.GetStopLossPrice(stopLevelType, value, _profitConversionRateSubscription, _symbol, side == OrderSide.Buy, volume, openPrice.Value);
            if (price == null)
                return null;

            return new List<ToolTipRow>
            {
                new ToolTipRow
                {
                    RowName = LocalizeDictionary.GetLocalizedString("Strings", "price"),
                    RowValue = price.Value.ToString(_symbol.PriceFormat, CultureInfo.CurrentCulture)
                }
            };
        }

        /// <summary>
        /// The reference price for converting market slippage: the best ask, or the best bid when
        /// there is no ask. Null until a quote arrives.
        /// </summary>
        private static decimal? CalculateBestPriceForSlippageCalculation(FeedTick lastTick, Symbol symbol)
        {
            // A quote for another symbol, such as one left from before a symbol switch, gives no
            // reference price.
            if (lastTick == null || symbol == null || lastTick.Symbol != symbol.UniqueName)
                return null;
            return lastTick.BestAskPrice ?? lastTick.BestBidPrice;
        }

        #endregion

        #region Strategies

        /// <summary>
        /// A net market order with S/L or T/P opens the position and places the two closing
        /// orders as an OCO pair in one request.
        /// </summary>
        private void OpenNetPositionAnd2OcoOrders(NewOrderRequest nor, string slTpWarning)
        {
            // Both closing orders are built from the levels before these are cleared below. Each
            // may be null when its level is not set.
            var limitOrder = nor.CreateLimitOrderRequestByTakeProfit();
            var stopOrder = nor.CreateStopOrderRequestByStopLoss();
            // The levels now travel as the two closing orders, not on the position.
            nor.StopLoss = null;
            nor.TakeProfit = null;
            // A S/L or T/P warning forces the confirmation even when one-click mode would send at
            // once.
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest || !string.IsNullOrEmpty(slTpWarning))
            {
                if (!ConfirmOcoTradeRequest(new[] { nor.ToOrder(), limitOrder?.ToOrder(), stopOrder?.ToOrder() }, slTpWarning))
                    return;
            }

            // SendRequests leaves out a missing closing order, so only the requests that exist are
            // recorded.
            SendRequests(() => _controller.RequestNewNetPositionAnd2OcoOrders(nor, limitOrder, stopOrder), nor, limitOrder, stopOrder);
        }

        private void Open2OcoOrders()
        {
            if (!CheckStrategySymbol())
                return;

            var order1 = _newOrderBodyViewModel.OcoOrder1Vm.ToNewOrderRequest(_symbol);
            var order2 = _newOrderBodyViewModel.OcoOrder2Vm.ToNewOrderRequest(_symbol);
            // Both orders carry the OCO flag, so filling one cancels the other. IOC is cleared on
            // both, whatever the editors chose.
            order1.OneCancelsTheOtherFlag = order2.OneCancelsTheOtherFlag = true;
            order1.ImmediateOrCancel = order2.ImmediateOrCancel = false;
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                if (!ConfirmOcoTradeRequest(new[] { order1.ToOrder(), order2.ToOrder() }, string.Empty))
                    return;
            }

            SendRequests(() => _controller.RequestNew2OcoOrders(order1, order2), order1, order2);
        }

        /// <summary>
        /// One triggers another: the second order is placed when the first one is filled.
        /// </summary>
        private void Open2OtaOrders()
        {
            if (!CheckStrategySymbol())
                return;

            var order1 = _newOrderBodyViewModel.OtaOrder1Vm.ToNewOrderRequest(_symbol, true);
            var order2 = _newOrderBodyViewModel.OtaOrder2Vm.ToNewOrderRequest(_symbol, true);
            // Each order's S/L and T/P are calculated from that order's own price and volume.
            SetStrategyStopLevels(order1, _newOrderBodyViewModel.OtaOrder1Vm);
            SetStrategyStopLevels(order2, _newOrderBodyViewModel.OtaOrder2Vm);
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                if (!ConfirmOtaTradeRequest(new[] { order1.ToOrder(), order2.ToOrder() }))
                    return;
            }

            SendRequests(() => _controller.RequestNew2OtaOrders(order1, order2), order1, order2);
        }

        /// <summary>
        /// The ladder is a row of pending orders between the first and last price; the host
        /// places them together. Each order's tag names the ladder as {"lid":id}, the next id
        /// after the account's ladders, which is how the orders are read back as one ladder.
        /// </summary>
        private void OpenLadderOrders()
        {
            if (!CheckStrategySymbol())
                return;

            var vm = _newOrderBodyViewModel.LadderOrderVm;
            var prices = GetLadderPrices();
            var volumes = GetLadderVolumes();
            // The orders are read under the read lock, which is released right after the maximum
            // is taken.
            _controller.GetLockRoot().ReadLock();
            // The new id is one above the highest ladder id among the orders. For example, ladders
            // 3 and 7 give 8, and no ladders give 1.
            var ladderId = _controller.GetOrders().Where(o => o?.LadderId != null).Select(o => o.LadderId.Value).DefaultIfEmpty(0).Max() + 1;
            _controller.GetLockRoot().ReadUnlock();
            // Invariant culture keeps the number free of grouping or local digits, so id 8 becomes
            // {"lid":8}.
            var tag = "{\"lid\":" + ladderId.ToString(CultureInfo.InvariantCulture) + "}";
            var requests = new List<NewOrderRequest>();
            for (var i = 0; i < prices.Length; i++)
            {
                // Prices of 0 or below are skipped. Fewer than two orders give no prices at all,
                // and then nothing is sent.
                if (prices[i] <= 0)
                    continue;
                requests.Add(new NewOrderRequest
                {
                    Type = vm.OrderType,
                    InitialType = vm.OrderType,
                    Volume = _symbol.LotQtyToVolume(volumes[i]),
                    Symbol = _symbol,
                    Side = vm.OrderSide,
                    Price = vm.OrderType == OrderType.Limit ? prices[i] : (decimal?)null,
                    StopPrice = vm.OrderType == OrderType.Stop ? prices[i] : (decimal?)null,
                    Expiration = vm.IsExpirationTimeEnabled ? vm.ExpirationTime : null,
                    Tag = tag,
                    CliendOrderId = Guid.NewGuid().ToString()
                });
            }
            if (requests.Count == 0)
                return;

            // The host sends the ladder. This panel starts no wait and does not disable its body
            // for it.
            OpenNewLadderCallBack?.Invoke(requests);
        }

        /// <summary>
        /// Order by date: the order is placed at the chosen open time.
        /// </summary>
        private void OpenObdOrder()
        {
            if (!CheckStrategySymbol())
                return;

            var vm = _newOrderBodyViewModel.ObdOrderVm;
            var order = vm.ToNewOrderRequest(_symbol, true);
            // The order is held until the chosen time and placed then.
            order.TriggerType = ContingentOrderTriggerType.OnTime;
            order.TriggerTime = vm.OpenAtTime;
            SetStrategyStopLevels(order, vm);
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                if (!ConfirmObdTradeRequest(order.ToOrder(), string.Empty))
                    return;
            }

            SendRequests(() => _controller.RequestNewOrder(order, true), order);
        }

        private bool CheckStrategySymbol()
        {
            if (_symbol == null)
                return false;
            // Without an availability callback, every symbol is allowed.
            return CheckTraderAvailabilityCallBack == null || CheckTraderAvailabilityCallBack(_symbol.UniqueName, true, false, true, true, true, true, true, false);
        }

        private void SetStrategyStopLevels(NewOrderRequest request, OcoOrderEditorViewModel vm)
        {
            // While S/L and T/P are hidden in the editor, the request keeps whatever levels it
            // already has.
            if (!vm.IsSlTpVisible)
                return;
            // A stop order is based on its trigger and any other order on its price. An order
            // without a price, such as a market order, falls back to the quote.
            var price = request.Type == OrderType.Stop ? request.StopPrice : request.Price;
            if (price == null)
                price = request.Side == OrderSide.Buy ? _lastTick?.BestAskPrice : _lastTick?.BestBidPrice;
            // With no price and no quote, no levels are set.
            if (price == null)
                return;
            var isBuy = request.Side == OrderSide.Buy;
            var stopLevelType = Config.Instance.Trading.StopLevelType;
            request.TakeProfit = StopLossTakeProfit.GetTakeProfitPrice(stopLevelType, vm.TakeProfitValue, _profitConversionRateSubscription, _symbol, isBuy, request.Volume, price.Value);
            request.StopLoss = StopLossTakeProfit.GetStopLossPrice(stopLevelType, vm.StopLossValue, _profitConversionRateSubscription, _symbol, isBuy, request.Volume, price.Value);
        }

        private void SendRequests(Func<RequestResult> send, params NewOrderRequest[] requests)
        {
            _prevReportTime = null;
            // The wait starts before the call. On failure it is ended at once, so the timeout does
            // not fire later.
            IsPendingOperation = true;
            _requests.Clear();
            _requests.AddRange(requests.Where(r => r != null));

            var resultcode = send();
            if (resultcode == RequestResult.Success)
            {
                // After a successful send, the body stays disabled until the result arrives or the
                // timeout enables it again.
                EnableNewOrderBody(false);
            }
            else
            {
                IsPendingOperation = false;
                // Only a no-money-or-no-asset result offers the add-funds button.
                ShowLocalMessageBox(true, resultcode.ToLocalizedString(), resultcode == RequestResult.NoMoneyOrNoAsset);
            }
        }

        /// <summary>
        /// Ladder prices run from the first to the last price. Linear steps are equal; Fibo steps
        /// grow by the golden ratio from the first price on. Each price is rounded to the symbol.
        /// </summary>
        private decimal[] GetLadderPrices()
        {
            var vm = _newOrderBodyViewModel.LadderOrderVm;
            var count = vm.NumberOfOrders;
            // Fewer than two orders, or no symbol, give an empty array.
            if (count < 2 || _symbol == null)
                return new decimal[0];

            var first = vm.FirstPriceValue;
            var last = vm.LastPriceValue;
            var steps = new decimal[count - 1];
            decimal weight = 1, total = 0;
            for (var i = 0; i < steps.Length; i++)
            {
                // Linear weights are all 1. Fibo weights are 1, q, q² and so on, where q is FiboQ,
                // so each step is q times the one before.
                steps[i] = vm.LadderPriceType == LadderPriceType.Fibo ? weight : 1;
                total += steps[i];
                weight *= FiboQ;
            }

            var prices = new decimal[count];
            decimal passed = 0;
            prices[0] = Math.Round(first, _symbol.Precision);
            for (var i = 1; i < count; i++)
            {
                passed += steps[i - 1];
                // Each price is the first price plus the share of weights passed so far. For
                // example, with 4 linear orders from 1.0000 to 1.3000 the weights are 1, 1 and 1
                // out of 3, giving 1.0000, 1.1000, 1.2000 and 1.3000. A last price below the first
                // gives a falling ladder.
                prices[i] = Math.Round(first + (last - first) * passed / total, _symbol.Precision);
            }
            return prices;
        }

        /// <summary>
        /// Ladder volumes in lots, one per price. Flat repeats the volume; arithmetic adds the
        /// scaled size per order and geometric multiplies by it; the reverse kinds count from
        /// the last order back. Each volume is corrected to the trade step.
        /// </summary>
        private decimal[] GetLadderVolumes()
        {
            var vm = _newOrderBodyViewModel.LadderOrderVm;
            // A negative count becomes 0 and gives an empty array.
            var count = Math.Max(vm.NumberOfOrders, 0);
            var baseVolume = vm.OrderVolumeVM.Volume;
            // An unset scale counts as 0. Arithmetic ladders then repeat the base volume, and
            // geometric ones keep the base only for n = 0 and give 0 after it.
            var scale = vm.VolumeScaledSize ?? 0;
            var volumes = new decimal[count];
            for (var i = 0; i < count; i++)
            {
                // The inverted kinds count n from the end: with 3 orders, n runs 2, 1, 0 instead
                // of 0, 1, 2.
                var n = vm.LadderVolumeType == LadderVolumeType.InvertedArithmeticProgression || vm.LadderVolumeType == LadderVolumeType.InvertedGeometricProgression
                    ? count - 1 - i
                    : i;
                decimal volume;
                switch (vm.LadderVolumeType)
                {
                    case LadderVolumeType.ArithmeticProgression:
                    case LadderVolumeType.InvertedArithmeticProgression:
                        // Base 1 with scale 0.5 gives 1, 1.5 and 2 lots, and 2, 1.5 and 1 for the
                        // inverted kind.
                        volume = baseVolume + scale * n;
                        break;
                    case LadderVolumeType.GeometricProgression:
                    case LadderVolumeType.InvertedGeometricProgression:
                        volume = baseVolume;
                        // Base 1 with scale 2 gives 1, 2 and 4 lots, and 4, 2 and 1 for the
                        // inverted kind.
                        for (var k = 0; k < n; k++)
                            volume *= scale;
                        break;
                    default:
                        volume = baseVolume;
                        break;
                }
                // Without a symbol the volume is left as calculated.
                volumes[i] = _symbol != null ? _symbol.GetTradeVolumeCorrected(volume, true) : volume;
            }
            return volumes;
        }

        #endregion
    }
}
