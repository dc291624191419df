using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    /// <summary>
    /// Represents the method that will handle an economic calendar event
    /// </summary>
    /// <param name="eventItem">The economic calendar event item</param>
    public delegate void EconomicCalendarEventHandler(EconomicCalendarItem eventItem);
}
