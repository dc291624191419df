// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the calculator of profit, margin and equity from the account's records and the latest quotes, with currency conversion through the symbols' quotes.
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.FDK.Calculator.ConversionRateSubscription;
using ZalraVo.FDK.Calculator.QuoteSubscription;
using ZalraVo.FDK.Calculator.Validation;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;

namespace ZalraVo.FDK.Calculator
{
    /// <summary>
    /// Callers lock the instance around every call. Amounts are volumes of the base currency;
    /// a rate converts an amount of one currency into another through a symbol's quote, directly,
    /// inverted or across one third currency: a positive amount at the bid side, a negative one
    /// at the ask side.
    /// </summary>
    public class FinancialCalculator
    {
        private readonly IQuoteSubscriptionController _quoteSubscription;
        private readonly Dictionary<string, Quote> _quotes = new Dictionary<string, Quote>();
        private readonly HashSet<string> _subscribed = new HashSet<string>();
        private readonly List<RateSubscription> _rateSubscriptions = new List<RateSubscription>();
        private Dictionary<string, SymbolInfo> _symbols = new Dictionary<string, SymbolInfo>();
        private AccountInfo _account;
        private TradeRecord[] _records = new TradeRecord[0];
        private Position[] _positions = new Position[0];
        private string _cashBalanceCurrency;
        private int _aggregation;

        internal FinancialCalculator(IQuoteSubscriptionController quoteSubscription)
        {
            _quoteSubscription = quoteSubscription;
        }

        /// <summary>True once the account and the symbols are known.</summary>
        public bool IsInitialized { get; private set; }

        /// <summary>The rate of one unit of the currency in the other, for an amount of the volume's sign.</summary>
        public double? CalculateAssetRate(double volume, string currency, string toCurrency)
        {
            return Rate(currency, toCurrency, volume >= 0);
        }

        /// <summary>The volume of the symbol's base currency in the other currency.</summary>
        public double? ConvertXToZ(double volume, string symbol, string toCurrency)
        {
            return _symbols.TryGetValue(symbol, out var info) ? volume * Rate(info.Currency, toCurrency, volume >= 0) : null;
        }

        /// <summary>The volume of the symbol's profit currency in the other currency.</summary>
        public double? ConvertYToZ(double volume, string symbol, string toCurrency)
        {
            return _symbols.TryGetValue(symbol, out var info) ? volume * Rate(info.SettlementCurrency, toCurrency, volume >= 0) : null;
        }

        /// <summary>The currency a cash account's balance and equity are given in.</summary>
        public void SetCashAccountBalanceCurrency(string currency)
        {
            _cashBalanceCurrency = currency;
            RefreshSubscriptions();
        }

        /// <summary>Quote subscriptions made until the matching End are sent as one.</summary>
        public void StartQuoteSubscriprionAggregation()
        {
            _aggregation++;
        }

        public void EndQuoteSubscriprionAggregation()
        {
            if (_aggregation > 0 && --_aggregation == 0)
                RefreshSubscriptions();
        }

        /// <summary>Calls the handler with the rate now and after every quote that changes it.</summary>
        public IConversionRateSubscriptionToken SubscribeOnAssetRateUpdates(Action<double?, CalcErrorCode> handler, string fromCurrency, string toCurrency, ComplexRateType rateType)
        {
            return AddSubscription(new RateSubscription(fromCurrency, toCurrency, () =>
            {
                var positive = Rate(fromCurrency, toCurrency, true);
                var rate = rateType == ComplexRateType.BidAsk ? positive : (positive + Rate(fromCurrency, toCurrency, false)) / 2;
                handler(rate, rate.HasValue ? CalcErrorCode.None : ErrorOf(fromCurrency, toCurrency));
            }));
        }

