/*
 * Event kinds for push notifications, numbered 0 to 21 with no gaps and Unknown at 0.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum PushNotificationEventType
    {
        Unknown = 0,
        OrderCreated = 1,
        OrderModified = 2,
        OrderActivated = 3,
        OrderTriggered = 4,
        OrderTriggeredPartially = 5,
        OrderClosed = 6,
        OrderClosedPartially = 7,
        OrderExpired = 8,
        /// <summary>
        /// From value 9 on, the members cover trading, quotes, time conditions, margin, equity,
        /// calendar, chart, balance, account and symbol events rather than order life-cycle steps.
        /// </summary>
        Trading = 9,
        Quotes = 10,
        TimeCondition = 11,
        MarginCall = 12,
        MarginCallRevoked = 13,
        MarginLevel = 14,
        StopOut = 15,
        Equity = 16,
        EconomicCalendar = 17,
        ChartIndicatorChange = 18,
        Balance = 19,
        AccountChanged = 20,
        SymbolChanged = 21
    }
}
