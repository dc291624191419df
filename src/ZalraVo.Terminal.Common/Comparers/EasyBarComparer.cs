/*
 * Sorts EasyBar values by Time, earliest first, through one shared static Instance.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.Comparers
{
    public class EasyBarComparer: IComparer<EasyBar>
    {
        public static EasyBarComparer Instance { get; } = new EasyBarComparer();

        #region IComparer<EasyBar> implementation

        public int Compare(EasyBar x, EasyBar y)
        {
            // Compares only Time, so two bars with the same time count as equal whatever their
            // other fields hold.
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
