/*
 * Identifies a feed series by symbol, timeframe, origin and a nullable price side, plus a FullInfo
 * string.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	public interface IFeedSeriesKey
	{
		string FullInfo { get; }
		string Symbol { get; }
		AlgoTimeframe TimeFrame { get; }
		PriceType? Side { get; }
		AlgoSymbolOrigin Origin { get; }
	}
}
