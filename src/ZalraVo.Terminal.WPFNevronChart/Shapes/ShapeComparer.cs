/*
 * Orders shapes ascending by ZIndex and, when ZIndex is equal, by Generation; one stateless shared
 * instance is exposed for sorting.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Sort ShapeBase instances by Z-order and by Generation
    /// </summary>
    internal class ShapeComparer : IComparer<ShapeBase>
    {
        #region IComparer<ShapeBase> Members

        /// <summary>
        /// Returns 0 only when both keys match; neither argument may be null, since both are
        /// dereferenced.
        /// </summary>
        public int Compare(ShapeBase x, ShapeBase y)
        {
            if (x.ZIndex > y.ZIndex)
                return 1;
            else if (x.ZIndex < y.ZIndex)
                return -1;
            else if (x.Generation > y.Generation)
                return 1;
            else if (x.Generation < y.Generation)
                return -1;
            else
                return 0;
        }

        #endregion IComparer<ShapeBase> Members

        /// <summary>
        /// Holds no state, so one shared instance serves every sort.
        /// </summary>
        public static ShapeComparer Instance { get; } = new ShapeComparer();
    }
}
