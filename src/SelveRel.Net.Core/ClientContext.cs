/*
 * Abstract client-side Context that passes the waitable flag straight to the base.
 */
namespace SelveRel.Net.Core
{
    public abstract class ClientContext : Context
    {
        protected ClientContext(bool waitable)
            : base(waitable)
        {
        }
    }
}
