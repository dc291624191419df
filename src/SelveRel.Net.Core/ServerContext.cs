/*
 * Abstract server-side Context that passes the waitable flag straight to the base.
 */
namespace SelveRel.Net.Core
{
    public abstract class ServerContext : Context
    {
        protected ServerContext(bool waitable)
            : base(waitable)
        {
        }
    }
}
