/*
 * Contract for a subscription whose nullable double rate can be read on demand via GetRate or
 * received through RateUpdated.
 */
using System;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IAssetConversionRateSubscription
    {
        event Action<double?> RateUpdated;

        double? GetRate();

        AssetConversionRateSubscriptionRequest SubscriptionModel { get; }
        object SubscriptionToken { get; }
    }
}
