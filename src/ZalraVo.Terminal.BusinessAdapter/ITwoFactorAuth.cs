/*
 * TwoFactorAuthEvent delivers the two-factor state, and TwoFactorAuthClientResponse sends back a
 * reason with an optional code.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public interface ITwoFactorAuth
    {
        void TwoFactorAuthClientResponse(TwoFactorClientReason twoFactorClientReason, string code = "");

        event EventHandler<TwoFactorAuthStateEventArgs> TwoFactorAuthEvent;
    }
}
