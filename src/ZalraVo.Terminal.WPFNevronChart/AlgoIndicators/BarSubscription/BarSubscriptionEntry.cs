/*
 * Immutable struct pairing a symbol with a bar period; AlgoBarSubscriptionGroup holds one as its
 * Entry.
 */
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription
{
    internal struct BarSubscriptionEntry
    {
        internal BarSubscriptionEntry(string symbol, BarPeriod period)
        {
            Symbol = symbol;
            Period = period;
        }

        public string Symbol { get; }
        public BarPeriod Period { get; }
    }
}
