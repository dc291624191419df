/*
 * Handler receiving a List of Order objects, the same shape as CloseSelectedOrdersPressedHandler.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ReverseSelectedOrdersPressedHandler(List<Order> orders);
}
