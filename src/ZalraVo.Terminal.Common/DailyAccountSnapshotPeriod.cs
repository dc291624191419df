/*
 * Declares report periods for daily account snapshots, numbered 0 to 11, each with a Description
 * string. SelectedPeriod carries customPeriod rather than its own name, and AllSessions uses a
 * prefixed string unlike the rest.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common
{
    public enum DailyAccountSnapshotPeriod
    {
        [Description("yesterday")]
        Yesterday,
        [Description("last3Days")]
        Last3Days,
        [Description("thisWeek")]
        ThisWeek,
        [Description("lastWeek")]
        LastWeek,
        [Description("thisMonth")]
        ThisMonth,
        [Description("lastMonth")]
        LastMonth,
        [Description("last3Months")]
        Last3Months,
        [Description("last6Months")]
        Last6Months,
        [Description("thisYear")]
        ThisYear,
        [Description("lastYear")]
        LastYear,
        [Description("customPeriod")]
        SelectedPeriod,
        [Description("DailyAccountSnapshotPeriod_AllSessions")]
        AllSessions,
    }
}
