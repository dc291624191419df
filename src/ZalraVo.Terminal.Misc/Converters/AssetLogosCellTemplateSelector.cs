/*
 * Picks a grid cell template with or without asset logos from the global ShowAssetIcons setting,
 * ignoring the item and the container.
 */
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Misc.Converters
{
    public class AssetLogosCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CellTemplateWithLogos { get; set; }
        public DataTemplate CellTemplateWithoutLogos { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The setting is read on every call rather than cached, so each new selection follows
            // the current configuration.
            if (!Config.Instance.MiscellaneousConfig.ShowAssetIcons)
                return CellTemplateWithoutLogos;
            else
                return CellTemplateWithLogos;
        }
    }
}
