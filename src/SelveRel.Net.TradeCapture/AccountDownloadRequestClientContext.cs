/*
 * Adds no members: it subclasses Core.ClientContext and forwards the waitable flag unchanged.
 */
namespace SelveRel.Net.TradeCapture
{
    public class AccountDownloadRequestClientContext : Core.ClientContext
    {
        public AccountDownloadRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }
}
