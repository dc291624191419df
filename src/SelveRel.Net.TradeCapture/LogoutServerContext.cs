/*
 * Adds no state; the constructor hands waitable straight to ServerContext.
 */
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public class LogoutServerContext : ServerContext
    {
        public LogoutServerContext(bool waitable) : base(waitable)
        {
        }
    }
}
