/*
 * Adapts a history feeding data source and a symbol storage to the client feed provider interface.
 * Availability and the symbol list are read straight from those two objects. Tick downloads and
 * both history-info queries are forwarded unchanged as tasks. Bar downloads are callback-based, so
 * they are bridged to async through a TaskCompletionSource that the callback completes, and the
 * awaited sequence is handed back as an enumerator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.DataModel.Components.FeedingData;

namespace ZalraVo.Terminal.DataModel.Components.FeedStorage
{
    internal class ClientFeedProvider : IClientFeedProvider
    {
        private readonly HistoryFeedingData _feedingData;
        private readonly SymbolsDataStorage _symbolsDataStorage;

        public ClientFeedProvider(HistoryFeedingData feedingData, SymbolsDataStorage symbolsDataStorage)
        {
            if (feedingData == null)
                throw new ArgumentNullException(nameof(feedingData));

            if (symbolsDataStorage == null)
                throw new ArgumentNullException(nameof(symbolsDataStorage));

            _feedingData = feedingData;
            _symbolsDataStorage = symbolsDataStorage;
        }

        bool IClientFeedProvider.IsAvailable => _feedingData.IsFeedAvailable;

        /// <summary>
        /// ToList takes a snapshot, so callers enumerate a copy holding only the Symbol entries
        /// rather than the live storage values.
        /// </summary>
        IEnumerable<Symbol> IClientFeedProvider.Symbols => _symbolsDataStorage.Values.OfType<Symbol>().ToList();

        async Task<IEnumerator<EasyBar>> IClientFeedProvider.GetDownloadBarsEnumeratorAsync(string symbol, DateTime from, DateTime to, PriceType priceType, BarPeriod barPeriod)
        {
            var tcs = new TaskCompletionSource<IEnumerable<EasyBar>>();

            _feedingData.GetBarsHistory(symbol, priceType, barPeriod, from, to, delegate (long _, System.Collections.IEnumerable array)
            {
                try
                {
                    // A null or non-EasyBar payload falls through to an empty array, so the caller
                    // gets an empty enumerator instead of an error.
                    if (array is IEnumerable<EasyBar> result)
                    {
                        tcs.TrySetResult(result);
                        return;
                    }

                    tcs.SetResult(Array.Empty<EasyBar>());
                }
                catch (Exception ex)
                {
                    // An exception raised while completing the task reaches the awaiting caller
                    // through the task rather than the feed's callback.
                    tcs.TrySetException(ex);
                }

            });

            // This await finishes only once the callback has run and completed the task.
            var bars = await tcs.Task;

            return bars.GetEnumerator();
        }

        Task<IEnumerator<FeedTick>> IClientFeedProvider.GetDownloadQuotesEnumeratorAsync(string symbol, DateTime from, DateTime to, bool includeLevel2)
        {
            return _feedingData.GetTicksHistoryEnumeratorAsync(symbol, from, to, includeLevel2);
        }

        Task<HistoryInfo> IClientFeedProvider.GetBarsHistoryInfoAsync(string symbol, BarPeriod barPeriod, PriceType priceType)
        {
            return _feedingData.GetBarsHistoryInfoAsync(symbol, barPeriod, priceType);
        }

        Task<HistoryInfo> IClientFeedProvider.GetQuotesHistoryInfoAsync(string symbol, bool level2)
        {
            return _feedingData.GetTicksHistoryInfoAsync(symbol, level2);
        }
    }
}
