/*
 * Identifies one stored price series by symbol, origin, timeframe and an optional price side.
 * FullInfo joins these parts into one readable string. Equality and hashing both go through the
 * single FeedSeriesKeyEqualityComparer instance, so the two stay consistent when keys are used in
 * dictionaries or sets.
 */
using System;
using System.Linq;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FeedSeriesKey : IFeedSeriesKey
    {
        private const string Separator = "_";


        public FeedSeriesKey(string symbol, AlgoTimeframe timeframe, PriceType? side, AlgoSymbolOrigin origin)
        {
            Symbol = symbol;

            TimeFrame = timeframe;
            Side = side;
            Origin = origin;
        }


        /// <summary>
        /// With Side set, the result has four parts joined by "_", each enum written by its name:
        /// symbol, origin, timeframe and side. For example, a key for "ABC" yields
        /// "ABC_&lt;Origin&gt;_&lt;TimeFrame&gt;_&lt;Side&gt;". Without Side the trailing part is
        /// dropped.
        /// </summary>
        public string FullInfo
        {
            get
            {
                if (Side.HasValue)
                    return string.Join(Separator, Symbol, Origin, TimeFrame, Side);

                return string.Join(Separator, Symbol, Origin, TimeFrame);
            }
        }

        /// <summary>
        /// The key's parts are get-only and set once in the constructor, so the hash of a key
        /// cannot change while it sits in a collection.
        /// </summary>
        public string Symbol { get; }
        public AlgoTimeframe TimeFrame { get; }
        public PriceType? Side { get; }
        public AlgoSymbolOrigin Origin { get; }


        /// <summary>
        /// Returns false for null and for objects that are not FeedSeriesKey, and otherwise defers
        /// to the shared comparer.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is FeedSeriesKey compareKey && FeedSeriesKeyEqualityComparer.Instance.Equals(this, compareKey);
        }

        /// <summary>
        /// Uses the same comparer as Equals, so keys it calls equal get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return FeedSeriesKeyEqualityComparer.Instance.GetHashCode(this);
        }
    }
}