        /// <summary>Calls the handler with the rates of a positive and of a negative profit of the symbol in the deposit currency.</summary>
        public IConversionRateSubscriptionToken SubscribeOnProfitConversionRateUpdates(Action<double?, CalcErrorCode, double?, CalcErrorCode> handler, string symbol, string depositCurrency)
        {
            if (!_symbols.TryGetValue(symbol, out var info))
                throw new MarketConfigurationException($"Unknown symbol '{symbol}'");
            var from = info.SettlementCurrency;
            return AddSubscription(new RateSubscription(from, depositCurrency, () =>
            {
                var positive = Rate(from, depositCurrency, true);
                var negative = Rate(from, depositCurrency, false);
                var error = ErrorOf(from, depositCurrency);
                handler(positive, positive.HasValue ? CalcErrorCode.None : error, negative, negative.HasValue ? CalcErrorCode.None : error);
            }));
        }

        public void UnsubscribeOnConversionRateUpdates(IConversionRateSubscriptionToken token)
        {
            if (_rateSubscriptions.Remove(token as RateSubscription))
                RefreshSubscriptions();
        }

        /// <summary>Throws when the account cannot afford the order.</summary>
        public void ValidateNewOrderMargin(NewOrderRequest request)
        {
            ValidateNewOrdersMargin(new List<NewOrderRequest> { request });
        }

        public void ValidateNewOrdersMargin(List<NewOrderRequest> requests)
        {
            CheckInitialized();
            var extra = requests.Select(r => new Entry(Symbol(r.Symbol).Name, r.Side == OrderSide.Buy, (double)r.Amount, r.Type,
                                                      (double?)(r.Price ?? r.StopPrice), r.MaxVisibleAmount == 0)).ToList();
            CheckAffordable(extra, null);
        }

        public void ValidateModifyOrderMargin(ModifyOrderRequest request)
        {
            CheckInitialized();
            var record = _records.FirstOrDefault(r => r.OrderId == request.OrderId)
                         ?? throw new MarketConfigurationException($"Unknown order #{request.OrderId}");
            var entry = Entry.Of(record);
            var changed = new Entry(entry.Symbol, entry.Buy, entry.Volume + (double)(request.AmountChange ?? 0), entry.Type,
                                    (double?)(request.Price ?? request.StopPrice) ?? entry.Price, request.MaxVisibleAmount == 0);
            CheckAffordable(new List<Entry> { changed }, record.OrderId);
        }

        internal void Update(AccountInfo account, TradeRecord[] records, Position[] positions, SymbolInfo[] symbols)
        {
            _account = account;
            _records = records ?? new TradeRecord[0];
            _positions = positions ?? new Position[0];
            if (symbols != null && symbols.Length > 0)
                _symbols = symbols.Where(s => s?.Name != null).GroupBy(s => s.Name).ToDictionary(g => g.Key, g => g.First());
            IsInitialized = _account != null && _symbols.Count > 0;
            RefreshSubscriptions();
        }

        /// <summary>Takes the tick; false when the calculator does not use the symbol.</summary>
        internal bool OnQuote(Quote quote)
        {
            if (quote?.Symbol == null || !_subscribed.Contains(quote.Symbol))
                return false;
            _quotes[quote.Symbol] = quote;
            return true;
        }

        internal void NotifyRateSubscriptions()
        {
            foreach (var subscription in _rateSubscriptions.ToArray())
                subscription.Notify();
        }

        internal void Close()
        {
            _rateSubscriptions.Clear();
            if (_subscribed.Count > 0)
                _quoteSubscription.Unsubscribe(_subscribed.ToArray());
            _subscribed.Clear();
        }

