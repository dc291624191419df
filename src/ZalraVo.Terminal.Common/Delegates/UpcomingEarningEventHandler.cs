/*
 * Handler receiving a List of UpcomingEarning objects and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void UpcomingEarningEventHandler(List<UpcomingEarning> upcomingEarnings);
}
