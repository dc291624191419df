/*
 * Connects the terminal controller's live feed and history to the Algo layer and converts every
 * quote, bar and history record into Algo types. Incoming ticks and bars update a last-quote map
 * and per-symbol or per-period subscription groups, and then raise the QuoteUpdated and BarUpdated
 * events. Algo subscriptions are grouped so that many subscribers share one controller
 * subscription. Group changes are turned into controller subscribe and unsubscribe calls, which
 * are queued on a TaskSequencer rather than made inside the lock. History queries are answered
 * from chart bar caches registered through UpdateBarsCacheSource when a cache covers the request,
 * and otherwise from an asynchronous controller request bounded by a two-minute timeout.
 * _subscriptionLocker guards live and subscription state, and _algoCacheLocker guards metadata,
 * the ready flag and the bars cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalraVo.Algo.Core;
using ZalraVo.Algo.Core.Subscriptions;
using ZalraVo.Algo.Domain;
using BarUpdate = ZalraVo.Algo.Domain.BarUpdate;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.QuoteSubscription;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription;
using QueryRequestTimeout = System.TimeSpan;
using AlgoChartParams = ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost.AlgoChartParams;
using AlgoLevel2Subscription = ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.QuoteSubscription.AlgoQuoteSubscription;
using AlgoLevel2SubscriptionGroup = ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.QuoteSubscription.AlgoQuoteSubscriptionGroup;
using AlgoBarSubscription = ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription.AlgoBarSubscription;
using AlgoBarSubscriptionGroup = ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription.AlgoBarSubscriptionGroup;
using BarSubEntry = ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription.BarSubscriptionEntry;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.Providers
{
    /// <summary>
    /// Every helper that reads or changes the subscription group dictionaries is called only while
    /// _subscriptionLocker is held, either by OnTick, OnBar, Modify or CancelAll.
    /// </summary>
    internal class AlgoFeedProvider : IFeedProvider, IFeedHistoryProvider, IPluginMetadata, IQuoteSubscriber, IAlgoQuoteSubscriptionManager, IBarSubscriber, IAlgoBarSubscriptionManager, IDisposable
    {
        /// <summary>
        /// Supplies live quotes, bars, cached quotes and history, and receives every subscribe and
        /// unsubscribe request this provider makes.
        /// </summary>
        private readonly IController _controller;
        /// <summary>
        /// Guards _lastQuotes, both group dictionaries and the SubscribedSymbols and
        /// SubscriptionEntries collections of the subscriptions that pass through Modify and
        /// CancelAll.
        /// </summary>
        private readonly object _subscriptionLocker = new object();
        /// <summary>
        /// Controller subscribe and unsubscribe calls are enqueued here as work items, so they are
        /// not made while _subscriptionLocker is held.
        /// </summary>
        private readonly TaskSequencer _subscriptionSequencer = new TaskSequencer();
        /// <summary>
        /// Last converted quote per symbol. Each tick overwrites the entry, ResetCache rebuilds the
        /// map, and Modify replays an entry to a subscription that upserts that symbol.
        /// </summary>
        private readonly Dictionary<string, QuoteInfo> _lastQuotes = new Dictionary<string, QuoteInfo>();
        /// <summary>
        /// One group per subscribed symbol. A group's Depth is the depth last chosen by
        /// AdjustQuoteSubscription; a Depth above zero means a controller subscription was queued
        /// for it.
        /// </summary>
        private readonly Dictionary<string, AlgoLevel2SubscriptionGroup> _quoteSubscriptionGroups = new Dictionary<string, AlgoLevel2SubscriptionGroup>();
        /// <summary>
        /// One group per symbol and period pair. IsSubscribed records that a controller bar
        /// subscription was queued for the pair.
        /// </summary>
        private readonly Dictionary<BarSubEntry, AlgoBarSubscriptionGroup> _barSubscriptionGroups = new Dictionary<BarSubEntry, AlgoBarSubscriptionGroup>();

        /// <summary>
        /// Chart bar caches registered per symbol and period, each with the bar count its chart
        /// declared. Several charts may register under the same key, and the list keeps their
        /// registration order.
        /// </summary>
        private readonly Dictionary<BarsCacheKey, List<(int BarsCount, CacheItemsArray<EasyPairBar> Source)>> _barsCache =
            new Dictionary<BarsCacheKey, List<(int BarsCount, CacheItemsArray<EasyPairBar> Source)>>();

        /// <summary>
        /// Guards _barsCache, _algoSymbols, _algoCurrencies and _isFeedTradeReady. Each cached
        /// array is locked separately through its own ReadLock while it is read.
        /// </summary>
        private readonly ReaderWriterLockSlim _algoCacheLocker = new ReaderWriterLockSlim();

        private IEnumerable<SymbolInfo> _algoSymbols;
        private IEnumerable<CurrencyInfo> _algoCurrencies;
        /// <summary>
        /// When false, history queries that the bar cache cannot answer return an empty list
        /// without contacting the controller.
        /// </summary>
        private bool _isFeedTradeReady;

        private readonly object _barVersionLock = new object();
        /// <summary>
        /// Counter used to stamp each bar update; GetNextBarVersion changes it only under
        /// _barVersionLock.
        /// </summary>
        private uint _barVersion;

        /// <summary>
        /// Used with Task.WaitAsync, so a history task faults with TimeoutException if the
        /// controller has not answered within two minutes.
        /// </summary>
        private static readonly QueryRequestTimeout HistoryRequestTimeout = QueryRequestTimeout.FromMinutes(2);

        /// <summary>
        /// Dictionary key for _barsCache. Two keys are equal when their Symbol strings are equal by
        /// ordinal comparison and their Period values are equal.
        /// </summary>
        private struct BarsCacheKey : IEquatable<BarsCacheKey>
        {
            public string Symbol { get; }
            public BarPeriod Period { get; private set; }

            public BarsCacheKey(string symbol, BarPeriod period)
            {
                Symbol = symbol;
                Period = period;
            }

            public BarsCacheKey(AlgoChartParams chartParams)
            {
                Symbol = chartParams.Symbol;
                Period = chartParams.Period;
            }

            public static bool operator ==(BarsCacheKey c1, BarsCacheKey c2) => c1.Equals(c2);

            public static bool operator !=(BarsCacheKey c1, BarsCacheKey c2) => !c1.Equals(c2);

            public override string ToString() => $"Symbol='{Symbol}', Period={Period}";

            /// <summary>
            /// Starts from 1 and XORs in the symbol hash, when the symbol is present, and the hash
            /// of Period + 1. Equal keys always produce equal hashes because both parts come only
            /// from the fields that Equals compares.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = 1;
                if (Symbol != null)
                    hash ^= Symbol.GetHashCode();
                hash ^= (Period + 1).GetHashCode();
                return hash;
            }

            public override bool Equals(object obj)
            {
                // Any boxed value that is not a BarsCacheKey, null included, compares unequal.
                if (!(obj is BarsCacheKey))
                    return false;
                return Equals((BarsCacheKey)obj);
            }

            public bool Equals(BarsCacheKey other)
            {
                return other.Symbol == Symbol && other.Period == Period;
            }
        }


        /// <summary>
        /// Only stores the controller. Live quotes start flowing after RestoreSubscription
        /// registers this instance.
        /// </summary>
        internal AlgoFeedProvider(IController controller)
        {
            _controller = controller;
        }


        public void Dispose()
        {
            // Stops live quote delivery first, then drops every chart cache registration under the
            // writer lock. Subscription groups and the last quotes are left as they are.
            CancelSubscription();

            using (_algoCacheLocker.WriterLock())
            {
                _barsCache.Clear();
            }
        }


        /// <summary>
        /// Written under the writer lock so that history queries, which read the flag under the
        /// reader lock, see either the old value or the new one.
        /// </summary>
        internal void SetStatus(bool isFeedTradeReady)
        {
            using (_algoCacheLocker.WriterLock())
            {
                _isFeedTradeReady = isFeedTradeReady;
            }
        }

        /// <summary>
        /// Both the symbol list and the currency list must be present. If either is null, the
        /// previously stored metadata stays unchanged.
        /// </summary>
        internal void OnSymbolsUpdate(SymbolListReport symbolsListReport)
        {
            if (symbolsListReport?.Symbols == null) return;
            if (symbolsListReport.Currencies == null) return;

            using (_algoCacheLocker.WriterLock())
            {
                // Entries whose conversion returns null are dropped. Fresh lists replace the
                // stored references instead of being mutated, so a reader that already holds the
                // old list keeps a stable one.
                var symbols = new List<SymbolInfo>(symbolsListReport.Symbols.Count);
                foreach (var symbol in symbolsListReport.Symbols)
                {
                    var algoSymbol = symbol.ToAlgo();
                    if (algoSymbol != null)
                        symbols.Add(algoSymbol);
                }
                _algoSymbols = symbols;

                var currencies = new List<CurrencyInfo>(symbolsListReport.Currencies.Count);
                foreach (var currency in symbolsListReport.Currencies)
                {
                    var algoCurrency = currency.ToAlgo();
                    if (algoCurrency != null)
                        currencies.Add(algoCurrency);
                }
                _algoCurrencies = currencies;
            }
        }

        internal void RestoreSubscription()
        {
            // Registers this provider with the controller for all incoming quotes;
            // CancelSubscription undoes it.
            _controller.SubscribeToAllIncomingQuotes(this);
        }

        internal void CancelSubscription()
        {
            _controller.UnsubscribeFromAllIncomingQuotes(this);
        }

        /// <summary>
        /// Rebuilds the last-quote map from the controller's cached quotes, using the current trade
        /// time kind. If the controller returns null, the map stays empty. Converted quotes without
        /// a symbol are skipped, and when a symbol repeats, the later quote wins.
        /// </summary>
        internal void ResetCache()
        {
            lock (_subscriptionLocker)
            {
                _lastQuotes.Clear();
                var quotes = _controller.GetCacheQuotes();
                if (quotes != null)
                {
                    var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                    foreach (var quote in quotes)
                    {
                        var algoQuote = quote.ToAlgo(tradeTimeKind);
                        if (algoQuote?.Symbol != null)
                            _lastQuotes[algoQuote.Symbol] = algoQuote;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the tick and forwards it to its symbol group under the same lock that Modify uses
        /// to replay last quotes, so a subscription being added sees the tick either in the replay
        /// or as a live update. The event is raised after the lock is released. Exceptions are
        /// logged and not passed back to the controller.
        /// </summary>
        void IQuoteSubscriber.OnTick(FeedTick tick)
        {
            try
            {
                var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                var update = tick.ToAlgo(tradeTimeKind);

                lock (_subscriptionLocker)
                {
                    _lastQuotes[update.Symbol] = update;
                    GetQuoteSubscriptionGroupOrDefault(update.Symbol)?.UpdateRate(update);
                }

                QuoteUpdated?.Invoke(update);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.WPFNevronChartVM, $"Exception occurred in quote update handler: {ex}");
            }
        }

        /// <summary>
        /// A null bar is ignored. The update is stamped with a fresh version number before the
        /// subscription lock is taken, and it goes to the matching symbol and period group, if
        /// there is one, before the BarUpdated event fires.
        /// </summary>
        void IBarSubscriber.OnBar(PairBarUpdate bar)
        {
            if (bar == null) return;

            try
            {
                var subscriptionEntry = new BarSubEntry(bar.Symbol, bar.Period);
                var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                var update = bar.ToAlgo(GetNextBarVersion(), tradeTimeKind);

                lock (_subscriptionLocker)
                {
                    GetBarSubscriptionGroupOrDefault(subscriptionEntry)?.OnBarUpdate(update);
                }

                BarUpdated?.Invoke(update);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.WPFNevronChartVM, $"Exception occurred in bar update handler: {ex}");
            }
        }

        /// <summary>
        /// Uses its own lock so that numbering does not contend with _subscriptionLocker; the first
        /// call returns 1.
        /// </summary>
        private uint GetNextBarVersion()
        {
            lock (_barVersionLock)
            {
                return ++_barVersion;
            }
        }

        #region IAlgoQuoteSubscriptionManager

        /// <summary>
        /// Applies each update that has a symbol and collects the symbols whose groups changed, so
        /// AdjustQuoteSubscription can recompute them in one pass. For each upsert, the last known
        /// quote is also replayed, so the subscriber gets a price without waiting for the next
        /// tick. For example, upserting EURUSD at depth 5 and removing an unsubscribed GBPUSD
        /// adjusts only EURUSD and replays its cached quote, if one exists.
        /// </summary>
        void IAlgoQuoteSubscriptionManager.Modify(AlgoLevel2Subscription subscription, IReadOnlyCollection<QuoteSubUpdate> updates)
        {
            var adjustedSymbols = new List<string>(updates.Count);
            var sendupdates = new List<QuoteInfo>(updates.Count);

            lock (_subscriptionLocker)
            {
                foreach (var update in updates)
                {
                    if (update.Symbol != null)
                    {
                        if (ModifyQuoteSubscription(subscription, update))
                        {
                            adjustedSymbols.Add(update.Symbol);
                            if (update.IsUpsertAction && _lastQuotes.TryGetValue(update.Symbol, out var quote))
                            {
                                sendupdates.Add(quote);
                            }
                        }
                    }
                }

                // Runs before the replay, so the controller work is already queued when the
                // subscriber receives its first quote. Both steps stay under the lock.
                AdjustQuoteSubscription(adjustedSymbols);
                if (sendupdates.Count > 0)
                {
                    foreach (var update in sendupdates)
                    {
                        subscription.OnQuote(update);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the subscription from every group, then adjusts those symbols so that groups
        /// left empty are dropped and unsubscribed. The list is cleared only afterwards because
        /// AdjustQuoteSubscription enumerates that same collection.
        /// </summary>
        void IAlgoQuoteSubscriptionManager.CancelAll(AlgoLevel2Subscription subscription)
        {
            lock (_subscriptionLocker)
            {
                if (subscription.SubscribedSymbols.Count > 0)
                {
                    foreach (var symbol in subscription.SubscribedSymbols)
                    {
                        var group = GetQuoteSubscriptionGroupOrDefault(symbol);
                        group?.Remove(subscription);
                    }
                    AdjustQuoteSubscription(subscription.SubscribedSymbols);
                    subscription.SubscribedSymbols.Clear();
                }
            }
        }

        /// <summary>
        /// An upsert always reports a change, even when it repeats an existing symbol, because the
        /// group may now need a different depth. A removal reports a change only if the
        /// subscription listed the symbol and its group still exists. An update that is neither
        /// returns false and is ignored.
        /// </summary>
        private bool ModifyQuoteSubscription(AlgoLevel2Subscription subscription, QuoteSubUpdate update)
        {
            if (update.IsUpsertAction)
            {
                GetOrAddQuoteSubscriptionGroup(update.Symbol).Upsert(subscription, update.Depth);
                if (!subscription.SubscribedSymbols.Contains(update.Symbol))
                    subscription.SubscribedSymbols.Add(update.Symbol);
                return true;
            }
            else if (update.IsRemoveAction && subscription.SubscribedSymbols.Remove(update.Symbol))
            {
                var group = GetQuoteSubscriptionGroupOrDefault(update.Symbol);
                if (group != null)
                {
                    group.Remove(subscription);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides, per symbol, what to ask the controller for. An empty group is removed and
        /// queues an unsubscription if it had a positive Depth. A non-empty group takes the maximum
        /// depth of its members and queues a subscription only if that depth is positive and
        /// differs from the stored one. For example, members at depths 5 and 10 with a stored depth
        /// of 5 queue (10, symbol). If the maximum becomes 0 while members remain, Depth is set to
        /// 0 and nothing is queued.
        /// </summary>
        private void AdjustQuoteSubscription(IEnumerable<string> symbols)
        {
            List<(int depth, string symbol)> newSubscriptions = null;
            List<string> unsubscriptions = null;

            //Get all updated related groups and perform adjustments
            foreach (var symbol in symbols)
            {
                var group = GetQuoteSubscriptionGroupOrDefault(symbol);
                if (group != null)
                {
                    if (group.SubscriptionsCount == 0)
                    {
                        var oldDepth = group.Depth;

                        RemoveQuoteSubscriptionGroup(symbol);
                        if (oldDepth > 0)
                        {
                            if (unsubscriptions == null)
                                unsubscriptions = new List<string> { symbol };
                            else
                                unsubscriptions.Add(symbol);
                        }
                    }
                    else
                    {
                        var oldDepth = group.Depth;
                        var newMaxDepth = group.GetMaxDepth();

                        group.Depth = newMaxDepth;
                        if (newMaxDepth > 0 && newMaxDepth != oldDepth)
                        {
                            if (newSubscriptions == null)
                                newSubscriptions = new List<(int depth, string symbol)> { (newMaxDepth, symbol) };
                            else
                                newSubscriptions.Add((newMaxDepth, symbol));
                        }
                    }
                }
            }

            //Make sure all unsubscriptions are performed before making new subscriptions
            if ((unsubscriptions?.Count > 0) || (newSubscriptions?.Count > 0))
            {
                _subscriptionSequencer.Enqueue(obj =>
                {
                    try
                    {
                        //Apply unsubscribe
                        if (unsubscriptions?.Count > 0)
                            _controller.UnsubscribeOfQuotes(unsubscriptions, this);

                        // Apply new adjusted subscriptions
                        if (newSubscriptions?.Count > 0)
                        {
                            // One SubscribeToQuotes call is made per distinct depth. For example,
                            // (5, A), (5, B) and (10, C) become one call for [A, B] at depth 5 and
                            // one call for [C] at depth 10.
                            var groupedByDepth = newSubscriptions.GroupBy(p => p.depth, p => p.symbol);

                            foreach (var chunk in groupedByDepth)
                            {
                                var symbolsToSubscribe = chunk.ToArray();
                                var depth = chunk.Key;

                                _controller.SubscribeToQuotes(symbolsToSubscribe, new ModuleQuoteSubscribeRequest(this, depth, true)
                                {
                                    ModuleName = ModuleNameEnum.AlgoIndicators
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.WPFNevronChartVM, $"Error adjusting quote subscription for Algo: {ex}");
                    }
                }, null);
            }
        }

        /// <summary>
        /// Creates the group on first use. Callers must hold _subscriptionLocker because the
        /// dictionary is not thread-safe.
        /// </summary>
        private AlgoLevel2SubscriptionGroup GetOrAddQuoteSubscriptionGroup(string symbol)
        {
            if (!_quoteSubscriptionGroups.TryGetValue(symbol, out var group))
            {
                group = new AlgoLevel2SubscriptionGroup(symbol);
                _quoteSubscriptionGroups.Add(symbol, group);
            }
            return group;
        }

        /// <summary>
        /// Returns null when no subscription currently covers the symbol, and callers use the
        /// null-conditional operator on the result.
        /// </summary>
        private AlgoLevel2SubscriptionGroup GetQuoteSubscriptionGroupOrDefault(string symbol)
        {
            _quoteSubscriptionGroups.TryGetValue(symbol, out var group);
            return group;
        }

        private void RemoveQuoteSubscriptionGroup(string symbol)
        {
            if (_quoteSubscriptionGroups.ContainsKey(symbol))
            {
                _quoteSubscriptionGroups.Remove(symbol);
            }
        }

        #endregion

        #region IAlgoBarSubscriptionManager

        /// <summary>
        /// Skips null updates and updates without a symbol, and turns the update's timeframe into
        /// the BarPeriod used as the group key. For each upsert, the group's last bar update, if it
        /// already holds one, is replayed so a new subscriber gets the current bar at once.
        /// </summary>
        void IAlgoBarSubscriptionManager.Modify(AlgoBarSubscription subscription, IReadOnlyCollection<BarSubUpdate> updates)
        {
            var adjustedEntries = new List<BarSubEntry>(updates.Count);
            var sendupdates = new List<BarUpdate>(updates.Count);

            lock (_subscriptionLocker)
            {
                foreach (var update in updates)
                {
                    if (update != null)
                    {
                        if (update.Entry?.Symbol != null)
                        {
                            var entry = new BarSubEntry(update.Entry.Symbol, update.Entry.Timeframe.ToBarPeriod());
                            if (ModifyBarSubscription(subscription, entry, update.IsUpsertAction))
                            {
                                adjustedEntries.Add(entry);
                                if (update.IsUpsertAction)
                                {
                                    var group = GetBarSubscriptionGroupOrDefault(entry);
                                    if (group?.LastUpdate != null)
                                    {
                                        sendupdates.Add(group.LastUpdate);
                                    }
                                }
                            }
                        }
                    }
                }

                // As with quotes, adjustment is queued before the replay, and both happen under
                // _subscriptionLocker.
                AdjustBarSubscription(adjustedEntries);
                if (sendupdates.Count > 0)
                {
                    foreach (var update in sendupdates)
                    {
                        subscription.OnBarUpdate(update);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the subscription from all its groups, lets AdjustBarSubscription drop and
        /// unsubscribe any that became empty, and only then clears the entry list that the
        /// adjustment enumerated.
        /// </summary>
        void IAlgoBarSubscriptionManager.CancelAll(AlgoBarSubscription subscription)
        {
            lock (_subscriptionLocker)
            {
                if (subscription.SubscriptionEntries.Count > 0)
                {
                    foreach (var entry in subscription.SubscriptionEntries)
                    {
                        var group = GetBarSubscriptionGroupOrDefault(entry);
                        group?.Remove(subscription);
                    }
                    AdjustBarSubscription(subscription.SubscriptionEntries);
                    subscription.SubscriptionEntries.Clear();
                }
            }
        }

        /// <summary>
        /// Unlike the quote version, any update that is not an upsert is treated as a removal. A
        /// removal counts as a change only if the subscription held the entry and its group exists.
        /// </summary>
        private bool ModifyBarSubscription(AlgoBarSubscription subscription, BarSubEntry entry, bool isUpsert)
        {
            if (isUpsert)
            {
                GetOrAddBarSubscriptionGroup(entry).Add(subscription);
                if (!subscription.SubscriptionEntries.Contains(entry))
                    subscription.SubscriptionEntries.Add(entry);
                return true;
            }
            else if (subscription.SubscriptionEntries.Remove(entry))
            {
                var group = GetBarSubscriptionGroupOrDefault(entry);
                if (group != null)
                {
                    group.Remove(subscription);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Bar groups have no depth, so each one is simply on or off. An empty group queues an
        /// unsubscription only if it was subscribed, and the group is removed in either case. A
        /// non-empty group that is not yet subscribed queues a subscription and is marked
        /// subscribed at once, before the queued call runs, so a later Modify does not queue the
        /// same pair again.
        /// </summary>
        private void AdjustBarSubscription(IEnumerable<BarSubEntry> entries)
        {
            List<BarSubEntry> newSubscriptions = null;
            List<BarSubEntry> unsubscriptions = null;

            //Get all updated related groups and perform adjustments
            foreach (var entry in entries)
            {
                var group = GetBarSubscriptionGroupOrDefault(entry);
                if (group != null)
                {
                    if (group.SubscriptionsCount == 0)
                    {
                        if (group.IsSubscribed)
                        {
                            if (unsubscriptions == null)
                                unsubscriptions = new List<BarSubEntry> { entry };
                            else
                                unsubscriptions.Add(entry);
                        }

                        RemoveBarSubscriptionGroup(entry);
                    }
                    else if (!group.IsSubscribed)
                    {
                        if (newSubscriptions == null)
                            newSubscriptions = new List<BarSubEntry> { entry };
                        else
                            newSubscriptions.Add(entry);

                        group.SetSubscribed();
                    }
                }
            }

            //Make sure all unsubscriptions are performed before making new subscriptions
            if ((unsubscriptions?.Count > 0) || (newSubscriptions?.Count > 0))
            {
                _subscriptionSequencer.Enqueue(obj =>
                {
                    try
                    {
                        //Apply unsubscribe
                        if (unsubscriptions?.Count > 0)
                            _controller.UnsubscribeOfBars(unsubscriptions.Select(e => new SymbolPeriodPair(e.Symbol, e.Period)).ToList(), this);

                        // Apply new adjusted subscriptions
                        if (newSubscriptions?.Count > 0)
                        {
                            // One SubscribeToBars call is made per period. For example, (EURUSD,
                            // M1), (GBPUSD, M1) and (EURUSD, H1) become [EURUSD, GBPUSD] for M1
                            // and [EURUSD] for H1.
                            var groupedByTimeframe = newSubscriptions.GroupBy(p => p.Period, p => p.Symbol);

                            foreach (var chunk in groupedByTimeframe)
                            {
                                var symbols = chunk.ToArray();
                                var timeframe = chunk.Key;

                                _controller.SubscribeToBars(symbols, new ModuleBarSubscribeRequest(this, timeframe)
                                {
                                    ModuleName = ModuleNameEnum.AlgoIndicators
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.WPFNevronChartVM, $"Error adjusting bar subscription for Algo: {ex}");
                    }
                }, null);
            }
        }

        /// <summary>
        /// Same contract as the quote helper: the group is created on first use, and the caller
        /// holds _subscriptionLocker.
        /// </summary>
        private AlgoBarSubscriptionGroup GetOrAddBarSubscriptionGroup(BarSubEntry entry)
        {
            if (!_barSubscriptionGroups.TryGetValue(entry, out var group))
            {
                group = new AlgoBarSubscriptionGroup(entry);
                _barSubscriptionGroups.Add(entry, group);
            }
            return group;
        }

        private AlgoBarSubscriptionGroup GetBarSubscriptionGroupOrDefault(BarSubEntry entry)
        {
            _barSubscriptionGroups.TryGetValue(entry, out var group);
            return group;
        }

        private void RemoveBarSubscriptionGroup(BarSubEntry entry)
        {
            if (_barSubscriptionGroups.ContainsKey(entry))
            {
                _barSubscriptionGroups.Remove(entry);
            }
        }

        #endregion



        #region IFeedHistoryProvider methods
        /// <summary>
        /// Each synchronous overload blocks the calling thread until the async query completes.
        /// GetAwaiter().GetResult() rethrows the original exception, including the TimeoutException
        /// from the history timeout, without wrapping it.
        /// </summary>
        public List<BarData> QueryBars(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, UtcTicks to)
        {
            return QueryBarsAsync(symbol, marketSide, timeframe, from, to).GetAwaiter().GetResult();
        }

        public List<BarData> QueryBars(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, int count)
        {
            return QueryBarsAsync(symbol, marketSide, timeframe, from, count).GetAwaiter().GetResult();
        }

        public List<QuoteInfo> QueryQuotes(string symbol, UtcTicks from, UtcTicks to, bool level2)
        {
            return QueryQuotesAsync(symbol, from, to, level2).GetAwaiter().GetResult();
        }

        public List<QuoteInfo> QueryQuotes(string symbol, UtcTicks from, int count, bool level2)
        {
            return QueryQuotesAsync(symbol, from, count, level2).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The UTC bounds are shifted into the configured trade time kind before the cache and the
        /// controller see them. A cache hit is returned even when the feed is not ready. Only on a
        /// miss does the ready flag decide between an empty list and a controller request.
        /// </summary>
        public Task<List<BarData>> QueryBarsAsync(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, UtcTicks to)
        {
            LoggerClass.Instance.Debug(LogSource.WPFNevronChartVM, $"--->>> {nameof(AlgoFeedProvider)}.{nameof(QueryBarsAsync)}({symbol}, {marketSide}, {timeframe}, {from}, {to})");

            var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
            var fromTime = TimeCommon.UtcToTimeKind(from.ToUtcDateTime(), tradeTimeKind);
            var toTime = TimeCommon.UtcToTimeKind(to.ToUtcDateTime(), tradeTimeKind);
            var barPeriod = timeframe.ToBarPeriod();
            var priceType = marketSide.ToTerminal();

            if (QueryBarsFromCache(symbol, priceType, barPeriod, fromTime, toTime, tradeTimeKind, out var bars))
            {
                return Task.FromResult(bars);
            }
            else using (_algoCacheLocker.ReaderLock())
            {
                if (!_isFeedTradeReady)
                    return Task.FromResult(new List<BarData>());
            }

            // The controller callback completes this source. Try* methods are used so that a
            // second callback, or a callback arriving after the catch below has already faulted
            // the task, cannot throw.
            var tcs = new TaskCompletionSource<List<BarData>>();

            try
            {
                _controller.RequestBarsHistory(symbol, priceType, barPeriod, fromTime, toTime, new ProcessFeedingDataDeleagate(
                    (long id, System.Collections.IEnumerable array) =>
                    {
                        try
                        {
                            var result = new List<BarData>();
                            LoggerClass.Instance.Debug(LogSource.WPFNevronChartVM, $"--->>> {nameof(AlgoFeedProvider)}.{nameof(QueryBarsAsync)}({symbol}, {marketSide}, {timeframe}, {from}, {to}), DataReceived, Id = {id}");
                            // A payload that is not a sequence of EasyBar yields an empty list
                            // rather than an error, and null bars are skipped.
                            if (array is IEnumerable<EasyBar> bars)
                            {
                                // The trade time kind is read again when the data arrives, so a
                                // configuration change made in between affects the conversion but
                                // not the requested range.
                                var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                                foreach (var bar in bars)
                                {
                                    if (bar != null)
                                        result.Add(bar.ToAlgo(barPeriod, tradeTimeKind));
                                }
                            }
                            tcs.TrySetResult(result);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    }));
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }

            // After two minutes, the returned task faults with TimeoutException while the source
            // itself stays pending. A late callback then completes a task that nobody awaits.
            return tcs.Task.WaitAsync(HistoryRequestTimeout);
        }

        /// <summary>
        /// Same flow as the range overload. The cache can answer only a negative count with a start
        /// time at or after now; see the count-based QueryBarsFromCache.
        /// </summary>
        public Task<List<BarData>> QueryBarsAsync(string symbol, Feed.Types.MarketSide marketSide, Feed.Types.Timeframe timeframe, UtcTicks from, int count)
        {
            LoggerClass.Instance.Debug(LogSource.WPFNevronChartVM, $"--->>> {nameof(AlgoFeedProvider)}.{nameof(QueryBarsAsync)}({symbol}, {marketSide}, {timeframe}, {from}, {count})");

            var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
            var fromTime = TimeCommon.UtcToTimeKind(from.ToUtcDateTime(), tradeTimeKind);
            var barPeriod = timeframe.ToBarPeriod();
            var priceType = marketSide.ToTerminal();

            if (QueryBarsFromCache(symbol, priceType, barPeriod, fromTime, count, tradeTimeKind, out var bars))
            {
                return Task.FromResult(bars);
            }
            else using (_algoCacheLocker.ReaderLock())
                {
                    if (!_isFeedTradeReady)
                        return Task.FromResult(new List<BarData>());
                }

            var tcs = new TaskCompletionSource<List<BarData>>();

            try
            {
                _controller.RequestBarsHistory(symbol, priceType, barPeriod, fromTime, count, new ProcessFeedingDataDeleagate(
                    (long id, System.Collections.IEnumerable array) =>
                    {
                        try
                        {
                            // The count may be negative, so its absolute value is used as the list
                            // capacity. Math.Abs throws OverflowException for int.MinValue, which
                            // the catch turns into a faulted task.
                            var initCapacity = Math.Abs(count);
                            var result = new List<BarData>(initCapacity);
                            LoggerClass.Instance.Debug(LogSource.WPFNevronChartVM, $"--->>> {nameof(AlgoFeedProvider)}.{nameof(QueryBarsAsync)}({symbol}, {marketSide}, {timeframe}, {from}, {count}), DataReceived, Id = {id}");
                            if (array is IEnumerable<EasyBar> bars)
                            {
                                var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                                foreach (var bar in bars)
                                {
                                    if (bar != null)
                                        result.Add(bar.ToAlgo(barPeriod, tradeTimeKind));
                                }
                            }
                            tcs.TrySetResult(result);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    }));
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }

            return tcs.Task.WaitAsync(HistoryRequestTimeout);
        }

        /// <summary>
        /// Tick history is never served from the bar cache. The ready flag is checked first, and a
        /// feed that is not ready yields an empty list.
        /// </summary>
        public Task<List<QuoteInfo>> QueryQuotesAsync(string symbol, UtcTicks from, UtcTicks to, bool level2)
        {
            LoggerClass.Instance.Debug(LogSource.WPFNevronChartVM, $"--->>> {nameof(AlgoFeedProvider)}.{nameof(QueryQuotesAsync)}({symbol}, {from}, {to}, {level2})");

            using (_algoCacheLocker.ReaderLock())
            {
                if (!_isFeedTradeReady)
                    return Task.FromResult(new List<QuoteInfo>());
            }

            var tcs = new TaskCompletionSource<List<QuoteInfo>>();

            try
            {
                var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                var fromTime = TimeCommon.UtcToTimeKind(from.ToUtcDateTime(), tradeTimeKind);
                var toTime = TimeCommon.UtcToTimeKind(to.ToUtcDateTime(), tradeTimeKind);

                _controller.RequestTicksHistory(symbol, fromTime, toTime, new ProcessFeedingDataDeleagate(
                    (long id, System.Collections.IEnumerable array) =>
                    {
                        try
                        {
                            var result = new List<QuoteInfo>();
                            LoggerClass.Instance.Debug(LogSource.WPFNevronChartVM, $"--->>> {nameof(AlgoFeedProvider)}.{nameof(QueryQuotesAsync)}({symbol}, {from}, {to}, {level2}), DataReceived, Id = {id}");
                            // Any payload other than EasyTick items gives an empty list. Each tick
                            // is converted with the requested symbol, because the conversion
                            // receives the symbol separately.
                            if (array is IEnumerable<EasyTick> ticks)
                            {
                                var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                                foreach (var tick in ticks)
                                {
                                    result.Add(tick.ToAlgo(symbol, tradeTimeKind));
                                }
                            }
                            tcs.TrySetResult(result);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    }));
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }

            return tcs.Task.WaitAsync(HistoryRequestTimeout);
        }

        /// <summary>
        /// Count-based tick request. As with bars, the count's absolute value only sizes the result
        /// list.
        /// </summary>
        public Task<List<QuoteInfo>> QueryQuotesAsync(string symbol, UtcTicks from, int count, bool level2)
        {
            LoggerClass.Instance.Debug(LogSource.WPFNevronChartVM, $"--->>> {nameof(AlgoFeedProvider)}.{nameof(QueryQuotesAsync)}({symbol}, {from}, {count}, {level2})");

            using (_algoCacheLocker.ReaderLock())
            {
                if (!_isFeedTradeReady)
                    return Task.FromResult(new List<QuoteInfo>());
            }

            var tcs = new TaskCompletionSource<List<QuoteInfo>>();

            try
            {
                var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                var fromTime = TimeCommon.UtcToTimeKind(from.ToUtcDateTime(), tradeTimeKind);

                _controller.RequestTicksHistory(symbol, fromTime, count, new ProcessFeedingDataDeleagate(
                    (long id, System.Collections.IEnumerable array) =>
                    {
                        try
                        {
                            var initCapacity = Math.Abs(count);
                            var result = new List<QuoteInfo>(initCapacity);
                            LoggerClass.Instance.Debug(LogSource.WPFNevronChartVM, $"--->>> {nameof(AlgoFeedProvider)}.{nameof(QueryQuotesAsync)}({symbol}, {from}, {count}, {level2}), DataReceived, Id = {id}");
                            if (array is IEnumerable<EasyTick> ticks)
                            {
                                var tradeTimeKind = ZalraVo.Terminal.Settings.Configs.Config.Instance.Trading.TradeTimeKind;
                                foreach (var tick in ticks)
                                {
                                    result.Add(tick.ToAlgo(symbol, tradeTimeKind));
                                }
                            }
                            tcs.TrySetResult(result);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    }));
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }

            return tcs.Task.WaitAsync(HistoryRequestTimeout);
        }
        #endregion

        #region IFeedProvider methods
        public event Action<QuoteInfo> QuoteUpdated;
        public event Action<BarUpdate> BarUpdated;

        /// <summary>
        /// Copies the quote references into a new list under the lock, so the caller can enumerate
        /// it while ticks keep updating the map.
        /// </summary>
        public List<QuoteInfo> GetQuoteSnapshot()
        {
            lock (_subscriptionLocker)
            {
                return _lastQuotes.Values.ToList();
            }
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task.
        /// </summary>
        public Task<List<QuoteInfo>> GetQuoteSnapshotAsync()
        {
            return Task.FromResult(GetQuoteSnapshot());
        }

        /// <summary>
        /// Each call returns a new, independent subscription that uses this provider as its
        /// manager.
        /// </summary>
        public IQuoteSub GetQuoteSub()
        {
            return new AlgoLevel2Subscription(this);
        }

        public IBarSub GetBarSub()
        {
            return new AlgoBarSubscription(this);
        }

        /// <summary>
        /// Returns the stored list itself. OnSymbolsUpdate replaces it rather than mutating it, so
        /// enumerating after the lock is released is still stable. Before the first report arrives,
        /// the result is empty.
        /// </summary>
        public IEnumerable<SymbolInfo> GetSymbolMetadata()
        {
            using (_algoCacheLocker.ReaderLock())
                return _algoSymbols ?? Enumerable.Empty<SymbolInfo>();
        }

        public IEnumerable<CurrencyInfo> GetCurrencyMetadata()
        {
            using (_algoCacheLocker.ReaderLock())
                return _algoCurrencies ?? Enumerable.Empty<CurrencyInfo>();
        }

        /// <summary>
        /// Builds the full quotes while the lock is held, so the returned list does not depend on
        /// later ticks.
        /// </summary>
        public IEnumerable<FullQuoteInfo> GetLastQuoteMetadata()
        {
            lock (_subscriptionLocker)
            {
                return _lastQuotes.Values.Select(q => q.GetFullQuote()).ToList();
            }
        }
        #endregion

        /// <summary>
        /// Moves a chart's cache registration from its previous symbol and period to the current
        /// ones inside a single write lock, so a query never sees the cache under both keys or
        /// under neither. When the previous and current parameters are equal, the old entry is
        /// removed before the new one is added, so no duplicate remains.
        /// </summary>
        public void UpdateBarsCacheSource(CacheItemsArray<EasyPairBar> source, AlgoChartParams? prevChartParams, AlgoChartParams chartParams)
        {
            if (source == null)
                return;

            using (_algoCacheLocker.WriterLock())
            {
                if (prevChartParams.HasValue)
                {
                    RemoveBarsCacheSourceInternal(source, prevChartParams.Value);
                }

                var key = new BarsCacheKey(chartParams);
                // The declared bar count is stored with the source. The count-based cache lookup
                // picks the first registered source whose declared count is large enough.
                var entry = (chartParams.BarsCount, source);

                if (_barsCache.TryGetValue(key, out var entries))
                {
                    entries.Add(entry);
                }
                else
                {
                    entries = new List<(int BarsCount, CacheItemsArray<EasyPairBar> Source)>()
                    {
                        entry
                    };
                    _barsCache[key] = entries;
                }
            }
        }

        public void RemoveBarsCacheSource(CacheItemsArray<EasyPairBar> source, AlgoChartParams chartParams)
        {
            if (source == null)
                return;

            using (_algoCacheLocker.WriterLock())
            {
                RemoveBarsCacheSourceInternal(source, chartParams);
            }
        }

        /// <summary>
        /// The caller must hold the writer lock. Matching is by reference, so every registration of
        /// this source under the key is removed. An emptied key is removed too, so later lookups
        /// miss and go to the controller.
        /// </summary>
        private void RemoveBarsCacheSourceInternal(CacheItemsArray<EasyPairBar> source, AlgoChartParams chartParams)
        {
            var key = new BarsCacheKey(chartParams);
            if (_barsCache.TryGetValue(key, out var entries))
            {
                // reverse iteration, safe removing
                for (var i = entries.Count - 1; i >= 0; i--)
                {
                    if (entries[i].Source == source)
                        entries.RemoveAt(i);
                }

                if (entries.Count == 0)
                    _barsCache.Remove(key);
            }
        }

        /// <summary>
        /// Serves only requests for the last N bars: the count must be negative, and the start must
        /// not be earlier than now in the trade time kind. It uses the first registered source
        /// whose declared BarsCount is at least |count|. FirstOrDefault on the tuple list returns a
        /// default tuple, so Source is null when no source qualifies.
        /// </summary>
        private bool QueryBarsFromCache(string symbol, PriceType priceType, BarPeriod barPeriod, DateTime from, int count, TradeTimeKind timeKind, out List<BarData> bars)
        {
            bars = null;

            if (count >= 0 || from < TimeCommon.Now(timeKind))
                return false;

            var positiveCount = -count;

            using (_algoCacheLocker.ReaderLock())
            {
                var key = new BarsCacheKey(symbol, barPeriod);

                if (!_barsCache.TryGetValue(key, out var entries))
                    return false;

                var source = entries.FirstOrDefault(p => p.BarsCount >= positiveCount).Source;

                if (source == null)
                    return false;

                var resultBars = new List<BarData>(positiveCount);

                // The cached array has its own read lock, taken while the reader lock on
                // _barsCache is also held. The finally block releases it on every path, including
                // the early return for other price types.
                source.ReadLock();
                try
                {
                    if (priceType == PriceType.Bid)
                    {
                        // Reads the source backwards from its last item, skips items whose bid or
                        // ask side is null, and stops once |count| bars are collected. For
                        // example, with count -3 and five items where item 3 has no bid bar, the
                        // items taken are 4, 2 and 1. If the source has fewer usable bars, fewer
                        // are returned, and the result still counts as a hit.
                        for (int i = source.Count - 1; resultBars.Count < positiveCount && i >= 0; --i)
                        {
                            var bar = source[i]?.BidBar;
                            if (bar != null)
                                resultBars.Add(bar.ToAlgo(barPeriod, timeKind));
                        }
                    }
                    else if (priceType == PriceType.Ask)
                    {
                        for (int i = source.Count - 1; resultBars.Count < positiveCount && i >= 0; --i)
                        {
                            var bar = source[i]?.AskBar;
                            if (bar != null)
                                resultBars.Add(bar.ToAlgo(barPeriod, timeKind));
                        }
                    }
                    else
                        return false;
                }
                finally
                {
                    source.ReadUnlock();
                }

                // Reversing restores the source's own order after the backward walk; for the
                // example above, that gives 1, 2, 4.
                resultBars.Reverse();

                bars = resultBars;

                return true;
            }
        }

        /// <summary>
        /// Range lookup. Sources are tried in registration order, and the first one whose first bar
        /// starts at or before the range start answers the request. The source does not have to
        /// reach the range end, so a hit can return fewer bars than the controller would.
        /// </summary>
        private bool QueryBarsFromCache(string symbol, PriceType priceType, BarPeriod barPeriod, DateTime from, DateTime to, TradeTimeKind timeKind, out List<BarData> bars)
        {
            bars = null;

            if (to < from)
                return false;

            using (_algoCacheLocker.ReaderLock())
            {
                var key = new BarsCacheKey(symbol, barPeriod);

                if (!_barsCache.TryGetValue(key, out var entries))
                    return false;

                // For periods that do not require timezone adjustment, the bounds are converted
                // back to UTC before they are compared with the cached bar times.
                if (!barPeriod.IsTimezoneAdjustmentRequired())
                {
                    from = TimeCommon.TimeKindToUtc(from, timeKind);
                    to = TimeCommon.TimeKindToUtc(to, timeKind);
                }

                foreach (var sourceEntry in entries)
                {
                    var source = sourceEntry.Source;

                    source.ReadLock();
                    try
                    {
                        // A first bar time of zero or less is treated as an empty slot. A source
                        // that starts after `from` cannot cover the range start and is skipped.
                        if (source.Count > 0 && source[0].Time > 0 && source[0].Time <= from.Ticks)
                        {
                            //linear search is here only to compensate indeterminacy of binary search, which can contain distingtive bars with equal time
                            // fromIndex is a first index of an element matching predicate or -1 if there is no element matching predicate
                            int fromIndex = source.IndexOf(pb => pb.Time > 0 && pb.Time >= from.Ticks);

                            // lastIndex is a last index of an element matching predicate or -1 if there is no element matching predicate
                            int lastIndex = source.LastIndexOf(pb => pb.Time > 0 && pb.Time <= to.Ticks);

                            // If `from` lies after every cached bar, fromIndex is -1 and the next
                            // source is tried. If `from` and `to` fall between two adjacent bars,
                            // fromIndex is greater than lastIndex, and an empty list is returned
                            // as a hit.
                            if (fromIndex >= 0 && fromIndex < source.Count && lastIndex >= 0 && lastIndex < source.Count)
                            {
                                switch (priceType)
                                {
                                    case PriceType.Bid:
                                        bars = new List<BarData>(source.Count);
                                        for (int i = fromIndex; i <= lastIndex; i++)
                                        {
                                            EasyBar bidBar = source[i]?.BidBar;
                                            if (bidBar != null)
                                                bars.Add(bidBar.ToAlgo(barPeriod, timeKind));
                                        }
                                        return true;

                                    case PriceType.Ask:
                                        bars = new List<BarData>(source.Count);
                                        for (int i = fromIndex; i <= lastIndex; i++)
                                        {
                                            EasyBar askBar = source[i]?.AskBar;
                                            if (askBar != null)
                                                bars.Add(askBar.ToAlgo(barPeriod, timeKind));
                                        }
                                        return true;

                                    // Price types other than bid and ask are never served from the
                                    // cache. The finally block still releases the source lock.
                                    default:
                                        return false;
                                }
                            }
                        }
                    }
                    finally
                    {
                        source.ReadUnlock();
                    }
                }
            }

            // Reached when no registered source covers the range start, and the caller then falls
            // back to a controller request.
            return false;
        }
    }
}
