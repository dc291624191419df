// Stand-in for the ZalraVo feed storage (ZalraVo.FeedStorage), which is not part of this commit: the key of a stored series and its text form "symbol_origin_timeframe[_side]".
using System;
using ZalraVo.FeedStorage.Api;
using MarketSide = ZalraVo.Algo.Domain.Feed.Types.MarketSide;
using SymbolOrigin = ZalraVo.Algo.Domain.SymbolConfig.Types.SymbolOrigin;
using Timeframe = ZalraVo.Algo.Domain.Feed.Types.Timeframe;

namespace ZalraVo.FeedStorage
{
    public sealed class FeedCacheKey : ISeriesKey, IEquatable<FeedCacheKey>
    {
        private const char Separator = '_';

        public FeedCacheKey(string symbol, Timeframe timeFrame, SymbolOrigin origin, MarketSide? marketSide = null)
        {
            Symbol = symbol;
            TimeFrame = timeFrame;
            Origin = origin;
            MarketSide = marketSide;
        }

        public string Symbol { get; }
        public SymbolOrigin Origin { get; }
        public Timeframe TimeFrame { get; }
        public MarketSide? MarketSide { get; }

        /// <summary>
        /// The symbol may hold the separator itself, so the key is read from its end.
        /// </summary>
        public string FullInfo => string.Join(Separator, Symbol, Origin, TimeFrame) + (MarketSide != null ? Separator + MarketSide.ToString() : string.Empty);

        public static bool TryParse(string text, out FeedCacheKey key)
        {
            key = null;
            var parts = text?.Split(Separator);
            if (parts == null || parts.Length < 3)
                return false;

            var last = parts.Length - 1;
            MarketSide? side = null;
            if (Enum.TryParse<MarketSide>(parts[last], out var parsedSide) && !int.TryParse(parts[last], out _))
            {
                side = parsedSide;
                last--;
            }
            if (last < 2
                || !Enum.TryParse<Timeframe>(parts[last], out var timeFrame) || int.TryParse(parts[last], out _)
                || !Enum.TryParse<SymbolOrigin>(parts[last - 1], out var origin) || int.TryParse(parts[last - 1], out _))
                return false;

            var symbol = string.Join(Separator, parts, 0, last - 1);
            if (symbol.Length == 0)
                return false;
            key = new FeedCacheKey(symbol, timeFrame, origin, side);
            return true;
        }

        public bool Equals(FeedCacheKey other) => other != null && FullInfo == other.FullInfo;

        public override bool Equals(object obj) => Equals(obj as FeedCacheKey);

        public override int GetHashCode() => FullInfo.GetHashCode();

        public override string ToString() => FullInfo;
    }
}
