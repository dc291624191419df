/*
 * A distinct ClientContext subtype with no members beyond a constructor that forwards waitable.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TriggerHistorySubscribeRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public TriggerHistorySubscribeRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }
}
