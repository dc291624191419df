using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.BarHistory
{
    /// <summary>
    /// Downloads finished bar history from the trade server's CDN (its
    /// SecondaryQuoteHistoryStorageAddress). The CDN keeps one JSON file of bars per UTC day, per
    /// year from D1 on: {cdn}/{server}/{symbol}/{Bid|Ask}/{period}/{yyyy-MM-dd|yyyy}.json. A file
    /// the CDN lacks is skipped; without a CDN address every request gives an empty list, so the
    /// caller takes all bars from the server. Times are UTC.
    /// </summary>
    public class DownloadBarsClient
    {
        private const int MaxFiles = 400;
        private readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile string _baseAddress;

        public void Initialize(string cdnAddress, string serverName)
        {
            _baseAddress = string.IsNullOrEmpty(cdnAddress) ? null : $"{cdnAddress.TrimEnd('/')}/{Uri.EscapeDataString(serverName ?? string.Empty)}";
        }

        /// <summary>The bars that start in the range.</summary>
        public async Task<List<EasyBar>> GetBarsAsync(string symbol, PriceType priceType, BarPeriod period, DateTime from, DateTime to, CancellationToken cancellationToken)
        {
            var bars = new List<EasyBar>();
            var file = FileStart(period, from);
            for (var i = 0; i < MaxFiles && file <= to && file <= DateTime.UtcNow; i++, file = NextFile(period, file, 1))
            {
                var fileBars = await DownloadAsync(symbol, priceType, period, file, cancellationToken).ConfigureAwait(false);
                if (fileBars != null)
                    bars.AddRange(fileBars.Where(b => b.Time >= from.Ticks && b.Time <= to.Ticks));
            }
            return bars;
        }

        /// <summary>
        /// The |count| bars from the time on when count is positive, before and at it when
        /// negative; fewer where the CDN's history ends.
        /// </summary>
        public async Task<List<EasyBar>> GetBarsAsync(string symbol, PriceType priceType, BarPeriod period, DateTime endTime, int count, CancellationToken cancellationToken)
        {
            var bars = new List<EasyBar>();
            var forward = count > 0;
            var wanted = Math.Abs(count);
            var found = false;
            var file = FileStart(period, endTime);
            for (var i = 0; i < MaxFiles && bars.Count < wanted && (!forward || file <= DateTime.UtcNow); i++, file = NextFile(period, file, forward ? 1 : -1))
            {
                var fileBars = await DownloadAsync(symbol, priceType, period, file, cancellationToken).ConfigureAwait(false);
                if (fileBars == null)
                {
                    // Going back, a missing file after found ones is where the CDN's history begins.
                    if (found && !forward)
                        break;
                    continue;
                }
                found = true;
                if (forward)
                    bars.AddRange(fileBars.Where(b => b.Time >= endTime.Ticks));
                else
                    bars.InsertRange(0, fileBars.Where(b => b.Time <= endTime.Ticks));
            }
            if (bars.Count > wanted)
                bars = forward ? bars.Take(wanted).ToList() : bars.Skip(bars.Count - wanted).ToList();
            return bars;
        }

        public async Task<List<EasyPairBar>> GetBarsAsync(string symbol, BarPeriod period, DateTime from, DateTime to, CancellationToken cancellationToken)
        {
            return Pair(await GetBarsAsync(symbol, PriceType.Bid, period, from, to, cancellationToken).ConfigureAwait(false),
                        await GetBarsAsync(symbol, PriceType.Ask, period, from, to, cancellationToken).ConfigureAwait(false));
        }

        public async Task<List<EasyPairBar>> GetBarsAsync(string symbol, BarPeriod period, DateTime endTime, int count, CancellationToken cancellationToken)
        {
            return Pair(await GetBarsAsync(symbol, PriceType.Bid, period, endTime, count, cancellationToken).ConfigureAwait(false),
                        await GetBarsAsync(symbol, PriceType.Ask, period, endTime, count, cancellationToken).ConfigureAwait(false));
        }

        /// <summary>The bars of one file, null when the CDN has no such file.</summary>
        private async Task<List<EasyBar>> DownloadAsync(string symbol, PriceType priceType, BarPeriod period, DateTime file, CancellationToken cancellationToken)
        {
            var baseAddress = _baseAddress;
            if (baseAddress == null)
                return null;
            var name = period >= BarPeriod.D1 ? file.ToString("yyyy", CultureInfo.InvariantCulture) : file.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var url = $"{baseAddress}/{Uri.EscapeDataString(symbol)}/{priceType}/{period}/{name}.json";
            using (var response = await _http.GetAsync(url, cancellationToken).ConfigureAwait(false))
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                    return null;
                response.EnsureSuccessStatusCode();
                var json = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                var settings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc };
                return JsonConvert.DeserializeObject<List<CdnBar>>(json, settings)
                    .Select(b => new EasyBar { Time = b.From.Ticks, Open = b.Open, High = b.High, Low = b.Low, Close = b.Close, Volume = b.Volume, TradeVolume = double.NaN })
                    .ToList();
            }
        }

        private static DateTime FileStart(BarPeriod period, DateTime time)
        {
            return period >= BarPeriod.D1 ? new DateTime(time.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc) : DateTime.SpecifyKind(time.Date, DateTimeKind.Utc);
        }

        private static DateTime NextFile(BarPeriod period, DateTime file, int step)
        {
            return period >= BarPeriod.D1 ? file.AddYears(step) : file.AddDays(step);
        }

        /// <summary>Pairs the bid and ask bar of each period; a side missing in a period stays null.</summary>
        private static List<EasyPairBar> Pair(List<EasyBar> bids, List<EasyBar> asks)
        {
            var askByTime = asks.GroupBy(a => a.Time).ToDictionary(g => g.Key, g => g.First());
            var bidTimes = new HashSet<long>(bids.Select(b => b.Time));
            return bids.Select(b => new EasyPairBar(b, askByTime.TryGetValue(b.Time, out var a) ? a : null))
                       .Concat(asks.Where(a => !bidTimes.Contains(a.Time)).Select(a => new EasyPairBar(null, a)))
                       .OrderBy(p => (p.BidBar ?? p.AskBar).Time)
                       .ToList();
        }

        private class CdnBar
        {
            public DateTime From { get; set; }
            public double Open { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Close { get; set; }
            public double Volume { get; set; }
        }
    }
}
