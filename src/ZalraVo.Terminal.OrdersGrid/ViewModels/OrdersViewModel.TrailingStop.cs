/*
 * Keeps two groups of market-data subscriptions in step with the orders grid. The first group is
 * conversion-rate subscriptions from each order's commission currency into the token commission
 * currency. The second is quote subscriptions for symbols held in _trailingStopOrdersBySymbol.
 * Incoming ticks reach OnTick, which sends a stop-loss modify request for each position whose last
 * trailing-stop change is at least Constants.TrailingStopUpdateInterval seconds old. Ticks for
 * younger positions are buffered, then averaged and applied by the _trailingStopTimer callback.
 * Symbols are subscribed with the realtime request object while their count stays within
 * RealtimeQuotesSymbolLimit, and with the delayed one once it is exceeded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Infragistics.Collections;
using StringsResources;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Core;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using VmExtensions = ZalraVo.Terminal.Misc.ViewModels.ViewModelExtensions;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
    public partial class OrdersViewModel : CollectionViewModelBase<OrderViewModel>, IClipboardSupportable, DevExpress.Mvvm.ISupportServices, IQuoteSubscriber
    {
        #region Token Commission Currency Conversion

        /// <summary>
        /// Has three branches, all run under _ordersItemsLockObj. If the token currency changed,
        /// every subscription is dropped and one is made for each currency in
        /// _ordersCountByCommissionCurrency. If the currency is unchanged and the update flag is
        /// set, it does an incremental diff. If token commission is disabled, it drops everything
        /// and sets the flag.
        /// </summary>
        private void UpdateTokenCommissionCurrencyConversionSubscription()
        {
            lock (_ordersItemsLockObj)
            {
                if (_tokenCommissionInfo.IsTokenCommissionEnabled)
                {
                    // Every existing subscription converts into the previous token currency. So a
                    // change, say from A to B, makes all of them useless, not just some.
                    if (_subcriptionTokenCommissionCurrency != _tokenCommissionInfo.TokenCommissionCurrency)
                    {
                        _subcriptionTokenCommissionCurrency = _tokenCommissionInfo.TokenCommissionCurrency;

                        // Drop existing subscriptions
                        if (_currencyToTokenCurrencySubscriptions.Count > 0)
                        {
                            var subscriptionTokens = _currencyToTokenCurrencySubscriptions
                                .Select(p => (object)p.Value.SubscriptionToken).ToArray();
                            _controller.UnsubscribeOnConversionRateUpdates(subscriptionTokens);
                            _currencyToTokenCurrencySubscriptions.Clear();
                        }

                        if (_ordersCountByCommissionCurrency.Count > 0)
                        {
                            var requests = GetAssetConversionRateSubscriptionRequests(_ordersCountByCommissionCurrency.Keys,
                                _subcriptionTokenCommissionCurrency);
                            var conversionSubscriptions = _controller.SubscribeOnAssetConversionRateUpdates(requests);

                            conversionSubscriptions.ForEach(subscription =>
                            {
                                // Results are keyed by the FromCurrency each returned subscription
                                // reports, not by request order. Two results with the same
                                // FromCurrency leave only the last one.
                                _currencyToTokenCurrencySubscriptions[subscription.SubscriptionModel.FromCurrency] = subscription;
                            });

                            // Run right after subscribing so every order picks up the rate the new
                            // subscriptions already hold, without waiting for a rate update.
                            UpdateAllOrdersTokenCurrencyConversionRate();
                        }

                        _needToUpdateTokenCommissionCurrencyConversion = false;
                    }
                    else if (_needToUpdateTokenCommissionCurrencyConversion)
                    {
                        // Diff step, for example: currencies with orders {USD, EUR} and
                        // subscriptions {USD, GBP}. GBP has no orders left and is unsubscribed
                        // here, and EUR is subscribed just below. USD is left untouched.
                        var oldSubscriptions = _currencyToTokenCurrencySubscriptions
                            .Where(p => !_ordersCountByCommissionCurrency.ContainsKey(p.Key)).ToArray();
                        if (oldSubscriptions.Length > 0)
                        {
                            var subscriptionTokens = oldSubscriptions
                                .Select(p => (object)p.Value.SubscriptionToken).ToArray();
                            _controller.UnsubscribeOnConversionRateUpdates(subscriptionTokens);
                            oldSubscriptions.ForEach(p => _currencyToTokenCurrencySubscriptions.Remove(p.Key));
                        }

                        var newCurrencies = _ordersCountByCommissionCurrency.Keys
                            .Where(cur => !_currencyToTokenCurrencySubscriptions.ContainsKey(cur)).ToArray();
                        if (newCurrencies.Length > 0)
                        {
                            var requests = GetAssetConversionRateSubscriptionRequests(newCurrencies,
                                _subcriptionTokenCommissionCurrency);
                            var conversionSubscriptions =
                                _controller.SubscribeOnAssetConversionRateUpdates(requests);

                            conversionSubscriptions.ForEach(subscription =>
                            {
                                _currencyToTokenCurrencySubscriptions[subscription.SubscriptionModel.FromCurrency] =
                                    subscription;
                            });

                            UpdateAllOrdersTokenCurrencyConversionRate();
                        }

                        _needToUpdateTokenCommissionCurrencyConversion = false;
                    }
                }
                else
                {
                    if (_currencyToTokenCurrencySubscriptions.Count > 0)
                    {
                        var subscriptionTokens = _currencyToTokenCurrencySubscriptions
                            .Select(p => (object)p.Value.SubscriptionToken).ToArray();
                        _controller.UnsubscribeOnConversionRateUpdates(subscriptionTokens);
                        _currencyToTokenCurrencySubscriptions.Clear();
                    }

                    // Setting the flag matters when the feature is re-enabled with the same token
                    // currency. The currency comparison then finds no change, so the diff branch
                    // runs instead. Because the map was cleared, that branch subscribes every
                    // currency again.
                    _needToUpdateTokenCommissionCurrencyConversion = true;
                }
            }
        }

        /// <summary>
        /// Finds the order's commission currency for its side, then the matching conversion
        /// subscription. When no subscription exists, the order is passed a null rate. Exceptions
        /// are logged at debug level and not rethrown, so one bad order does not stop a bulk
        /// refresh.
        /// </summary>
        private void UpdateTokenCurrencyConversionRate(OrderViewModel item)
        {
            try
            {
                var currency = item.Symbol.GetCashAccCommissionCurrency(item.Side);
                if (currency != null)
                {
                    var currencyCoversionSubscription = _currencyToTokenCurrencySubscriptions.GetOrDefault(currency);
                    item.UpdateTokenCurrencyConversionRate(currencyCoversionSubscription?.GetRate());
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(LogSource.Terminal, "{0}: Fail to update Token Currency conversion rate ({1})", this, ex.ToString());
            }
        }

        private void UpdateAllOrdersTokenCurrencyConversionRate()
        {
            try
            {
                // Off the UI thread, the call is queued with BeginInvoke and returns at once. So a
                // caller holding _ordersItemsLockObj does not wait on the dispatcher, and the
                // queued run takes the lock itself later. Any exception here is swallowed.
                if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)UpdateAllOrdersTokenCurrencyConversionRate);
                    return;
                }

                lock (_ordersItemsLockObj)
                {
                    foreach (var item in _ordersItems)
                    {
                        if (item != null)
                            UpdateTokenCurrencyConversionRate(item);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one realtime request per source currency, all targeting the same token commission
        /// currency.
        /// </summary>
        private List<AssetConversionRateSubscriptionRequest> GetAssetConversionRateSubscriptionRequests(
            IEnumerable<string> currencies, string tokenCommissionCurrency)
        {
            return currencies.Select(c =>
                new AssetConversionRateSubscriptionRequest(c, tokenCommissionCurrency, ConversionRateType.RealTime))
                .ToList();
        }

        #endregion

        #region Trailing Stop

        /// <summary>
        /// Example with a limit of 10: up to 10 tracked symbols use realtime quotes. The 11th
        /// symbol switches the whole set to delayed quotes.
        /// </summary>
        private bool IsRealtimeQuoteSubscription()
        {
            return _trailingStopOrdersBySymbol.Count <= RealtimeQuotesSymbolLimit;
        }

        /// <summary>
        /// A symbol that is already tracked only gains the order in its set, with no new
        /// subscription. A new symbol is subscribed alone with the current mode, unless adding it
        /// crosses the limit. In that case every symbol is resubscribed with the delayed request,
        /// for example when going from 10 to 11 symbols with a limit of 10.
        /// </summary>
        private void AddTrailingStopOrder(OrderViewModel orderVm)
        {
            var symbol = orderVm?.Symbol?.UniqueName;

            if (symbol == null)
                return;

            if (_trailingStopOrdersBySymbol.TryGetValue(symbol, out var orders))
            {
                if (!orders.Contains(orderVm))
                {
                    orders.Add(orderVm);
                }
            }
            else
            {
                // Mode is sampled before and after inserting the symbol because only the count
                // change shows whether the limit was crossed.
                var isRealtimeSubscription = IsRealtimeQuoteSubscription();

                orders = new HashSet<OrderViewModel> { orderVm };
                _trailingStopOrdersBySymbol[symbol] = orders;

                var isRealtimeSubscriptionNow = IsRealtimeQuoteSubscription();

                if (isRealtimeSubscription == isRealtimeSubscriptionNow)
                {
                    if (isRealtimeSubscriptionNow)
                    {
                        _controller.SubscribeToQuotes(symbol, _trailingStopRealtimeQuotesSubscribeRequest);
                    }
                    else
                    {
                        _controller.SubscribeToQuotes(symbol, _trailingStopDelayedQuotesSubscribeRequest);
                    }
                }
                else
                {
                    _controller.SubscribeToQuotes(_trailingStopOrdersBySymbol.Keys.ToArray(), _trailingStopDelayedQuotesSubscribeRequest);
                }
            }
        }

        /// <summary>
        /// Acts only when the removed order was the last one for its symbol; if the order was not
        /// in the set, Remove returns false and nothing happens. Dropping the symbol can bring the
        /// count back within the limit, for example 11 to 10. The remaining symbols are then
        /// resubscribed with the realtime request.
        /// </summary>
        private void RemoveTrailingStopOrder(OrderViewModel orderVm)
        {
            var symbol = orderVm?.Symbol?.UniqueName;

            if (symbol == null)
                return;

            if (_trailingStopOrdersBySymbol.TryGetValue(symbol, out var orders))
            {
                if (orders.Remove(orderVm) && orders.Count == 0)
                {
                    var isRealtimeSubscription = IsRealtimeQuoteSubscription();
                    _trailingStopOrdersBySymbol.Remove(symbol);
                    _controller.UnsubscribeOfQuotes(symbol, this);
                    var isRealtimeSubscriptionNow = IsRealtimeQuoteSubscription();

                    if (!isRealtimeSubscription && isRealtimeSubscriptionNow)
                    {
                        _controller.SubscribeToQuotes(_trailingStopOrdersBySymbol.Keys.ToArray(), _trailingStopRealtimeQuotesSubscribeRequest);
                    }
                }
            }
        }

        private void ClearTrailingStopOrders()
        {
            // Keys are copied before Clear so the unsubscribe call still knows which symbols to
            // release.
            var symbols = _trailingStopOrdersBySymbol.Keys.ToArray();
            _trailingStopOrdersBySymbol.Clear();

            if (symbols.Length > 0)
            {
                _controller.UnsubscribeOfQuotes(symbols, this);
            }
        }

        /// <summary>
        /// Runs only when something is already tracked. It regroups, by symbol, all orders in
        /// _ordersItems that have a StopLoss value, then compares the old and new symbol sets.
        /// Symbols that disappeared are unsubscribed. If the realtime/delayed mode is unchanged,
        /// only symbols that were not tracked before are subscribed. If the mode flipped, every
        /// remaining symbol is resubscribed in the new mode. If nothing is left, only
        /// unsubscription happens.
        /// </summary>
        private void RebuildTrailingStopOrdersBySymbol()
        {
            if (_trailingStopOrdersBySymbol.Count > 0)
            {
                var isRealtimeSubscription = IsRealtimeQuoteSubscription();
                // The old key set is copied before Clear because it is needed afterwards to find
                // both removed and added symbols.
                var oldSymbols = new HashSet<string>(_trailingStopOrdersBySymbol.Keys);
                var ordersWithStopLoss = _ordersItems.Where(o => o.StopLoss.HasValue);
                _trailingStopOrdersBySymbol.Clear();

                foreach (var o in ordersWithStopLoss)
                {
                    var symbol = o.Symbol.UniqueName;
                    if (!_trailingStopOrdersBySymbol.TryGetValue(symbol, out var orders))
                    {
                        orders = new HashSet<OrderViewModel> { o };
                        _trailingStopOrdersBySymbol[symbol] = orders;
                    }
                    else
                    {
                        orders.Add(o);
                    }
                }

                var oldSymbolsForRemove = oldSymbols.Where(s => !_trailingStopOrdersBySymbol.ContainsKey(s)).ToArray();
                if (oldSymbolsForRemove.Length > 0)
                {
                    _controller.UnsubscribeOfQuotes(oldSymbolsForRemove, this);
                }

                if (_trailingStopOrdersBySymbol.Count > 0)
                {
                    var isRealtimeSubscriptionNow = IsRealtimeQuoteSubscription();
                    if (isRealtimeSubscription == isRealtimeSubscriptionNow)
                    {
                        var newSymbols = _trailingStopOrdersBySymbol.Keys.Where(s => !oldSymbols.Contains(s)).ToArray();
                        if (newSymbols.Length > 0)
                        {
                            if (isRealtimeSubscriptionNow)
                            {
                                _controller.SubscribeToQuotes(newSymbols, _trailingStopRealtimeQuotesSubscribeRequest);
                            }
                            else
                            {
                                _controller.SubscribeToQuotes(newSymbols, _trailingStopDelayedQuotesSubscribeRequest);
                            }
                        }
                    }
                    else
                    {
                        var symbols = _trailingStopOrdersBySymbol.Keys.ToArray();

                        if (isRealtimeSubscriptionNow)
                        {
                            _controller.SubscribeToQuotes(symbols, _trailingStopRealtimeQuotesSubscribeRequest);
                        }
                        else
                        {
                            _controller.SubscribeToQuotes(symbols, _trailingStopDelayedQuotesSubscribeRequest);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detects an order whose symbol UniqueName no longer matches the key it is filed under,
        /// and then rebuilds the whole map once. Returning right after the rebuild stops
        /// enumerating the map that the rebuild just cleared and refilled.
        /// </summary>
        private void VerifyTrailingStopOrdersBySymbol()
        {
            lock (_ordersItemsLockObj)
            {
                if (_trailingStopOrdersBySymbol.Count > 0)
                {
                    foreach (var keyValuePair in _trailingStopOrdersBySymbol)
                    {
                        var symbol = keyValuePair.Key;
                        var orders = keyValuePair.Value;

                        if (orders.Any(o => o.Symbol != null && o.Symbol.UniqueName != symbol))
                        {
                            RebuildTrailingStopOrdersBySymbol();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores ticks when UseTrailingStop is off or the tick has no symbol. Orders with no
        /// TrailingStopLastModifiedTime are skipped, so an order is handled only after that time
        /// has been set; ModifyOrderByTrailingStop is what sets it.
        /// </summary>
        public void OnTick(FeedTick tick)
        {
            if (!UseTrailingStop)
                return;

            if (tick?.Symbol == null)
                return;

            var symbol = tick.Symbol;
            lock (_ordersItemsLockObj)
            {
                if (_trailingStopOrdersBySymbol.TryGetValue(symbol, out var orders))
                {
                    foreach (var order in orders)
                    {
                        // The symbol is checked again because an order can sit under a stale key,
                        // and only positions get trailing-stop updates.
                        if (order.Symbol?.UniqueName == symbol && order.IsPosition)
                        {
                            if (order.TrailingStopLastModifiedTime.HasValue)
                            {
                                // Throttle example, assuming an interval of 5 seconds and a last
                                // change at t=0. A tick at t=3 is buffered for the timer, and a
                                // tick at t=5 modifies the order right away.
                                if (order.TrailingStopLastModifiedTime.Value.AddSeconds(Constants.TrailingStopUpdateInterval) <= DateTime.Now)
                                {
                                    ModifyOrderByTrailingStop(order, tick);
                                }
                                else
                                {
                                    StoreTicksForTrailingStop(order, tick);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A Buy order trails the best bid and a Sell order trails the best ask. The stop is placed
        /// TrailingStopLevel points away from that price, and it only ratchets in the order's
        /// favour. Example for a Buy: bid 1.2050, level 20, point 0.0001, which gives 1.2030. A
        /// current stop of 1.2020 is raised to 1.2030, and a current stop of 1.2040 is left alone.
        /// The stop is also sent when none is set or when isDefineStopLossAnyway is true.
        /// </summary>
        private void ModifyOrderByTrailingStop(
            OrderViewModel order,
            FeedTick tick,
            bool isDefineStopLossAnyway = false)
        {

            if (order?.Symbol == null || tick == null)
                return;

            // If the needed side of the tick has no price, no request is sent, but the timestamp
            // below is still updated.
            var calcBasePrice = order.Side == OrderSide.Buy ? tick.BestBidPrice : tick.BestAskPrice;

            if (calcBasePrice != null)
            {
                var calcStopLoss = order.Side == OrderSide.Buy
                    ? calcBasePrice - (decimal)order.TrailingStopLevel * order.Symbol.PrecisionPoint
                    : calcBasePrice + (decimal)order.TrailingStopLevel * order.Symbol.PrecisionPoint;

                if (order.StopLoss == null ||
                    (order.Side == OrderSide.Buy && calcStopLoss > order.StopLoss) ||
                    (order.Side == OrderSide.Sell && calcStopLoss < order.StopLoss) ||
                    isDefineStopLossAnyway)
                {

                    var request = new ModifyOrderRequest(order.Model) // create request
                    {
                        Symbol = order.Symbol,
                        NewSL = calcStopLoss
                    };

                    LoggerClass.Instance.DebugFormat(LogSource.OrderModal, "Trailing Stop modify order: OrderId {0}, New StopLoss {1}", order.OrderId, request.NewSL);
                    Controller.RequestModifyOrder(request);
                }
            }

            // Set whether or not a request was sent, so every call restarts the throttle window
            // used by OnTick and the timer.
            order.TrailingStopLastModifiedTime = DateTime.Now;
        }

        /// <summary>
        /// Adds the tick to a per-order buffer, creating the list on first use. Each list therefore
        /// holds at least one tick when created, which MakeAverageTick relies on through Last().
        /// Starts the timer if it is not already running.
        /// </summary>
        private void StoreTicksForTrailingStop(OrderViewModel order, FeedTick newTick)
        {
            if (_trailingStopStoredTicks.ContainsKey(order))
            {
                _trailingStopStoredTicks[order].Add(newTick);
            }
            else
            {
                var ticksList = new List<FeedTick> { newTick };
                _trailingStopStoredTicks.Add(order, ticksList);
            }

            if (_trailingStopStoredTicks.Count > 0 && !_trailingStopTimer.IsEnabled)
            {
                _trailingStopTimer.Start();
            }
        }

        /// <summary>
        /// Stops the timer while it works. Orders that have left _ordersItems are discarded. Orders
        /// whose throttle window has passed are modified from an averaged tick and then discarded.
        /// Orders still inside their window keep their ticks for a later run. The finally block
        /// restarts the timer while any buffer remains, even if an exception was swallowed.
        /// </summary>
        private void TrailingStopTimerOnTick(object sender, EventArgs e)
        {
            try
            {
                lock (_ordersItemsLockObj)
                {
                    _trailingStopTimer.Stop();

                    // Removals are collected and applied after the loop because the dictionary is
                    // being enumerated.
                    var removedOrders = new List<OrderViewModel>();

                    foreach (var trailingStopStoredTick in _trailingStopStoredTicks)
                    {
                        var order = trailingStopStoredTick.Key;

                        if (_ordersItems.Contains(order))
                        {
                            if (order.TrailingStopLastModifiedTime.Value.AddSeconds(Constants.TrailingStopUpdateInterval) <= DateTime.Now)
                            {
                                var avgTick = MakeAverageTick(order, trailingStopStoredTick.Value);
                                ModifyOrderByTrailingStop(order, avgTick);
                                removedOrders.Add(order);
                            }
                        }
                        else
                        {
                            removedOrders.Add(order);
                        }
                    }

                    foreach (var removedOrder in removedOrders)
                    {
                        if (_trailingStopStoredTicks.ContainsKey(removedOrder))
                        {
                            _trailingStopStoredTicks.Remove(removedOrder);
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (_trailingStopStoredTicks.Count > 0)
                {
                    _trailingStopTimer.Start();
                }
            }
        }

        /// <summary>
        /// Averages the best bids for a Buy order or the best asks for a Sell order, ignoring ticks
        /// where that side is missing. The Buy average goes through Ceil and the Sell average
        /// through Floor, both at the symbol's precision, or Symbol.Default.Precision when the
        /// symbol is null. Returns null when no tick had the needed side. In that case
        /// ModifyOrderByTrailingStop exits early without touching the timestamp, though the caller
        /// still drops the buffer.
        /// </summary>
        private static FeedTick MakeAverageTick(OrderViewModel order, List<FeedTick> ticks)
        {
            var cnt = 0;
            var sum = default(decimal);
            // The synthetic tick takes its symbol and time from the newest buffered tick.
            var lastTick = ticks.Last();
            FeedTick avgTick = null;

            if (order.Side == OrderSide.Buy)
            {
                foreach (var o in ticks)
                {
                    if (o.BestBidPrice != null)
                    {
                        sum += o.BestBidPrice.Value;
                        cnt++;
                    }
                }

                if (cnt > 0)
                {
                    var avgBidPrice = (sum / (decimal)cnt).Ceil(order.Symbol?.Precision ?? Symbol.Default.Precision);

                    var levels = new List<FeedLevel2>
                    {
                        new FeedLevel2
                        {
                            Price = avgBidPrice,
                            Volume = 0,
                            Type = PriceType.Bid,
                            IsValuePresent = true,
                        },
                    };

                    // Builds a single-level tick holding only the averaged price, with zero
                    // volume, marked as a trade tick.
                    avgTick = new FeedTick(lastTick.Symbol, lastTick.Time, levels, TickType.Trade);
                }
            }
            else
            {
                foreach (var o in ticks)
                {
                    if (o.BestAskPrice != null)
                    {
                        sum += o.BestAskPrice.Value;
                        cnt++;
                    }
                }

                if (cnt > 0)
                {
                    var avgAskPrice = (sum / (decimal)cnt).Floor(order.Symbol?.Precision ?? Symbol.Default.Precision);

                    var levels = new List<FeedLevel2>
                    {
                        new FeedLevel2
                        {
                            Price = avgAskPrice,
                            Volume = 0,
                            Type = PriceType.Ask,
                            IsValuePresent = true,
                        },
                    };

                    avgTick = new FeedTick(lastTick.Symbol, lastTick.Time, levels, TickType.Trade);
                }
            }

            return avgTick;
        }

        #endregion

    }
}
