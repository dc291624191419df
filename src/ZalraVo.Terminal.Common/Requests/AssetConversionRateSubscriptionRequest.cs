/*
 * Holds a currency pair and the kind of conversion rate wanted. The constructor fixes all three
 * values and they never change afterwards; unlike the other requests, it does not derive from
 * Request.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    public class AssetConversionRateSubscriptionRequest
    {
        public string FromCurrency { get; }
        public string ToCurrency { get; }
        public ConversionRateType RateType { get; }

        public AssetConversionRateSubscriptionRequest(string fromCurrency, string toCurrency, ConversionRateType rateType)
        {
            FromCurrency = fromCurrency;
            ToCurrency = toCurrency;
            RateType = rateType;
        }
    }
}
