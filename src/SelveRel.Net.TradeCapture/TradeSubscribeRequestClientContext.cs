/*
 * A member-less ClientContext subtype; the constructor forwards waitable to base unchanged.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TradeSubscribeRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public TradeSubscribeRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }
}
