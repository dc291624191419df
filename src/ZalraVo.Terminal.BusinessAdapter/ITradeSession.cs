/*
 * Session members shared by the feed and trade interfaces: an active flag, a session info event, a
 * time kind and an operation timeout.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public interface ITradeSession
    {
        bool IsActive { get; }

        event EventHandler<SessionInfoEventArgs> SessionInfoEvent;
        TradeTimeKind TradeTimeKind { get; set; }
        int OperationTimeout { get; set; }
    }
}
