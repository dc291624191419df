/*
 * Contract for a single stored symbol. It is an ISymbolKey itself and also exposes one, holds the
 * Symbol info and a list of stored series, and raises events as series change. It fills the
 * storage by downloading or importing bars and ticks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	/// <summary>
	/// A symbol of the feed storage with the series stored for it.
	/// </summary>
	public interface ISymbolData : ISymbolKey
	{
		ISymbolKey Key { get; }
		Symbol Info { get; }
		bool IsCustom { get; }
		bool IsDownloadAvailable { get; }
		IReadOnlyList<IStorageSeries> Series { get; }

		event Action<IStorageSeries> SeriesAdded;
		event Action<IFeedSeriesKey> SeriesRemoved;
		event Action<IStorageSeries> SeriesUpdated;

		bool ContainsSeriesKey(IFeedSeriesKey seriesKey);
		bool TryGetSeries(IFeedSeriesKey seriesKey, out IStorageSeries series);
		/// <summary>
		/// Both ends of the range are nullable, and priceType may be left null.
		/// </summary>
		Task<(DateTime? From, DateTime? To)> GetAvailableRangeAsync(AlgoTimeframe timeFrame, PriceType? priceType = null);
		Task<IAsyncReader<ISliceInfo>> DownloadBarSeriesToStorageAsync(AlgoTimeframe timeframe, PriceType priceType, DateTime from, DateTime to);
		/// <summary>
		/// Tick series take no PriceType, unlike the bar methods, and each method returns an async
		/// reader of slice info.
		/// </summary>
		Task<IAsyncReader<ISliceInfo>> DownloadTickSeriesToStorageAsync(AlgoTimeframe timeframe, DateTime from, DateTime to);
		Task<IAsyncReader<ISliceInfo>> ImportBarSeriesToStorageAsync(ImportFeedStorageSeriesSettings settings, AlgoTimeframe timeframe, PriceType priceType);
		Task<IAsyncReader<ISliceInfo>> ImportTickSeriesToStorageAsync(ImportFeedStorageSeriesSettings settings, AlgoTimeframe timeframe);
	}
}
