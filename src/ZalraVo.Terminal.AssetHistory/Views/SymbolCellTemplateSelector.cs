/*
 * Picks the symbol cell template. It falls back to the base selector for non-grid items or when
 * asset icons are off. Balance rows other than dividends get the balance template. All other rows
 * get the transaction template, with or without the second logo according to IsAsset2LogoVisible.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.AssetHistory.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.AssetHistory.Views
{
    public class SymbolCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BalanceTransactionTemplate { get; set; }
        public DataTemplate TransactionTemplate { get; set; }
        public DataTemplate TransactionTemplateWithoutAsset2Logo { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var data = item as EditGridCellData;
            if (data == null || !Config.Instance.MiscellaneousConfig.ShowAssetIcons)
                return base.SelectTemplate(item, container);

            var balanceRow = data.RowData.Row as AssetHistoryBalanceTransactionViewModel;
            var transactionRow = data.RowData.Row as AssetHistoryTransactionViewModel;
            // Dividend balance rows are treated like trades here, and rows that are not
            // transaction view models get TransactionTemplate.
            if (balanceRow == null || balanceRow.IsSymbolTransaction)
                return transactionRow == null || transactionRow.IsAsset2LogoVisible ? TransactionTemplate : TransactionTemplateWithoutAsset2Logo;

            return BalanceTransactionTemplate;
        }
    }
}