        internal StateInfo Calculate()
        {
            var state = new StateInfo { IsCalculatorInitialized = IsInitialized, CashBalanceCurrency = _cashBalanceCurrency, Quotes = new Dictionary<string, Quote>(_quotes) };
            if (_account == null)
            {
                state.Status = AccountEntryStatus.OffQuote;
                return state;
            }
            var problems = new Problems();
            var records = _records.Select(r => r.Clone()).ToArray();
            var positions = _positions.Select(Clone).ToArray();
            state.TradeRecords = records;
            state.Positions = positions;
            state.UnknownSymbols = records.Select(r => r.Symbol).Concat(positions.Select(p => p.Symbol))
                                          .Where(s => s != null && !_symbols.ContainsKey(s)).Distinct().ToArray();

            if (_account.Type == AccountType.Cash)
            {
                CalculateCash(state, problems);
            }
            else
            {
                double profit = 0;
                foreach (var record in records.Where(r => _symbols.ContainsKey(r.Symbol)))
                {
                    var entry = Entry.Of(record);
                    record.Margin = Margin(entry, problems);
                    if (record.Type == OrderType.Position)
                        profit += (record.Profit = Profit(entry.Symbol, entry.Buy, entry.Volume, entry.Price ?? 0, problems)) ?? 0;
                }
                foreach (var position in positions.Where(p => _symbols.ContainsKey(p.Symbol)))
                {
                    var buy = position.BuyAmount > 0;
                    var entry = new Entry(position.Symbol, buy, buy ? position.BuyAmount : position.SellAmount, OrderType.Position, buy ? position.BuyPrice : position.SellPrice, false);
                    position.Margin = Margin(entry, problems);
                    position.Profit = Profit(entry.Symbol, buy, entry.Volume, entry.Price ?? 0, problems);
                    profit += position.Profit ?? 0;
                    if (_quotes.TryGetValue(position.Symbol, out var quote))
                    {
                        position.BidPrice = quote.Bid;
                        position.AskPrice = quote.Ask;
                    }
                }
                var commission = records.Sum(r => r.Commission ?? 0) + positions.Sum(p => p.Commission);
                var swap = records.Sum(r => r.Swap ?? 0) + positions.Sum(p => p.Swap);
                var margin = TotalMargin(Entries(null), problems);
                state.Balance = _account.Balance;
                state.Profit = profit;
                state.Commission = commission;
                state.Swap = swap;
                state.Rebate = 0;
                state.Margin = margin;
                state.Equity = (_account.Balance ?? 0) + profit + commission + swap;
                state.FreeMargin = state.Equity - margin;
                state.MarginLevel = margin > 0 ? state.Equity / margin * 100 : null;
            }

            state.Status = state.UnknownSymbols.Length > 0 ? AccountEntryStatus.UnknownSymbol
                         : problems.OffQuote ? AccountEntryStatus.OffQuote
                         : problems.OffCrossQuote ? AccountEntryStatus.OffCrossQuote
                         : AccountEntryStatus.Calculated;
            return state;
        }

        private void CalculateCash(StateInfo state, Problems problems)
        {
            var currency = _cashBalanceCurrency ?? _account.Currency;
            var locked = new Dictionary<string, double>();
            foreach (var order in state.TradeRecords.Where(r => _symbols.ContainsKey(r.Symbol)))
            {
                var info = _symbols[order.Symbol];
                var price = order.Price ?? order.StopPrice ?? 0;
                var (lockedCurrency, amount) = order.Side == OrderSide.Buy ? (info.SettlementCurrency, (order.Volume ?? 0) * price) : (info.Currency, order.Volume ?? 0);
                locked[lockedCurrency] = (locked.TryGetValue(lockedCurrency, out var had) ? had : 0) + amount;
            }
            double total = 0;
            foreach (var asset in _account.Assets ?? new AssetInfo[0])
            {
                var rate = Rate(asset.Currency, currency, asset.Balance >= 0);
                if (rate == null)
                    problems.OffCrossQuote = true;
                state.Assets[asset.Currency] = new Asset
                {
                    Currency = asset.Currency,
                    Volume = asset.Balance,
                    LockedVolume = locked.TryGetValue(asset.Currency, out var l) ? l : asset.LockedAmount,
                    Rate = rate,
                    DepositCurrency = asset.Balance * rate
                };
                total += asset.Balance * rate ?? 0;
            }
            state.Balance = total;
            state.Equity = total;
            state.Margin = 0;
            state.FreeMargin = total;
            state.Profit = 0;
        }

