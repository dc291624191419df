/*
 * Lets hash-based collections treat two feed series keys as the same series when their symbol
 * matches ignoring case and their origin, side and time frame are equal. The hash follows the
 * FNV-1 pattern of multiply-then-xor over those same four fields. It lowercases the symbol first,
 * so keys that differ only in letter case hash alike.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.Common.Comparers
{
    public class FeedSeriesKeyEqualityComparer : IEqualityComparer<IFeedSeriesKey>
    {

        #region IEqualityComparer.

        public bool Equals(IFeedSeriesKey x, IFeedSeriesKey y)
        {
            // The same reference, including two nulls, is equal. After this check a single null
            // can only be unequal.
            if (ReferenceEquals(x, y))
                return true;

            if (x is null || y is null)
                return false;

            return string.Equals(x.Symbol, y.Symbol,System.StringComparison.OrdinalIgnoreCase)
                   && x.Origin == y.Origin
                   && x.Side == y.Side
                   && x.TimeFrame == y.TimeFrame;
        }

        public int GetHashCode(IFeedSeriesKey obj)
        {
            if (obj == null)
                return 0;

            const int fnvOffsetBasis = unchecked((int)2166136261);
            const int fnvPrime = 16777619;

            unchecked
            {
                int hash = fnvOffsetBasis;

                // A null symbol or a null side skips its mixing step instead of adding a
                // placeholder, so those keys still get a stable hash.
                if (obj.Symbol != null)
                    hash = (hash * fnvPrime) ^ obj.Symbol.ToLowerInvariant().GetHashCode();

                if (obj.Side.HasValue)
                    hash = (hash * fnvPrime) ^ obj.Side.Value.GetHashCode();

                hash = (hash * fnvPrime) ^ obj.TimeFrame.GetHashCode();

                // Origin is mixed in as its integer value plus one, so an origin of 0 still
                // contributes 1 to the hash.
                hash = (hash * fnvPrime) ^ ((int)obj.Origin + 1).GetHashCode();

                return hash;
            }
        }
        #endregion

        public static FeedSeriesKeyEqualityComparer Instance { get; } = new FeedSeriesKeyEqualityComparer();

    }
}
