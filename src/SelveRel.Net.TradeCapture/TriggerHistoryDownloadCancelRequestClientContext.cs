/*
 * A ClientContext subclass that declares nothing of its own and forwards waitable to base.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TriggerHistoryDownloadCancelRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public TriggerHistoryDownloadCancelRequestClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
