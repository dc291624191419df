/*
 * Subclasses Core.ClientContext without adding members; the constructor only forwards waitable.
 */
namespace SelveRel.Net.TradeCapture
{
    public class LoginRequestClientContext : Core.ClientContext
    {
        public LoginRequestClientContext(bool waitable) : base(waitable)
        {
        }
    }
}
