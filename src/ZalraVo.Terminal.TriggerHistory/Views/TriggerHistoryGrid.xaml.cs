/*
 * Code-behind for a DevExpress grid that lists contingent order trigger rows and keeps its column
 * layout in XML files. Construction writes the XAML layout to a default path; the user's layout is
 * restored on Loaded and saved on Unloaded, on app close and before export, and a menu item
 * reverts to the default. Left-pressing a row and dragging past the system thresholds raises
 * StartDragAndDrop with that row's symbol name. Export builds a print link whose styles depend on
 * whether the target is PDF.
 */
using System;
using System.IO;
using System.Windows;
using DevExpress.Xpf.Printing;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Reports;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.TriggerHistory.ViewModels;

namespace ZalraVo.Terminal.TriggerHistory.Views
{
    /// <summary>
    /// Interaction logic for TriggerHistoryGrid.xaml
    /// </summary>
    public partial class TriggerHistoryGrid
    {
        /// <summary>
        /// Position of the last left press in grid coordinates, or null after the mouse enters the
        /// grid.
        /// </summary>
        private Point? _initialDragPos;
        /// <summary>
        /// Row under the last left press; null when the press missed a row, which keeps mouse moves
        /// from starting a drag.
        /// </summary>
        private ContingentOrderTriggerViewModel _initialDragViewModel;

        /// <summary>
        /// Raised with the pressed row's UniqueSymbolName on every mouse move past the threshold
        /// while the button stays down, because the drag state is not cleared after raising.
        /// </summary>
        public event Common.Delegates.StartDragAndDropHandler StartDragAndDrop;

        public TriggerHistoryGrid()
        {
            InitializeComponent();

            // Layout restore only runs on Loaded, so this snapshot holds the XAML-defined columns
            // that RestoreDefaultGridLayoutItem_OnItemClick later reapplies; write errors are
            // swallowed so construction still completes.
            try
            {
                //Need to save grid layout to 'Config.DefaultTriggerHistoryGridLayoutFilePath' after InitlializeComponent
                if (triggerHistoryGrid != null)
                    triggerHistoryGrid.SaveLayoutToXml(Config.DefaultTriggerHistoryGridLayoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Refresh errors are swallowed, so callers get no sign of failure.
        /// </summary>
        public void GridRefreshData()
        {
            try
            {
                triggerHistoryGrid.RefreshData();
            }
            catch
            {
                // ignored
            }
        }

        private void TriggerHistoryGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            RestoreGridLayout();
        }

        private void TriggerHistoryGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            SaveGridLayout();
        }

        /// <summary>
        /// When no user layout file exists yet, the grid keeps its XAML layout.
        /// </summary>
        public void RestoreGridLayout()
        {
            try
            {
                if (File.Exists(Config.TriggerHistoryGridLayoutFilePath) && triggerHistoryGrid != null)
                    triggerHistoryGrid.RestoreLayoutFromXml(Config.TriggerHistoryGridLayoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Overwrites the user layout file, which RestoreGridLayout reads back on the next load.
        /// </summary>
        private void SaveGridLayout()
        {
            try
            {
                if (triggerHistoryGrid != null)
                    triggerHistoryGrid.SaveLayoutToXml(Config.TriggerHistoryGridLayoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        public void OnAppClosing()
        {
            SaveGridLayout();
        }

        /// <summary>
        /// Unlike the other layout methods, this one logs a failure at debug level instead of
        /// ignoring it.
        /// </summary>
        private void RestoreDefaultGridLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (File.Exists(Config.DefaultTriggerHistoryGridLayoutFilePath) && triggerHistoryGrid != null)
                    triggerHistoryGrid.RestoreLayoutFromXml(Config.DefaultTriggerHistoryGridLayoutFilePath);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.FileSystem, ex.ToString());
            }
        }

        private void TriggerHistory_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+A is not handled here.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                if (triggerHistoryGrid != null)
                    triggerHistoryGrid.SelectAll();
                e.Handled = true;
            }
        }

        private void TriggerHistoryGrid_OnCustomColumnDisplayText(object sender,
            CustomColumnDisplayTextEventArgs e)
        {
            // Rows of other types and columns not listed keep the grid's own display text; time
            // columns use the row's preformatted strings, and decimal columns use default
            // ToString, which follows the current culture.
            if (e.Row is ContingentOrderTriggerViewModel row)
            {
                switch (e.Column.FieldName)
                {
                    case "TransactionTime":
                        e.DisplayText = row.TransactionTimeStr;
                        break;
                    case "TriggerTime":
                        e.DisplayText = row.TriggerTimeStr;
                        break;
                    case "PriceDecimalValue":
                        e.DisplayText = row.PriceDecimalValue.ToString();
                        break;
                    case "LimitPriceDecimalValue":
                        e.DisplayText = row.LimitPriceDecimalValue.ToString();
                        break;
                    case "AmountDecimalValue":
                        e.DisplayText = row.AmountDecimalValue.ToString();
                        break;
                }
            }
        }

        private void GridControl_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Clears drag state so a press that began outside the grid cannot start a drag here.
            _initialDragPos = null;
            _initialDragViewModel = null;
        }

        private void GridControl_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var gControl = sender as GridControl;
                // The hit test only runs when the event source is the TableView itself.
                var view = e.Source as TableView;

                // The position is stored even when no row is hit, but the view model is then
                // cleared, so no drag follows.
                _initialDragPos = e.GetPosition(gControl);
                if (gControl != null && view != null)
                {
                    var info = view.CalcHitInfo(e.GetPosition(gControl));
                    if (info.InRow)
                    {
                        _initialDragViewModel =
                            gControl.GetRow(info.RowHandle) as ContingentOrderTriggerViewModel;
                        return;
                    }
                }
            }

