/*
 * Derives from ClientContext and adds nothing; the constructor passes waitable unchanged to the
 * base.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TriggerHistoryUnsubscribeRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public TriggerHistoryUnsubscribeRequestClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
