/*
 * Bundles the terminal's default settings, each wrapped in a DefaultSetting that pairs the value
 * with a Forced flag. The bundle's properties are settable and start as null, while each wrapper
 * is fixed once built.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class DefaultSettings
    {
        public DefaultSetting<List<string>> DefaultSymbolsList { get; set; }
        public DefaultSetting<bool> IsHeatMapInCompactMode { get; set; }
        public DefaultSetting<bool> ShowHeatMapInMarketWatch { get; set; }
        public DefaultSetting<bool> IsBasicTradingMode { get; set; }
        public DefaultSetting<bool> IsVolumeInLots { get; set; }
        public DefaultSetting<int> SlTpWarningDistance { get; set; }
        public DefaultSetting<int> L2MaxDepth { get; set; }
        public DefaultSetting<bool> ConfirmTradeRequests { get; set; }
        public DefaultSetting<string> ChartColorSchemeName { get; set; }
        public DefaultSetting<ChartType> ChartType { get; set; }
        public DefaultSetting<BarPeriod> ChartPeriod { get; set; }
        public DefaultSetting<ChartShowVolumes> ChartShowVolumes { get; set; }
        public DefaultSetting<string> ThemeName { get; set; }
        public DefaultSetting<int> MaxSymbolsCountInMarketWatch { get; set; }
    }

    /// <summary>
    /// Both members are read-only after construction, so changing a default means assigning a new
    /// DefaultSetting to the bundle property.
    /// </summary>
    public class DefaultSetting<T>
    {
        public T Value { get; }
        public bool Forced { get; }

        public DefaultSetting(T value, bool forced)
        {
            Value = value;
            Forced = forced;
        }
    }
}
