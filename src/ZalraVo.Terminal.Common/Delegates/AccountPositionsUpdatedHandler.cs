/*
 * Handler receiving a whole list of net position update batches in a single call.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AccountPositionsUpdatedHandler(List<ItemsUpdatedEventArgs<NetPosition>> e);
}
