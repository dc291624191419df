/*
 * Handler taking one AccountStateInfoEventArgs carrying account state information.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AccountStateInfoHandler(AccountStateInfoEventArgs e);
}
