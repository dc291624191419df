/*
 * Handler receiving both the previous and the current AccountInfo for one update.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AccountInfoUpdatedHandler(AccountInfo prevAccInfo, AccountInfo accInfo);
}
