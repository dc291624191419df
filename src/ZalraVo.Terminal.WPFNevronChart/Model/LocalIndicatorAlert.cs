/*
 * Data record for an indicator alert: a string identifier, a condition, a numeric value and an
 * enabled-but-not-activated flag.
 */
using System;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class LocalIndicatorAlert
    {
        public string Guid { get; set; }
        public LocalIndicatorConditions Condition { get; set; }
        public double Value { get; set; }
        public bool IsEnableAndNotActivated { get; set; }
    }
}
