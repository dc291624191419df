/*
 * Bars unsubscribe request that reuses the quotes unsubscribe request under its own name.
 */
namespace ZalraVo.Terminal.Common.Requests
{
    public class UnsubscribeBarsRequest : UnsubscribeQuotesRequest
    {
        public UnsubscribeBarsRequest()
            : base("Unsubscribe from Bars")
        {
        }
    }
}
