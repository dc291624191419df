/*
 * Actions offered for a market watch entry, numbered 0 to 6. Six of the Description strings are
 * the same ones TradeTabAction uses for its matching members; AddSymbol has its own.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum MarketWatchAction
    {
        [Description("newOrder")]
        NewOrder = 0,
        [Description("chartWindow")]
        Chart = 1,
        [Description("tickChart")]
        TickChart = 2,
        [Description("tns")]
        TnS = 3,
        [Description("quotesAlert")]
        QuotesAlert = 4,
        [Description("symbolProperties")]
        SymbolProperties = 5,
        [Description("MarketWatchAction_AddSymbol")]
        AddSymbol = 6,
    }
}
