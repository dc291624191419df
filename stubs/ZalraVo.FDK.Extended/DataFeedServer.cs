// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the feed session's server calls - quote and bar subscriptions on the quote feed port, tick and bar history on the quote store port.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Common.Time;

namespace ZalraVo.FDK.Extended
{
    public class DataFeedServer
    {
        private readonly SessionCore _core;
        private readonly DataFeedCache _cache;

        internal DataFeedServer(SessionCore core, DataFeedCache cache)
        {
            _core = core;
            _cache = cache;
        }

        /// <summary>Subscribes the symbols at the depth; their current quotes fill the cache at once.</summary>
        public void SubscribeToFreqQuotes(IEnumerable<string> symbols, int depth, int frequencyPriority)
        {
            var snapshot = Feed("subscribeQuotes", new JObject
            {
                ["symbols"] = new JArray(symbols.ToArray()),
                ["depth"] = depth,
                ["frequencyPriority"] = frequencyPriority
            }).ToObject<Quote[]>(ServerConnection.Json);
            foreach (var quote in snapshot)
                _cache.Update(quote);
        }

        public void UnsubscribeQuotes(IEnumerable<string> symbols)
        {
            var list = symbols.ToArray();
            Feed("unsubscribeQuotes", new JObject { ["symbols"] = new JArray(list) });
            _cache.Remove(list);
        }

        public void SubscribeToBars(IEnumerable<BarSubscriptionSymbolEntry> entries)
        {
            var array = new JArray();
            foreach (var entry in entries)
            {
                array.Add(new JObject
                {
                    ["symbol"] = entry.Symbol,
                    ["mode"] = entry.Mode.ToString(),
                    ["params"] = new JArray(entry.Params.Select(p => Wire.FromBarParameters(p)))
                });
            }
            Feed("subscribeBars", new JObject { ["entries"] = array });
        }

        public void UnsubscribeBars(IEnumerable<string> symbols)
        {
            Feed("unsubscribeBars", new JObject { ["symbols"] = new JArray(symbols.ToArray()) });
        }

        /// <summary>The closed periods of each status group up to the given time.</summary>
        public Dictionary<string, List<OffTimePeriod>> GetOffTimePeriods(IEnumerable<string> statusGroupIds, DateTime to)
        {
            return Feed("offTimePeriods", new JObject { ["groups"] = new JArray(statusGroupIds.ToArray()), ["to"] = to })
                .ToObject<Dictionary<string, List<OffTimePeriod>>>(ServerConnection.Json);
        }

        /// <summary>Count ticks from the time: forward when count is positive, back when negative.</summary>
        public Quote[] GetQuotes(string symbol, DateTime from, int count, int depth)
        {
            return Store("quotes", new JObject { ["symbol"] = symbol, ["from"] = from, ["count"] = count, ["depth"] = depth }).ToObject<Quote[]>(ServerConnection.Json);
        }

        public IEnumerable<Quote> GetQuotesHistory(string symbol, DateTime from, DateTime to, int depth)
        {
            return Store("quotesRange", new JObject { ["symbol"] = symbol, ["from"] = from, ["to"] = to, ["depth"] = depth }).ToObject<Quote[]>(ServerConnection.Json);
        }

        public HistoryInfo GetQuotesHistoryInfo(string symbol, bool level2)
        {
            return Store("historyInfo", new JObject { ["symbol"] = symbol }).ToObject<HistoryInfo>(ServerConnection.Json);
        }

        public HistoryInfo GetBarsHistoryInfo(string symbol, PriceType priceType, BarPeriod period)
        {
            return Store("historyInfo", new JObject { ["symbol"] = symbol, ["period"] = period.ToString() }).ToObject<HistoryInfo>(ServerConnection.Json);
        }

