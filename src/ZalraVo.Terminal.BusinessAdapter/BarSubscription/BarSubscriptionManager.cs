/*
 * BarSubscriptionManager stands between bar subscribers and an IFeed. It keeps one
 * BarPeriodsBySymbol per symbol and turns changes in each symbol's periods or merged mode into
 * SubscribeToBars or UnsubscribeFromBars requests. It sends feed bar events back out to that
 * symbol's subscribers. Subscriptions on symbols outside _availableSymbols are recorded but not
 * sent. UpdateSymbolSubscription sends them when the symbol appears, or all at once after a
 * disconnect has set _needToResubscribe. Every public method and both feed handlers take _locker,
 * so feed calls and subscriber OnBar callbacks run while it is held.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Interfaces;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.BusinessAdapter.BarSubscription
{
    /// <summary>
    /// Keeps subscriptions per symbol and sends feed requests only for symbols in the current
    /// available set; all state is guarded by one lock.
    /// </summary>
    public class BarSubscriptionManager : IDisposable
    {
        private readonly IFeed _feed;
        private bool _disposed;
        private readonly object _locker = new object();
        /// <summary>
        /// Entries stay here while their symbol is unavailable. An entry is removed only when an
        /// Unsubscribe overload finds its period list empty, or when Dispose clears everything.
        /// </summary>
        private readonly Dictionary<string, BarPeriodsBySymbol> _subscribersBySymbol = new Dictionary<string, BarPeriodsBySymbol>();
        /// <summary>
        /// Starts empty, so no feed request is sent before the first UpdateSymbolSubscription. It
        /// is replaced with a new set, not edited in place, and every availability check reads it
        /// under the lock.
        /// </summary>
        private HashSet<string> _availableSymbols = new HashSet<string>();
        /// <summary>
        /// Starts true so the first symbol list update subscribes everything already registered.
        /// </summary>
        private bool _needToResubscribe = true;


        /// <summary>
        /// The feed handlers are attached here and stay attached until Dispose, so bar and
        /// connection events can arrive as soon as the constructor returns. A null feed fails on
        /// the first attach.
        /// </summary>
        public BarSubscriptionManager(IFeed feed)
        {
            _feed = feed;

            _feed.BarsEvent += OnFeeding_BarsEvent;
            _feed.ConnectionStatusEvent += OnFeeding_ConnectionStatusEvent;
        }

        /// <summary>
        /// Connection states other than Disconnected and Canceled leave the resubscribe flag
        /// unchanged.
        /// </summary>
        private void OnFeeding_ConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            if (e == null)
                return;

            // After the connection closes or is canceled, the next symbol list update resubscribes
            // everything instead of applying a diff.
            if (e.State == ConnectionState.Disconnected || e.State == ConnectionState.Canceled)
            {
                lock (_locker)
                {
                    _needToResubscribe = true;
                }
            }
        }

        /// <summary>
        /// A new dictionary is built on each call, keyed by symbol. It is empty when no symbol has
        /// a non-empty pair for the period.
        /// </summary>
        public IReadOnlyDictionary<string, EasyPairBar> GetSubscribedBarsSnapshot(BarPeriod period)
        {
            lock (_locker)
            {
                var result = new Dictionary<string, EasyPairBar>();
                foreach (var sbsymbol in _subscribersBySymbol.Values)
                {
                    // Symbols with no subscriber for this period or with an empty pair are left
                    // out.
                    var b = sbsymbol.GetLastPairBarByPeriod(period, out _);
                    if (b != null && !b.IsEmpty)
                        result[sbsymbol.Symbol] = b;
                }
                return result;
            }
        }

        /// <summary>
        /// The symbol entry is created on first use and kept even if the symbol is not available
        /// yet, so a later UpdateSymbolSubscription can send it.
        /// </summary>
        public void Subscribe(string symbol, ModuleBarSubscribeRequest request)
        {
            lock (_locker)
            {
                if (!_subscribersBySymbol.TryGetValue(symbol, out var barSubscriptionsBySymbol))
                {
                    barSubscriptionsBySymbol = new BarPeriodsBySymbol(symbol);
                    _subscribersBySymbol.Add(symbol, barSubscriptionsBySymbol);
                }

                // The feed is asked again only when the merged mode changed and the symbol is
                // available; otherwise the new subscriber gets the last known bar right away.
                if (barSubscriptionsBySymbol.Add(request) && _availableSymbols.Contains(symbol))
                {
                    var barParametersList = barSubscriptionsBySymbol.GetBarParametersList();
                    // The request carries the symbol's full parameter list with its merged
                    // ResultingMode, not just the new period. The feed therefore receives the
                    // whole current picture for the symbol each time. When Add reports a change
                    // but the symbol is unavailable, control falls into the else branch and the
                    // subscriber may get a snapshot instead.
                    _feed.SubscribeToBars(new SubscribeBarsRequest(){
                        Entries = new List<BarParametersBySymbol>(){
                            new BarParametersBySymbol(symbol, barParametersList, barSubscriptionsBySymbol.ResultingMode)
                        }
                    });
                }
                else
                {
                    // The snapshot is sent under the lock, so OnBar runs while the lock is held.
                    var b = barSubscriptionsBySymbol.GetLastPairBarByPeriod(request.Period, out bool wasClosed);
                    if (b != null)
                        request.BarSubscriber.OnBar(new PairBarUpdate(){
                            Symbol = symbol,
                            Period = request.Period,
                            IsClosedBarUpdate = wasClosed,
                            PairBar = b
                        });
                }
            }
        }

        /// <summary>
        /// Same as the single-symbol overload, but all changed symbols go into one feed request.
        /// </summary>
        public void Subscribe(IEnumerable<string> symbols, ModuleBarSubscribeRequest request)
        {
            lock (_locker)
            {
                // Collects only symbols whose Add reported a change and that are currently
                // available. A single feed request is built after the loop.
                List<BarParametersBySymbol> listToSubscribe = new List<BarParametersBySymbol>();

                foreach (var symbol in symbols)
                {
                    if (!_subscribersBySymbol.TryGetValue(symbol, out var barSubscriptionsBySymbol))
                    {
                        barSubscriptionsBySymbol = new BarPeriodsBySymbol(symbol);
                        _subscribersBySymbol.Add(symbol, barSubscriptionsBySymbol);
                    }

                    // In this overload a change on an unavailable symbol sends neither a feed
                    // request nor a snapshot. The single-symbol overload falls through to the
                    // snapshot in that case.
                    if (barSubscriptionsBySymbol.Add(request))
                    {
                        if (_availableSymbols.Contains(symbol))
                        {
                            var barParametersList = barSubscriptionsBySymbol.GetBarParametersList();
                            listToSubscribe.Add(new BarParametersBySymbol(symbol, barParametersList, barSubscriptionsBySymbol.ResultingMode));
                        }
                    }
                    else
                    {
                        var b = barSubscriptionsBySymbol.GetLastPairBarByPeriod(request.Period, out bool wasClosed);
                        if (b != null)
                            request.BarSubscriber.OnBar(new PairBarUpdate()
                            {
                                Symbol = symbol,
                                Period = request.Period,
                                IsClosedBarUpdate = wasClosed,
                                PairBar = b
                            });
                    }
                }

                // No feed call is made when no symbol changed, so a repeat request sends nothing
                // to the feed.
                if (listToSubscribe.Count > 0)
                    _feed.SubscribeToBars(new SubscribeBarsRequest() 
                    { 
                        Entries = listToSubscribe
                    });
            }
        }

        /// <summary>
        /// Drops the symbol from the feed when its last period is gone; otherwise it resends the
        /// reduced parameter list.
        /// </summary>
        public void Unsubscribe(string symbol, IBarSubscriber barSubscriber)
        {
            // Nothing happens if the symbol is unknown or Remove finds no such subscriber. A
            // subscriber that was never registered causes no feed traffic.
            lock (_locker)
            {
                if (_subscribersBySymbol.TryGetValue(symbol, out var barSubscriptionsBySymbol))
                {
                    if (barSubscriptionsBySymbol.Remove(barSubscriber))
                    {
                        if (barSubscriptionsBySymbol.IsPeriodListEmpty)
                        {
                            // The local entry is dropped even for an unavailable symbol. The feed
                            // is told only if the symbol is available, because only then could it
                            // have been subscribed.
                            _subscribersBySymbol.Remove(symbol);
                            if (_availableSymbols.Contains(symbol))
                            {
                                var unsubscribeRequest = new UnsubscribeBarsRequest()
                                {
                                    Symbols = new List<string>() { symbol }
                                };

                                _feed.UnsubscribeFromBars(unsubscribeRequest);
                            }
                        }
                        else if (_availableSymbols.Contains(symbol))
                        {
                            var barParametersList = barSubscriptionsBySymbol.GetBarParametersList();
                            _feed.SubscribeToBars(new SubscribeBarsRequest()
                            { 
                                Entries = new List<BarParametersBySymbol>() { new BarParametersBySymbol(symbol, barParametersList, barSubscriptionsBySymbol.ResultingMode) }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Batched form: removals and resubscriptions are each sent as one feed request.
        /// </summary>
        public void Unsubscribe(IEnumerable<string> symbols, IBarSubscriber quoteSubscriber)
        {
            // Each symbol is handled as in the single-symbol overload. The results go into two
            // lists so the feed gets at most one unsubscribe and one subscribe request.
            lock (_locker)
            {
                List<string> listToUnsubscribe = new List<string>();
                List<BarParametersBySymbol> listToSubscribe = new List<BarParametersBySymbol>();

                foreach (var symbol in symbols)
                {
                    if (_subscribersBySymbol.TryGetValue(symbol, out var barSubscriptionsBySymbol))
                    {
                        if (barSubscriptionsBySymbol.Remove(quoteSubscriber))
                        {
                            if (barSubscriptionsBySymbol.IsPeriodListEmpty)
                            {
                                _subscribersBySymbol.Remove(symbol);
                                if (_availableSymbols.Contains(symbol))
                                    listToUnsubscribe.Add(symbol);
                            }
                            else if (_availableSymbols.Contains(symbol))
                            {
                                var barParametersList = barSubscriptionsBySymbol.GetBarParametersList();
                                listToSubscribe.Add(new BarParametersBySymbol(symbol, barParametersList, barSubscriptionsBySymbol.ResultingMode));
                            }
                        }
                    }
                }

                // The unsubscribe request is sent before the subscribe request. The same order is
                // used in the pair-based overload and in UpdateSymbolSubscription.
                if (listToUnsubscribe.Count > 0)
                    _feed.UnsubscribeFromBars(new UnsubscribeBarsRequest() { Symbols = listToUnsubscribe });

                if (listToSubscribe.Count > 0)
                    _feed.SubscribeToBars(new SubscribeBarsRequest() { Entries = listToSubscribe });
            }
        }

        /// <summary>
        /// Removes the subscriber only for the listed symbol/period pairs, then handles each
        /// touched symbol once.
        /// </summary>
        public void Unsubscribe(IEnumerable<SymbolPeriodPair> items, IBarSubscriber barSubscriber)
        {
            // Pairs whose symbol is unknown, or whose RemoveByPeriod returns false, are skipped.
            // For example, removing two periods of the same symbol touches it once, and one
            // request covers it.
            lock (_locker)
            {
                // A set, so a symbol listed with several periods is checked and resent only once
                // after all its removals are done.
                HashSet<string> affectedSymbols = new HashSet<string>();

                foreach (var pair in items)
                {
                    if (_subscribersBySymbol.TryGetValue(pair.Symbol, out var barSubscriptionsBySymbol))
                    {
                        if (barSubscriptionsBySymbol.RemoveByPeriod(pair.Period, barSubscriber))
                        {
                            if (!affectedSymbols.Contains(pair.Symbol))
                                affectedSymbols.Add(pair.Symbol);
                        }
                    }
                }

                if (affectedSymbols.Count > 0)
                {
                    List<string> listToUnsubscribe = new List<string>();
                    List<BarParametersBySymbol> listToSubscribe = new List<BarParametersBySymbol>();

                    // Work is deferred to this loop so each symbol's parameter list is built after
                    // every listed period has been removed.
                    foreach (var symbol in affectedSymbols)
                    {
                        // The symbol must still be present here, since it is removed only in this
                        // loop and each symbol appears once in the set.
                        var barSubscriptionsBySymbol = _subscribersBySymbol[symbol];
                        if (barSubscriptionsBySymbol.IsPeriodListEmpty)
                        {
                            _subscribersBySymbol.Remove(symbol);
                            if (_availableSymbols.Contains(symbol))
                                listToUnsubscribe.Add(symbol);
                        }
                        else if (_availableSymbols.Contains(symbol))
                        {
                            var barParametersList = barSubscriptionsBySymbol.GetBarParametersList();
                            listToSubscribe.Add(new BarParametersBySymbol(symbol, barParametersList, barSubscriptionsBySymbol.ResultingMode));
                        }
                    }

                    if (listToUnsubscribe.Count > 0)
                        _feed.UnsubscribeFromBars(new UnsubscribeBarsRequest() { Symbols = listToUnsubscribe });

                    if (listToSubscribe.Count > 0)
                        _feed.SubscribeToBars(new SubscribeBarsRequest() { Entries = listToSubscribe });
                }
            }
        }



        /// <summary>
        /// Updates and callbacks run under the lock, so subscriber OnBar handlers run while the
        /// lock is held.
        /// </summary>
        public void OnFeeding_BarsEvent(object sender, BarsEventArgs args)
        {
            // The update is ignored when it is null, has no symbol, or names a symbol with no
            // registered entry. Bars for unsubscribed symbols are dropped here.
            lock (_locker)
            {
                if (args.CommonBarUpdate != null && !string.IsNullOrEmpty(args.CommonBarUpdate.Symbol) && _subscribersBySymbol.TryGetValue(args.CommonBarUpdate.Symbol, out var barSubscriptionsBySymbol))
                {
                    // Update runs before the callbacks so subscribers receive the pair that
                    // already includes this update.
                    barSubscriptionsBySymbol.Update(args.CommonBarUpdate);
                    barSubscriptionsBySymbol.SendCallBackToAllSubscribers();
                }
            }
        }

        /// <summary>
        /// Replaces the available symbol set; after a reconnect it resubscribes every registered
        /// symbol that is available, otherwise it applies only the removed and added symbols.
        /// </summary>
        public void UpdateSymbolSubscription(HashSet<string> allSymbols, IEnumerable<string> symbolsRemoved, IEnumerable<string> symbolsAdded)
        {
            lock (_locker)
            {
                // A copy is made, so later changes to the caller's set do not change what this
                // class treats as available.
                _availableSymbols = new HashSet<string>(allSymbols);

                List<BarParametersBySymbol> listToSubscribe = new List<BarParametersBySymbol>();
                HashSet<string> symbolListToUnsubscribe = new HashSet<string>();

                // The resubscribe path ignores symbolsRemoved and symbolsAdded. It sends no
                // unsubscribe and rebuilds requests for every registered symbol in allSymbols.
                if (_needToResubscribe)
                {
                    foreach (var item in _subscribersBySymbol)
                    {
                        if (allSymbols.Contains(item.Key))
                        {
                            var barParametersList = item.Value.GetBarParametersList();
                            listToSubscribe.Add(new BarParametersBySymbol(item.Key, barParametersList, item.Value.ResultingMode));
                        }
                    }

                    // Cleared here so later symbol list updates apply only the diff, until the
                    // next disconnect sets the flag again.
                    _needToResubscribe = false;
                }
                else
                {
                    // Removed symbols keep their subscribers so they are subscribed again if the
                    // symbol comes back.
                    foreach (var symbol in symbolsRemoved)
                    {
                        // Removed symbols with no registered subscribers are skipped, because the
                        // feed was never asked for them.
                        if (_subscribersBySymbol.ContainsKey(symbol))
                            symbolListToUnsubscribe.Add(symbol);
                    }

                    // Only added symbols that already have subscribers produce a request. Each
                    // request carries that symbol's current parameter list and merged mode.
                    foreach (var symbol in symbolsAdded)
                    {
                        if (_subscribersBySymbol.TryGetValue(symbol, out var barSubscriptionsBySymbol))
                        {
                            var barParametersList = barSubscriptionsBySymbol.GetBarParametersList();
                            listToSubscribe.Add(new BarParametersBySymbol(symbol, barParametersList, barSubscriptionsBySymbol.ResultingMode));
                        }
                    }
                }

                // A set is used here, so a symbol listed twice in symbolsRemoved goes into the
                // request once.
                if (symbolListToUnsubscribe.Count > 0)
                {
                    _feed.UnsubscribeFromBars(new UnsubscribeBarsRequest() { Symbols = symbolListToUnsubscribe });
                }

                if (listToSubscribe.Count > 0)
                {
                    _feed.SubscribeToBars(new SubscribeBarsRequest() { Entries = listToSubscribe });
                }
            }

        }

        /// <summary>
        /// Detaches the feed handlers before clearing, so no bar event arrives during the reset.
        /// </summary>
        public void Dispose()
        {
            // A second call returns at once, because the handlers are already detached and the
            // state already cleared.
            if (_disposed)
                return;

            _feed.BarsEvent -= OnFeeding_BarsEvent;
            _feed.ConnectionStatusEvent -= OnFeeding_ConnectionStatusEvent;

            // Each entry is reset before the dictionary is cleared, so all its subscriber models
            // are reset as well.
            lock (_locker)
            {
                foreach (var barSubscriptionsBySymbol in _subscribersBySymbol.Values)
                {
                    barSubscriptionsBySymbol.Reset();
                }
                _subscribersBySymbol.Clear();
                _availableSymbols.Clear();
            }

            _disposed = true;
        }

        /// <summary>
        /// Produces one line per symbol with its merged mode and the entry's own text, followed by
        /// a blank line. It reads under the lock so it never sees a half-applied change.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            lock (_locker)
            {
                foreach (var item in _subscribersBySymbol)
                {
                    sb.AppendLine($"Symbol: {item.Key}. Mode: { item.Value.ResultingMode}. {item.Value.ToString()}");
                }
                sb.AppendLine();
            }


            return sb.ToString();
        }
    }
}
