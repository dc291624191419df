using System;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// The bits of DrawableObjectInfo.VisibilityBitmask: the chart periods a drawing is shown on.
    /// </summary>
    [Flags]
    public enum ShapeVisibilityByPeriod
    {
        S1 = 1 << 0,
        S10 = 1 << 1,
        M1 = 1 << 2,
        M5 = 1 << 3,
        M15 = 1 << 4,
        M30 = 1 << 5,
        H1 = 1 << 6,
        H4 = 1 << 7,
        DAILY = 1 << 8,
        WEEKLY = 1 << 9,
        MONTHLY = 1 << 10,
    }
}
