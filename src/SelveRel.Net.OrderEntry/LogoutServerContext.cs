/*
 * Subclasses ServerContext without adding members; its constructor only forwards waitable to the
 * base.
 */
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public class LogoutServerContext : ServerContext
    {
        #region Constructors

        public LogoutServerContext(bool waitable) : base(waitable)
        {
        }

        #endregion

    }
}
