/*
 * Keeps a chart's bar cache for one main symbol in step with history requests and live bar and
 * tick updates, and can overlay trade volumes taken from a second symbol's bars.
 * InitialDataRequest either asks for history at once, or, when online with bar generation, clears
 * the cache and waits until the first live bar gives the request its anchor time.
 * InitialDataReceived merges the bars and positions the chart, then may request the second symbol
 * over the same span before FinishInitialDataRequest replays any scroll-back request queued
 * meanwhile. BigRangeRequestId holds the id of the outstanding history request, and -1 means none
 * is pending. Live updates go to _source when online; otherwise they go to the small
 * _lastValueSource buffer, which is merged in once history reaches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart.API;


namespace ZalraVo.Terminal.PagesCollection.CacheControllers
{
    public class NevronHistoryStockController : HistoryCacheController<EasyPairBar>, IBarSubscriber
    {
        /// <summary>
        /// Comparer passed to every merge of fetched or buffered bars into _source.
        /// </summary>
        private static readonly EasyPairBarComparer _ebComparer = EasyPairBarComparer.Instance;
        private const int _defaultCandleCountAtScreen = 1920;

        private readonly IStockChart _stockChart;
        /// <summary>
        /// True from construction until FinishInitialDataRequest. While set, DataRequest queues
        /// requests instead of sending them, and trade-volume requests are refused.
        /// </summary>
        private bool _isInitialDataLoading;
        private int _quoteDepth = 1;
        /// <summary>
        /// Together with _quoteDepth, lets ChangeSubscriptionDepth act only on a real change. While
        /// true, bar closes no longer overwrite the best ask and bid.
        /// </summary>
        private bool _isQuoteSubscriptionExists = false;
        private VolumeByLastSymbolInfo _volumesByLast;
        private readonly BarPeriod _period;
        /// <summary>
        /// Holds live bars that arrive while offline. TryToGoOnline merges them into _source once
        /// the history has caught up with them.
        /// </summary>
        private CacheItemsArray<EasyPairBar> _lastValueSource;
        /// <summary>
        /// Set only in online mode: the initial request waits here until OnBar receives the first
        /// live bar and can anchor the history request on it.
        /// </summary>
        private QueryByNumber _initialRequest;
        /// <summary>
        /// Deferred request from the chart during initial loading. Repeated requests keep the first
        /// From and the smallest Number; for example, -50 then -120 leave Number at -120.
        /// </summary>
        private QueryByNumber _nextRequest;
        internal event Action<bool> OnlineModeChanged;
        /// <summary>
        /// Starts at the default 0, so DataRequest sends nothing until ClearStorage or a completion
        /// handler sets it to -1.
        /// </summary>
        public long BigRangeRequestId { get; private set; }
        public override bool IsOnline {
            get { return base.IsOnline; }
            set
            {
                base.IsOnline = value;
                // Going online clears the offline buffer, because online updates are written
                // straight into _source.
                if (value && _lastValueSource != null)
                    _lastValueSource.Clear();
            }
        }
        /// <summary>
        /// NaN until the first tick or bar sets them. Ticks always update them; bar closes update
        /// them only while no quote subscription exists.
        /// </summary>
        private double _bestAsk;
        private double _bestBid;

        public double GetBestAsk()
        {
            return _bestAsk;
        }

        public double GetBestBid()
        {
            return _bestBid;
        }

        protected override void On_source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { }

        /// <summary>
        /// Unsubscribes from bars of both the main and the volume symbol in a single call. It then
        /// detaches the chart handlers and drops the cache references. After this, OnBar, OnTick
        /// and InitialDataReceived see a null _source and return early.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (_feeding != null)
            {
                List<string> symbols = new List<string>();
                if (!string.IsNullOrEmpty(_symbol))
                    symbols.Add(_symbol);
                if (_volumesByLast != null && !string.IsNullOrEmpty(_volumesByLast.SymbolName))
                    symbols.Add(_volumesByLast.SymbolName);
                if (symbols.Count > 0)
                    _feeding.UnsubscribeOfBars(symbols, this);
            }

            if (_stockChart != null)
            {
                _stockChart.NeedToReceiveData -= DataRequest;
                _stockChart.TradeVolumeVisibilityChanged -= StockChartOnTradeVolumeVisibilityChanged;
                _volumesByLast.Reset();
                _source = null;
                _lastValueSource = null;
                _bestAsk = _bestBid = Double.NaN;
            }
        }

        /// <summary>
        /// Bar generation counts as enabled when the chart has no stock data model.
        /// </summary>
        private bool IsEnableBarGeneration => _stockChart?.StockDataMdl == null || _stockChart.StockDataMdl.IsEnableBarGeneration;

        /// <summary>
        /// The count is capped by the configured chart maximum. In online mode with bar generation,
        /// nothing is requested yet: the request is parked for OnBar. Otherwise history is
        /// requested immediately. The main-symbol bar subscription is made in both cases.
        /// </summary>
        public void InitialDataRequest(DateTime from, int count, bool isOnlineMode)
        {
            count = Math.Min(count, Config.Instance.Chart.MaxBarsInChart);
            ShowWaitImage(_source, _stockChart, from);
            IsOnline = isOnlineMode;
            if (isOnlineMode && IsEnableBarGeneration)
            {
                ClearStorage();
                _initialRequest = new QueryByNumber { From = @from, Number = count };
            }
            else
                InitialBarRangeRequest(from, count);
            InitBarSubscriptionByMainSymbol();
        }

        /// <summary>
        /// Also marks no history request as pending, so a later DataRequest is free to send.
        /// </summary>
        private void ClearStorage()
        {
            BigRangeRequestId = -1;
            _initialRequest = null;
            _source.Clear();
        }

        private void InitialBarRangeRequest(DateTime from, int count)
        {
            // The count is passed negated, the same sign that DataRequest queues during initial
            // loading. The reply arrives at InitialDataReceived.
            BigRangeRequestId = _feedDataCtl.RequestPairBarsHistory(_symbol, _period, from, -count, InitialDataReceived);
        }

        private void InitialDataReceived(long id, IEnumerable array)
        {
            // Reset has cleared _source, so a late reply is dropped.
            if (_source == null)
                return;
            BigRangeRequestId = -1;
            DisableWaitImage();

            if (array is IEnumerable<EasyPairBar> pairBar && pairBar.Any())
                MergeArray(pairBar);

            // The scroll flag and position come from the base class. If the flag is set, the chart
            // is centred on the stored date; otherwise it is filled up to the auto-scroll
            // position.
            if (scrollOnReadyFlag)
            {
                scrollOnReadyFlag = false;
                var scrollOnReadyDateTime = (DateTime)scrollOnReadyPosition;
                _stockChart?.MakeDateByCenter(scrollOnReadyDateTime);
            }
            else
            {
                _stockChart?.FillChartWithDataTillAutoScrollPos();
            }

            _stockChart?.RefreshChartCtrl();
            _stockChart?.OnBarsLoaded(true);
            
            // If no trade-volume request is sent, loading finishes here. Otherwise
            // FinishInitialDataRequest runs when that reply arrives.
            if (!InitialDataRequestBy_L_Symbol())
                FinishInitialDataRequest();
        }

        /// <summary>
        /// Returns true only when a request for the volume symbol was actually sent.
        /// </summary>
        private bool InitialDataRequestBy_L_Symbol()
        {
            if (_source == null || _source.Count < 1 || !_volumesByLast.CanRequest)
                return false;
            InitBarSubscriptionByLastSymbol();
            try
            {
                var startTime = new DateTime(_source.First().Time);
                var endTime = new DateTime(_source.Last().Time);
                // Moves the end one period past the last cached bar so that the last bar falls
                // inside the requested range.
                endTime = BarPerodOperations.DateAdd(_period, endTime, 1);
                _stockChart.Annotations.AddSmallWaitImage(ContentAlignment.BottomLeft);
                BigRangeRequestId = _feedDataCtl.RequestPairBarsHistory(_volumesByLast.SymbolName, _period,
                    startTime, endTime, InitialDataReceivedBy_L_Symbol);
                return true;
            }
            catch
            {
            }

            return false;
        }

        private void InitialDataReceivedBy_L_Symbol(long id, IEnumerable array)
        {
            BigRangeRequestId = -1;
            DisableWaitImage();

            // Old volumes are wiped only when the reply carries bars. An empty reply leaves the
            // existing volumes in place.
            ClearePreviousTradeVolumesIfInputHasData(array, _source);
            UpdateTradeVolumes(array, _source);

            FinishInitialDataRequest();
        }

        private void FinishInitialDataRequest()
        {
            DisableWaitImage();
            // The flag is cleared before CheckNextRequest, so the replayed DataRequest sends its
            // request instead of queueing it again.
            _isInitialDataLoading = false;
            BigRangeRequestId = -1;
            CheckNextRequest();
        }

        private void DisableWaitImage()
        {
            if (_stockChart != null && _stockChart.Annotations != null)
            {
                _stockChart.Annotations.RemoveMainWaitImage();
                _stockChart.Annotations.RemoveSmallWaitImage();
                _stockChart.RefreshChartCtrl();
            }
        }

        /// <summary>
        /// Handler for the chart's NeedToReceiveData event. During initial loading, only negative
        /// counts are kept; positive ones are dropped. After loading, a request is sent only while
        /// no other history request is pending, and any other call is ignored.
        /// </summary>
        private void DataRequest(DateTime from, int num)
        {
            if (_isInitialDataLoading)
            {
                if (num < 0)
                {
                    if (_nextRequest == null)
                        _nextRequest = new QueryByNumber { From = from, Number = num };
                    else
                        _nextRequest.Number = Math.Min(_nextRequest.Number, num);
                }
            }
            else
                if (BigRangeRequestId < 0)
                {
                    ShowWaitImage(_source, _stockChart, from);
                    BigRangeRequestId = _feedDataCtl.RequestPairBarsHistory(_symbol, _period, from, num, DataReceived);
                }
        }

        /// <summary>
        /// An empty cache shows the main wait image. A cache with two or more bars shows a small
        /// image: on the right when `from` is at or after the last cached bar, otherwise on the
        /// left. A single cached bar shows no image.
        /// </summary>
        private static void ShowWaitImage(CacheItemsArray<EasyPairBar> source, IStockChart stockChart, DateTime from)
        {
            if (source == null || source.Count == 0)
            {
                if (stockChart != null)
                    stockChart.Annotations.AddMainWaitImage();
            }
            else
                if (source.Count > 1)
                {
                    var alignment = from.Ticks >= source.LastValue.Time
                        ? ContentAlignment.TopRight
                        : ContentAlignment.TopLeft;
                    if (stockChart != null)
                        stockChart.Annotations.AddSmallWaitImage(alignment);
                }
        }

        private void DataReceived(long id, IEnumerable array)
        {
            BigRangeRequestId = -1;
            DisableWaitImage();
            // Anything that is not a sequence of EasyPairBar is treated as no data.
            var inputData = array is IEnumerable<EasyPairBar> data
                ? data 
                : null;
            if (inputData != null && inputData.Count() != 0)
            {
                MergeArray(inputData);
            }

            _stockChart?.OnBarsLoaded(true);

            // Trade volumes are requested only for the span this reply covered.
            RequestDataBy_L_Symbol(inputData);
        }

        private void CheckNextRequest()
        {
            if (_nextRequest != null)
            {
                DataRequest(_nextRequest.From, _nextRequest.Number);
                // Cleared after dispatch. DataRequest never re-queues here, because loading has
                // already ended.
                _nextRequest = null;
            }
        }

        /// <summary>
        /// Returns false, with both dates set to today, for null or empty input. Otherwise it scans
        /// every bar, since the input is not assumed to be sorted.
        /// </summary>
        private static bool GetMinMaxTimeFromEnumerable(IEnumerable<EasyPairBar> bars, out DateTime minDate, out DateTime maxDate)
        {
            minDate = DateTime.Today;
            maxDate = DateTime.Today;
            if (bars == null || bars.Count() < 1)
                return false;
            long minLong = bars.First().Time, maxLong = bars.First().Time;
            foreach (var bar in bars)
            {
                if (maxLong < bar.Time)
                    maxLong = bar.Time;
                if (minLong > bar.Time)
                    minLong = bar.Time;
            }
            minDate = new DateTime(minLong);
            maxDate = new DateTime(maxLong);
            return true;
        }

        /// <summary>
        /// Appends when the cache is empty or the incoming bars start after the first cached bar.
        /// Otherwise it inserts them at the start. For example, with the cache starting at 10:00,
        /// bars starting at 09:00 are inserted in front. Only the append path tries to go online,
        /// because only newer data can reach the buffered live bars.
        /// </summary>
        private void MergeArray(IEnumerable<EasyPairBar> bars)
        {
            if (_source == null || bars == null)
                return;
            if (bars.Any())
            {
                if (_source.Count == 0 || _source.First().Time < bars.First().Time)
                {
                    _source.AddRangeAndMerge(bars, _ebComparer);
                    TryToGoOnline();
                }
                else
                    _source.InsertAtStartRangeAndMerge2(bars, _ebComparer);
            }
        }

        private void TryToGoOnline()
        {
            // The buffer is merged only when the last history bar is at or after the first
            // buffered live bar, so no gap remains between them.
            if (!IsOnline && _lastValueSource != null && _lastValueSource.Count > 0 && _source != null && _source.Count > 0 && _source.Last().Time >= _lastValueSource[0].Time)
            {
                // The buffer's write lock is held for the whole merge.
                _lastValueSource.WriteLock();
                _source.AddRangeAndMerge(_lastValueSource, _ebComparer);
                _lastValueSource.WriteUnlock();
                // Only raises the event here; IsOnline itself is not set.
                if (OnlineModeChanged != null)
                    OnlineModeChanged(true);
            }
        }

        public void OnBar(PairBarUpdate update)
        {
            try
            {
                // Also ignores updates that arrive after Reset or before the chart has a data
                // model.
                if (_source == null || _stockChart?.StockDataMdl == null || update?.PairBar == null)
                    return;

                if (IsOnline)
                {
                    if (_initialRequest != null)
                    {
                        // ClearStorage nulls _initialRequest, so a local copy is kept. The live
                        // bar is then stored, and its time anchors the history request. If no
                        // usable time exists yet, the request is put back to wait for the next
                        // bar.
                        var initialRequest = _initialRequest;
                        ClearStorage();
                        UpdateSource(update.Symbol, update.PairBar, _source);
                        if (initialRequest != null)
                        {
                            var lastBarTime = GetLastBarTime();
                            if (lastBarTime != null)
                                InitialBarRangeRequest((DateTime)lastBarTime, initialRequest.Number);
                            else
                                _initialRequest = initialRequest;
                        }
                    }
                    else
                        UpdateSource(update.Symbol, update.PairBar, _source);
                }
                else if (_lastValueSource != null && _period != BarPeriod.UNDEF)
                {
                    // While offline, bars feed only the buffer and the chart's last-value display,
                    // not the cached history.
                    UpdateSource(update.Symbol, update.PairBar, _lastValueSource);
                    if (_stockChart != null && _lastValueSource.Count > 0)
                        _stockChart.UpdateLastValue(_lastValueSource[_lastValueSource.Count - 1]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null for an empty cache, for a bar time equal to DateTime.MinValue, or on any
        /// exception.
        /// </summary>
        private DateTime? GetLastBarTime()
        {
            try
            {
                if (_source != null && _source.Count != 0)
                {
                    DateTime lastBarTime = new DateTime(_source.Last().Time);
                    if (lastBarTime > DateTime.MinValue)
                        return lastBarTime;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// For the main symbol, a bar newer than the last cached one is appended. Otherwise it
        /// updates the matching bar among at most the last seven entries; older bars are ignored.
        /// For example, with Count 10 it checks indices 9 down to 3. For the volume symbol, only
        /// the trade volume of a matching recent bar is updated, and nothing is ever appended.
        /// </summary>
        private void UpdateSource(string symbol, EasyPairBar pairBar, CacheItemsArray<EasyPairBar> source)
        {
            if (_symbol == symbol)
            {
                if (!_isQuoteSubscriptionExists)
                {
                    // A close of zero is treated as missing and keeps the previous price.
                    if (pairBar.AskBar != null && pairBar.AskBar.Close != default(double))
                    {
                        _bestAsk = pairBar.AskBar.Close;
                    }
                    if (pairBar.BidBar != null && pairBar.BidBar.Close != default(double))
                    {
                        _bestBid = pairBar.BidBar.Close;
                    }
                }

                if (source.Count == 0 || pairBar.Time > source[source.Count - 1].Time)
                    source.Add(pairBar);
                else
                    for (int i = source.Count - 1; i >= source.Count - 7; i--)
                        if (i >= 0 && source[i].Time == pairBar.Time)
                        {
                            source[i] = source[i].UpdatePairdBarWithPairBar(pairBar);
                            break;
                        }
            }
            else if (_volumesByLast != null && _volumesByLast.SymbolName == symbol)
            {
                for (int i = source.Count - 1; i >= source.Count - 7; i--)
                {
                    if (i >= 0 && source[i].Time == pairBar.Time)
                    {
                        source[i] = source[i].UpdatePairdBarTradeVolume(pairBar);
                        break;
                    }
                }
            }
        }

        public override void OnTick(FeedTick feedTick)
        {
            try
            {
                // Ticks for other symbols are ignored. Only the main symbol moves best prices and
                // the last tick.
                if (feedTick.Symbol != _symbol || _source == null || _stockChart?.StockDataMdl == null)
                    return;
                if (feedTick.BestAskPrice.HasValue)
                {
                    _bestAsk = (double)feedTick.BestAskPrice.Value;
                }
                if (feedTick.BestBidPrice.HasValue)
                {
                    _bestBid = (double)feedTick.BestBidPrice.Value;
                }
                _stockChart.StockDataMdl.OctMdl?.UpdateLastTick(feedTick);
                if (IsOnline)
                    UpdateSource(feedTick, _source);
                else if (_lastValueSource != null && _period != BarPeriod.UNDEF)
                {
                    UpdateSource(feedTick, _lastValueSource);
                    if (_stockChart != null && _lastValueSource.Count > 0)
                        _stockChart.UpdateLastValue(_lastValueSource[_lastValueSource.Count - 1]);
                }
                // Without bar generation, the chart is flagged to redraw on every tick.
                if (!_stockChart.StockDataMdl.IsEnableBarGeneration)
                    _stockChart.DataMdl.NeedToUpdateChart = true;
            }
            catch
            {
            }
        }

        private void UpdateSource(FeedTick feedTick, CacheItemsArray<EasyPairBar> source)
        {
            source.LastTick = feedTick;
        }

        /// <summary>
        /// Used when trade-volume visibility changes. If volumes cannot be requested now, it drops
        /// the volume-symbol bar subscription. Otherwise it subscribes and lets
        /// VolumeByLastSymbolInfo choose and adjust the range from the cached span and bar count.
        /// </summary>
        private void RequestDataBy_L_Symbol()
        {
            if (_isInitialDataLoading || _source == null || _source.Count < 1 || !_volumesByLast.CanRequest)
            {
                ResetBarSubscriptionByLastSymbol();
                return;
            }
            InitBarSubscriptionByLastSymbol();
            try
            {
                var startTime = new DateTime(_source.First().Time);
                var endTime = new DateTime(_source.Last().Time);
                var numCandles = _source.Count;
                if (_volumesByLast.GetTimeRangeForRequestAndCorrectFromTo(_period, startTime, endTime, numCandles, out var from, out var to))
                {
                    _stockChart.Annotations.AddSmallWaitImage(ContentAlignment.BottomLeft);
                    BigRangeRequestId = _feedDataCtl.RequestPairBarsHistory(_volumesByLast.SymbolName, _period,
                        from, to, DataReceivedBy_L_Symbol);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Used after an ordinary history reply. It requests volumes from the earliest received bar
        /// to one period past the latest, after updating the stored range through CorrectFromTo.
        /// </summary>
        private bool RequestDataBy_L_Symbol(IEnumerable<EasyPairBar> receivedStockBars)
        {
            if (_isInitialDataLoading || _source == null || _source.Count < 1 || !_volumesByLast.CanRequest)
                return false;

            if (GetMinMaxTimeFromEnumerable(receivedStockBars, out var min, out var max))
            {
                _volumesByLast.CorrectFromTo(min, max);
                try
                {
                    _stockChart.Annotations.AddSmallWaitImage(ContentAlignment.BottomLeft);
                    var to = BarPerodOperations.DateAdd(_period, max, 1);
                    BigRangeRequestId = _feedDataCtl.RequestPairBarsHistory(_volumesByLast.SymbolName, _period, min, to,
                        DataReceivedBy_L_Symbol);
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }

        private void DataReceivedBy_L_Symbol(long id, IEnumerable array)
        {
            BigRangeRequestId = -1;
            DisableWaitImage();
            // Unlike the initial load, existing volumes are not cleared first.
            UpdateTradeVolumes(array, _source);
        }

        private static void ClearePreviousTradeVolumesIfInputHasData(IEnumerable array, CacheItemsArray<EasyPairBar> source)
        {
            if (array is IEnumerable<EasyPairBar> inputBars && inputBars.Any() && source != null)
            {
                foreach (var bar in source)
                    bar.CleareTradeVolume();
            }
        }

        /// <summary>
        /// Accepts only a List of EasyPairBar. It walks both sequences in a merge that assumes each
        /// is ascending by time, and updates only bars whose times match. For example, input times
        /// 1, 3, 5 against cached 2, 3, 4, 5 update the bars at 3 and 5.
        /// </summary>
        private static void UpdateTradeVolumes(IEnumerable array, CacheItemsArray<EasyPairBar> source)
        {
            var inputBars = array as List<EasyPairBar>;
            if (inputBars == null || inputBars.Count == 0 || source == null)
                return;
            int outputIndex = 0, inputIndex = 0;
            while (inputIndex < inputBars.Count && outputIndex < source.Count)
            {
                if (inputBars[inputIndex].Time == source[outputIndex].Time)
                {
                    source[outputIndex] = source[outputIndex].UpdateTradeVolumes(inputBars[inputIndex]);
                    inputIndex++; outputIndex++;
                }
                else if (inputBars[inputIndex].Time < source[outputIndex].Time)
                    inputIndex++;
                else
                    outputIndex++;
            }
        }

        private void StockChartOnTradeVolumeVisibilityChanged(bool isShowTradeVolumes)
        {
            // The new flag is stored first, because the request below reads it through CanRequest.
            _volumesByLast.IsShowTradeVolumes = isShowTradeVolumes;
            RequestDataBy_L_Symbol();
        }

        /// <summary>
        /// The chart is cast to IStockChart, so any other IBaseChart throws InvalidCastException.
        /// The chart events hooked here are unhooked in Reset.
        /// </summary>
        public NevronHistoryStockController(string symbol, string symbol_L, bool isShowTradeVolumes, BarPeriod period, IFeedingData feedDataCtl, IFeeding feeding, IBaseChart stockChart, CacheItemsArray<EasyPairBar> source)
            : base(symbol, feedDataCtl, feeding)
        {
            _isInitialDataLoading = true;
            _volumesByLast = new VolumeByLastSymbolInfo { SymbolName = symbol_L, IsShowTradeVolumes = isShowTradeVolumes };
            _lastValueSource = new CacheItemsArray<EasyPairBar>(100);
            _bestAsk = _bestBid = Double.NaN;
            _stockChart = (IStockChart)stockChart;
            _stockChart.NeedToReceiveData += DataRequest;
            _stockChart.TradeVolumeVisibilityChanged += StockChartOnTradeVolumeVisibilityChanged;
            Source = source;
            _period = period;
        }

        private void InitBarSubscriptionByMainSymbol()
        {
            if (_feeding != null && !string.IsNullOrEmpty(_symbol))
                _feeding.SubscribeToBars(_symbol, new ModuleBarSubscribeRequest(this, _period) { ModuleName = ModuleNameEnum.StockChart });
        }

        private void InitBarSubscriptionByLastSymbol()
        {
            // Subscribes to the volume symbol at the same period, so that OnBar can update the
            // trade volumes of recent bars.
            if (_feeding != null && _volumesByLast != null && !string.IsNullOrEmpty(_volumesByLast.SymbolName))
                _feeding.SubscribeToBars(_volumesByLast.SymbolName, new ModuleBarSubscribeRequest(this, _period) { ModuleName = ModuleNameEnum.StockChart });
        }

        private void ResetBarSubscriptionByLastSymbol()
        {
            if (_feeding != null && _volumesByLast != null && !string.IsNullOrEmpty(_volumesByLast.SymbolName))
                _feeding.UnsubscribeOfBars(_volumesByLast.SymbolName, this);
        }

        /// <summary>
        /// Acts only when the depth or the requirement changes. Subscribing uses the symbol passed
        /// in, while unsubscribing uses the main symbol field.
        /// </summary>
        public void ChangeSubscriptionDepth(string symbol, int depth, bool isQuoteSubscriptionRequire)
        {
            if (_feeding != null)
            {
                if (_quoteDepth != depth || _isQuoteSubscriptionExists != isQuoteSubscriptionRequire)
                {
                    _isQuoteSubscriptionExists = isQuoteSubscriptionRequire;
                    _quoteDepth = depth;
                    if (isQuoteSubscriptionRequire)
                    {
                        _feeding.SubscribeToQuotes(symbol, new ModuleQuoteSubscribeRequest(this, depth, false) { ModuleName = ModuleNameEnum.StockChart });
                    }
                    else
                    {
                        _feeding.UnsubscribeOfQuotes(_symbol, this);
                    }
                }
            }
        }
    }
}
