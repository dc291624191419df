/*
 * Chooses the symbol cell template for the trigger-history grid. The base template is used when
 * the item isn't grid cell data or asset icons are turned off. Otherwise the logo template is
 * used, or its variant without the second-asset logo when the row reports IsAsset2LogoVisible as
 * false.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.TriggerHistory.ViewModels;

namespace ZalraVo.Terminal.TriggerHistory.Views;

public class SymbolCellTemplateSelector : DataTemplateSelector
{
    public DataTemplate LogoTemplate { get; set; }
    public DataTemplate LogoTemplateWithoutAsset2Logo { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is not EditGridCellData cellData || !Config.Instance.MiscellaneousConfig.ShowAssetIcons)
            return base.SelectTemplate(item, container);

        if (cellData.RowData.Row is ContingentOrderTriggerViewModel { IsAsset2LogoVisible: false })
            return LogoTemplateWithoutAsset2Logo;

        return LogoTemplate;
    }
}
