/*
 * Code-behind for an assets view with an exposure grid, a cash assets grid and a pie chart. The
 * constructor saves each grid's XAML layout as a default before the Loaded handlers restore the
 * user's saved layout. Unloaded and OnAppClosing write the user's layout back, and two menu items
 * reload the defaults. Mouse movement over name or description columns opens a flyout with crypto
 * details for the hovered row. A remembered row handle keeps the flyout from being reopened while
 * the pointer stays on the same row.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Flyout;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using ZalraVo.Terminal.Assets.ViewModels;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Reports;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Assets.Views
{
    /// <summary>
    /// Interaction logic for Assets.xaml
    /// </summary>
    public partial class Assets
    {
        /// <summary>
        /// Names of the four name and description columns in both grids; the hit column's Name is
        /// matched against this set.
        /// </summary>
        readonly HashSet<string> _columnsToShowCryptoInfoFlayout;
        /// <summary>
        /// Last row handle seen under the pointer in one of the flyout columns; int.MinValue marks
        /// that no such row is tracked.
        /// </summary>
        int _hoveredRowHandle = int.MinValue;

        public Assets()
        {
            InitializeComponent();

            try
            {
                // Runs right after InitializeComponent and before Loaded, so the default files
                // hold the XAML-defined layout rather than the user's; the restore-default menu
                // items read them.
                if (assetsGrid != null)
                    assetsGrid.SaveLayoutToXml(Config.DefaultExposureGridLayoutFilePath);

                if (cashAssetsGrid != null)
                    cashAssetsGrid.SaveLayoutToXml(Config.DefaultCashAssetsGridLayoutFilePath);
            }
            catch
            {
            }

            // Built after InitializeComponent because the named columns exist only once the XAML
            // is loaded.
            _columnsToShowCryptoInfoFlayout = new HashSet<string>
            {
                cashAssetName.Name, cashCurrencyDescriptionCol.Name,
                assetsCol.Name, currencyDescriptionCol.Name
            };
        }

        #region Event handling

        private void Assets_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+A does not match; when both
            // grids are visible the cash grid gets focus last.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                if (assetsGrid != null && assetsGrid.Visibility == Visibility.Visible)
                {
                    assetsGrid.SelectAll();
                    assetsGrid.Focus();
                }

                if (cashAssetsGrid != null && cashAssetsGrid.Visibility == Visibility.Visible)
                {
                    cashAssetsGrid.SelectAll();
                    cashAssetsGrid.Focus();
                }

                // Marked handled even when neither grid is visible.
                e.Handled = true;
            }
        }

        private void AssetsGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // On a first run there is no saved file, so the XAML layout stays in place.
                if (File.Exists(Config.ExposureGridLayoutFilePath) && assetsGrid != null)
                    assetsGrid.RestoreLayoutFromXml(Config.ExposureGridLayoutFilePath);
            }
            catch
            {
            }
        }

        private void AssetsGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // OnAppClosing writes the same file, so the layout persists whether the view
                // unloads or the app closes.
                assetsGrid?.SaveLayoutToXml(Config.ExposureGridLayoutFilePath);
            }
            catch
            {
            }
        }

        private void CashAssetsGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (File.Exists(Config.CashAssetsGridLayoutFilePath) && cashAssetsGrid != null)
                    cashAssetsGrid.RestoreLayoutFromXml(Config.CashAssetsGridLayoutFilePath);
            }
            catch
            {
            }
        }

        private void CashAssetsGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                cashAssetsGrid?.SaveLayoutToXml(Config.CashAssetsGridLayoutFilePath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Public so the hosting code can save both grid layouts on shutdown.
        /// </summary>
        public void OnAppClosing()
        {
            try
            {
                assetsGrid?.SaveLayoutToXml(Config.ExposureGridLayoutFilePath);
                cashAssetsGrid?.SaveLayoutToXml(Config.CashAssetsGridLayoutFilePath);
            }
            catch
            {
            }
        }

        private void RestoreDefaultLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Unlike the load and save handlers, failures here are logged at debug level.
                if (File.Exists(Config.DefaultExposureGridLayoutFilePath) && assetsGrid != null)
                    assetsGrid.RestoreLayoutFromXml(Config.DefaultExposureGridLayoutFilePath);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, ex.ToString());
            }
        }

        private void RestoreDefaultCashLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (File.Exists(Config.DefaultCashAssetsGridLayoutFilePath) && cashAssetsGrid != null)
                    cashAssetsGrid.RestoreLayoutFromXml(Config.DefaultCashAssetsGridLayoutFilePath);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, ex.ToString());
            }
        }

        public void UpdateTheme()
        {
            // Re-applies theme styling; if the brush resource is missing or not a SolidColorBrush,
            // the chart background is left unchanged.
            pieChart?.ContextMenu?.UpdateDefaultStyle();

            var color = TryFindResource("WindowBackground_Brush") as SolidColorBrush;
            if (color != null && pieChart != null)
            {
                pieChart.ChartBackgroundColor = color;
            }
        }

        private void AssetByComboBox_OnPopupClosed(object sender, ClosePopupEventArgs e)
        {
            // Hands focus back to the cash grid once the combo box popup closes.
            if (cashAssetsGrid != null && cashAssetsGrid.Visibility == Visibility.Visible)
                cashAssetsGrid.Focus();
        }

        /// <summary>
        /// Net and Gross both print the exposure grid with the gross templates, and Cash prints the
        /// cash grid. rowCount is that grid's visible row count. Any other accounting type returns
        /// null with rowCount 0.
        /// </summary>
        public PrintableControlLink GetPrintableControlLink(AccountingType accountType, ExportTo exportTo, out int rowCount)
        {
            PrintableControlLink link = null;
            rowCount = 0;

            switch (accountType)
            {
                case AccountingType.Net:
                case AccountingType.Gross:
                    link = new PrintableControlLink(AssetsGridTableView);
                    {
                        link.ReportHeaderTemplate = (DataTemplate)Resources["ReportGrossHeaderTemplate"];
                        link.ReportFooterTemplate = (DataTemplate)Resources["ReportGrossFooterTemplate"];
                    }
                    rowCount = assetsGrid.VisibleRowCount;
                    break;
                case AccountingType.Cash:
                    link = new PrintableControlLink(CashAssetsGridTableView);
                    {
                        link.ReportHeaderTemplate = (DataTemplate)Resources["ReportCashHeaderTemplate"];
                        link.ReportFooterTemplate = (DataTemplate)Resources["ReportCashFooterTemplate"];
                    }
                    rowCount = cashAssetsGrid.VisibleRowCount;
                    break;
            }

            return link;
        }

        private void AssetsGrid_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Shows the view model's preformatted string for the percentage column; rows that are
            // not AssetViewModel keep the default text.
            if (e.Column.FieldName == "DepositCurrencyInPercentage")
            {
                var asset = e.Row as AssetViewModel;
                if (asset != null)
                    e.DisplayText = asset.DepositCurrencyInPercentageStr;
            }
        }

        private void AssetsGridTableView_MouseMove(object sender, MouseEventArgs e)
        {
            // Leaves the flyout as it is while the pointer is over it, so moving onto the flyout
            // does not close it.
            if (cryptoInfoFlyout.IsMouseOver)
                return;

            var tableView = sender as TableView;

            if (tableView != null)
            {
                var hitInfo = tableView.CalcHitInfo(e.OriginalSource as DependencyObject);

                if (hitInfo != null && hitInfo.InRow && hitInfo.Column != null &&
                    _columnsToShowCryptoInfoFlayout.Contains(hitInfo.Column.Name))
                {
                    // Acts only when the hovered row changes. Moving from row 3 to row 5 reopens
                    // the flyout for row 5. Further moves within row 5, including across to its
                    // other flyout column, do nothing.
                    if (_hoveredRowHandle != hitInfo.RowHandle)
                    {
                        _hoveredRowHandle = hitInfo.RowHandle;

                        var rowControl = tableView.GetRowElementByRowHandle(hitInfo.RowHandle) as RowControl;
                        // Null when the row element is not realized or its row is not an
                        // AssetViewModel; in that case the flyout is hidden below.
                        var assetViewModel = (rowControl?.DataContext as RowData)?.Row as AssetViewModel;

                        if (assetViewModel != null && assetViewModel.IsCryptoInfoVisible)
                        {
                            // The pointer's X relative to the table view becomes the horizontal
                            // offset, so the flyout appears near the pointer along the row.
                            var position = e.GetPosition(tableView);
                            OpenCryptoInfoFlyout(rowControl, assetViewModel.CryptoAssetInfoViewModel, position.X);
                            return;
                        }

                        // A new row without crypto info closes any flyout left open for the
                        // previous row.
                        HideCryptoInfoFlyout();
                    }
                }
                else
                {
                    // Resetting the handle lets the flyout reopen when the pointer comes back to
                    // the same row.
                    _hoveredRowHandle = int.MinValue;
                    HideCryptoInfoFlyout();
                }
            }
        }

        private void CryptoInfoFlyout_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hides only if the pointer has not returned to either grid; otherwise the MouseMove
            // handler decides what to show.
            if (!AssetsGridTableView.IsMouseOver && !CashAssetsGridTableView.IsMouseOver)
            {
                HideCryptoInfoFlyout();
            }
        }

        #endregion

        #region Methods

        private void OpenCryptoInfoFlyout(FrameworkElement placementTarget, CryptoAssetInfoViewModel viewModel, double horizontalOffset)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // Posts the same call to the UI dispatcher when invoked from another thread.
                this.Dispatcher?.BeginInvoke(new Action(() => { OpenCryptoInfoFlyout(placementTarget, viewModel, horizontalOffset); }));
            }

            cryptoInfoFlyout.PlacementTarget = placementTarget;
            cryptoInfoFlyout.DataContext = viewModel;
            cryptoInfoFlyout.VerticalOffset = 0d;
            cryptoInfoFlyout.HorizontalOffset = horizontalOffset;
            cryptoInfoFlyout.IsOpen = true;
        }

        private void HideCryptoInfoFlyout()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher?.BeginInvoke(new Action(() => { HideCryptoInfoFlyout(); }));
            }

            // Setting IsOpen only when the flyout is open avoids redundant property changes on
            // every mouse move outside the columns.
            if (cryptoInfoFlyout.IsOpen)
            {
                cryptoInfoFlyout.IsOpen = false;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                if (e.Uri != null)
                {
                    // UseShellExecute hands the URI to the shell, so the system's default handler
                    // opens it.
                    Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                }
                // Handled stops the hyperlink from attempting its own navigation.
                e.Handled = true;
            }
            catch
            {
                // Ignore all errors
            }
        }

        private void AssetsGridTableView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Suppresses the context menu on the fixed total summary panel; all other grid menus
            // open as usual.
            if (e.MenuType == GridMenuType.FixedTotalSummary)
            {
                e.Handled = true;
            }
        }

        #endregion


    }
}
