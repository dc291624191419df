/*
 * Sorts algorithm output points by Time, earliest first, through one shared Instance so callers do
 * not need to create a comparer.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Comparers
{
    public class AlgoOutputPointComparer : IComparer<AlgoOutputPoint>
    {
        public static AlgoOutputPointComparer Instance { get; } = new AlgoOutputPointComparer();

        #region IComparer<AlgoOutputPoint> implementation

        public int Compare(AlgoOutputPoint x, AlgoOutputPoint y)
        {
            // Uses < and > rather than subtracting, so the result is always -1, 0 or 1, and equal
            // times give 0.
            if (x.Time > y.Time)
                return 1;
            else if (x.Time < y.Time)
                return -1;
            else
                return 0;
        }

        #endregion
    }
}
