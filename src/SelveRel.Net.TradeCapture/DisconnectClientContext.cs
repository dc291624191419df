/*
 * A distinct ClientContext subtype with no added state; waitable goes straight to base.
 */
namespace SelveRel.Net.TradeCapture
{
    public class DisconnectClientContext : SelveRel.Net.Core.ClientContext
    {
        public DisconnectClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
