/*
 * Handler signature receiving a List of DailyAccountSnapshot objects and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void DailyAccountSnapshotHanbler(List<DailyAccountSnapshot> snapshots);
}
