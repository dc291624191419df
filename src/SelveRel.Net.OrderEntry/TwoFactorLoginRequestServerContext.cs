/*
 * Derives from ServerContext with no added state; the constructor passes waitable unchanged to the
 * base.
 */
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public class TwoFactorLoginRequestServerContext : ServerContext
    {
        #region Constructors

        public TwoFactorLoginRequestServerContext(bool waitable) : base(waitable)
        {
        }

        #endregion

    }
}
