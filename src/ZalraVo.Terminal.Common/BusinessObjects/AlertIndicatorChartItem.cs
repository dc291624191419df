using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// A chart with the indicators it shows, used to find indicator alerts whose chart or
    /// indicator is gone.
    /// </summary>
    public class AlertIndicatorChartItem
    {
        public string Name { get; set; }

        public List<AlertIndicatorItem> Indicators { get; } = new List<AlertIndicatorItem>();
    }

    public class AlertIndicatorItem
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public List<AlertIndicatorLineItem> Lines { get; } = new List<AlertIndicatorLineItem>();
    }

    public class AlertIndicatorLineItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int WindowId { get; set; }
    }
}