        /// <summary>Count bars from the time: forward when count is positive, back when negative.</summary>
        public Bar[] GetBars(string symbol, PriceType priceType, BarPeriod period, DateTime from, int count)
        {
            return Store("bars", new JObject
            {
                ["symbol"] = symbol,
                ["priceType"] = priceType.ToString(),
                ["period"] = period.ToString(),
                ["from"] = from,
                ["count"] = count
            }).ToObject<Bar[]>(ServerConnection.Json);
        }

        public PairBar[] GetBars(string symbol, BarPeriod period, DateTime from, int count)
        {
            return Pair(GetBars(symbol, PriceType.Bid, period, from, count), GetBars(symbol, PriceType.Ask, period, from, count));
        }

        public IDictionary<string, PairBar[]> GetBars(string[] symbols, BarPeriod period, DateTime from, int count)
        {
            return symbols.Distinct().ToDictionary(s => s, s => GetBars(s, period, from, count));
        }

        /// <summary>The bars of all the symbols in one array; each bar names its symbol.</summary>
        public Bar[] GetBars(string[] symbols, PriceType priceType, BarPeriod period, DateTime from, int count)
        {
            return symbols.Distinct().SelectMany(s => GetBars(s, priceType, period, from, count)).ToArray();
        }

        public IEnumerable<Bar> GetBarsHistory(string symbol, PriceType priceType, BarPeriod period, DateTime from, DateTime to)
        {
            return Store("barsRange", new JObject
            {
                ["symbol"] = symbol,
                ["priceType"] = priceType.ToString(),
                ["period"] = period.ToString(),
                ["from"] = from,
                ["to"] = to
            }).ToObject<Bar[]>(ServerConnection.Json);
        }

        public IEnumerable<PairBar> GetBarsHistory(string symbol, BarPeriod period, DateTime from, DateTime to)
        {
            return Pair(GetBarsHistory(symbol, PriceType.Bid, period, from, to).ToArray(), GetBarsHistory(symbol, PriceType.Ask, period, from, to).ToArray());
        }

        /// <summary>Joins the bid and ask bars of one period; a side missing in a period is null.</summary>
        private static PairBar[] Pair(Bar[] bids, Bar[] asks)
        {
            var askByTime = asks.ToDictionary(a => a.From);
            var pairs = bids.Select(b => new PairBar { Bid = b, Ask = askByTime.TryGetValue(b.From, out var a) ? a : null }).ToList();
            var bidTimes = new HashSet<DateTime>(bids.Select(b => b.From));
            pairs.AddRange(asks.Where(a => !bidTimes.Contains(a.From)).Select(a => new PairBar { Ask = a }));
            return pairs.OrderBy(p => (p.Bid ?? p.Ask).From).ToArray();
        }

        private JToken Feed(string op, JObject args) => _core.Request(DataFeed.QuoteFeed, op, args);

        private JToken Store(string op, JObject args) => _core.Request(DataFeed.QuoteStore, op, args);
    }

    /// <summary>The shapes of bar series and bar updates on the wire.</summary>
    internal static class Wire
    {
        public static JObject FromBarParameters(BarParameters parameters)
        {
            return new JObject
            {
                ["interval"] = parameters.Periodicity.Interval.ToString(),
                ["count"] = parameters.Periodicity.IntervalsCount,
                ["priceType"] = parameters.PriceType.ToString()
            };
        }

        public static AggregatedBarUpdate ToBarUpdate(JObject data)
        {
            var update = data.ToObject<AggregatedBarUpdate>(ServerConnection.Json);
            update.Updates = new Dictionary<BarParameters, BarUpdate>();
            foreach (JObject item in data["Series"] ?? new JArray())
            {
                var parameters = new BarParameters(
                    new Periodicity(Enum.Parse<TimeInterval>((string)item["interval"]), (int)item["count"]),
                    Enum.Parse<PriceType>((string)item["priceType"]));
                update.Updates[parameters] = item.ToObject<BarUpdate>(ServerConnection.Json);
            }
            return update;
        }
    }
}
