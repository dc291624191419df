/*
 * Adds nothing to ClientContext; its constructor passes the waitable flag to base.
 */
namespace SelveRel.Net.TradeCapture
{
    public class LogoutClientContext : SelveRel.Net.Core.ClientContext
    {
        public LogoutClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
