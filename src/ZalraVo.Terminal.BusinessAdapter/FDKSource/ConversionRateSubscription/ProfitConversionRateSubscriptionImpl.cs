/*
 * Keeps the latest pair of profit conversion rates, one for positive amounts and one for negative
 * amounts, as pushed by the calculator. HandleConversionRateUpdate writes both rates under a
 * single lock and then raises RateUpdated with the same pair. GetRates reads both under that lock,
 * so a reader never gets one rate from one update and the other from another. The subscription
 * token is set after construction and exposed as an object.
 */
using ZalraVo.FDK.Calculator;
using ZalraVo.FDK.Calculator.ConversionRateSubscription;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter.FDKSource.ConversionRateSubscription
{
    internal class ProfitConversionRateSubscriptionImpl : IProfitConversionRateSubscription
    {
        private IConversionRateSubscriptionToken _subscriptionToken;
        private readonly object _locker = new object();
        private double? _positiveAmountRate;
        private double? _negativeAmountRate;

        internal ProfitConversionRateSubscriptionImpl(ProfitConversionRateSubscriptionRequest subscriptionModel)
        {
            SubscriptionModel = subscriptionModel;
        }

        internal void HandleConversionRateUpdate(double? positiveAmountRate, CalcErrorCode positiveRateError, double? negativeAmountRate, CalcErrorCode negativeRateError)
        {
            try
            {
                // Update current rate
                lock (_locker)
                {
                    // Both fields are replaced together even when one value is null, so a null
                    // side clears the rate previously held for it.
                    _positiveAmountRate = positiveAmountRate;
                    _negativeAmountRate = negativeAmountRate;
                }

                // Trigger subscribed event
                RateUpdated?.Invoke(positiveAmountRate, negativeAmountRate);
            }
            catch
            {
            }
        }

        internal void SetSubscriptionToken(IConversionRateSubscriptionToken subscriptionToken)
        {
            _subscriptionToken = subscriptionToken;
        }

        public event ProfitConversionRateUpdateHandler RateUpdated;

        /// <summary>
        /// Both outputs are null until the first update arrives.
        /// </summary>
        public void GetRates(out double? positiveAmountRate, out double? negativeAmountRate)
        {
            lock (_locker)
            {
                positiveAmountRate = _positiveAmountRate;
                negativeAmountRate = _negativeAmountRate;
            }
        }

        public ProfitConversionRateSubscriptionRequest SubscriptionModel { get; }

        public object SubscriptionToken => _subscriptionToken;
    }
}
