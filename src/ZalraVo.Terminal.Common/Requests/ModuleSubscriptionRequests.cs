/*
 * Holds what a module passes when subscribing to quotes or bars, plus a symbol and bar period
 * pair. Subscriber, depth, period and mode are fixed at construction, and only ModuleName can be
 * set afterwards.
 */
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Requests
{
    public class ModuleQuoteSubscribeRequest
    {
        public IQuoteSubscriber QuoteSubscriber { get; }
        public int Depth { get; }
        public bool IsRealTime { get; }
        public int FrequencyPriority { get; }
        public ModuleNameEnum ModuleName { get; set; }

        /// <summary>
        /// frequencyPriority defaults to 0 here, while SubscribeQuotesRequest starts
        /// FrequencyPriority at 10.
        /// </summary>
        public ModuleQuoteSubscribeRequest(IQuoteSubscriber quoteSubscriber, int depth, bool isRealTime, int frequencyPriority = 0)
        {
            QuoteSubscriber = quoteSubscriber;
            Depth = depth;
            IsRealTime = isRealTime;
            FrequencyPriority = frequencyPriority;
        }
    }

    public class ModuleBarSubscribeRequest
    {
        public IBarSubscriber BarSubscriber { get; }
        public BarPeriod Period { get; }
        public BarSubscriptionMode Mode { get; }
        public ModuleNameEnum ModuleName { get; set; }

        /// <summary>
        /// Leaving out mode selects BarSubscriptionMode.Default.
        /// </summary>
        public ModuleBarSubscribeRequest(IBarSubscriber barSubscriber, BarPeriod period, BarSubscriptionMode mode = BarSubscriptionMode.Default)
        {
            BarSubscriber = barSubscriber;
            Period = period;
            Mode = mode;
        }
    }

    /// <summary>
    /// The pair can't change once built. It overrides no equality members, so two pairs holding
    /// equal values still compare as different objects.
    /// </summary>
    public class SymbolPeriodPair
    {
        public string Symbol { get; }
        public BarPeriod Period { get; }

        public SymbolPeriodPair(string symbol, BarPeriod period)
        {
            Symbol = symbol;
            Period = period;
        }
    }
}
