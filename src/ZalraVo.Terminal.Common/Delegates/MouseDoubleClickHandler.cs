/*
 * Handler receiving a TradeTabAction and an Order, returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void MouseDoubleClickHandler(TradeTabAction action, Order order);
}
