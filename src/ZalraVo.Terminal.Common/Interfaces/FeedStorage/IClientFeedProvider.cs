/*
 * Contract for a feed source that reports whether it is available and which symbols it has,
 * answers history-info queries for bars and for quotes, and hands out enumerators over a from–to
 * range.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	public interface IClientFeedProvider
	{
		bool IsAvailable { get; }

		IEnumerable<Symbol> Symbols { get; }

		Task<HistoryInfo> GetBarsHistoryInfoAsync(string symbol, BarPeriod barPeriod, PriceType priceType);

		Task<HistoryInfo> GetQuotesHistoryInfoAsync(string symbol, bool level2);

		/// <summary>
		/// The enumerator is obtained asynchronously but then iterated synchronously through
		/// MoveNext and Current.
		/// </summary>
		Task<IEnumerator<EasyBar>> GetDownloadBarsEnumeratorAsync(string symbol, System.DateTime from, System.DateTime to, PriceType priceType, BarPeriod barPeriod);

		Task<IEnumerator<FeedTick>> GetDownloadQuotesEnumeratorAsync(string symbol, System.DateTime from, System.DateTime to, bool includeLevel2);
	}
}
