/*
 * Handler taking one AccountStateUpdatedEventArgs when the account state updates.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AccountStateUpdatedHandler(AccountStateUpdatedEventArgs e);
}
