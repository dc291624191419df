/*
 * A distinct ClientContext subtype that passes the waitable flag to its base unchanged.
 */
namespace SelveRel.Net.TradeCapture
{
    public class AccountDownloadCancelRequestClientContext : SelveRel.Net.Core.ClientContext
    {
        public AccountDownloadCancelRequestClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
