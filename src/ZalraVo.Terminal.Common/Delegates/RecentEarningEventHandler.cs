/*
 * Handler receiving a List of RecentEarning values and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void RecentEarningEventHandler(List<RecentEarning> values);
}
