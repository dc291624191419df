/*
 * A ClientContext subclass with no own state, whose constructor only forwards the waitable flag.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TradeDownloadCancelRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public TradeDownloadCancelRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }
}
