/*
 * Subclasses ClientContext without new state, forwarding the waitable flag to its base
 * constructor.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TwoFactorLoginResponseClientContext : SelveRel.Net.Core.ClientContext
    {
        public TwoFactorLoginResponseClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
