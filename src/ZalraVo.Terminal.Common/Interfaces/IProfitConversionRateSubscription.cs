/*
 * Exposes a rate subscription that raises RateUpdated and returns its current rates through out
 * parameters.
 */
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IProfitConversionRateSubscription
    {
        event ProfitConversionRateUpdateHandler RateUpdated;
        /// <summary>
        /// Either rate may come back null, since both out values are double?.
        /// </summary>
        void GetRates(out double? positiveAmountRate, out double? negativeAmountRate);
        ProfitConversionRateSubscriptionRequest SubscriptionModel { get; }
        object SubscriptionToken { get; }
    }
}