        /// <summary>
        /// Checks that equity covers the margin of the records with the extra orders (the record
        /// of the skipped id left out); a cash account instead needs the assets the orders spend.
        /// </summary>
        private void CheckAffordable(List<Entry> extra, string skipOrderId)
        {
            foreach (var entry in extra)
            {
                if (!_quotes.TryGetValue(entry.Symbol, out var quote) || (entry.Buy ? quote.Ask : quote.Bid) == null)
                    throw new OffQuoteException($"No quote for {entry.Symbol}");
            }
            var problems = new Problems();
            if (_account.Type == AccountType.Cash)
            {
                var state = Calculate();
                foreach (var group in extra.GroupBy(e => e.Buy ? _symbols[e.Symbol].SettlementCurrency : _symbols[e.Symbol].Currency))
                {
                    var needed = group.Sum(e => e.Buy ? e.Volume * (e.Price ?? _quotes[e.Symbol].Ask.Value) : e.Volume);
                    var free = state.Assets.TryGetValue(group.Key, out var asset) ? (asset.Volume ?? 0) - (asset.LockedVolume ?? 0) : 0;
                    if (needed > free)
                        throw new NotEnoughMoneyException($"Not enough {group.Key}: {free} free, {needed} needed");
                }
                return;
            }
            var equity = Calculate().Equity ?? 0;
            var margin = TotalMargin(Entries(skipOrderId).Concat(extra), problems);
            if (problems.OffCrossQuote || problems.OffQuote)
                throw new OffCrossQuoteException("No quote to convert the margin into the balance currency");
            if (equity - margin < 0)
                throw new NotEnoughMoneyException($"Not enough money: equity {equity:0.##}, margin needed {margin:0.##}");
        }

        private IEnumerable<Entry> Entries(string skipOrderId)
        {
            return _records.Where(r => r.OrderId != skipOrderId && _symbols.ContainsKey(r.Symbol)).Select(Entry.Of)
                .Concat(_positions.Where(p => _symbols.ContainsKey(p.Symbol)).SelectMany(p => new[]
                {
                    new Entry(p.Symbol, true, p.BuyAmount, OrderType.Position, p.BuyPrice, false),
                    new Entry(p.Symbol, false, p.SellAmount, OrderType.Position, p.SellPrice, false)
                }));
        }

        /// <summary>
        /// The margins of the two sides of a symbol add up, less the hedged part as the symbol's
        /// MarginHedge says: 1 charges both sides in full, 0.5 the larger side only.
        /// </summary>
        private double TotalMargin(IEnumerable<Entry> entries, Problems problems)
        {
            double total = 0;
            foreach (var symbol in entries.Where(e => e.Volume > 0).GroupBy(e => e.Symbol))
            {
                var buy = symbol.Where(e => e.Buy).Sum(e => Margin(e, problems) ?? 0);
                var sell = symbol.Where(e => !e.Buy).Sum(e => Margin(e, problems) ?? 0);
                total += buy + sell - (1 - _symbols[symbol.Key].MarginHedge) * 2 * Math.Min(buy, sell);
            }
            return total;
        }

