// Stand-in for the ZalraVo trading server, which is not part of this commit: the prices of a symbol at any time, from its quote in the data file, the trades of its last-price symbol, and the ticks and bars made of them.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZalraVo.TradingServer
{
    /// <summary>
    /// The mid price moves around the data file's quote as a sum of waves plus a noise fixed
    /// for every half second, so history and the live stream agree and a range can be asked for
    /// in any order. Prices change every TickStep. A last-price symbol (`<symbol>_L`) has the
    /// prices of its symbol and trades once in every step in which they changed, at the ask (a
    /// Buy) when the bid rose, else at the bid (a Sell), for its minimum trade volume and up to 99
    /// volume steps more, a number fixed for the step as the noise is.
    /// </summary>
    internal sealed class PriceModel
    {
        public static readonly TimeSpan TickStep = TimeSpan.FromMilliseconds(500);

        public const string LastSuffix = "_L";

        private readonly ulong _seed;
        private readonly double _bid;
        private readonly double _spread;
        private readonly double _volatility;
        private readonly PriceModel _traded;
        private readonly double _minVolume;
        private readonly double _volumeStep;

        /// <summary>A last-price symbol is given the model of the symbol it trades.</summary>
        public PriceModel(JObject symbol, PriceModel traded = null)
        {
            Name = (string)symbol["Name"];
            Precision = (int?)symbol["Precision"] ?? 5;
            foreach (var c in Name)
                _seed = _seed * 31 + c;
            _traded = traded;
            if (traded != null)
            {
                _minVolume = (double?)symbol["MinTradeVolume"] ?? 1;
                _volumeStep = (double?)symbol["TradeVolumeStep"] ?? _minVolume;
                return;
            }
            _bid = (double)symbol["Bid"];
            _spread = (double)symbol["Ask"] - _bid;
            _volatility = (double?)symbol["Volatility"] ?? 0.002;
        }

        public string Name { get; }

        public int Precision { get; }

        public static DateTime StepOf(DateTime time) => new DateTime(time.Ticks - time.Ticks % TickStep.Ticks, DateTimeKind.Utc);

        public double BidAt(DateTime time)
        {
            if (_traded != null)
                return _traded.BidAt(time);
            var step = StepOf(time).Ticks / TickStep.Ticks;
            var seconds = step * TickStep.TotalSeconds;
            var phase = _seed % 1000 / 1000.0 * 2 * Math.PI;
            var wave = 0.5 * Math.Sin(2 * Math.PI * seconds / 300 + phase)
                     + Math.Sin(2 * Math.PI * seconds / 3600 + 2 * phase)
                     + 2 * Math.Sin(2 * Math.PI * seconds / 86400 + 3 * phase)
                     + 4 * Math.Sin(2 * Math.PI * seconds / (30 * 86400.0) + phase);
            var noise = Noise(step) * 0.2;
            return Math.Round(_bid * (1 + _volatility * (wave + noise) / 4), Precision);
        }

        public double AskAt(DateTime time) => _traded?.AskAt(time) ?? Math.Round(BidAt(time) + _spread, Precision);

        public double PriceAt(DateTime time, bool ask) => ask ? AskAt(time) : BidAt(time);

        /// <summary>
        /// The quote of the tick step the time falls in, as the feed sends it; a last-price
        /// symbol's is its trade, on the side it was made.
        /// </summary>
        public JObject QuoteAt(DateTime time, int depth)
        {
            var at = StepOf(time);
            var bid = BidAt(at);
            var ask = AskAt(at);
            var bids = new JArray();
            var asks = new JArray();
            if (_traded != null)
            {
                var volume = Math.Round(_minVolume + _volumeStep * Math.Floor((Noise(at.Ticks / TickStep.Ticks) + 1) * 49.5), 8);
                if (bid > BidAt(at - TickStep))
                    asks.Add(new JObject { ["Price"] = ask, ["Volume"] = volume });
                else
                    bids.Add(new JObject { ["Price"] = bid, ["Volume"] = volume });
            }
            var levels = _traded == null ? Math.Max(1, depth) : 0;
            for (var level = 0; level < levels; level++)
            {
                var shift = level * _spread;
                var volume = 1000000 * (level + 1);
                bids.Add(new JObject { ["Price"] = Math.Round(bid - shift, Precision), ["Volume"] = volume });
                asks.Add(new JObject { ["Price"] = Math.Round(ask + shift, Precision), ["Volume"] = volume });
            }
            return new JObject { ["Symbol"] = Name, ["CreatingTime"] = at, ["Bids"] = bids, ["Asks"] = asks, ["TickType"] = "Quote" };
        }

        /// <summary>The ticks of the range, one for every step in which the price changed; at most max.</summary>
        public List<JObject> Ticks(DateTime from, DateTime to, int depth, int max)
        {
            var ticks = new List<JObject>();
            double lastBid = double.NaN;
            for (var at = StepOf(from); at <= to && ticks.Count < max; at += TickStep)
            {
                if (at < from)
                    continue;
                var bid = BidAt(at);
                if (bid != lastBid)
                    ticks.Add(QuoteAt(at, depth));
                lastBid = bid;
            }
            return ticks;
        }

        /// <summary>The bar that starts at the time, up to the given end (for the bar still open).</summary>
        public JObject Bar(BarPeriodKind period, DateTime start, DateTime end, bool ask)
        {
            var close = Bars.Next(period, start);
            if (close > end)
                close = end;
            var last = close - TickStep;
            if (last < start)
                last = start;
            double open = PriceAt(start, ask), high = open, low = open, closePrice = PriceAt(last, ask);
            const int samples = 48;
            var span = (last - start).Ticks;
            for (var i = 1; i <= samples; i++)
            {
                var price = PriceAt(start + TimeSpan.FromTicks(span * i / samples), ask);
                high = Math.Max(high, price);
                low = Math.Min(low, price);
            }
            return new JObject
            {
                ["Symbol"] = Name,
                ["From"] = start,
                ["Open"] = open,
                ["High"] = Math.Max(high, closePrice),
                ["Low"] = Math.Min(low, closePrice),
                ["Close"] = closePrice,
                ["Volume"] = Math.Round((double)(last - start).Ticks / TickStep.Ticks * 10 + 1)
            };
        }

        private double Noise(long step)
        {
            var x = (ulong)step ^ (_seed * 0x9E3779B97F4A7C15UL);
            x = (x ^ (x >> 30)) * 0xBF58476D1CE4E5B9UL;
            x = (x ^ (x >> 27)) * 0x94D049BB133111EBUL;
            x ^= x >> 31;
            return (x % 20001) / 10000.0 - 1;
        }
    }

    internal enum BarPeriodKind
    {
        S1,
        S10,
        M1,
        M5,
        M15,
        M30,
        H1,
        H4,
        D1,
        W1,
        MN1
    }

    /// <summary>Where the bars of a period start: counted from midnight, weeks from Sunday.</summary>
    internal static class Bars
    {
        public static DateTime Start(BarPeriodKind period, DateTime time)
        {
            time = DateTime.SpecifyKind(time, DateTimeKind.Utc);
            switch (period)
            {
                case BarPeriodKind.D1:
                    return time.Date;
                case BarPeriodKind.W1:
                    return time.Date.AddDays(-(int)time.DayOfWeek);
                case BarPeriodKind.MN1:
                    return new DateTime(time.Year, time.Month, 1, 0, 0, 0, DateTimeKind.Utc);
                default:
                    var length = Length(period).Ticks;
                    return new DateTime(time.Ticks - time.Ticks % length, DateTimeKind.Utc);
            }
        }

        public static DateTime Next(BarPeriodKind period, DateTime start)
        {
            return period == BarPeriodKind.MN1 ? start.AddMonths(1) : start + Length(period);
        }

        public static DateTime Previous(BarPeriodKind period, DateTime start)
        {
            return period == BarPeriodKind.MN1 ? start.AddMonths(-1) : start - Length(period);
        }

        private static TimeSpan Length(BarPeriodKind period)
        {
            switch (period)
            {
                case BarPeriodKind.S1: return TimeSpan.FromSeconds(1);
                case BarPeriodKind.S10: return TimeSpan.FromSeconds(10);
                case BarPeriodKind.M1: return TimeSpan.FromMinutes(1);
                case BarPeriodKind.M5: return TimeSpan.FromMinutes(5);
                case BarPeriodKind.M15: return TimeSpan.FromMinutes(15);
                case BarPeriodKind.M30: return TimeSpan.FromMinutes(30);
                case BarPeriodKind.H1: return TimeSpan.FromHours(1);
                case BarPeriodKind.H4: return TimeSpan.FromHours(4);
                case BarPeriodKind.D1: return TimeSpan.FromDays(1);
                default: return TimeSpan.FromDays(7);
            }
        }

        /// <summary>From a bar subscription's interval and count, e.g. Minute 5 is M5.</summary>
        public static BarPeriodKind FromPeriodicity(string interval, int count)
        {
            var prefix = interval switch { "Second" => "S", "Minute" => "M", "Hour" => "H", "Day" => "D", "Week" => "W", _ => "MN" };
            return Enum.Parse<BarPeriodKind>(prefix + count);
        }
    }
}
