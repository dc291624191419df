/*
 * Adds nothing to ServerContext; its constructor passes waitable through to the base unchanged.
 */
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public class TwoFactorLoginRequestServerContext : ServerContext
    {
        public TwoFactorLoginRequestServerContext(bool waitable) : base(waitable)
        {
        }
    }
}
