/*
 * Sorts EasyTick values by Time, earliest first, through one reusable static Instance.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.Comparers
{
    public class EasyTickComparer: IComparer<EasyTick>
    {
        public static EasyTickComparer Instance { get; } = new EasyTickComparer();

        #region IComparer<EasyTick> implementation

        public int Compare(EasyTick x, EasyTick y)
        {
            // Compares only Time, so two ticks with the same time count as equal when sorting or
            // searching.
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