            _initialDragViewModel = null;
        }

        private void GridControl_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && _initialDragPos.HasValue
                                                         && _initialDragViewModel != null)
            {
                var gControl = sender as GridControl;

                Point position = e.GetPosition(gControl);
                // For example, a press at (100,50) and a move to (105,50) give diff (-5,0); with a
                // horizontal minimum of 4 this starts a drag, while (103,50) would not.
                var diff = _initialDragPos.Value - position;

                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    StartDragAndDrop?.Invoke(_initialDragViewModel.UniqueSymbolName);
                }
            }
        }

        public PrintableControlLink GetPrintableControlLink(AccountingType accountType,
            ExportTo exportTo, out int rowCount)
        {
            // Persists the current column state before the export uses the view.
            SaveGridLayout();

            // PDF output uses the PDF styles with auto width so columns fit the page; other
            // targets use the default styles and keep column widths. A style missing from the main
            // window's resources leaves the property null.
            if (exportTo == ExportTo.Pdf)
            {
                triggerHistoryGridTableView.PrintColumnHeaderStyle =
                    Application.Current?.MainWindow?.TryFindResource(
                        "pdfPrintColumnHeaderStyle") as Style;
                triggerHistoryGridTableView.PrintCellStyle =
                    Application.Current?.MainWindow?.TryFindResource("pdfPrintCellStyle") as Style;
                triggerHistoryGridTableView.PrintAutoWidth = true;
            }
            else
            {
                triggerHistoryGridTableView.PrintColumnHeaderStyle =
                    Application.Current?.MainWindow?.TryFindResource(
                        "defaultPrintColumnHeaderStyle") as Style;
                triggerHistoryGridTableView.PrintCellStyle =
                    Application.Current?.MainWindow?.TryFindResource(
                        "defaultPrintCellStyle") as Style;
                triggerHistoryGridTableView.PrintAutoWidth = false;
            }

            var link = new PrintableControlLink(triggerHistoryGridTableView)
            {
                ReportHeaderTemplate = Application.Current?.MainWindow?
                    .TryFindResource("TradeReportHeaderTemplate") as DataTemplate
            };

            var model = triggerHistoryGrid.DataContext as TriggerHistoryViewModel;
            // Falls back to 0 when the grid's DataContext is not a TriggerHistoryViewModel.
            rowCount = model?.VisibleItemsCount ?? 0;

            return link;
        }
    }
}
