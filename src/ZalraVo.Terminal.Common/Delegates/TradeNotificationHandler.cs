/*
 * Handler taking one TradeNotification object and returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void TradeNotificationHandler(TradeNotification info);
}
