/*
 * Handler receiving a read-only list of algo alert updates.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoAlertsUpdateEventHandler(IReadOnlyList<AlgoAlertUpdate> updates);
}
