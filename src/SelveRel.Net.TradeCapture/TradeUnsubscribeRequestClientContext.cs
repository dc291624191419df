/*
 * Derives from ClientContext without new members, passing the waitable flag through unchanged.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TradeUnsubscribeRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public TradeUnsubscribeRequestClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
