/*
 * Handler signature receiving a mutable List of Order objects and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void CloseSelectedOrdersPressedHandler(List<Order> orders);
}
