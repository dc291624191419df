/*
 * Shows a time-and-sales list for one symbol: a market feed of recent ticks, or the account's own
 * trades over the last three months. History requests go to the controller; their callbacks check
 * request ids under a lock, then sort ticks by time and hand list changes to the UI dispatcher.
 * Live quotes arrive through OnTick and are appended after the last item. A dispatcher timer asks
 * for the ticks since the newest history tick, or a fresh snapshot. Config events keep the
 * histogram, item limit and volume display in step, and UnsubscribeEvents must be called to detach
 * from the controller and drop the timer.
 */
using Infragistics.Collections;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.TnSDialog.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using System.Text;
using System.Threading.Tasks;
using System.Globalization;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog
{
    /// <summary>
    /// Keeps two lists and points the base Items at one of them, chosen by IsMyTrades, so trimming,
    /// max-volume and selection always work on the list being shown.
    /// </summary>
    public class TnSViewModel : CollectionViewModelBase<TnSItem>, IClipboardSupportable, IQuoteSubscriber
    {
        #region Fields

        /// <summary>
        /// Serializes the two history callbacks, which may arrive off the UI thread, so their
        /// request-id checks and resets do not interleave.
        /// </summary>
        private readonly object _dataReceivedLock = new object();
        private readonly IController _controller;
        private TnSItem _lastTick;
        private bool _isDataLoading;
        private bool _isMyDataLoading;
        /// <summary>
        /// Id of the pending count-based history request; -1 means none is pending or its response
        /// has been handled.
        /// </summary>
        private long _lastRequestId = -1;
        /// <summary>
        /// Id of the pending period request; -1 means none. Starting a count-based request sets it
        /// to -1 so a late period response is ignored.
        /// </summary>
        private long _lastPeriodRequestId = -1;
        private ICommand _copySelectionToClipboardCommand;
        private ICommand _refreshCommand;
        private DispatcherTimer _refreshTimer;
        /// <summary>
        /// Bounds of the last period request, read by DeleteNotHistoryItems. The start is the later
        /// time and the end the earlier one, matching the timer's call.
        /// </summary>
        private DateTime? _historyTicksStartTime;
        private DateTime? _historyTicksEndTime;
        private bool _showHistogram;
        private bool _isHistogramAlignedToRight;
        private int _maxItemsCount;
        private bool _showAsset2Volume;
        /// <summary>
        /// Market ticks, oldest first. Live ticks are compared against the last entry, so this
        /// order must hold.
        /// </summary>
        private ObservableCollectionExtended<TnSItem> _allItems = new ObservableCollectionExtended<TnSItem>();
        /// <summary>
        /// The account's own trades, filled by ProcessHistoryTransactions.
        /// </summary>
        private ObservableCollectionExtended<TnSItem> _myItems = new ObservableCollectionExtended<TnSItem>();
        private string _displaySymbolName;
        private bool _isDisplayNameEmpty;
        private const string defaultVolumeFormat = "0.#####";
        private const string defaultPriceFormat = "0.#####";
        private const int defaultVolumePrecision = 5;
        private const int defaultPricePrecision = 5;
        /// <summary>
        /// True once the account's trades have been loaded, which lets live trade transactions be
        /// appended and keeps GetMyTradesData from reloading unless forced.
        /// </summary>
        private bool _isMyItemsLoaded;
        private GetHistoryBySymbolCallBackHandler GetHistoryBySymbolCallBack;

        #endregion

        #region Constructor

        public TnSViewModel(IController controller, string uniqueSymbolName, string displaySymbolName, bool isDisplayNameEmpty, GetHistoryBySymbolCallBackHandler getHistoryBySymbolCallBack)
        {
            _controller = controller;
            _displaySymbolName = displaySymbolName;
            _isDisplayNameEmpty = isDisplayNameEmpty;
            UniqueSymbolName = uniqueSymbolName;
            GetHistoryBySymbolCallBack = getHistoryBySymbolCallBack;

            // Binds Items before any request so that later trims and max-volume scans have a list.
            // Setting UniqueSymbolName above has already subscribed to quotes.
            SetItems();
            ResetRequestIds();
            Init();
            // The timer is only created here, and it first runs when RestartTimer is called, for
            // example after a history response.
            InitializeTimer();
        }

        #endregion

        #region Timer Ticks

        /// <summary>
        /// Used to refresh the data in every few seconds while the user is opening TnS tab window in the terminal(or toolwindow)
        /// </summary>
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            // Skips the poll while a request is in flight but still restarts the timer, so polling
            // resumes later.
            if (!IsDataLoading)
            {
                DateTime? tickTime = null;
                if (_allItems != null && _allItems.Count > 0)
                {
                    // Only history ticks count here; live ticks added by OnTick are ignored when
                    // finding where the last history response ended.
                    if (_allItems.Where(item => item.IsHistoryTick).Any())
                        tickTime = _allItems.Where(item => item.IsHistoryTick).Max(item => item.Time);
                }

                // With history present, asks for the range from now back to 1 ms after the newest
                // history tick, so that tick is not fetched again. For example, if the newest
                // history tick is 10:00:05.000, the range ends at 10:00:05.001. Without history, a
                // full snapshot reload is done.
                if (tickTime != null)
                    GetHistoryByPeriod(DateTime.UtcNow, tickTime.Value.AddMilliseconds(1));
                else
                    GetHistoryBySnapshot();
            }

            RestartTimer();
        }

        #endregion

        #region Setting Config Change

        /// <summary>
        /// If user change the config by settings:
        /// </summary>
        private void OnTnSSettingsChanged(object sender, EventArgs eventArgs)
        {
            // Uses the public setters, unlike Init, so bindings are notified and a changed item
            // limit triggers a reload or trim.
            ShowHistogram = Config.Instance.Trading.TnsHistogramMode != TnsHistogramMode.None;
            IsHistogramAlignedToRight = Config.Instance.Trading.TnsHistogramMode == TnsHistogramMode.AlignedToRight;
            MaxItemsCount = Config.Instance.Trading.MaxTnSItemsCount;
            ShowAsset2Volume = Config.Instance.Trading.ShowTnSAsset2Volume;
        }

        #endregion

        #region Properties

        public int MaxItemsCount
        {
            get => _maxItemsCount;
            set
            {
                // The early return keeps an unchanged limit from triggering a reload.
                if (_maxItemsCount == value)
                    return;

                var prevMaxItemsCount = _maxItemsCount;
                _maxItemsCount = value;

                // A larger limit needs older ticks, so history is requested again. A smaller one
                // only drops the oldest items from the shown list: going from 500 to 200 with 500
                // items shown removes the first 300.
                if (_maxItemsCount > prevMaxItemsCount)
                    GetHistoryBySnapshot();
                else
                    DeleteExtraItems(_maxItemsCount);
            }
        }

        public bool ShowHistogram
        {
            get => _showHistogram;
            set
            {
                if (_showHistogram == value)
                    return;

                _showHistogram = value;
                RaisePropertyChanged(nameof(ShowHistogram));
            }
        }

        public bool IsHistogramAlignedToRight
        {
            get => _isHistogramAlignedToRight;
            set
            {
                if (_isHistogramAlignedToRight == value)
                    return;

                _isHistogramAlignedToRight = value;
                RaisePropertyChanged(nameof(IsHistogramAlignedToRight));
            }
        }

        public event Action<bool> ShowAsset2VolumeChanged;

        public bool ShowAsset2Volume
        {
            get => _showAsset2Volume;
            set
            {
                if (_showAsset2Volume == value)
                    return;

                _showAsset2Volume = value;
                RaisePropertyChanged(nameof(ShowAsset2Volume));
                // Fires the event after the property notification, passing the new value to
                // listeners that adjust columns in code.
                ShowAsset2VolumeChanged?.Invoke(_showAsset2Volume);
            }
        }

        public string UniqueSymbolName
        {
            get => _symbolName;
            // Each assignment looks up the symbol again and re-subscribes quotes through
            // LastSymbolName, even if the name is unchanged.
            set
            {
                _symbolName = value;
                _symbol = _controller.GetSymbolsDataStorage().Get(_symbolName);
                LastSymbolName = _controller.GetLastSymbolName(_symbolName, false);

                // Keeps the given display name when the symbol is unknown to storage.
                if (_symbol != null)
                    _displaySymbolName = _symbol.DisplayName;

                UpdateSymbolProperties();
            }
        }

        private void UpdateSymbolProperties()
        {
            RaisePropertyChanged(nameof(Symbol));
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(PriceFormat));
            RaisePropertyChanged(nameof(TnsToolTipRows));
        }

        public string DisplaySymbolName => _displaySymbolName;

        private string _symbolName;
        private Symbol _symbol;

        /// <summary>
        /// Retries the storage lookup on each read while the symbol is still unknown, so it
        /// resolves once the symbol list arrives.
        /// </summary>
        public Symbol Symbol
        {
            get
            {
                if (_symbol == null)
                    _symbol = _controller.GetSymbolsDataStorage().Get(_symbolName);

                return _symbol;
            }
        }

        public string Title => $"{_displaySymbolName ?? UniqueSymbolName}, {LocalizeDictionary.GetLocalizedString("Strings", "tns")}";
        public bool IsSnapshotArrived => _lastTick != null;
        /// <summary>
        /// Reads the my-trades flag in my-trades mode and the market flag otherwise, but the setter
        /// always writes the market flag.
        /// </summary>
        public bool IsDataLoading
        {
            get => IsMyTrades ? _isMyDataLoading : _isDataLoading;
            set
            {
                _isDataLoading = value;
                RaisePropertyChanged("IsDataLoading");
            }
        }
        public bool IsMyDataLoading
        {
            get => _isMyDataLoading;
            set
            {
                _isMyDataLoading = value;
                RaisePropertyChanged("IsMyDataLoading");
                RaisePropertyChanged("IsDataLoading");
            }
        }

        /// <summary>
        /// True in my-trades mode or when the account's trades were loaded earlier, even if the
        /// market list is now shown.
        /// </summary>
        public bool IsMyTradesCanBeUpdated => IsMyTrades || _isMyItemsLoaded;

        public string PriceFormat => Symbol?.PriceFormat ?? defaultPriceFormat;

        private string _lastSymbolName = string.Empty;
        /// <summary>
        /// Setting this moves the quote subscription: it unsubscribes the old name and subscribes
        /// the new one, skipping empty names on either side.
        /// </summary>
        private string LastSymbolName
        {
            get => _lastSymbolName;
            set
            {
                if (!string.IsNullOrEmpty(_lastSymbolName))
                    _controller.UnsubscribeOfQuotes(_lastSymbolName, this);
                _lastSymbolName = value;

                if (!string.IsNullOrEmpty(_lastSymbolName))
                    _controller.SubscribeToQuotes(_lastSymbolName, new ModuleQuoteSubscribeRequest(this, 1, true)
                    {
                        ModuleName = ModuleNameEnum.TnS
                    });
            }
        }

        private Dictionary<string, string> _tnsToolTipRows;
        /// <summary>
        /// Rebuilt on every read from the current selection, and empty when nothing is selected.
        /// The volume average is rounded to the symbol's volume precision before formatting; for
        /// example, 2.123456 with precision 5 becomes 2.12346.
        /// </summary>
        public Dictionary<string, string> TnsToolTipRows
        {
            get
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                    return new Dictionary<string, string>();

                GetTooltipValues(out decimal totalVolume, out decimal averageVolume, out decimal averagePrice);

                var roundedVolume = Math.Round(averageVolume, Symbol?.VolumePrecision() ?? defaultVolumePrecision);
                _tnsToolTipRows = new Dictionary<string, string>()
                {
                    { LocalizeDictionary.GetLocalizedString("Strings", "tradesCount"), SelectedItems.Count.ToString() },
                    { LocalizeDictionary.GetLocalizedString("Strings", "totalVolumeTraded"), Symbol != null ? Symbol.VolumeToLotQtyFormatString(totalVolume) : totalVolume.ToString(defaultVolumeFormat, CultureInfo.InvariantCulture) },
                    { LocalizeDictionary.GetLocalizedString("Strings", "averagePrice"), averagePrice.ToString(PriceFormat, CultureInfo.InvariantCulture) },
                    { LocalizeDictionary.GetLocalizedString("Strings", "averageVolumeTraded"), Symbol != null ? Symbol.VolumeToLotQtyFormatString(roundedVolume) : roundedVolume.ToString(defaultVolumeFormat, CultureInfo.InvariantCulture) }
                };

                return _tnsToolTipRows;
            }
        }

        /// <summary>
        /// Sums volume and price times volume over the selected items. For example, items at price
        /// 10 with volume 2 and price 12 with volume 3 give a total volume of 5, a price-volume sum
        /// of 56 and an average volume of 2.5. The average price comes from GetVwap using those
        /// sums.
        /// </summary>
        private void GetTooltipValues(out decimal totalVolume, out decimal averageVolume, out decimal averagePrice)
        {
            totalVolume = averageVolume = averagePrice = decimal.Zero;
            decimal totalPriceVolume = 0;
            foreach (var item in SelectedItems)
            {
                totalVolume += (decimal)item.Volume;
                totalPriceVolume += item.Price * (decimal)item.Volume;
            }
            // The count check keeps the division and the VWAP call from running on an empty
            // selection, leaving all three results at zero.
            if (SelectedItems.Count > 0)
            {
                averagePrice = CalculationExtensions.GetVwap(totalPriceVolume, totalVolume, Symbol?.Precision ?? defaultPricePrecision, false);
                averageVolume = totalVolume / SelectedItems.Count;
            }
        }

        #endregion

        #region Commands

        public ICommand CopySelectionToClipboardCommand
        {
            get
            {
                if (_copySelectionToClipboardCommand == null)
                    _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
                return _copySelectionToClipboardCommand;
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                if (_refreshCommand == null)
                    _refreshCommand = new DelegateCommand(OnRefreshCommand);
                return _refreshCommand;
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Writes backing fields directly so the MaxItemsCount setter's reload or trim does not run
        /// during construction.
        /// </summary>
        private void Init()
        {
            _showHistogram = Config.Instance.Trading.TnsHistogramMode != TnsHistogramMode.None;
            _isHistogramAlignedToRight = Config.Instance.Trading.TnsHistogramMode == TnsHistogramMode.AlignedToRight;
            _maxItemsCount = Config.Instance.Trading.MaxTnSItemsCount;
            _showAsset2Volume = Config.Instance.Trading.ShowTnSAsset2Volume;
            SubscribeToEvents();

            GetHistoryBySnapshot(); //it should be after subscribe to events
        }

        /// <summary>
        /// With isForce set, the account's trades are reloaded even if already loaded. The market
        /// history is requested in either mode.
        /// </summary>
        private void GetData(bool isForce = false)
        {
            if (IsMyTrades)
                GetMyTradesData(isForce);

            GetHistoryBySnapshot();
        }

        #endregion

        #region Update(generic part)

        /// <summary>
        /// Refreshes only the list being shown and does nothing while that list is loading. A
        /// my-trades refresh is always forced.
        /// </summary>
        private void OnRefreshCommand()
        {
            if (IsMyTrades)
            {
                if (!IsMyDataLoading)
                    GetMyTradesData(true);
            }
            else if (!IsDataLoading)
                GetHistoryBySnapshot();
        }

        /// <summary>
        /// Takes the latest snapshot tick as the anchor and requests MaxItemsCount ticks ending 1
        /// ms after it. With no snapshot, nothing is requested and OnTick starts the history once a
        /// quote arrives.
        /// </summary>
        private void GetHistoryBySnapshot()
        {
            var tick = GetSnapshot();
            SetLastTick(tick);

            if (IsSnapshotArrived)
                GetHistoryByNumber(_lastTick.Time.AddMilliseconds(1));
        }

        public EasyTick GetSnapshot() => _controller.GetSnapshot(LastSymbolName);

        /// <summary>
        /// Only the first item a tick expands to is kept as the reference for IsSnapshotArrived and
        /// request anchors.
        /// </summary>
        private void SetLastTick(FeedTick tick)
        {
            _lastTick = tick.ToTnsItems().FirstOrDefault();
        }

        private void SetLastTick(EasyTick tick)
        {
            _lastTick = tick.ToTnsItems().FirstOrDefault();
        }

        /// <summary>
        /// Passes the item limit negated as the count. Clearing the period id makes any period
        /// response already in flight be dropped.
        /// </summary>
        public void GetHistoryByNumber(DateTime endTime)
        {
            IsDataLoading = true;
            _lastRequestId = _controller.RequestTicksHistory(LastSymbolName, endTime, -MaxItemsCount, OnDataByNumberReceived);
            _lastPeriodRequestId = -1;
        }

        /// <summary>
        /// Unlike GetHistoryByNumber, this does not set IsDataLoading, so the timer can keep
        /// polling.
        /// </summary>
        public void GetHistoryByPeriod(DateTime startTime, DateTime endTime)
        {
            _historyTicksStartTime = startTime;
            _historyTicksEndTime = endTime;
            _lastPeriodRequestId = _controller.RequestTicksHistory(LastSymbolName, startTime, endTime, OnDataByPeriodReceived);
        }

        private void OnDataByPeriodReceived(long requestid, System.Collections.IEnumerable data)
        {
            lock (_dataReceivedLock)
            {
                // Handles only the latest period request, and only when no count-based reload is
                // pending. Otherwise the reload's result would be mixed with a partial range.
                if (_lastPeriodRequestId == requestid &&
                    _lastRequestId == -1) //if the new history have been requested, doesn't process period requests with id
                {
                    _lastPeriodRequestId = -1;

                    if (data is List<EasyTick> ticks && ticks.Count > 0)
                    {
                        // Sorts oldest first so that the last tick becomes the new anchor and
                        // AddHistoryTicks keeps the newest ones.
                        ticks.Sort(Comparison);

                        // Removes live items inside the fetched range before adding the range's
                        // history ticks, so a trade seen both live and in history is not shown
                        // twice.
                        DeleteNotHistoryItems();
                        AddHistoryTicks(ticks, MaxItemsCount);
                        DeleteExtraItems(MaxItemsCount);

                        RaisePropertyChanged(nameof(Items));
                        SetLastTick(ticks.Last());
                    }
                }

                // Runs even when the response is stale or empty, keeping polling alive.
                RestartTimer();
            }
        }

        private void OnDataByNumberReceived(long requestid, System.Collections.IEnumerable data)
        {
            lock (_dataReceivedLock)
            {
                // A response for an older request, such as one made before a symbol change, is
                // ignored apart from the timer restart.
                if (_lastRequestId == requestid)
                {
                    _lastPeriodRequestId = -1;
                    _lastRequestId = -1;
                    IsDataLoading = true;
                    if (data is List<EasyTick> ticks && ticks.Count > 0)
                    {
                        ticks.Sort(Comparison);

                        // A count-based response replaces the whole market list rather than
                        // merging with it.
                        TnsLogicOnClearItems();
                        AddHistoryTicks(ticks, MaxItemsCount);
                        DeleteExtraItems(MaxItemsCount);

                        RaisePropertyChanged(nameof(Items));
                        SetLastTick(ticks.Last());
                    }
                    IsDataLoading = false;
                }

                RestartTimer();
            }
        }

        public void OnTick(FeedTick tick)
        {
            // Quotes for any other subscribed name are ignored; the subscription uses
            // LastSymbolName, not UniqueSymbolName.
            if (tick == null || tick.Symbol != LastSymbolName)
                return;

            if (IsSnapshotArrived)
            {
                // Adds the tick only if it is newer than the last list item, so ticks already
                // covered by history are not added again.
                if (IsReallyNewTick(tick))
                {
                    AddArrivedTick(tick);
                    DeleteExtraItems(MaxItemsCount);
                    RaisePropertyChanged(nameof(Items));
                }
            }
            else
            {
                // With no snapshot yet, the first quote serves as the anchor for loading history
                // up to just after it.
                GetHistoryByNumber(tick.Time.AddMilliseconds(1));
            }

            // Runs in both cases, so the next poll or request is anchored on the latest quote.
            SetLastTick(tick);
        }

        private bool IsReallyNewTick(FeedTick tick)
        {
            try
            {
                var lastTnsItem = _allItems.LastOrDefault();

                // A tick with the same time as the last item is treated as a duplicate and
                // dropped.
                if (lastTnsItem != null && tick.Time <= lastTnsItem.Time)
                    return false;

                return true;
            }
            catch
            {
                // A failure while reading the list, such as a concurrent change off the UI thread,
                // counts as a new tick so it is not lost.
                return true;
            }
        }

        /// <summary>
        /// Reacts to a new symbol list by clearing the list, resolving the symbol again,
        /// re-subscribing quotes and reloading history.
        /// </summary>
        private void OnSymbolsUpdated(SymbolListReport symbolsListReport)
        {
            if (symbolsListReport?.Symbols == null)
                return;

            ResetItems();
            var symbol = _controller.GetSymbolsDataStorage().Get(UniqueSymbolName);
            // When no separate display name was given, the stored name may be a display name; it
            // is matched against the new list and replaced by the unique name.
            if (symbol == null && _isDisplayNameEmpty)
            {
                symbol = symbolsListReport?.Symbols?.FirstOrDefault(s => s.DisplayName == UniqueSymbolName);
                if (symbol != null)
                    UniqueSymbolName = symbol.UniqueName;
            }
            _symbol = _controller.GetSymbolsDataStorage().Get(_symbolName);
            LastSymbolName = _controller.GetLastSymbolName(_symbolName, false);

            if (_symbol != null)
                _displaySymbolName = _symbol.DisplayName;

            UpdateSymbolProperties();
            GetHistoryBySnapshot();
        }

        #endregion

        #region Events(supporting)

        /// <summary>
        /// Deregisters trade-transaction updates before the name changes, because that call uses
        /// the current UniqueSymbolName. Request ids are then reset so responses for the old symbol
        /// are dropped.
        /// </summary>
        public void ChangeSymbol(string uniqueSymbolName)
        {
            RemoveTnsSymbolToHaveTradeTransactionsUpdate();
            UniqueSymbolName = uniqueSymbolName;
            ResetRequestIds();
            ResetItems();
            GetData();
            RestartTimer();
        }

        private void ResetRequestIds()
        {
            _lastRequestId = -1;
            _lastPeriodRequestId = -1;
        }

        private void ResetItems()
        {
            TnsLogicOnClearItems();
            RaisePropertyChanged(nameof(Items));
        }

        /// <summary>
        /// Queues the additions on the UI dispatcher and returns before they run. Only the last
        /// maxCount ticks are added: with 1200 sorted ticks and a limit of 1000, indexes 200 to
        /// 1199 are used. Each tick may add more than one item.
        /// </summary>
        private void AddHistoryTicks(List<EasyTick> ticks, int maxCount)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                int startIndex = ticks.Count > maxCount ? ticks.Count - maxCount : 0;

                for (int i = startIndex; i < ticks.Count; i++)
                {
                    var tick = ticks[i];
                    AddTnsItems(tick.ToTnsItems());
                }
            });
        }

        private void AddArrivedTick(FeedTick tick)
        {
            Application.Current.Dispatcher.BeginInvoke(() => AddTnsItems(tick.ToTnsItems()));
        }

        /// <summary>
        /// Recomputes the histogram maximum after each batch so bars stay scaled.
        /// </summary>
        private void AddTnsItems(IEnumerable<TnSItem> tnsItems)
        {
            foreach (var tnsItem in tnsItems)
                _allItems.Add(tnsItem);

            UpdateMaxVolume();
        }

        /// <summary>
        /// Calls from other threads are re-posted to the dispatcher and return at once. It removes
        /// only live items whose time lies between the request's end (older) and start (newer)
        /// bounds, walking backwards so removals do not shift unvisited indexes.
        /// </summary>
        private void DeleteNotHistoryItems()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(DeleteNotHistoryItems));
                return;
            }

            if (_historyTicksStartTime != null && _historyTicksEndTime != null)
            {
                for (int i = _allItems.Count - 1; i >= 0; i--)
                {
                    var tnsItem = _allItems[i];
                    if (!tnsItem.IsHistoryTick && tnsItem.Time <= _historyTicksStartTime && tnsItem.Time >= _historyTicksEndTime)
                        _allItems.Remove(tnsItem);
                }

                UpdateMaxVolume();
            }
        }

        /// <summary>
        /// Trims the shown list, whichever of the two it is, from the front, so the oldest entries
        /// go first.
        /// </summary>
        private void DeleteExtraItems(int maxItemsCount)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new Action<int>(DeleteExtraItems), maxItemsCount);
                return;
            }

            while (Items.Count > maxItemsCount)
                Items.RemoveAt(0);

            UpdateMaxVolume();
        }

        /// <summary>
        /// Besides clearing the market list, marks the account's trades as not loaded and not
        /// loading, so the next my-trades request reloads them. The my-trades list itself is not
        /// cleared here.
        /// </summary>
        private void TnsLogicOnClearItems()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke((Action)TnsLogicOnClearItems);
                return;
            }
            _allItems.Clear();
            _isMyItemsLoaded = false;
            IsMyDataLoading = false;

            UpdateMaxVolume();
        }

        /// <summary>
        /// Orders ticks by ascending time, with equal times counting as equal.
        /// </summary>
        private int Comparison(EasyTick tick1, EasyTick tick2)
        {
            if (tick1.Time < tick2.Time)
                return -1;

            if (tick1.Time > tick2.Time)
                return 1;
            else
                return 0;
        }

        #region MaxVolume
        private double _maxVolume;
        /// <summary>
        /// Largest volume in the shown list, used to scale the histogram. Notifies only when the
        /// value changes.
        /// </summary>
        public double MaxVolume
        {
            get => _maxVolume;
            set
            {
                if (_maxVolume != value)
                {
                    _maxVolume = value;
                    RaisePropertyChanged("MaxVolume");
                }
            }
        }
        #endregion

        /// <summary>
        /// An empty list gives 0.
        /// </summary>
        private void UpdateMaxVolume()
        {
            double maxVolume = 0;
            foreach (var item in Items)
            {
                if (item.Volume > maxVolume)
                    maxVolume = item.Volume;
            }
            MaxVolume = maxVolume;
        }

        #endregion

        #region Refresh Timer

        private void InitializeTimer()
        {
            _refreshTimer = new DispatcherTimer();
            // The poll interval is read from config once, when the timer is created.
            _refreshTimer.Interval = TimeSpan.FromSeconds(Config.Instance.Trading.RequestTnsTicksIntervalInSec);
            // Removing the handler before adding it keeps it from being attached twice.
            _refreshTimer.Tick -= OnRefreshTimerTick;
            _refreshTimer.Tick += OnRefreshTimerTick;
        }

        /// <summary>
        /// Stopping and starting again delays the next tick by a full interval from now, so polls
        /// do not overlap recent responses.
        /// </summary>
        private void RestartTimer()
        {
            if (_refreshTimer == null)
                return;

            _refreshTimer.Stop();
            _refreshTimer.Start();
        }

        private void ResetTimer()
        {
            if (_refreshTimer != null)
            {
                _refreshTimer.Stop();
                _refreshTimer.Tick -= OnRefreshTimerTick;
                // The timer is stopped and dropped; RestartTimer does nothing once it is gone.
                _refreshTimer = null;
            }
        }

        #endregion

        #region Events Subscription/Unsubscription

        /// <summary>
        /// Refreshes volume text on both lists, since the hidden list must be right when shown
        /// again, then re-raises the tooltip and symbol so bound formats update.
        /// </summary>
        private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                foreach (var item in _allItems)
                    item?.UpdateVolume();

                foreach (var item in _myItems)
                    item?.UpdateVolume();

                RaisePropertyChanged(nameof(TnsToolTipRows));
                RaisePropertyChanged(nameof(Symbol));
            });
        }

        private void OnLanguageChanged(object sender, EventArgs eventArgs)
        {
            Application.Current?.Dispatcher?.BeginInvoke(() => RaisePropertyChanged(nameof(Title)));
        }

        /// <summary>
        /// Reloads only when this symbol is among those affected by the split, forcing a fresh
        /// my-trades load as well.
        /// </summary>
        private void OnSplitEvent(Split split)
        {
            Application.Current?.Dispatcher?.BeginInvoke(() =>
            {
                var affectedSymbols = split.GetAffectedQHSymbols();
                if (affectedSymbols != null && affectedSymbols.Contains(UniqueSymbolName))
                    GetData(true);
            });
        }

        /// <summary>
        /// Each subscription here has a matching removal in UnsubscribeEvents, which must be kept
        /// in step.
        /// </summary>
        private void SubscribeToEvents()
        {
            _controller.SubscribeOnSymbolsUpdate(OnSymbolsUpdated);
            _controller.SubscribeOnTnSSettingsChanged(OnTnSSettingsChanged);
            _controller.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
            _controller.SubscribeOnTradeTransactions(OnTradeTransactionsUpdated);
            _controller.SubscribeOnSplitEvent(OnSplitEvent);
            _controller.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Also drops the quote subscription and the history callback, and stops the timer so no
        /// further polling happens.
        /// </summary>
        public void UnsubscribeEvents()
        {
            RemoveTnsSymbolToHaveTradeTransactionsUpdate();
            _controller.UnsubscribeOfQuotes(LastSymbolName, this);
            _controller.UnsubscribeOnSymbolsUpdate(OnSymbolsUpdated);
            _controller.UnsubscribeOnTnSSettingsChanged(OnTnSSettingsChanged);
            _controller.UnsubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
            _controller.UnsubscribeOnTradeTransactions(OnTradeTransactionsUpdated);
            _controller.UnsubscribeOnSplitEvent(OnSplitEvent);
            _controller.LanguageChanged -= OnLanguageChanged;
            GetHistoryBySymbolCallBack = null;

            ResetTimer();
        }

        private void RemoveTnsSymbolToHaveTradeTransactionsUpdate()
        {
            var skipCanceledOrders = Config.Instance.ToolBox.History.Filter.IsSubscribeToNotifications;
            _controller.RemoveTnsSymbolToHaveTradeTransactionsUpdate(UniqueSymbolName, skipCanceledOrders);
        }
        #endregion

        /// <summary>
        /// Rebuilds the selection tooltip when the selection changes.
        /// </summary>
        protected override void SelectionChanged()
        {
            RaisePropertyChanged(nameof(TnsToolTipRows));
        }

        #region OperationHandlers

        /// <summary>
        /// Clipboard errors are swallowed so a failed copy leaves the view running.
        /// </summary>
        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                Clipboard.SetText(ToClipboardString());
            }
            catch { /*ignored*/ }
        }

        #endregion

        #region IsMyTrades

        public event Action ItemSourceChanged;
        private bool _isMyTrades;
        /// <summary>
        /// Switching swaps Items and raises IsDataLoading, since its getter depends on the mode.
        /// </summary>
        public bool IsMyTrades
        {
            get => _isMyTrades;
            set
            {
                if (_isMyTrades != value)
                {
                    _isMyTrades = value;
                    SetItems();
                    RaisePropertyChanged(nameof(IsMyTrades));
                    RaisePropertyChanged(nameof(IsDataLoading));
                }
            }
        }

        /// <summary>
        /// Does nothing if Items already points at the wanted list. Entering my-trades mode starts
        /// a load, and either switch raises ItemSourceChanged so the view can rebind.
        /// </summary>
        private void SetItems()
        {
            if (IsMyTrades)
            {
                if (Items != _myItems)
                {
                    Items = _myItems;
                    GetMyTradesData();
                    ItemSourceChanged?.Invoke();
                }
            }
            else
            {
                if (Items != _allItems)
                {
                    Items = _allItems;
                    ItemSourceChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Three months back from now in the configured trade time kind; used as the cut-off both
        /// on load and for live additions.
        /// </summary>
        public static DateTime MyTradesFromTime => TimeCommon.Now(Config.Instance.Trading.TradeTimeKind).AddMonths(-3);
        /// <summary>
        /// Returns at once if already loaded (unless forced), already loading, or the symbol is
        /// unknown. Registers the symbol for live trade-transaction updates before loading.
        /// </summary>
        private async void GetMyTradesData(bool isForce = false)
        {
            var symbol = _controller.GetSymbolsDataStorage().Get(UniqueSymbolName);
            if ((!isForce && _isMyItemsLoaded) || IsMyDataLoading || symbol == null)
                return;

            _myItems.Clear();
            IsMyDataLoading = true;
            _controller.AddTnsSymbolToHaveTradeTransactionsUpdate(UniqueSymbolName);

            bool isSuccess = false;
            var tradeHistory = new List<TradeTransaction>();

            // A forced load skips the history callback and goes straight to the controller's trade
            // list.
            if (!isForce)
            {
                tradeHistory = await Task.Run(() => GetHistoryBySymbolCallBack.Invoke(UniqueSymbolName, out isSuccess));
            }

            var fromTime = MyTradesFromTime;
            // Falls back to the controller when the callback reports failure or was skipped. A
            // failed fetch leaves an empty list.
            if (!isSuccess)
            {
                bool skipCanceled = Config.Instance.ToolBox.History.Filter.SkipCanceledOrders;

                try
                {
                    tradeHistory = await Task.Run(() => _controller.GetTradeTransactions(fromTime, skipCanceled)).ConfigureAwait(true);
                }
                catch (Exception)
                {
                    tradeHistory = new List<TradeTransaction>();
                }
            }

            // Clears and rebuilds the list on the UI context the await returned to, then marks the
            // load finished.
            ProcessHistoryTransactions(tradeHistory, fromTime, true);
            IsMyDataLoading = false;
        }

        /// <summary>
        /// Adds transactions for this symbol filled or closed on or after fromTime. With no account
        /// info or another accounting type, nothing is added.
        /// </summary>
        public void ProcessHistoryTransactions(IEnumerable<TradeTransaction> transactions, DateTime fromTime, bool isClear = false)
        {
            if (isClear)
                _myItems.Clear();

            bool treatAsNettingAccount = false;
            bool treatAsOtcAccount = false;
            bool treatAsCashAccount = false;

            var acc = _controller?.GetAccountInfo();
            if (acc != null)
            {
                // The Cash and Otc flags are set from the matching accounting type and passed to
                // ToTnsItem in that order.
                treatAsNettingAccount = acc.AccountingType == AccountingType.Net;
                treatAsOtcAccount = acc.AccountingType == AccountingType.Otc;
                treatAsCashAccount = acc.AccountingType == AccountingType.Cash;
            }

            foreach (var t in transactions)
            {
                if (t != null && t.SymbolName == UniqueSymbolName)
                {
                    if (t.FillTime >= fromTime || t.PositionClosed >= fromTime)
                    {
                        // Netting accounts show both opened and closed positions. Cash and OTC
                        // accounts show only opened ones.
                        if ((treatAsNettingAccount && (t.Type == TradeTransactionType.PositionOpened || t.Type == TradeTransactionType.PositionClosed)) ||
                            ((treatAsCashAccount || treatAsOtcAccount) && t.Type == TradeTransactionType.PositionOpened))
                        {
                            _myItems.Add(t.ToTnsItem(true, treatAsNettingAccount, treatAsOtcAccount, treatAsCashAccount));
                        }
                    }
                }
            }
            // Marks the list loaded even if nothing matched, so live transactions are appended
            // from now on.
            _isMyItemsLoaded = true;
            DeleteExtraItems(MaxItemsCount);
        }

        /// <summary>
        /// Re-posts itself to the UI thread, since it changes the my-trades list.
        /// </summary>
        private void OnTradeTransactionsUpdated(TradeTransactionUpdatedEventArgs e)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new Action<TradeTransactionUpdatedEventArgs>(OnTradeTransactionsUpdated), e);
                return;
            }

            // Ignores updates until the account's trades have been requested, and handles only
            // added transactions, one at a time, without clearing.
            if (IsMyDataLoading || _isMyItemsLoaded)
            {
                if (e?.Transaction != null && e.Action == UpdateAction.Add)
                    ProcessHistoryTransactions(new List<TradeTransaction>() { e.Transaction }, MyTradesFromTime);
            }
        }

        #endregion

        #region Clipboard

        /// <summary>
        /// Builds one tab-separated line per selected item: time, price, volume and, if shown, the
        /// second-asset volume. An empty selection gives an empty string.
        /// </summary>
        public string ToClipboardString()
        {
            var clipboardString = new StringBuilder();
            if (SelectedItems.Count > 0)
            {
                foreach (var item in SelectedItems)
                {
                    clipboardString.AppendFormat("{0}",
                        item.Time.ToString(Config.Instance.Window.DateTimeFormat));
                    clipboardString.AppendFormat("\t{0}",
                        item.Price.ToString(PriceFormat, CultureInfo.InvariantCulture));
                    clipboardString.AppendFormat("\t{0}", Symbol?.VolumeToLotQtyFormatString(item.Volume) ?? item.Volume.ToString(defaultVolumeFormat, CultureInfo.InvariantCulture));
                    if (ShowAsset2Volume)
                        clipboardString.AppendFormat("\t{0}", Symbol?.VolumeYToLotQtyInDecimal(item.Asset2Volume, item.Side == PriceType.Ask ? OrderSide.Sell : OrderSide.Buy) ?? item.Asset2Volume);

                    clipboardString.AppendLine();
                }
            }

            return clipboardString.ToString();
        }

        #endregion
    }
}
