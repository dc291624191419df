/*
 * Identifies one line of a chart indicator that an alert points to, by chart, indicator, line and
 * window. It is serialized through a data contract and compared by value across all seven fields.
 */
using System;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// The serialized names come from these Name values, not from the class or field names, so
    /// renaming a Name string changes the stored format.
    /// </summary>
    [DataContract(Name = "Alert", Namespace = "ZalraVo.Terminal")]
    public class AlertChartIndicator : IEquatable<AlertChartIndicator>
    {
        [DataMember(Name = "ChartName")]
        private string _chartName;
        [DataMember(Name = "ChartTitle")]
        private string _chartTitle;
        [DataMember(Name = "IndicatorGuid")]
        private string _indicatorGuid;
        [DataMember(Name = "IndicatorName")]
        private string _indicatorName;
        [DataMember(Name = "LineId")]
        private string _lineId;
        [DataMember(Name = "LineName")]
        private string _lineName;
        [DataMember(Name = "WindowId")]
        private int _windowId;

        public string ChartName { get => _chartName; set => _chartName = value; }
        public string ChartTitle { get => _chartTitle; set => _chartTitle = value; }
        public string IndicatorGuid { get => _indicatorGuid; set => _indicatorGuid = value; }
        public string IndicatorName { get => _indicatorName; set => _indicatorName = value; }
        public string LineId { get => _lineId; set => _lineId = value; }
        public string LineName { get => _lineName; set => _lineName = value; }
        public int WindowId { get => _windowId; set => _windowId = value; }

        /// <summary>
        /// String == is ordinal and case-sensitive, and two null strings count as equal.
        /// </summary>
        public bool Equals(AlertChartIndicator? other)
        {
            if (other == null)
            {
                return false;
            }

            return
                ChartName == other.ChartName &&
                ChartTitle == other.ChartTitle &&
                IndicatorGuid == other.IndicatorGuid &&
                IndicatorName == other.IndicatorName &&
                LineId == other.LineId &&
                LineName == other.LineName &&
                WindowId == other.WindowId;
        }

        public override bool Equals(object? obj)
        {
            // An object of another type becomes null through as, so the result is false.
            return Equals(obj as AlertChartIndicator);
        }

        /// <summary>
        /// Uses the same seven fields as Equals so equal instances hash alike. Changing a property
        /// after adding the instance to a hash set or dictionary key loses it.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(ChartName, ChartTitle, IndicatorGuid, IndicatorName, LineId, LineName, WindowId);
        }
    }
}
