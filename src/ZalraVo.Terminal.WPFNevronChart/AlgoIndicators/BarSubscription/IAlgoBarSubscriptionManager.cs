/*
 * Lets a bar subscription apply a read-only batch of updates, or cancel everything, through one
 * manager.
 */
using System.Collections.Generic;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription
{
    internal interface IAlgoBarSubscriptionManager
    {
        void Modify(AlgoBarSubscription subscription, IReadOnlyCollection<BarSubUpdate> updates);
        void CancelAll(AlgoBarSubscription subscription);
    }
}
