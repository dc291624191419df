/*
 * Holds the latest asset conversion rate pushed by the calculator and re-broadcasts it.
 * HandleConversionRateUpdate stores the rate under a lock and then raises RateUpdated, while
 * GetRate reads the stored value under the same lock from any thread. The subscription token is
 * attached after construction and exposed only as an object.
 */
using System;
using ZalraVo.FDK.Calculator;
using ZalraVo.FDK.Calculator.ConversionRateSubscription;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter.FDKSource.ConversionRateSubscription
{
    internal class AssetConversionRateSubscriptionImpl : IAssetConversionRateSubscription
    {
        private IConversionRateSubscriptionToken _subscriptionToken;
        private readonly object _locker = new object();
        private double? _currentRate;

        internal AssetConversionRateSubscriptionImpl(AssetConversionRateSubscriptionRequest subscriptionModel)
        {
            SubscriptionModel = subscriptionModel;
        }

        internal void HandleConversionRateUpdate(double? rate, CalcErrorCode rateError)
        {
            // The rate is stored before the event fires, so a handler that calls GetRate sees this
            // update unless a newer one has already replaced it.
            try
            {
                // Update current rate
                lock (_locker)
                    _currentRate = rate;

                // Trigger subscribed event
                RateUpdated?.Invoke(rate);
            }
            catch
            {
            }
        }

        internal void SetSubscriptionToken(IConversionRateSubscriptionToken subscriptionToken)
        {
            _subscriptionToken = subscriptionToken;
        }

        public event Action<double?> RateUpdated;

        public double? GetRate()
        {
            // Null until the first update arrives, and null again whenever an update carries no
            // rate.
            lock (_locker)
                return _currentRate;
        }

        public AssetConversionRateSubscriptionRequest SubscriptionModel { get; }

        public object SubscriptionToken => _subscriptionToken;
    }
}
