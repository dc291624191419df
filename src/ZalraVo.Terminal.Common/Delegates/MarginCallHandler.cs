/*
 * Handler receiving an AccountInfoLevel and an AccountInfo, returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void MarginCallHandler(AccountInfoLevel level, AccountInfo accInfo);
}
