/*
 * Handler receiving a whole list of order update batches in a single call.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AccountOrdersUpdatedHandler(List<ItemsUpdatedEventArgs<Order>> e);
}
