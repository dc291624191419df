/*
 * Displays a depth-of-market ladder for one symbol and turns clicks on it into trade requests.
 * Feed ticks supply best prices and ask/bid levels, which are stored under a lock and then copied
 * on the UI dispatcher into fixed-size row collections, with asks written bottom-up and bids
 * top-down. Order updates keep two dictionaries of resting-order and take-profit volume keyed by
 * order id, and each refresh sums them per price level into the rows. Button clicks and grid
 * double-clicks build trading data and raise OperationSelected for the host. The symbol must be
 * set before any refresh or click, since these paths read its fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.DataModel.Extensions;
using WPFLocalizeExtension.Engine;


namespace ZalraVo.Terminal.AdvancedBook
{
    /// <summary>
    /// Interaction logic for AdvancedBook.xaml
    /// </summary>
    public partial class AdvancedBook : UserControl
    {
        /// <summary>
        /// Sizing constants for InitialControlSize: a fixed allowance for the parts above and below
        /// the grids plus one line height per depth level, capped at a maximum.
        /// </summary>
        private const int LineHeight = 41;
        private const int TopBottomHeight = 187;
        private const int MaxInitHeight = 800;
        private const int InitWidth = 520;


        /// <summary>
        /// One row record per depth level, rebuilt by InitBookDepth. ObservableCollection raises
        /// change notifications when a row is replaced during a refresh.
        /// </summary>
        private readonly ObservableCollection<BookFeedTickRecord> _lastBidTicks =
            new ObservableCollection<BookFeedTickRecord>();

        private readonly ObservableCollection<BookFeedTickRecord> _lastAskTicks =
            new ObservableCollection<BookFeedTickRecord>();

        /// <summary>
        /// Volume of resting limit or stop orders, keyed by order id so that repeated updates for
        /// the same order overwrite the entry rather than add to it.
        /// </summary>
        private readonly Dictionary<long, BookPendingOrder> _pendingOrders =
            new Dictionary<long, BookPendingOrder>();

        /// <summary>
        /// Take-profit volume of open positions, keyed by order id and priced at the position's
        /// take-profit level.
        /// </summary>
        private readonly Dictionary<long, BookPendingOrder> _takeProfitOrders =
            new Dictionary<long, BookPendingOrder>();

        public IList<BookFeedTickRecord> LastBidTicks
        {
            get { return _lastBidTicks; }
        }

        public IList<BookFeedTickRecord> LastAskTicks
        {
            get { return _lastAskTicks; }
        }

        public string SymbolName { get; set; }

        private Symbol _symbol;

        /// <summary>
        /// Latest levels from the feed. Each tick replaces the whole list under _sync, so the
        /// dispatcher refresh never sees a half-updated book.
        /// </summary>
        private List<FeedLevel2> _asks = new List<FeedLevel2>();
        private List<FeedLevel2> _bids = new List<FeedLevel2>();
        /// <summary>
        /// Guards the level lists, the best prices and both order dictionaries. The feed thread and
        /// the dispatcher both lock it.
        /// </summary>
        private object _sync = new object();
        /// <summary>
        /// Best prices are kept separately from the level lists and change only when a tick carries
        /// a value, so a tick without a best price keeps the previous one.
        /// </summary>
        private decimal _bestAsk;
        private decimal _bestBid;

        #region DependencyProperties

        public Symbol Symbol
        {
            get { return _symbol; }
            // Setting the symbol immediately reconfigures the volume spinner, so the value must
            // not be null.
            set
            {
                _symbol = value;
                UpdateNumericUpDownVolume();
            }
        }

        /// <summary>
        /// Sets the spinner's range and step from the symbol's trade volume limits, converted to
        /// lots, and sets the display mask from its precision (precision 2 gives "F2"). The value
        /// is reset to the symbol's default volume, and the lot sizes it outputs are ignored.
        /// </summary>
        private void UpdateNumericUpDownVolume()
        {
            numericUpDownVolume2.MinValue = _symbol.VolumeToLotQty((decimal)_symbol.MinTradeVolume);
            numericUpDownVolume2.MaxValue = _symbol.VolumeToLotQty((decimal)_symbol.MaxTradeVolume);
            numericUpDownVolume2.Increment = _symbol.VolumeToLotQty((decimal)_symbol.TradeAmountStep);
            numericUpDownVolume2.Mask = "F" + _symbol.Precision;
            decimal[] lotSizes;
            numericUpDownVolume2.Value = _symbol.GetDefaultVolumes(out lotSizes);

        }

        private int _bookDepth = 5;
        public int BookDepth
        {
            get { return _bookDepth; }
            // Assigning a depth rebuilds every row, which drops the displayed levels until the
            // next refresh.
            set
            {
                _bookDepth = value;
                InitBookDepth();
            }
        }

        #endregion DependencyProperties

        /// <summary>
        /// Starts with an empty handler, so it can be invoked without a null check even when nobody
        /// subscribes.
        /// </summary>
        public event EventHandler<OperationSelectedEventArgs> OperationSelected =
            delegate (object sender, OperationSelectedEventArgs args) { };


        /// <summary>
        /// Trading is turned on or off only by this call, so it must be repeated whenever the
        /// symbol's trade flag changes.
        /// </summary>
        public void UpdateButtonsState()
        {
            buttonNewOrderBay.IsEnabled = Symbol.IsTradeEnabled;
            buttonNewOrderSell.IsEnabled = Symbol.IsTradeEnabled;
        }

        public Size InitialControlSize
        {
            // Height grows by 41 per level and is capped at 800. Depth 5 gives 187 + 205 = 392,
            // and depth 20 gives 1007, which is capped to 800.
            get { return new Size { Width = InitWidth, Height = Math.Min(TopBottomHeight + BookDepth * LineHeight, MaxInitHeight) }; }
        }

        public AdvancedBook(string symbolName, Symbol sp, int bookDepth)
        {
            // The generated controls must exist before Symbol is set, because the Symbol setter
            // writes to the volume spinner.
            InitializeComponent();
            SymbolName = symbolName;
            Symbol = sp;
            // The depth is assigned after the symbol, and the rows it creates are blank until the
            // first quote refresh.
            BookDepth = bookDepth;
            UpdateButtonsState();
        }

        /// <summary>
        /// Seeds the ladder with a known tick so it does not open empty.
        /// </summary>
        public AdvancedBook(string symbolName, Symbol sp, int bookDepth, FeedTick lastTick)
            : this(symbolName, sp, bookDepth)
        {
            UpdateQuotes(lastTick);
        }

        #region InitControl

        /// <summary>
        /// Fills both collections with exactly _bookDepth blank records. The refresh indexes into
        /// them by position, so their count must match the depth.
        /// </summary>
        private void InitBookDepth()
        {
            _lastBidTicks.Clear();
            _lastAskTicks.Clear();
            for (int i = 0; i < _bookDepth; i++)
            {
                _lastAskTicks.Add(new BookFeedTickRecord());
                _lastBidTicks.Add(new BookFeedTickRecord());
            }
        }

        public void UpdateQuotes(FeedTick tick)
        {
            // Ticks for other symbols are ignored, which lets one feed handler broadcast to
            // several books.
            if (tick == null || tick.Symbol != _symbol.UniqueName)
                return;

            lock (_sync)
            {
                if (tick.BestAskPrice.HasValue)
                    _bestAsk = tick.BestAskPrice.Value;
                if (tick.BestBidPrice.HasValue)
                    _bestBid = tick.BestBidPrice.Value;
                _asks = tick.GetAsks();
                _bids = tick.GetBids();
            }

            // The refresh runs later on the dispatcher and rereads the shared fields under the
            // lock, so several ticks may be merged into a single redraw.
            UpdateQuotes();
        }

        /// <summary>
        /// Remembers the price the user selected so the selection can follow that price across
        /// refreshes. -1 means nothing is selected.
        /// </summary>
        private decimal _selectedPrice = -1;
        private int _selectedAskRow = -1;
        private int _selectedBidRow = -1;

        private void UpdateQuotes()
        {
            // Runs on the UI thread because it writes to data grids and buttons, while ticks can
            // arrive from other threads.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (_sync)
                {
                    // The row indices are cleared before the grids are unselected. Selection
                    // events raised during the refresh then see a value of -1, and the stored
                    // price is kept.
                    _selectedAskRow = -1;
                    _selectedBidRow = -1;
                    // Asks are written from the last row upward. With depth 5, _asks[0] goes to
                    // row 4 and _asks[4] to row 0, so the first ask entry sits at the bottom of
                    // the ask grid.
                    var i = _bookDepth - 1;

                    dgAskQuotes.UnselectAllCells();
                    dgBidQuotes.UnselectAllCells();

                    for (int j = 0; j < _bookDepth; j++)
                    {
                        #region ASKS

                        if (_asks != null && j < _asks.Count)
                        {
                            var item = _asks[j];
                            var price = item.Price;

                            var tick = _lastAskTicks[i - j];
                            tick.Init(item, _symbol);
                            // The row index is stored before SelectedIndex is set, so the
                            // SelectionChanged handler sees a row other than -1 and leaves
                            // _selectedPrice unchanged.
                            if (price == _selectedPrice)
                            {
                                _selectedAskRow = i - j;
                                dgAskQuotes.SelectedIndex = _selectedAskRow;
                            }
                            // An ask row shows resting sell limits and buy-side position
                            // take-profits at that exact price. The sums are converted to lots and
                            // shown blank when zero.
                            var pendingOrderSell = GetAmountOfPendingOrders(OrderType.Limit, OrderSide.Sell, price);
                            var pendingOrderBuy = GetAmountOfTakeProfitOrders(OrderType.Position, OrderSide.Buy, price);

                            tick.PendingBuyAmount = pendingOrderBuy != 0 ? pendingOrderBuy.ToString(CultureInfo.InvariantCulture) : string.Empty;
                            tick.PendingSellAmount = pendingOrderSell != 0 ? pendingOrderSell.ToString(CultureInfo.InvariantCulture) : string.Empty;
                        }
                        else
                            _lastAskTicks[i - j] = new BookFeedTickRecord();
                        #endregion ASKS

                        #region BIDS

                        if (_bids != null && j < _bids.Count)
                        {
                            var item = _bids[j];
                            var price = item.Price;

                            // Bids map straight to rows, so _bids[j] goes to row j and the first
                            // bid entry sits at the top.
                            var tick = _lastBidTicks[j];
                            tick.Init(item, _symbol);
                            if (price == _selectedPrice)
                            {
                                _selectedBidRow = j;
                                dgBidQuotes.SelectedIndex = _selectedBidRow;
                            }
                            // A bid row shows resting buy limits and sell-side position
                            // take-profits at that price, which mirrors the ask side.
                            var pendingOrderBuy = GetAmountOfPendingOrders(OrderType.Limit, OrderSide.Buy, price);
                            var pendingOrderSell = GetAmountOfTakeProfitOrders(OrderType.Position, OrderSide.Sell, price);

                            tick.PendingBuyAmount = pendingOrderBuy != 0 ? pendingOrderBuy.ToString(CultureInfo.InvariantCulture) : string.Empty;
                            tick.PendingSellAmount = pendingOrderSell != 0 ? pendingOrderSell.ToString(CultureInfo.InvariantCulture) : string.Empty;
                        }
                        else
                            _lastBidTicks[j] = new BookFeedTickRecord();
                        #endregion BIDS
                    }

                    // Each button label is the localized side word followed by the first level's
                    // price in the symbol's price format. With no levels on a side, that button
                    // keeps its previous label.
                    if (_bids != null && _bids.Any())
                        buttonNewOrderSell.Content = LocalizeDictionary.GetLocalizedString("Strings", "sell")
                            + " "
                            + _bids.First().Price.ToString(_symbol.PriceFormat, CultureInfo.InvariantCulture);

                    if (_asks != null && _asks.Any())
                        buttonNewOrderBay.Content = LocalizeDictionary.GetLocalizedString("Strings", "buy")
                           + " "
                           + _asks.First().Price.ToString(_symbol.PriceFormat, CultureInfo.InvariantCulture);
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Every login notification clears the book, whatever its arguments.
        /// </summary>
        public void OnController_LogInNotification(object sender, LogInNotificationEventArgs logInNotificationEventArgs)
        {
            Reset();
        }

        /// <summary>
        /// use it when logout occured or when you want to reset it
        /// </summary>
        private void Reset()
        {
            // Runs on the dispatcher, like the refresh, because it rebuilds the rows and relabels
            // the buttons. The order dictionaries are not cleared.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _bestAsk = default(decimal);
                _bestBid = default(decimal);
                _selectedPrice = -1;
                _selectedAskRow = -1;
                _selectedBidRow = -1;
                InitBookDepth();
                var btnBookBuy = LocalizeDictionary.GetLocalizedString("Strings", "sell");
                var btnBookSell = LocalizeDictionary.GetLocalizedString("Strings", "buy");
                buttonNewOrderSell.Content = btnBookBuy;
                buttonNewOrderBay.Content = btnBookSell;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        #endregion END

        #region HandleEvents

        public void UpdatePendingOrders(ExecutionReport execReport)
        {
        }

        /// <summary>
        /// A lot-size change reconfigures the spinner, which also resets its value to the default,
        /// and then redraws the amounts shown in lots.
        /// </summary>
        public void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            UpdateNumericUpDownVolume();
            UpdateQuotes();
        }


        /// <summary>
        /// Add and Change events insert or update orders, and Remove events drop them. A null entry
        /// ends the loop at once, and the redraw at the end is then skipped.
        /// </summary>
        public void OnTradingOrdersUpdate(List<ItemsUpdatedEventArgs<Order>> lstArgs)
        {
            foreach (var args in lstArgs)
            {
                if (args == null)
                {
                    return;
                }
                switch (args.Action)
                {
                    case UpdateAction.Add:
                    case UpdateAction.Change:
                        foreach (var order in args.NewItems)
                            SetPendingOrder(order);
                        break;
                    case UpdateAction.Remove:
                        foreach (var order in args.OldItems)
                            RemovePendingOrder(order);
                        break;
                }
            }

            // The per-order updates are queued on the dispatcher ahead of this refresh, so with
            // equal priority they are applied before it runs.
            UpdateQuotes();
        }

        public void RemovePendingOrder(Order order)
        {
            // Market orders and orders without a price are never stored, so they are ignored here
            // as well.
            if (order == null || order.Symbol?.UniqueName != _symbol.UniqueName || order.Type == OrderType.Market || order.Price == null)
                return;

            // Removal takes the same path as insertion, on the dispatcher under _sync, so it is
            // ordered with respect to both updates and refreshes.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (_sync)
                {
                    lock (_pendingOrders)
                    {
                        if (_pendingOrders.ContainsKey(order.OrderId))
                        {
                            _pendingOrders.Remove(order.OrderId);
                        }
                    }
                    lock (_takeProfitOrders)
                    {
                        if (_takeProfitOrders.ContainsKey(order.OrderId))
                        {
                            _takeProfitOrders.Remove(order.OrderId);
                        }
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        public void SetPendingOrder(Order order)
        {
            // This guard does not check for null, unlike RemovePendingOrder, so callers must pass
            // a non-null order.
            if (order.Symbol?.UniqueName != _symbol.UniqueName || order.Type == OrderType.Market || order.Price == null)
                return;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (_sync)
                {
                    if (order.IsPending)
                    {
                        if (order.Status == OrderStatus.New || order.Status == OrderStatus.PendingCancel)
                        {
                            lock (_pendingOrders)
                            {
                                // Only the visible part of an iceberg order counts. An amount of
                                // 10 with a maximum visible volume of 3 adds 3 to its level.
                                var volume = order.MaxVisibleVolume != null ? Math.Min((decimal)order.MaxVisibleVolume, order.Amount) : order.Amount;
                                if (_pendingOrders.ContainsKey(order.OrderId))
                                {
                                    var pendingOrder = _pendingOrders[order.OrderId];
                                    pendingOrder.Price = (decimal)order.Price;
                                    pendingOrder.Volume = volume;
                                }
                                else
                                    _pendingOrders[order.OrderId] = new BookPendingOrder
                                    {
                                        OrderID = order.OrderId,
                                        Price = (decimal)order.Price,
                                        Volume = volume,
                                        Type = order.Type,
                                        Side = order.Side,
                                    };
                            }
                        }
                    }

                    if (order.IsPending)
                    {
                        // Orders in a final status leave the resting list.
                        if (order.Status == OrderStatus.Filled || order.Status == OrderStatus.Canceled || order.Status == OrderStatus.Rejected)
                        {
                            lock (_pendingOrders)
                            {
                                if (_pendingOrders.ContainsKey(order.OrderId))
                                {
                                    _pendingOrders.Remove(order.OrderId);
                                }
                            }
                        }
                    }

                    // Once an order has become a position it no longer rests at its entry price,
                    // so any resting entry for it is dropped.
                    if (order.Type == OrderType.Position)
                    {
                        lock (_pendingOrders)
                        {
                            if (_pendingOrders.ContainsKey(order.OrderId))
                            {
                                _pendingOrders.Remove(order.OrderId);
                            }
                        }
                    }

                    if (order.IsPosition)
                    {
                        if (order.Status == OrderStatus.New || order.Status == OrderStatus.PendingCancel)
                        {
                            lock (_takeProfitOrders)
                            {
                                if (_takeProfitOrders.ContainsKey(order.OrderId))
                                {
                                    var takeProfitOrder = _takeProfitOrders[order.OrderId];
                                    // A position without a take-profit is stored at price 0, so it
                                    // can only be counted on a level whose price is 0.
                                    takeProfitOrder.Price = order.TakeProfit ?? 0;
                                    takeProfitOrder.Volume = order.Amount;
                                }
                                else
                                    _takeProfitOrders[order.OrderId] = new BookPendingOrder
                                    {
                                        OrderID = order.OrderId,
                                        Price = order.TakeProfit ?? 0,
                                        Volume = order.Amount,
                                        Type = order.Type,
                                        Side = order.Side,
                                    };
                            }
                        }
                    }

                    if (order.IsPosition)
                    {
                        if (order.Status == OrderStatus.Filled || order.Status == OrderStatus.Canceled || order.Status == OrderStatus.Rejected)
                        {
                            lock (_takeProfitOrders)
                            {
                                if (_takeProfitOrders.ContainsKey(order.OrderId))
                                {
                                    _takeProfitOrders.Remove(order.OrderId);
                                }
                            }
                        }
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Each order is queued on the dispatcher separately. Nothing is redrawn until the next
        /// UpdateQuotes.
        /// </summary>
        public void SetPendingOrders(IEnumerable<Order> orders)
        {
            foreach (var order in orders)
            {
                SetPendingOrder(order);
            }
        }

        /// <summary>
        /// Sums the matching volumes by exact price equality and converts the total to lots. The
        /// callers hold _sync, which keeps the dictionary stable while it is enumerated.
        /// </summary>
        private decimal GetAmountOfPendingOrders(OrderType type, OrderSide side, decimal price)
        {
            decimal result = 0.0m;

            result = _pendingOrders
                .Where(item => item.Value.Type == type && item.Value.Side == side && item.Value.Price == price)
                .Sum(selected => selected.Value.Volume);

            result = _symbol.VolumeToLotQty(result);
            return result;
        }

        private decimal GetAmountOfTakeProfitOrders(OrderType type, OrderSide side, decimal price)
        {
            decimal result = 0.0m;

            result = _takeProfitOrders
                .Where(item => item.Value.Type == type && item.Value.Side == side && item.Value.Price == price)
                .Sum(selected => selected.Value.Volume);

            result = _symbol.VolumeToLotQty(result);
            return result;
        }

        #endregion END

        #region Events

        /// <summary>
        /// Scrolls to the vertical middle. A scrollable height of 400 gives an offset of 200.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            gridScroller.ScrollToVerticalOffset(gridScroller.ScrollableHeight / 2);
        }

        private void buttonNewOrderSell_Click(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;
            // A single click and a double click raise separate events with opposite flags, so the
            // host can decide which gesture places the trade.
            OnSellClick(true, false);
        }

        private void buttonNewOrderSell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!IsLoaded)
                return;
            OnSellClick(false, true);
        }

        private void OnSellClick(bool isOneClick, bool isDoubleClick)
        {
            var price = 0.0m;

            // The best bid is read under the lock because the feed thread writes it.
            lock (_sync)
                price = _bestBid;

            // The spinner holds lots, and the trading data needs volume in the symbol's own units.
            var amount = _symbol.LotQtyToVolume(numericUpDownVolume2.Value);

            // A sell at market uses the best bid as its reference price, and the buy path uses the
            // best ask.
            var tradingData = new BookTradingData(OrderType.Market, OrderSide.Sell,
                _symbol.UniqueName, amount, price);

            var args = new OperationSelectedEventArgs(BookOperation.Trade, tradingData, isOneClick, isDoubleClick);
            if (CorrectArgs(args))
                OperationSelected(this, args);
        }

        private void buttonNewOrderBuy_Click(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;
            OnBuy(true, false);

        }

        private void buttonNewOrderBuy_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!IsLoaded)
                return;
            OnBuy(false, true);
        }

        private void OnBuy(bool isOneClick, bool isDoubleClick)
        {
            var price = 0.0m;

            lock (_sync)
                price = _bestAsk;

            var amount = _symbol.LotQtyToVolume(numericUpDownVolume2.Value);
            var tradingData = new BookTradingData(OrderType.Market, OrderSide.Buy,
                _symbol.UniqueName, amount, price);

            var args = new OperationSelectedEventArgs(BookOperation.Trade, tradingData, isOneClick, isDoubleClick);
            if (CorrectArgs(args))
                OperationSelected(this, args);
        }

        private void dataGrid1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!IsLoaded)
                return;

            // Column position decides the order kind. On the ask grid, columns left of index 2
            // give a buy stop, columns right of it give a sell limit, and index 2 keeps a market
            // buy.
            if (dgAskQuotes.CurrentColumn == null)
                return;

            var currentColumnDisplayIndex = dgAskQuotes.CurrentColumn.DisplayIndex;

            var uiItem = dgAskQuotes.SelectedItem as BookFeedTickRecord;
            if (uiItem == null)
                return;

            // The price comes from the clicked row's level. A blank row created for a missing
            // level would need a Level2 object here.
            var price = uiItem.Level2.Price;
            var amount = _symbol.LotQtyToVolume(numericUpDownVolume2.Value);

            OrderType type = OrderType.Market;
            OrderSide side = OrderSide.Buy;

            if (currentColumnDisplayIndex < 2)
            {
                type = OrderType.Stop;
                side = OrderSide.Buy;
            }
            else if (currentColumnDisplayIndex > 2)
            {
                type = OrderType.Limit;
                side = OrderSide.Sell;
            }

            var tradingData = new BookTradingData(type, side, _symbol.UniqueName, amount, price);

            // Grid double-clicks set both the one-click and the double-click flags.
            var args = new OperationSelectedEventArgs(BookOperation.Trade, tradingData, true, true);
            if (CorrectArgs(args))
                OperationSelected(this, args);
        }

        private bool CorrectArgs(OperationSelectedEventArgs args)
        {
            // A request goes out only when it has trading data with a non-empty symbol name.
            return args != null && args.TradingData != null && !string.IsNullOrEmpty(args.TradingData.Symbol);
        }

        private void dataGrid2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!IsLoaded)
                return;

            if (dgBidQuotes.CurrentColumn == null)
                return;

            var currentColumnDisplayIndex = dgBidQuotes.CurrentColumn.DisplayIndex;

            var uiItem = dgBidQuotes.SelectedItem as BookFeedTickRecord;
            if (uiItem == null)
                return;

            var price = uiItem.Level2.Price;
            var amount = _symbol.LotQtyToVolume(numericUpDownVolume2.Value);

            OrderType type = OrderType.Market;
            OrderSide side = (OrderSide.Sell);

            // The bid grid mirrors the ask grid. Columns left of index 2 give a buy limit, columns
            // right of it give a sell stop, and index 2 keeps a market sell.
            if (currentColumnDisplayIndex < 2)
            {
                type = OrderType.Limit;
                side = OrderSide.Buy;
            }
            else if (currentColumnDisplayIndex > 2)
            {
                type = OrderType.Stop;
                side = OrderSide.Sell;
            }

            var tradingData = new BookTradingData(type, side, _symbol.UniqueName, amount, price);

            var args = new OperationSelectedEventArgs(BookOperation.Trade, tradingData, true, true);
            if (CorrectArgs(args))
                OperationSelected(this, args);
        }

        private void dgAskQuotes_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;

            // Losing focus clears the highlighted row but keeps _selectedPrice, so the next
            // refresh selects that price again.
            _selectedAskRow = -1;
            dgAskQuotes.SelectedIndex = -1;
        }

        private void dgBidQuotes_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;

            _selectedBidRow = -1;
            dgBidQuotes.SelectedIndex = -1;
        }

        private void dgAskQuotes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsLoaded)
                return;

            // Only a selection made by the user is captured, meaning one made while the stored row
            // is -1. Selections made by the refresh set the row first and are skipped.
            if (_selectedAskRow == -1 && dgAskQuotes.SelectedIndex != -1)
            {
                _selectedAskRow = dgAskQuotes.SelectedIndex;
                var uiItem = dgAskQuotes.SelectedItem as BookFeedTickRecord;
                _selectedPrice = uiItem.Level2.Price;
            }
        }

        private void dgBidQuotes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsLoaded)
                return;

            if (_selectedBidRow == -1 && dgBidQuotes.SelectedIndex != -1)
            {
                _selectedBidRow = dgBidQuotes.SelectedIndex;
                var uiItem = dgBidQuotes.SelectedItem as BookFeedTickRecord;
                _selectedPrice = uiItem.Level2.Price;
            }
        }

        #endregion

        /// <summary>
        /// Builds a tab title such as "ABC, " followed by the localized depth-of-market word.
        /// </summary>
        public static string GetHeaderBySymbolName(string symbolName)
        {
            return string.Format("{0}, {1}", symbolName, LocalizeDictionary.GetLocalizedString("Strings", "depthOfMarket"));
        }
    }
}
