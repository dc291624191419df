/*
 * Declares period enums; DateTimePeriod defaults to None = 0. HistoryPeriod values do not rank by
 * span: Last3Days is 12, after AllHistory = 11, and Min5 is the highest at 22.
 */
namespace ZalraVo.Terminal.Common
{
    public enum DateTimePeriod
    {
        None,
        Min,
        Hour,
        Day,
        Week,
        Month,
        Year,
        All
    }

    public enum HistoryPeriod
    {
        Today,
        Yesterday,
        ThisWeek,
        LastWeek,
        ThisMonth,
        LastMonth,
        Last3Months,
        Last6Months,
        Last12Months,
        ThisYear,
        LastYear,
        AllHistory,
        Last3Days,
        SelectedPeriod,
        Days180,
        Days30,
        Days360,
        Days7,
        Days720,
        Days90,
        LastHour,
        Min15,
        Min5,
    }
}
