/*
 * Shared contract with a single event that reports request status.
 */
using System;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public interface INotifyRequestStatus
    {
        event EventHandler<RequestStatusEventArgs> RequestStatusEvent;
    }
}
