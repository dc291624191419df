/*
 * Subclasses ClientContext, adding no members and handing waitable straight to the base
 * constructor.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TradeDownloadRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public TradeDownloadRequestClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
