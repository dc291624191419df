/*
 * Subclasses ClientContext with no added fields or methods, sending waitable straight to the base
 * constructor.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TriggerHistoryDownloadRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public TriggerHistoryDownloadRequestClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
