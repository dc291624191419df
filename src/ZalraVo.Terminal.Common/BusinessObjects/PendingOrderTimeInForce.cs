/*
 * Time-in-force choices for pending orders, valued 0 to 2. Each is tagged with a Description
 * string ending in _Abbreviation.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum PendingOrderTimeInForce
    {
        [Description("GoodTillCancel_Abbreviation")]
        GoodTillCancel = 0,
        [Description("GoodTillDate_Abbreviation")]
        GoodTillDate = 1,
        [Description("ImmediateOrCancel_Abbreviation")]
        ImmediateOrCancel = 2
    }
}
