/*
 * Subclasses ClientContext with no members of its own, forwarding waitable unchanged.
 */
namespace SelveRel.Net.TradeCapture
{
    public class ConnectClientContext : SelveRel.Net.Core.ClientContext
    {
        public ConnectClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
