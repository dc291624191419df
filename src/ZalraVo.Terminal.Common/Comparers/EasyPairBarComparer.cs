/*
 * Sorts EasyPairBar values by Time, earliest first, through one shared static Instance.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.Comparers
{
    public class EasyPairBarComparer: IComparer<EasyPairBar>
    {
        public static EasyPairBarComparer Instance { get; } = new EasyPairBarComparer();

        #region IComparer<EasyPairBar> implementation

        public int Compare(EasyPairBar x, EasyPairBar y)
        {
            // Returns only -1, 0 or 1. Pair bars with equal Time compare as equal, so the calling
            // sort decides how ties are ordered.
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
