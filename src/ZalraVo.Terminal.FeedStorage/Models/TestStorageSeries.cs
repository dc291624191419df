/*
 * Implements a storage series whose values are fixed. From and To both return the current UTC time
 * on each read, Size is always 10000, export completes with a null reader, and removal always
 * reports false. SeriesUpdated is never raised. Its key keeps the given symbol and origin but
 * always reports M1 and Bid.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.FeedStorage.Models
{
    internal class TestStorageSeries : IStorageSeries
    {
        public event Action<IStorageSeries> SeriesUpdated;

        public TestStorageSeries(string symbol, AlgoSymbolOrigin origin)
        {
            Key = new TestFeedSeriesKey(symbol, origin);
        }

        public IFeedSeriesKey Key { get; }
        public DateTime? From => DateTime.UtcNow;
        public DateTime? To => DateTime.UtcNow;
        public double Size => 10000;

        public Task<IAsyncReader<ISliceInfo>> ExportSeriesToFileAsync(ExportFeedStorageSeriesSettings settings)
        {
            return Task.FromResult<IAsyncReader<ISliceInfo>>(null);
        }

        public Task<bool> TryRemoveAsync()
        {
            return Task.FromResult(false);
        }
    }

    internal class TestFeedSeriesKey : IFeedSeriesKey
    {
        public TestFeedSeriesKey(string symbol, AlgoSymbolOrigin origin)
        {
            Symbol = symbol;
            Origin = origin;
        }

        /// <summary>
        /// Joins symbol, origin, timeframe and side with underscores, so symbol X with origin O
        /// gives "X_O_M1_Bid".
        /// </summary>
        public string FullInfo => $"{Symbol}_{Origin}_{TimeFrame}_{Side}";
        public string Symbol { get; }
        public AlgoTimeframe TimeFrame => AlgoTimeframe.M1;
        public PriceType? Side => PriceType.Bid;
        public AlgoSymbolOrigin Origin { get; }
    }
}
