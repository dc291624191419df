/*
 * Caches the split, dividend and merger-and-acquisition lists that the business adapter's trade
 * channel delivers, and republishes them to subscribers of this class's events. Init attaches to
 * the adapter's trade events and creates one request helper per list. A stock-event notification
 * makes the matching helper re-request its list. When that list arrives, the matching cache is
 * replaced under `_locker`. Every outbound list event and every `Get*Async` read is queued on
 * `_taskSequencer`, and each one hands out clones of the cached items rather than the cached
 * objects. Init calls Reset first, so a manager can be re-initialised against a new adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using Config = ZalraVo.Terminal.Settings.Configs.Config;

namespace ZalraVo.Terminal.DataModel.Components.StockEventsManager
{
    public class StockEventsManager
    {
        /// <summary>
        /// Given to each of the three request helpers created in Init.
        /// </summary>
        private static readonly TimeSpan _stockEventsDebouncingInterval = TimeSpan.FromSeconds(5);

        private readonly ISymbolProvider _symbolProvider;
        private readonly ICurrencyProvider _currencyProvider;
        /// <summary>
        /// Set by Init and cleared by Reset. Every other use goes through null-conditional access,
        /// so calls made before Init or after Reset reach no adapter.
        /// </summary>
        private IBusinessAdapter _businessAdapter;
        /// <summary>
        /// The three helpers are created in Init and disposed and nulled in Reset. They are invoked
        /// with `?.`, so a notification that arrives while they are null is ignored.
        /// </summary>
        private DebouncingActionHelper<object> _splitsRequestHelper;
        private DebouncingActionHelper<object> _dividendsRequestHelper;
        private DebouncingActionHelper<object> _maRequestHelper;

        /// <summary>
        /// Keyed by split Id. Null until the adapter first delivers splits, and again after Reset.
        /// Readers treat null as an empty list. All three caches are read and replaced only while
        /// `_locker` is held.
        /// </summary>
        private Dictionary<long, Split> _splitsById;
        private List<Dividend> _dividends;
        private List<MergerAndAcquisition> _mergerAndAcquisitions;

        /// <summary>
        /// Held only while the cache fields are copied, replaced or updated. Adapter calls and
        /// event raising happen after it is released.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// All list dispatches and cache reads run as actions queued here rather than directly on
        /// the caller's thread.
        /// </summary>
        private readonly TaskSequencer _taskSequencer = new TaskSequencer();

        /// <summary>
        /// These values of a stock-event notification's text pick which list to re-request. Any
        /// other text re-requests all three lists.
        /// </summary>
        private const string SplitNotificationText = "SPLIT";
        private const string DividendNotificationText = "DIVIDEND";
        private const string MANotificationText = "MERGER_AND_ACQUISITION";


        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check even when
        /// there are no subscribers.
        /// </summary>
        public event SplitsEventHandler SplitsEvent = (splits => { });
        public event DividendsEventHandler DividendsEvent = (dividends => { });
        public event PortfolioSymbolsEventHandler PortfolioSymbolsEvent = (hashSet => { });
        public event MergerAndAcquisitionsEventHandler MergerAndAcquisitionsEvent = (mAList => { });
        public event SplitEventHandler SplitEvent = (split => { });

        /// <summary>
        /// Both providers are used for the manager's whole lifetime to fill symbol and currency
        /// properties on cached items.
        /// </summary>
        internal StockEventsManager(ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            _symbolProvider = symbolProvider;
            _currencyProvider = currencyProvider;
        }

        /// <summary>
        /// Reset removes the handlers from any previously attached adapter and disposes the old
        /// helpers, so calling Init again does not subscribe twice. The adapter events are
        /// subscribed before the helpers exist. A notification arriving in that gap finds null
        /// helpers and triggers no request.
        /// </summary>
        internal void Init(IBusinessAdapter businessAdapter)
        {
            Reset();

            _businessAdapter = businessAdapter;
            _businessAdapter.Trade.TradeNotificationEvent += OnTrading_TradeNotificationEvent;
            _businessAdapter.Trade.SplitsEvent += OnTrading_SplitsEvent;
            _businessAdapter.Trade.DividendsEvent += OnTrading_DividendsEvent;
            _businessAdapter.Trade.MergerAndAcquisitionsEvent += OnTrading_MergerAndAcquisitionsEvent;

            _splitsRequestHelper = new DebouncingActionHelper<object>(_stockEventsDebouncingInterval, args => DoSplitsRequest());
            _dividendsRequestHelper = new DebouncingActionHelper<object>(_stockEventsDebouncingInterval, args => DoDividendsRequest());
            _maRequestHelper = new DebouncingActionHelper<object>(_stockEventsDebouncingInterval, args => DoMergerAndAcquisitionsRequest());
        }

        /// <summary>
        /// Each step checks for null, so Reset can run more than once or before Init. After it,
        /// dispatches and reads produce empty lists until new data arrives.
        /// </summary>
        internal void Reset()
        {
            if (_businessAdapter != null)
            {
                _businessAdapter.Trade.TradeNotificationEvent -= OnTrading_TradeNotificationEvent;
                _businessAdapter.Trade.SplitsEvent -= OnTrading_SplitsEvent;
                _businessAdapter.Trade.DividendsEvent -= OnTrading_DividendsEvent;
                _businessAdapter.Trade.MergerAndAcquisitionsEvent -= OnTrading_MergerAndAcquisitionsEvent;
                _businessAdapter = null;
            }

            _splitsRequestHelper?.Dispose();
            _splitsRequestHelper = null;

            _dividendsRequestHelper?.Dispose();
            _dividendsRequestHelper = null;

            _maRequestHelper?.Dispose();
            _maRequestHelper = null;

            lock (_locker)
            {
                _splitsById = null;
                _dividends = null;
                _mergerAndAcquisitions = null;
            }
        }

        /// <summary>
        /// Re-applies symbol and currency lookups to every cached item. It then sends a cloned
        /// split list to the feed and re-dispatches all three lists.
        /// </summary>
        internal void UpdateSymbols()
        {
            List<Split> splits = null;
            lock (_locker)
            {
                _splitsById?.Values?.ForEach(s => s.UpdateSymbolProperties(_symbolProvider));
                _dividends?.ForEach(d => d.UpdateProperties(_symbolProvider, _currencyProvider));
                _mergerAndAcquisitions?.ForEach(ma => ma.UpdateProperties(_symbolProvider, _currencyProvider));

                // Cloning happens inside the lock so the feed gets its own copies and can use them
                // after the lock is released. If the split cache is null, the feed receives null.
                splits = _splitsById?.Values?.Select(s => (Split)s.Clone()).ToList();
            }

            _businessAdapter?.Feed?.UpdateSplits(splits);
            DispatchSplitsEvent();
            DispatchDividendsEvent();
            DispatchMergerAndAcquisitionsEvent();
        }

        /// <summary>
        /// Only notifications of type StockEventUpdate are acted on. All other types are ignored.
        /// </summary>
        private void OnTrading_TradeNotificationEvent(object sender, TradeNotificationEventArgs e)
        {
            if (e?.Info == null)
            {
                return;
            }

            if (e.Info.Type == NotificationType.StockEventUpdate)
            {
                switch (e.Info.Text)
                {
                    case SplitNotificationText:
                        // A fresh split list is requested, but the lookup below reads the current
                        // cache. It therefore finds only splits already present from an earlier
                        // list.
                        _splitsRequestHelper?.Invoke();
                        if (TryGetSplitById(e.Info.Id, out var split))
                        {
                            HandleSplitEvent(split);
                        }
                        break;
                    case DividendNotificationText:
                        _dividendsRequestHelper?.Invoke();
                        break;
                    case MANotificationText:
                        _maRequestHelper?.Invoke();
                        break;
                    default:
                        // Unrecognised stock-event text refreshes all three lists.
                        _splitsRequestHelper?.Invoke();
                        _dividendsRequestHelper?.Invoke();
                        _maRequestHelper?.Invoke();
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces the whole split cache. Null event args or a null Splits value set the cache to
        /// null, and the dispatch then sends an empty list. Items are cloned on entry, so the cache
        /// does not hold the adapter's objects.
        /// </summary>
        private void OnTrading_SplitsEvent(object sender, SplitsEventArgs e)
        {
            List<Split> splits = null;

            lock (_locker)
            {
                _splitsById = e?.Splits?.SafeToDictionary(s => s.Id, s => (Split)s.Clone());
                _splitsById?.Values?.ForEach(s => s.UpdateSymbolProperties(_symbolProvider));

                splits = _splitsById?.Values?.Select(s => (Split)s.Clone()).ToList();
            }

            _businessAdapter?.Feed?.UpdateSplits(splits);
            DispatchSplitsEvent();
        }

        /// <summary>
        /// Works like the split handler: replace, clone and update properties, then dispatch.
        /// Unlike splits, dividends are not passed to the feed.
        /// </summary>
        private void OnTrading_DividendsEvent(object sender, DividendsEventArgs e)
        {
            lock (_locker)
            {
                _dividends = e?.Dividends?
                    .Select(d => (Dividend)d.Clone())
                    .ToList();

                _dividends?.ForEach(d => d.UpdateProperties(_symbolProvider, _currencyProvider));
            }

            DispatchDividendsEvent();
        }

        /// <summary>
        /// Follows the same replace, clone, update and dispatch sequence as dividends.
        /// </summary>
        private void OnTrading_MergerAndAcquisitionsEvent(object sender, MergerAndAcquisitionsEventArgs e)
        {
            lock (_locker)
            {
                _mergerAndAcquisitions = e?.MergerAndAcquisitions?
                    .Select(ma => (MergerAndAcquisition)ma.Clone())
                    .ToList();

                _mergerAndAcquisitions?.ForEach(ma => ma.UpdateProperties(_symbolProvider, _currencyProvider));
            }

            DispatchMergerAndAcquisitionsEvent();
        }

        /// <summary>
        /// The notification carries the Id as a string. For example, "12345" is parsed and looked
        /// up as 12345. A non-numeric Id such as "abc" returns false without taking the lock.
        /// </summary>
        private bool TryGetSplitById(string id, out Split split)
        {
            split = null;
            if (!long.TryParse(id, out var splitId))
            {
                return false;
            }

            lock (_locker)
            {
                // This is the cached instance itself, not a clone, so HandleSplitEvent passes the
                // cache's own object to the feed and to SplitEvent subscribers.
                split = _splitsById?.GetOrDefault(splitId);
                return split != null;
            }
        }

        private void HandleSplitEvent(Split split)
        {
            try
            {
                if (split == null)
                {
                    return;
                }

                // Current time uses the trading time kind from configuration. A split whose
                // StartTime is still ahead is skipped, and this method does not retry it later.
                // For example, a StartTime of 10:00 checked at 09:59 does nothing.
                var now = Common.TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                if (split.StartTime <= now)
                {
                    // The feed is updated first, then quotes for the affected symbols are
                    // resubscribed, then SplitEvent is raised directly on this thread rather than
                    // through `_taskSequencer`. An exception from any of these steps, including
                    // one from a subscriber, is logged and not rethrown.
                    _businessAdapter?.Feed?.HandleSplitEvent(split);
                    _businessAdapter?.QuoteSubscriptionManager?.Resubscribe(split.GetAffectedQHSymbols());
                    SplitEvent(split);
                }
            }
            catch (Exception exception)
            {
                Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.StockEventsManager, "Error handling split event: {0}", exception);
            }
        }

        /// <summary>
        /// With forceRefresh, a new list is requested from the adapter immediately, bypassing the
        /// request helper. The result arrives later through OnTrading_SplitsEvent, which dispatches
        /// it. Without forceRefresh, the current cache is queued for dispatch.
        /// </summary>
        public void SplitsRequest(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                DoSplitsRequest();
                return;
            }

            DispatchSplitsEvent();
        }

        /// <summary>
        /// The task completes when the queued read runs. If the read throws, it completes with an
        /// empty list instead of faulting.
        /// </summary>
        public Task<List<Split>> GetSplitsAsync()
        {
            return GetSplitsFromCache();
        }

        /// <summary>
        /// Works like SplitsRequest, but for the dividend list.
        /// </summary>
        public void DividendsRequest(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                DoDividendsRequest();
                return;
            }

            DispatchDividendsEvent();
        }

        public Task<List<Dividend>> GetDividendsAsync()
        {
            return GetDividendsFromCache();
        }

        /// <summary>
        /// Works like SplitsRequest, but for the merger-and-acquisition list.
        /// </summary>
        public void MergerAndAcquisitionsRequest(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                DoMergerAndAcquisitionsRequest();
                return;
            }

            DispatchMergerAndAcquisitionsEvent();
        }

        public Task<List<MergerAndAcquisition>> GetMergerAndAcquisitionsAsync()
        {
            return GetMergerAndAcquisitionsFromCache();
        }

        /// <summary>
        /// The request only starts the fetch. The list comes back through the matching adapter
        /// event handler, not as a return value.
        /// </summary>
        private void DoSplitsRequest()
        {
            _businessAdapter?.Trade?.GetSplitList();
        }

        private void DoDividendsRequest()
        {
            _businessAdapter?.Trade?.GetDividendList();
        }

        private void DoMergerAndAcquisitionsRequest()
        {
            _businessAdapter?.Trade?.GetMergerAndAcquisitionList();
        }

        /// <summary>
        /// The snapshot is taken when the queued action runs, not when the dispatch is requested.
        /// Several queued dispatches therefore each send the cache as it stands when they run.
        /// </summary>
        private void DispatchSplitsEvent()
        {
            _taskSequencer.Enqueue(obj =>
            {
                try
                {
                    List<Split> splits;
                    lock (_locker)
                    {
                        splits = _splitsById != null ? _splitsById.Values.Select(s => (Split)s.Clone()).ToList() : new List<Split>();
                    }
                    // Raised after the lock is released, so slow handlers do not block cache
                    // updates.
                    SplitsEvent(splits);
                }
                catch (Exception exception)
                {
                    Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.StockEventsManager, "Error dispatching splits event: {0}", exception);
                }
            }, null);
        }

        /// <summary>
        /// The TaskCompletionSource turns the queued action into an awaitable result for the
        /// caller.
        /// </summary>
        private Task<List<Split>> GetSplitsFromCache()
        {
            var tcs = new TaskCompletionSource<List<Split>>();

            _taskSequencer.Enqueue(obj =>
            {
                try
                {
                    List<Split> splits;
                    lock (_locker)
                    {
                        // A null cache yields an empty list rather than null.
                        splits = _splitsById != null ? _splitsById.Values.Select(s => (Split)s.Clone()).ToList() : new List<Split>();
                    }
                    tcs.TrySetResult(splits);
                }
                catch (Exception exception)
                {
                    Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.StockEventsManager, "Error getting splits event: {0}", exception);
                    // Errors are logged and turned into an empty list, so awaiting callers never
                    // see an exception from this read.
                    tcs.TrySetResult(new List<Split>());
                }

            }, null);

            return tcs.Task;
        }

        /// <summary>
        /// Works like DispatchSplitsEvent, but for dividends.
        /// </summary>
        private void DispatchDividendsEvent()
        {
            _taskSequencer.Enqueue(obj =>
            {
                try
                {
                    List<Dividend> dividends;
                    lock (_locker)
                    {
                        dividends = _dividends != null ? _dividends.Select(s => (Dividend)s.Clone()).ToList() : new List<Dividend>();
                    }
                    DividendsEvent(dividends);
                }
                catch (Exception exception)
                {
                    Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.StockEventsManager, "Error dispatching dividends event: {0}", exception);
                }
            }, null);
        }

        /// <summary>
        /// Works like GetSplitsFromCache, but for dividends.
        /// </summary>
        private Task<List<Dividend>> GetDividendsFromCache()
        {
            var tcs = new TaskCompletionSource<List<Dividend>>();

            _taskSequencer.Enqueue(obj =>
            {
                try
                {
                    List<Dividend> dividends;
                    lock (_locker)
                    {
                        dividends = _dividends != null ? _dividends.Select(s => (Dividend)s.Clone()).ToList() : new List<Dividend>();
                    }
                    tcs.TrySetResult(dividends);
                }
                catch (Exception exception)
                {
                    Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.StockEventsManager, "Error getting dividends event: {0}", exception);
                    tcs.TrySetResult(new List<Dividend>());
                }

            }, null);

            return tcs.Task;
        }

        /// <summary>
        /// Works like DispatchSplitsEvent, but for merger-and-acquisition records.
        /// </summary>
        private void DispatchMergerAndAcquisitionsEvent()
        {
            _taskSequencer.Enqueue(obj =>
            {
                try
                {
                    List<MergerAndAcquisition> mergerAndAcquisitions;
                    lock (_locker)
                    {
                        mergerAndAcquisitions = _mergerAndAcquisitions != null ? _mergerAndAcquisitions.Select(s => (MergerAndAcquisition)s.Clone()).ToList() : new List<MergerAndAcquisition>();
                    }
                    MergerAndAcquisitionsEvent(mergerAndAcquisitions);
                }
                catch (Exception exception)
                {
                    Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.StockEventsManager, "Error dispatching MergerAndAcquisitions event: {0}", exception);
                }

            }, null);
        }

        /// <summary>
        /// Works like GetSplitsFromCache, but for merger-and-acquisition records.
        /// </summary>
        private Task<List<MergerAndAcquisition>> GetMergerAndAcquisitionsFromCache()
        {
            var tcs = new TaskCompletionSource<List<MergerAndAcquisition>>();

            _taskSequencer.Enqueue(obj =>
            {
                try
                {
                    List<MergerAndAcquisition> mergerAndAcquisitions;
                    lock (_locker)
                    {
                        mergerAndAcquisitions = _mergerAndAcquisitions != null ? _mergerAndAcquisitions.Select(s => (MergerAndAcquisition)s.Clone()).ToList() : new List<MergerAndAcquisition>();
                    }
                    tcs.TrySetResult(mergerAndAcquisitions);
                }
                catch (Exception exception)
                {
                    Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.StockEventsManager, "Error getting MergerAndAcquisitions event: {0}", exception);
                    tcs.TrySetResult(new List<MergerAndAcquisition>());
                }

            }, null);

            return tcs.Task;
        }
    }
}
