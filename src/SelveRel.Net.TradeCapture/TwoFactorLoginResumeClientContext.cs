/*
 * A ClientContext subtype with no own members; waitable is passed through unchanged.
 */
namespace SelveRel.Net.TradeCapture
{
    public class TwoFactorLoginResumeClientContext : SelveRel.Net.Core.ClientContext
    {
        public TwoFactorLoginResumeClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
