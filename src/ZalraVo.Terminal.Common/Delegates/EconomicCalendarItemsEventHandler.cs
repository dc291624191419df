using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    /// <summary>
    /// Represents the method that will handle an economic calendar items event
    /// </summary>
    /// <param name="itemsList">The economic calendar items</param>
    public delegate void EconomicCalendarItemsEventHandler(List<EconomicCalendarItem> itemsList);
}
