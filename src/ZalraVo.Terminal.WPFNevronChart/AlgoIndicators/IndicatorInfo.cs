/*
 * Carries an algo plugin key with a name and a separate UI display name, fixed once initialized.
 */
using ZalraVo.Terminal.Common.BusinessObjects;


namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
    /// <summary>
    /// As a record, two instances are equal when all three property values are equal.
    /// </summary>
    public record IndicatorInfo
    {
        public AlgoPluginKey PluginKey { get; init; }
        public string Name { get; init; }
        public string UiDisplayName { get; init; }
    }
}
