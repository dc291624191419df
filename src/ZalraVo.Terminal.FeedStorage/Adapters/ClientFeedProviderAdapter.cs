/*
 * Bridges the terminal's feed provider to the storage API's client feed provider interface.
 * Symbols are converted on each read, and range queries are awaited, with errors logged. Both
 * download methods return at once and do their work on the thread pool. They shift the UTC range
 * to the configured trade time kind, pull items from the provider's enumerator, convert each one
 * to the algo form and write it to the caller's channel. They then close the channel, passing
 * along any exception.
 */
using ActorSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Algo.Domain;
using static ZalraVo.Algo.Domain.Feed.Types;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.FeedStorage.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.FeedStorage.Adapters
{
    internal class ClientFeedProviderAdapter : ZalraVo.FeedStorage.Api.IClientFeedProvider
    {
        private readonly Common.Interfaces.FeedStorage.IClientFeedProvider _feedProvider;

        public ClientFeedProviderAdapter(Common.Interfaces.FeedStorage.IClientFeedProvider feedProvider)
        {
            _feedProvider = feedProvider;
        }

        public bool IsAvailable => _feedProvider.IsAvailable;
        /// <summary>
        /// A new converted list is built on every access.
        /// </summary>
        public List<SymbolInfo> Symbols => _feedProvider.Symbols.Select(s => s.ToAlgo()).ToList();

        /// <summary>
        /// The channel is closed when the background task ends. It closes plainly on success, on a
        /// null enumerator or on a rejected write, and with the exception on failure, so a reader
        /// is not left waiting.
        /// </summary>
        public void DownloadBars(BlockingChannel<BarData> stream, string symbol, DateTime from, DateTime to, MarketSide marketSide, Timeframe timeframe)
        {
            Task.Run(async () =>
            {
                try
                {
                    // This is captured before from is shifted to the trade time kind, so the start
                    // filter below compares bar open times against the ticks of the requested
                    // start as given.
                    var originalFrom = from.Ticks;
                    var timeKind = Config.Instance.Trading.TradeTimeKind;
                    from = TimeCommon.UtcToTimeKind(from, timeKind);
                    to = TimeCommon.UtcToTimeKind(to, timeKind);
                    var priceType = marketSide.ToTerminal();
                    var barPeriod = timeframe.ToBarPeriod();

                    using (var barEnumerator = await _feedProvider.GetDownloadBarsEnumeratorAsync(symbol, from, to, priceType, barPeriod))
                    {
                        if (barEnumerator != null)
                        {
                            // Holds the open time of the last bar written, so repeated or older
                            // bars are dropped. Example: bars opening at 10:00, 10:00, 09:59 and
                            // 10:01 yield only 10:00 and 10:01.
                            long? lastProcessedTimestamp = null;
                            while (barEnumerator.MoveNext())
                            {
                                var bar = barEnumerator.Current;
                                if (bar != null)
                                {
                                    var algoBar = bar.ToAlgo(barPeriod, timeKind);

                                    // The start check applies only until the first bar is written.
                                    // After that a bar only has to be newer than the last one,
                                    // which already lies at or after the start.
                                    if (lastProcessedTimestamp != null)
                                    {
                                        if (algoBar.OpenTimeRaw <= lastProcessedTimestamp.Value)
                                        {
                                            continue;
                                        }
                                    }
                                    else if (algoBar.OpenTimeRaw < originalFrom)
                                    {
                                        continue;
                                    }

                                    lastProcessedTimestamp = algoBar.OpenTimeRaw;

                                    // A false return from Write ends the download early; the
                                    // channel is still closed below.
                                    if (!stream.Write(algoBar))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    stream.Close();
                }
                catch (Exception ex)
                {
                    stream.Close(ex);
                }
            });
        }

        public void DownloadQuotes(BlockingChannel<QuoteInfo> stream, string symbol, DateTime from, DateTime to, bool includeLevel2)
        {
            Task.Run(async () =>
            {
                try
                {
                    var timeKind = Config.Instance.Trading.TradeTimeKind;
                    from = TimeCommon.UtcToTimeKind(from, timeKind);
                    to = TimeCommon.UtcToTimeKind(to, timeKind);
                    using (var tickEnumerator = await _feedProvider.GetDownloadQuotesEnumeratorAsync(symbol, from, to, includeLevel2))
                    {
                        if (tickEnumerator != null)
                        {
                            while (tickEnumerator.MoveNext())
                            {
                                var tick = tickEnumerator.Current;
                                // Null ticks are skipped. Unlike bars, ticks are not filtered by
                                // start time or deduplicated.
                                if (tick == null)
                                {
                                    continue;
                                }

                                if (!stream.Write(tick.ToAlgo(timeKind)))
                                {
                                    break;
                                }
                            }
                        }
                    }

                    stream.Close();
                }
                catch (Exception ex)
                {
                    stream.Close(ex);
                }
            });
        }

        /// <summary>
        /// Returns the available history range in UTC, or (null, null) if the provider call or the
        /// conversion throws.
        /// </summary>
        public async Task<(DateTime?, DateTime?)> GetAvailableSymbolRange(string symbol, Timeframe timeFrame, MarketSide? priceType)
        {
            try
            {
                Common.BusinessObjects.HistoryInfo range;
                if (timeFrame.IsTicks())
                {
                    // Only TicksLevel2 asks for level 2 history; Ticks and TicksVwap use the plain
                    // quote history.
                    var includeLevel2 = timeFrame == Timeframe.TicksLevel2;
                    range = await _feedProvider.GetQuotesHistoryInfoAsync(symbol, includeLevel2);
                }
                else
                {
                    var bp = timeFrame.ToBarPeriod();
                    // A missing market side falls back to the default PriceType value.
                    var pt = priceType == null ? default(Common.BusinessObjects.PriceType) : priceType.Value.ToTerminal();
                    range = await _feedProvider.GetBarsHistoryInfoAsync(symbol, bp, pt);
                }
                return range.ToAlgo();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(LogSource.FeedStorage, "Error getting available symbol range: {0}", ex);
                return default;
            }
        }
    }
}
