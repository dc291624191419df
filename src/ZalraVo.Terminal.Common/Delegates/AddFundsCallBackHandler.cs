/*
 * Callback that is handed the LoginInfo of the account when adding funds.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AddFundsCallBackHandler(LoginInfo loginInfo);
}
