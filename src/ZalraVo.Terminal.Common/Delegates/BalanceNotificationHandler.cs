/*
 * Handler taking a single BalanceNotification.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void BalanceNotificationHandler(BalanceNotification info);
}