        /// <summary>The margin of an order or position in the balance currency, by the symbol's margin mode.</summary>
        private double? Margin(Entry entry, Problems problems)
        {
            var info = _symbols[entry.Symbol];
            var factor = info.MarginFactorFractional ?? (info.MarginFactor > 0 ? info.MarginFactor : 1);
            var leverage = Math.Max(1, _account.Leverage ?? 1);
            double? price = entry.Price;
            if (entry.Type == OrderType.Market || entry.Type == OrderType.Position || price == null)
                price = _quotes.TryGetValue(entry.Symbol, out var quote) ? (entry.Buy ? quote.Ask : quote.Bid) : null;
            if (price == null && info.MarginCalcMode != MarginCalcMode.Forex && info.MarginCalcMode != MarginCalcMode.Futures)
            {
                problems.OffQuote = true;
                return null;
            }

            string currency;
            double amount;
            switch (info.MarginCalcMode)
            {
                case MarginCalcMode.CFD:
                case MarginCalcMode.CFDIndex:
                    (currency, amount) = (info.SettlementCurrency, entry.Volume * price.Value * factor);
                    break;
                case MarginCalcMode.CFDLeverage:
                    (currency, amount) = (info.SettlementCurrency, entry.Volume * price.Value / leverage * factor);
                    break;
                case MarginCalcMode.Futures:
                    (currency, amount) = (info.SettlementCurrency, entry.Volume * factor);
                    break;
                default:
                    (currency, amount) = (info.Currency, entry.Volume / leverage * factor);
                    break;
            }
            if (entry.Type == OrderType.Stop || entry.Type == OrderType.StopLimit)
                amount *= info.StopOrderMarginReduction ?? 1;
            else if (entry.Type == OrderType.Limit && entry.Hidden)
                amount *= info.HiddenLimitOrderMarginReduction ?? 1;
            return Convert(amount, currency, problems);
        }

        /// <summary>The profit of a position in the balance currency at the side it closes at.</summary>
        private double? Profit(string symbol, bool buy, double volume, double openPrice, Problems problems)
        {
            if (!_quotes.TryGetValue(symbol, out var quote) || (buy ? quote.Bid : quote.Ask) == null)
            {
                problems.OffQuote = true;
                return null;
            }
            var close = buy ? quote.Bid.Value : quote.Ask.Value;
            var profit = (close - openPrice) * volume * (buy ? 1 : -1);
            return Convert(profit, _symbols[symbol].SettlementCurrency, problems);
        }

        private double? Convert(double amount, string currency, Problems problems)
        {
            var rate = Rate(currency, _account.Currency, amount >= 0);
            if (rate == null)
                problems.OffCrossQuote = true;
            return amount * rate;
        }

        private double? Rate(string from, string to, bool positive)
        {
            var path = Path(from, to);
            if (path == null)
                return null;
            double rate = 1;
            foreach (var (symbol, inverse) in path)
            {
                if (!_quotes.TryGetValue(symbol, out var quote))
                    return null;
                // Selling the base currency gets the bid; buying it back costs the ask.
                var price = positive ^ inverse ? quote.Bid : quote.Ask;
                if (price == null || price == 0)
                    return null;
                rate *= inverse ? 1 / price.Value : price.Value;
            }
            return rate;
        }

        private CalcErrorCode ErrorOf(string from, string to) => Path(from, to)?.Count > 1 ? CalcErrorCode.OffCrossQuote : CalcErrorCode.OffQuote;

        /// <summary>The symbols that convert the one currency into the other, each marked if it is used inverted.</summary>
        private List<(string Symbol, bool Inverse)> Path(string from, string to)
        {
            if (from == null || to == null)
                return null;
            if (from == to)
                return new List<(string, bool)>();
            var leg = Leg(from, to);
            if (leg != null)
                return new List<(string, bool)> { leg.Value };
            foreach (var via in _symbols.Values.SelectMany(s => new[] { s.Currency, s.SettlementCurrency }).Distinct())
            {
                var first = Leg(from, via);
                var second = first == null ? null : Leg(via, to);
                if (second != null)
                    return new List<(string, bool)> { first.Value, second.Value };
            }
            return null;
        }

        private (string, bool)? Leg(string from, string to)
        {
            foreach (var symbol in _symbols.Values)
            {
                if (symbol.Currency == from && symbol.SettlementCurrency == to)
                    return (symbol.Name, false);
                if (symbol.Currency == to && symbol.SettlementCurrency == from)
                    return (symbol.Name, true);
            }
            return null;
        }

