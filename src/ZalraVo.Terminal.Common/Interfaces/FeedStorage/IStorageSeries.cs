/*
 * A stored series with its key, a nullable From/To range, a Size, an update event, an async
 * removal that returns a boolean, and an export that returns an async reader of slice info.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	public interface IStorageSeries
	{
		IFeedSeriesKey Key { get; }
		DateTime? From { get; }
		DateTime? To { get; }
		double Size { get; }

		event Action<IStorageSeries> SeriesUpdated;

		Task<bool> TryRemoveAsync();

		Task<IAsyncReader<ISliceInfo>> ExportSeriesToFileAsync(ExportFeedStorageSeriesSettings settings);
	}
}
