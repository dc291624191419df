/*
 * Picks the logo or no-logo group summary template only from the global ShowAssetIcons setting,
 * ignoring the item and container and reading the setting on every call.
 */
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.AssetHistory.Views
{
    public class AssetSummaryGroupValueTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AssetSummaryNoLogoGroupValueTemplate { get; set; }
        public DataTemplate AssetSummaryLogoGroupValueTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return !Config.Instance.MiscellaneousConfig.ShowAssetIcons ? AssetSummaryNoLogoGroupValueTemplate : AssetSummaryLogoGroupValueTemplate;
        }
    }
}
