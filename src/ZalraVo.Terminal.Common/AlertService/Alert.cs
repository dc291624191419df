/*
 * Declares the alert service's enums for alert conditions, delivery channels, feature switches,
 * calendar volatility levels and user notification triggers. Every member takes an implicit value
 * from zero in declaration order, so AlertConditions.MarginCall is 17 while
 * UserNotificationConditions.MarginCall is 2. Converting between same-named members of these
 * enums, or of the like-named BusinessObjects enums, has to go by name rather than by integer
 * cast.
 */
namespace ZalraVo.Terminal.Common.AlertService
{
    public enum AlertConditions
    {
        AskLessThan,
        AskGreaterThan,
        AskEquals,
        BidLessThan,
        BidGreaterThan,
        BidEquals,
        AskChange,
        BidChange,
        Time,
        SpreadLessThan,
        SpreadGreaterThan,
        SpreadEquals,
        SpreadChange,
        OrderActivated,
        OrderModified,
        OrderClosed,
        AnyOrderModification,
        MarginCall,
        MarginCallRevocation,
        StopOut,
        MarginLevelLessThan,
        EquityLessThan,
        EconomicCalendarCondition,
        AboveLast,
        AboveTimeNoTick,
        AboveVolBid,
        All,
        BalanceChanged,
        BalanceLevel,
        BelowLast,
        BelowVolAsk,
        BelowVolBid,
        Daily,
        DayWeekMonthUpgrade,
        EachTick,
        MarketClosed,
        OnMM,
    }

    public enum AlertNotifications
    {
        Push,
        Telegram,
        Email
    }

    public enum AlertServiceFunctionality
    {
        TestButton,
        EconomicCalendarCondition,
    }

    public enum EconomicCalendarVolatilities
    {
        None,
        Low,
        Moderate,
        High,
        Any,
    }

    public enum UserNotificationConditions
    {
        CustomAlert,
        SuccessfulOrderExecution,
        SuccessfulOrderModification,
        MarginCall,
        MarginCallRevocation,
        StopOut,
    }
}
