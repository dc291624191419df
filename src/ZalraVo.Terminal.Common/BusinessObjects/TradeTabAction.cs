/*
 * Actions on a trade tab item, numbered 0 to 9 in declared order. The first five members and
 * SymbolProperties share Description strings with MarketWatchAction. The order status alert,
 * modify, close and reverse actions appear only in this list.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum TradeTabAction
    {
        [Description("newOrder")]
        NewOrder,
        [Description("chartWindow")]
        Chart,
        [Description("tickChart")]
        TickChart,
        [Description("tns")]
        TnS,
        [Description("quotesAlert")]
        QuotesAlert,
        [Description("orderStatusAlert")]
        OrderStatusAlert,
        [Description("modifyOrCancelItem")]
        ModifyOrCancelItem,
        [Description("closeOrCancelItem")]
        CloseOrCancelItem,
        [Description("reversePosition")]
        ReversePosition,
        [Description("symbolProperties")]
        SymbolProperties
    }
}
