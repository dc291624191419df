/*
 * Chooses the symbol cell template for a DevExpress grid from the row's second-asset logo flag and
 * the global asset-icon setting.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.Views
{
    public class SymbolCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CellTemplateWithLogos { get; set; }
        public DataTemplate CellTemplateWithAsset1Logo { get; set; }
        public DataTemplate CellTemplateWithoutLogos { get; set; }

        public override DataTemplate? SelectTemplate(object item, DependencyObject container)
        {
            // A non-edit-cell item or missing row data gives null here, so it gets the no-logo
            // template.
            var row = (item as EditGridCellData)?.RowData?.Row;

            if (row is not IAsset2LogoVisible asset2LogoVisible)
                return CellTemplateWithoutLogos;

            // For example, icons on with the flag false gives the first-asset-only template, while
            // icons off gives no logos whatever the flag says.
            return Config.Instance.MiscellaneousConfig.ShowAssetIcons
               ? asset2LogoVisible.IsAsset2LogoVisible
                            ? CellTemplateWithLogos
                            : CellTemplateWithAsset1Logo
               : CellTemplateWithoutLogos;
        }
    }
}
