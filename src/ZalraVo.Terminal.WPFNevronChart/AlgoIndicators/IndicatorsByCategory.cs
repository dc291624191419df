/*
 * Groups the indicator plugins of a plugin map for display. Each plugin with a key, a descriptor
 * and the Indicator type becomes an IndicatorInfo holding a cloned key. That entry is filed under
 * its descriptor's category, or in a separate list when the category is null or empty. Categories
 * are ordered by the SortedDictionary's default string comparer, and each list is then sorted by
 * UiDisplayName with invariant-culture comparison.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
    public class IndicatorsByCategory
    {
        public SortedDictionary<string, List<IndicatorInfo>> IndicatorInCategories { get; private set; }
        public List<IndicatorInfo> IndicatorWithoutCategory { get; private set; }
        private const string EmbeddedIndicatorsPackageName = "TickTader.Algo.Indicators.dll";

        public IndicatorsByCategory(IReadOnlyDictionary<AlgoPluginKey, AlgoPluginInfo> plugins)
        {
            IndicatorInCategories = new SortedDictionary<string, List<IndicatorInfo>>();
            IndicatorWithoutCategory = new List<IndicatorInfo>();
            
            foreach(var plugin in plugins)
            {
                // Cloned so the IndicatorInfo does not share the key object held in the plugin
                // map.
                var pluginKey = plugin.Key?.Clone();
                var pluginDescriptor = plugin.Value?.Descriptor;

                if (pluginKey == null || pluginDescriptor == null || pluginDescriptor.Type != AlgoPluginType.Indicator)
                    continue;

                var indicatorInfo = new IndicatorInfo()
                {
                    PluginKey = pluginKey,
                    Name = IndicatorExtensions.GetOldDisplayName(pluginDescriptor),
                    UiDisplayName = pluginDescriptor.UiDisplayName,
                };

                if (string.IsNullOrEmpty(pluginDescriptor.Category))
                {
                    IndicatorWithoutCategory.Add(indicatorInfo);
                }
                else
                {
                    if (!IndicatorInCategories.ContainsKey(pluginDescriptor.Category))
                        IndicatorInCategories.Add(pluginDescriptor.Category, new List<IndicatorInfo>());
                    IndicatorInCategories[pluginDescriptor.Category].Add(indicatorInfo);
                }
            }

            foreach (var item in IndicatorInCategories)
            {
                item.Value.Sort((p1, p2) => string.Compare(p1.UiDisplayName, p2.UiDisplayName, StringComparison.InvariantCulture));
            }
            IndicatorWithoutCategory.Sort((p1, p2) => string.Compare(p1.UiDisplayName, p2.UiDisplayName, StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Returns the text after the first slash and before any second one, or the whole string
        /// when it has no slash: "MA/k3x9qa" gives "k3x9qa", "a/b/c" gives "b", "RSI" gives "RSI".
        /// </summary>
        public static string GetIndicatorNameByFullName(string fullName)
        {
            var indicatorCoupleString = fullName.Split('/');
            if (indicatorCoupleString.Length > 1)
                return indicatorCoupleString[1];
            else
                return indicatorCoupleString[0];
        }
    }
}
