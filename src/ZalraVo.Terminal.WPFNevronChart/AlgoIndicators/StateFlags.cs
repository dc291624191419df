/*
 * Bit flags for connection and data states; Ready is 31, which is 1+2+4+8+16, every other flag
 * combined.
 */
using System;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
    [Flags]
    public enum StateFlags
    {
        None = 0,
        FeedConnected = 1,
        TradeConnected = 2,
        SymbolsArrived = 4,
        AccountInfoArrived = 8,
        QuoteSubscriptionRestored = 16,
        Ready = 31
    }
}