        /// <summary>Subscribes the quotes the records and conversions need, and lets go of the others.</summary>
        private void RefreshSubscriptions()
        {
            if (_aggregation > 0 || _account == null)
                return;
            var needed = new HashSet<string>();
            void AddPath(string from, string to)
            {
                foreach (var leg in Path(from, to) ?? new List<(string, bool)>())
                    needed.Add(leg.Symbol);
            }
            foreach (var symbol in _records.Select(r => r.Symbol).Concat(_positions.Select(p => p.Symbol)).Where(s => s != null && _symbols.ContainsKey(s)))
            {
                needed.Add(symbol);
                AddPath(_symbols[symbol].Currency, _account.Currency);
                AddPath(_symbols[symbol].SettlementCurrency, _account.Currency);
            }
            foreach (var asset in _account.Assets ?? new AssetInfo[0])
                AddPath(asset.Currency, _cashBalanceCurrency ?? _account.Currency);
            foreach (var subscription in _rateSubscriptions)
                AddPath(subscription.From, subscription.To);

            var added = needed.Where(s => !_subscribed.Contains(s)).ToArray();
            var removed = _subscribed.Where(s => !needed.Contains(s)).ToArray();
            foreach (var symbol in removed)
            {
                _subscribed.Remove(symbol);
                _quotes.Remove(symbol);
            }
            if (removed.Length > 0)
                _quoteSubscription.Unsubscribe(removed);
            if (added.Length > 0)
            {
                _subscribed.UnionWith(added);
                foreach (var quote in _quoteSubscription.Subscribe(added).Where(q => q != null))
                    _quotes[quote.Symbol] = quote;
            }
        }

        private RateSubscription AddSubscription(RateSubscription subscription)
        {
            _rateSubscriptions.Add(subscription);
            RefreshSubscriptions();
            subscription.Notify();
            return subscription;
        }

        private void CheckInitialized()
        {
            if (!IsInitialized)
                throw new NotInitializedException("The calculator has no account or no symbols yet");
        }

        private SymbolInfo Symbol(string name)
        {
            return name != null && _symbols.TryGetValue(name, out var info) ? info : throw new MarketConfigurationException($"Unknown symbol '{name}'");
        }

        private static Position Clone(Position position)
        {
            return new Position
            {
                PosId = position.PosId, Symbol = position.Symbol, BuyAmount = position.BuyAmount, BuyPrice = position.BuyPrice,
                SellAmount = position.SellAmount, SellPrice = position.SellPrice, BidPrice = position.BidPrice, AskPrice = position.AskPrice,
                Commission = position.Commission, AgentCommission = position.AgentCommission, Rebate = position.Rebate, Swap = position.Swap,
                Created = position.Created, Modified = position.Modified, PosReportType = position.PosReportType
            };
        }

        private sealed class Problems
        {
            public bool OffQuote;
            public bool OffCrossQuote;
        }

        private sealed class Entry
        {
            public Entry(string symbol, bool buy, double volume, OrderType type, double? price, bool hidden)
            {
                Symbol = symbol;
                Buy = buy;
                Volume = volume;
                Type = type;
                Price = price;
                Hidden = hidden;
            }

            public string Symbol { get; }
            public bool Buy { get; }
            public double Volume { get; }
            public OrderType Type { get; }
            public double? Price { get; }
            public bool Hidden { get; }

            public static Entry Of(TradeRecord record)
            {
                return new Entry(record.Symbol, record.Side == OrderSide.Buy, record.Volume ?? 0, record.Type,
                                 record.Type == OrderType.Stop ? record.StopPrice : record.Price ?? record.StopPrice, record.MaxVisibleVolume == 0);
            }
        }

        private sealed class RateSubscription : IConversionRateSubscriptionToken
        {
            private readonly Action _notify;

            public RateSubscription(string from, string to, Action notify)
            {
                From = from;
                To = to;
                _notify = notify;
            }

            public string From { get; }

            public string To { get; }

            public void Notify() => _notify();
        }
    }
}
