/*
 * Lets a quote subscription apply a read-only batch of updates, or cancel everything, through one
 * manager.
 */
using System.Collections.Generic;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.QuoteSubscription
{
    internal interface IAlgoQuoteSubscriptionManager
    {
        void Modify(AlgoQuoteSubscription subscription, IReadOnlyCollection<QuoteSubUpdate> updates);
        void CancelAll(AlgoQuoteSubscription subscription);
    }
}
