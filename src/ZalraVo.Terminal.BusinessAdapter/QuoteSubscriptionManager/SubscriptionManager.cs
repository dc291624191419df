/*
 * Keeps the quote subscribers of each symbol and turns changes in each symbol's combined depth and
 * priority into feed subscribe and unsubscribe requests, sent only for symbols in
 * _availableSymbols. Each incoming feed tick goes at once to real-time subscribers and to
 * all-incoming listeners. It is also written into one of two buffers, and a timer swaps the
 * buffers and delivers the buffered ticks to non-real-time subscribers. When the connection goes
 * online or starts reconnecting, the available set is emptied and a full resubscribe is flagged;
 * the next UpdateSymbolSubscription carries it out. One lock guards the maps, buffers and flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using System.Timers;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Common;
using Constants = ZalraVo.Terminal.Common.Constants;

namespace ZalraVo.Terminal.BusinessAdapter.QuoteSubscriptionManager
{
    /// <summary>
    /// Subscribes and unsubscribes system to/from symbols.
    /// </summary>
    public class SubscriptionManager : IDisposable
    {
        /// <summary>
        /// Guards every map, buffer and flag below; feed requests are issued while it is held.
        /// </summary>
        private readonly object _locker = new object();
        private readonly IFeed _feed; 
        private readonly Dictionary<string, QuoteSubscribersBySymbol> _subscribersBySymbol = new Dictionary<string, QuoteSubscribersBySymbol>();
        /// <summary>
        /// Listeners that receive ticks of every symbol; OnFeeding_QuotesEvent skips those already
        /// registered for the tick's symbol.
        /// </summary>
        private readonly HashSet<IQuoteSubscriber> _allIncomingQuotesSubscribers = new HashSet<IQuoteSubscriber>();
        private readonly DefaultQuoteSubscription _defaultSubscription;
        /// <summary>
        /// Optional; while it is null, the cache steps in ClearCacheBySymbol and UpdateTickCache do
        /// nothing.
        /// </summary>
        private HistoryCache<EasyTick> _historyTickItemsCache;
        /// <summary>
        /// Symbols the feed currently offers. Feed requests are made only for symbols in this set,
        /// and it stays empty from construction or a reconnect until UpdateSymbolSubscription fills
        /// it.
        /// </summary>
        private HashSet<string> _availableSymbols = new HashSet<string>();
        /// <summary>
        /// Starts as true, so the first UpdateSymbolSubscription sends every tracked symbol instead
        /// of only the added and removed ones.
        /// </summary>
        private bool _needToResubscribe = true;
        /// <summary>
        /// Newest tick time seen so far; the flag records whether the timer has already raised
        /// QuoteTimeEvent for it.
        /// </summary>
        private DateTime _latestQuoteTime;
        private bool _isLatestQuoteTimeSent;

        private Timer _tickUpdateTimer;

        /// <summary>
        /// Two buffers that each hold the last two ticks per symbol. Quotes are written into
        /// _ticksToStore while the timer delivers _ticksToDraw, and _storeTicksTo1 says which
        /// buffer is being written.
        /// </summary>
        private Dictionary<string, FeedTick[]> _ticks1;
        private Dictionary<string, FeedTick[]> _ticks2;
        private Dictionary<string, FeedTick[]> _ticksToStore;
        private Dictionary<string, FeedTick[]> _ticksToDraw;
        private bool _storeTicksTo1;
        private bool _disposed;

        public event EventHandler<DateEventArgs> QuoteTimeEvent;
        public event EventHandler SubscriptionRestoredEvent;
        public SubscriptionManager(IFeed feed)
        {
            // Creates the buffers before the feed handlers are attached, since
            // OnFeeding_QuotesEvent writes into _ticksToStore.
            InitTickStorage();
            _feed = feed;
            _feed.QuotesEvent += OnFeeding_QuotesEvent;
            _feed.ConnectionStatusEvent += OnFeeding_ConnectionStatusEvent;
            _defaultSubscription = new DefaultQuoteSubscription(this);
            _latestQuoteTime = DateTime.MinValue;
            _isLatestQuoteTimeSent = false;
            InitTickUpdateTimer();
        }

        private void OnFeeding_ConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            if (e == null)
                return;
            // Other states are ignored. Emptying the available set makes every subscribe and
            // unsubscribe skip the feed until UpdateSymbolSubscription supplies the symbols again,
            // and the flag makes that call resubscribe all of them.
            if (e.State == ConnectionState.Online || e.State == ConnectionState.Reconnecting)
            {
                lock (_locker)
                {
                    _needToResubscribe = true;
                    _availableSymbols.Clear();
                }
            }
        }

        public void InitTickCache(HistoryCache<EasyTick> historyTickItemsCache)
        {
            _historyTickItemsCache = historyTickItemsCache;
        }

        public void Subscribe(string symbol, ModuleQuoteSubscribeRequest request)
        {
            lock (_locker)
            {
                // A symbol set is created on first use and stays in the map even while the feed
                // does not offer the symbol, so its totals can be sent once the symbol becomes
                // available.
                if (!_subscribersBySymbol.TryGetValue(symbol, out var subscribers))
                {
                    subscribers = new QuoteSubscribersBySymbol(symbol);
                    _subscribersBySymbol.Add(symbol, subscribers);
                }

                // The feed is contacted only when the combined totals changed, and it receives the
                // totals of all subscribers, not the values of this request.
                if (subscribers.Add(request))
                {
                    if (_availableSymbols.Contains(symbol))
                    {
                        _feed.SubscribeToQuotes(new SubscribeQuotesRequest
                        { Symbols = new[] { symbol }, Depth = subscribers.MaxDepth, FrequencyPriority = subscribers.HighestFrequencyPriority });
                    }
                }
            }
        }

        public void Subscribe(IEnumerable<string> symbols, ModuleQuoteSubscribeRequest request)
        {
            lock (_locker)
            {
                // Symbols whose totals changed are grouped by (depth, priority), so one feed
                // request goes out per combination. For example, A and B at (5, 1) and C at (10,
                // 1) give two requests.
                var resubscribeRequests = new Dictionary<QuoteSubscriptionKey, HashSet<string>>(); // Key - (Depth; Priority); value - symbols
                foreach (var symbol in symbols)
                {
                    if (!_subscribersBySymbol.TryGetValue(symbol, out var subscribers))
                    {
                        subscribers = new QuoteSubscribersBySymbol(symbol);
                        _subscribersBySymbol.Add(symbol, subscribers);
                    }

                    // When the totals are unchanged or the symbol is unavailable, no feed request
                    // is needed, but the subscriber stays registered.
                    if (!subscribers.Add(request))
                        continue;
                    if (!_availableSymbols.Contains(symbol))
                        continue;
                    var key = new QuoteSubscriptionKey(subscribers.MaxDepth, subscribers.HighestFrequencyPriority);
                    if (!resubscribeRequests.ContainsKey(key))
                    {
                        resubscribeRequests.Add(key, new HashSet<string> { symbol });
                    }
                    else if (!resubscribeRequests[key].Contains(symbol))
                    {
                        resubscribeRequests[key].Add(symbol);
                    }
                }

                foreach (var kvPair in resubscribeRequests)
                {
                    _feed.SubscribeToQuotes(new SubscribeQuotesRequest { Symbols = kvPair.Value, Depth = kvPair.Key.Depth, FrequencyPriority = kvPair.Key.FrequencyPriority });
                }
            }
        }

        /// <summary>
        /// Listeners added here receive ticks of every symbol, including symbols nobody subscribed
        /// to.
        /// </summary>
        public void SubscribeToAllIncominglQuotes(IQuoteSubscriber quoteSubscriber)
        {
            lock (_locker)
            {
                _allIncomingQuotesSubscribers.Add(quoteSubscriber);
            }
        }

        public void Unsubscribe(string symbol, IQuoteSubscriber quoteSubscriber)
        {
            lock (_locker)
            {
                var isModel = false;
                var needToResubscribe = false;
                if (_subscribersBySymbol.ContainsKey(symbol))
                {
                    // Remove returns true when the symbol has no subscribers left; otherwise
                    // needToResubscribe says whether the totals changed.
                    isModel = _subscribersBySymbol[symbol].Remove(quoteSubscriber, out needToResubscribe);
                }
                // An emptied symbol is dropped from the map and its cached history is cleared. A
                // symbol that still has subscribers is sent again with its new totals instead.
                if (isModel)
                {
                    _subscribersBySymbol.Remove(symbol);
                    if (_availableSymbols.Contains(symbol)) // If symbol is not available, then unsubscription was already performed
                        _feed.UnsubscribeFromQuotes(new UnsubscribeQuotesRequest { Symbols = new[] { symbol } });
                    ClearCacheBySymbol(symbol);
                }
                else if (needToResubscribe && _availableSymbols.Contains(symbol))
                {
                    var subscribers = _subscribersBySymbol[symbol];
                    _feed.SubscribeToQuotes(new SubscribeQuotesRequest { Symbols = new[] { symbol }, Depth = subscribers.MaxDepth, FrequencyPriority = subscribers.HighestFrequencyPriority });
                }
            }
        }

        public void Unsubscribe(IEnumerable<string> symbols, IQuoteSubscriber quoteSubscriber)
        {
            lock (_locker)
            {
                // Emptied symbols are collected into one unsubscribe request, and symbols with
                // changed totals are grouped by (depth, priority) as in Subscribe.
                var unsubscribeSymbols = new HashSet<string>();
                var resubscribeRequests = new Dictionary<QuoteSubscriptionKey, HashSet<string>>(); // Key - (Depth; Priority); value - symbols
                foreach (var symbol in symbols)
                {
                    if (_subscribersBySymbol.TryGetValue(symbol, out var subscribers))
                    {
                        if (subscribers.Remove(quoteSubscriber, out var isResubscribe))
                        {
                            _subscribersBySymbol.Remove(symbol);
                            if (!unsubscribeSymbols.Contains(symbol))
                                unsubscribeSymbols.Add(symbol);
                        }
                        else if (isResubscribe && _availableSymbols.Contains(symbol))
                        {
                            var key = new QuoteSubscriptionKey(subscribers.MaxDepth, subscribers.HighestFrequencyPriority);
                            if (!resubscribeRequests.ContainsKey(key))
                            {
                                resubscribeRequests.Add(key, new HashSet<string> { symbol });
                            }
                            else if (!resubscribeRequests[key].Contains(symbol))
                            {
                                resubscribeRequests[key].Add(symbol);
                            }
                        }
                    }
                }

                if (unsubscribeSymbols.Count > 0)
                {
                    // The single request carries every emptied symbol, including ones the feed
                    // does not currently offer, as long as at least one of them is available.
                    // Every emptied symbol has its cache cleared either way.
                    if (unsubscribeSymbols.Where(s => _availableSymbols.Contains(s)).ToList().Count > 0)
                        _feed.UnsubscribeFromQuotes(new UnsubscribeQuotesRequest() { Symbols = unsubscribeSymbols });
                    foreach (var symbol in unsubscribeSymbols)
                    {
                        ClearCacheBySymbol(symbol);
                    }
                }

                foreach (var kvPair in resubscribeRequests)
                {
                    _feed.SubscribeToQuotes(new SubscribeQuotesRequest { Symbols = kvPair.Value, Depth = kvPair.Key.Depth, FrequencyPriority = kvPair.Key.FrequencyPriority });
                }
            }
        }

        public void UnsubscribeFromAllIncomingQuotes(IQuoteSubscriber quoteSubscriber)
        {
            lock (_locker)
            {
                _allIncomingQuotesSubscribers.Remove(quoteSubscriber);
            }
        }

        /// <summary>
        /// Empties the cached history for the symbol when a cache was supplied through
        /// InitTickCache; any exception from the cache is swallowed.
        /// </summary>
        private void ClearCacheBySymbol(string symbol)
        {
            if (_historyTickItemsCache == null)
                return;
            try
            {
                var feedTickCacheItem = _historyTickItemsCache.HistoryItem(symbol);
                feedTickCacheItem?.Clear();
            }
            catch
            {
                // Because of race condition unexisting symbol may be unsubscribed
            }
        }

        /// <summary>
        /// Sends the current totals again for each listed symbol that has subscribers and is
        /// available, whether or not they changed, grouped by (depth, priority). The cache is
        /// cleared for every listed symbol first.
        /// </summary>
        public void Resubscribe(IEnumerable<string> symbols)
        {
            if (symbols == null)
                return;
            lock (_locker)
            {
                var resubscribeRequests = new Dictionary<QuoteSubscriptionKey, HashSet<string>>(); // Key - (Depth; Priority); value - symbols
                foreach (var symbol in symbols)
                {
                    ClearCacheBySymbol(symbol);
                    // Null, untracked and unavailable symbols only get their cache cleared.
                    if (symbol == null || !_subscribersBySymbol.TryGetValue(symbol, out var subscribers) || !_availableSymbols.Contains(symbol))
                        continue;
                    var key = new QuoteSubscriptionKey(subscribers.MaxDepth, subscribers.HighestFrequencyPriority);
                    if (!resubscribeRequests.ContainsKey(key))
                    {
                        resubscribeRequests.Add(key, new HashSet<string> { symbol });
                    }
                    else
                    {
                        resubscribeRequests[key].Add(symbol);
                    }
                }

                foreach (var kvPair in resubscribeRequests)
                {
                    _feed.SubscribeToQuotes(new SubscribeQuotesRequest { Symbols = kvPair.Value, Depth = kvPair.Key.Depth, FrequencyPriority = kvPair.Key.FrequencyPriority });
                }
            }
        }

        private void ResetTickUpdateTimer()
        {
            // Detaches the handler before disposing and sets the field to null, so the finally
            // block in TickUpdateTimerOnElapsed does not restart a disposed timer.
            if (_tickUpdateTimer != null)
            {
                _tickUpdateTimer.Stop();
                _tickUpdateTimer.Elapsed -= TickUpdateTimerOnElapsed;
                _tickUpdateTimer.Close();
                _tickUpdateTimer.Dispose();
                _tickUpdateTimer = null;
            }
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread every TickUpdateIntervalInMilliseconds.
        /// </summary>
        private void InitTickUpdateTimer()
        {
            InitTickStorage();
            _tickUpdateTimer = new Timer(Common.Constants.TickUpdateIntervalInMilliseconds);
            _tickUpdateTimer.Elapsed += TickUpdateTimerOnElapsed;
            _tickUpdateTimer.Start();
        }

        private void InitTickStorage()
        {
            lock (_locker)
            {
                // Resets to writing into _ticks1 while _ticks2 is the buffer delivered.
                _ticks1 = new Dictionary<string, FeedTick[]>();
                _ticks2 = new Dictionary<string, FeedTick[]>();
                _storeTicksTo1 = true;
                _ticksToStore = _ticks1;
                _ticksToDraw = _ticks2;
            }
        }

        /// <summary>
        /// Stops the timer for the duration of delivery, so runs never overlap; it is restarted
        /// after delivery, even if delivery throws.
        /// </summary>
        private void TickUpdateTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            _tickUpdateTimer.Stop();
            DateTime? syncTime = null;
            var updatedClients = new Dictionary<string, List<IQuoteSubscriber>>();
            lock (_locker)
            {
                // Swaps roles: the buffer that collected quotes since the last run becomes the one
                // delivered, and the other is cleared to collect the next interval. With
                // _storeTicksTo1 true, _ticks1 is delivered and _ticks2 is emptied and written to.
                if (_storeTicksTo1)
                {
                    _ticksToDraw = _ticks1;
                    _ticksToStore = _ticks2;
                }
                else
                {
                    _ticksToStore = _ticks1;
                    _ticksToDraw = _ticks2;
                }
                _storeTicksTo1 = !_storeTicksTo1;
                _ticksToStore.Clear();

                // Only subscribers that are not real-time are listed, since real-time ones already
                // got each tick in OnFeeding_QuotesEvent. The lists are copied under the lock so
                // delivery can run without it.
                foreach (var kvPair in _ticksToDraw)
                {
                    if (_subscribersBySymbol.TryGetValue(kvPair.Key, out var subscriberSet))
                    {
                        var clients = subscriberSet.NotRealTimeSubscribers();
                        if (clients.Count > 0)
                        {
                            updatedClients.Add(kvPair.Key, clients);
                        }
                    }
                }
                // QuoteTimeEvent is raised at most once per newer quote time;
                // OnFeeding_QuotesEvent clears the flag when a later tick time arrives.
                if (!_isLatestQuoteTimeSent)
                {
                    syncTime = _latestQuoteTime;
                    _isLatestQuoteTimeSent = true;
                }
            }

            try
            {
                // Delivery runs outside the lock. Each symbol's array holds the previous tick and
                // then the latest one. Slot 0 is null when only one tick came in the interval and
                // is skipped, so a subscriber gets at most the last two ticks per interval, older
                // first.
                foreach (var kvPair in _ticksToDraw)
                {
                    foreach (var tick in kvPair.Value)
                    {
                        if (tick == null)
                            continue;
                        if (updatedClients.TryGetValue(kvPair.Key, out var clients))
                        {
                            foreach (var client in clients)
                            {
                                client.OnTick(tick);
                            }
                        }
                    }
                }
                // Raised after all ticks. If an OnTick throws, the catch ends the run, so this
                // event is skipped while its flag is already set.
                if (syncTime != null)
                {
                    QuoteTimeEvent?.Invoke(this, new DateEventArgs() { Date = syncTime.Value });
                }

            }
            catch
            {
                // Timer callback is resilient to any exception type
            }
            finally
            {
                _tickUpdateTimer?.Start();
            }
        }

        public void UpdateSymbolSubscription(HashSet<string> allSymbols, IEnumerable<string> symbolsRemoved, IEnumerable<string> symbolsAdded)
        {
            lock (_locker)
            {
                _defaultSubscription.UpdateSymbolSubscription(symbolsRemoved, symbolsAdded);
                // The available set becomes a copy of allSymbols, so later changes to the caller's
                // set do not affect it.
                _availableSymbols = new HashSet<string>(allSymbols);
                var resubscribeRequests = new Dictionary<QuoteSubscriptionKey, HashSet<string>>(); // Key - (Depth; Priority); value - symbols
                var unsubscribeSymbols = new HashSet<string>();

                // After construction or a reconnect, every tracked symbol the feed offers is sent
                // with its totals; otherwise only the differences are applied.
                if (_needToResubscribe)
                {
                    foreach (var kvPair in _subscribersBySymbol)
                    {
                        if (!allSymbols.Contains(kvPair.Key))
                            continue;
                        var key = new QuoteSubscriptionKey(kvPair.Value.MaxDepth, kvPair.Value.HighestFrequencyPriority);
                        if (!resubscribeRequests.ContainsKey(key))
                        {
                            resubscribeRequests.Add(key, new HashSet<string> { kvPair.Key });
                        }
                        else
                        {
                            resubscribeRequests[key].Add(kvPair.Key);
                        }
                    }
                    _needToResubscribe = false;
                }
                else
                {
                    // Removed symbols are unsubscribed but stay in the map with their subscribers,
                    // so they are sent again if a later update adds them back.
                    foreach (var removedSymbol in symbolsRemoved)
                    {
                        if (_subscribersBySymbol.ContainsKey(removedSymbol))
                        {
                            unsubscribeSymbols.Add(removedSymbol);
                        }
                    }

                    foreach (var addedSymbol in symbolsAdded)
                    {
                        if (_subscribersBySymbol.TryGetValue(addedSymbol, out var subscriberSet))
                        {
                            var key = new QuoteSubscriptionKey(subscriberSet.MaxDepth, subscriberSet.HighestFrequencyPriority);
                            if (!resubscribeRequests.ContainsKey(key))
                            {
                                resubscribeRequests.Add(key, new HashSet<string> { addedSymbol });
                            }
                            else
                            {
                                resubscribeRequests[key].Add(addedSymbol);
                            }
                        }
                    }
                }

                // These symbols come from symbolsRemoved and are not checked against the new
                // available set before the feed is asked to drop them.
                if (unsubscribeSymbols.Count > 0)
                {
                    _feed.UnsubscribeFromQuotes(new UnsubscribeQuotesRequest() { Symbols = unsubscribeSymbols.ToArray() });
                    foreach (var symbol in unsubscribeSymbols)
                    {
                        ClearCacheBySymbol(symbol);
                    }
                }

                if (resubscribeRequests.Count > 0)
                {
                    foreach (var kvPair in resubscribeRequests)
                    {
                        _feed.SubscribeToQuotes(new SubscribeQuotesRequest { Symbols = kvPair.Value, Depth = kvPair.Key.Depth, FrequencyPriority = kvPair.Key.FrequencyPriority });
                    }
                }

                // The restored notification is handed to the feed's subscription queue after the
                // subscribe and unsubscribe requests, rather than being raised directly.
                _feed.PostToQuoteSubscriptionQueue(_ =>
                {
                    SubscriptionRestoredEvent?.Invoke(this, EventArgs.Empty);
                }, null);
            }
        }

        public void OnFeeding_QuotesEvent(object sender, QuotesEventArgs args)
        {
            // Runs before the lock; a null tick fails inside UpdateTickCache and is absorbed by
            // its catch.
            UpdateTickCache(args.Tick);
            lock (_locker)
            {
                if (args.Tick != null && !string.IsNullOrEmpty(args.Tick.Symbol))
                {
                    try
                    {
                        // Shifts the pair: slot 0 takes the previous latest tick and slot 1 the
                        // new one, so ticks t1, t2 and t3 within one interval leave [t2, t3]. A
                        // symbol's first tick of the interval leaves slot 0 null.
                        if (_ticksToStore.ContainsKey(args.Tick.Symbol))
                        {
                            _ticksToStore[args.Tick.Symbol][0] = _ticksToStore[args.Tick.Symbol][1];
                            _ticksToStore[args.Tick.Symbol][1] = args.Tick;
                        }
                        else
                        {
                            var ticks = new FeedTick[2];
                            ticks[1] = args.Tick;
                            _ticksToStore.Add(args.Tick.Symbol, ticks);
                        }
                    }
                    catch
                    {
                    }

                    // Real-time subscribers of the symbol get the tick immediately, still under
                    // the lock. All-incoming listeners get it unless they are registered for this
                    // symbol, in which case it reaches them through that registration.
                    if (_subscribersBySymbol.TryGetValue(args.Tick.Symbol, out var subscribers))
                    {
                        foreach (var subscriber in subscribers.Subscribers)
                        {
                            if (subscriber.IsRealTime)
                                subscriber.QuoteSubscriber.OnTick(args.Tick);
                        }
                        foreach (var subscriber in _allIncomingQuotesSubscribers)
                        {
                            if (!subscribers.IsSubscribed(subscriber))
                                subscriber.OnTick(args.Tick);
                        }
                    }
                    else
                    {
                        foreach (var subscriber in _allIncomingQuotesSubscribers)
                        {
                            subscriber.OnTick(args.Tick);
                        }
                    }

                    // The latest time only moves forward, and a newer one re-arms QuoteTimeEvent
                    // for the next timer run.
                    if (_latestQuoteTime < args.Tick.Time)
                    {
                        _latestQuoteTime = args.Tick.Time;
                        _isLatestQuoteTimeSent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Appends the tick to the symbol's history cache, dropping it when it is older than the
        /// last cached item; an equal time is still appended. Cache errors are swallowed.
        /// </summary>
        private void UpdateTickCache(FeedTick tick)
        {
            if (_historyTickItemsCache == null)
                return;
            try
            {
                if (!string.IsNullOrEmpty(tick.Symbol))
                {
                    long tickDt = tick.Time.Ticks;
                    var feedTickCacheItem = _historyTickItemsCache.HistoryItem(tick.Symbol);
                    if (feedTickCacheItem.Count > 0)
                    {
                        if (tickDt < feedTickCacheItem[feedTickCacheItem.Count - 1].Time)
                        {
                            LoggerClass.Instance.DebugFormat(LogTags.QuoteSubscriptionTag, "Tick time outrange. {0}; ", tick);
                            return;
                        }
                    }
                    feedTickCacheItem.Add(new EasyTick(tick));
                }
            }
            catch
            {
                // Because of race condition unexisting symbol may be unsubscribed
            }
        }

        /// <summary>
        /// Detaches from the feed first so no new quotes arrive, and stops the timer before taking
        /// the lock. Subscriber models are then reset and all maps emptied, and a second call does
        /// nothing once the object is marked disposed.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            _feed.QuotesEvent -= OnFeeding_QuotesEvent;
            _feed.ConnectionStatusEvent -= OnFeeding_ConnectionStatusEvent;

            ResetTickUpdateTimer();

            lock (_locker)
            {
                _defaultSubscription.Dispose();
                foreach (var subscriber in _subscribersBySymbol.Values)
                {
                    foreach (var request in subscriber.Subscribers)
                    {
                        request.Reset();
                    }

                    subscriber.Reset();
                }
                _subscribersBySymbol.Clear();
                _allIncomingQuotesSubscribers.Clear();
                _availableSymbols.Clear();
            }
            _disposed = true;
        }

        /// <summary>
        /// Writes one line per symbol with its totals followed by its subscribers, then a blank
        /// line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            lock (_locker)
            {
                foreach (var kvPair1 in _subscribersBySymbol)
                {
                    sb.Append(string.Format("{0} (Depth: {1}, Priority: {2}): ",
                        kvPair1.Value.Symbol, kvPair1.Value.MaxDepth, kvPair1.Value.HighestFrequencyPriority));
                    foreach (var item in kvPair1.Value.Subscribers)
                    {
                        sb.Append(item.ToString());
                        sb.Append("; ");
                    }
                    sb.AppendLine();
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Grouping key for batched feed requests. Equality uses the default field-by-field struct
        /// comparison, and the hash mixes depth times 397 with the priority; for example, depth 5
        /// and priority 1 give 1985 ^ 1 = 1984.
        /// </summary>
        private struct QuoteSubscriptionKey
        {
            public int Depth { get; }
            public int FrequencyPriority { get; }

            public QuoteSubscriptionKey(int depth, int frequencyPriority)
            {
                Depth = depth;
                FrequencyPriority = frequencyPriority;
            }

            public override int GetHashCode()
            {
                return Depth.GetHashCode() * 397 ^ FrequencyPriority.GetHashCode();
            }
        }
    }
}
