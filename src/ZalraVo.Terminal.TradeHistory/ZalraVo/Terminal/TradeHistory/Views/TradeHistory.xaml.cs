/*
 * Code-behind for a trade history view that shows one of three DevExpress grids (cash, gross or
 * net), chosen by the accounting type flags of the view model in DataContext. Each grid's layout
 * is persisted to XML files, with separate paths for backtesting. On first load a grid may have
 * star widths converted to fixed widths, then snapshots its default layout once, and then restores
 * the user's saved layout; Unloaded and OnAppClosing save it back. For export,
 * GetHistoryReportEnvironments either prepares the live grid for PDF or builds detached copies of
 * it. The class also handles Ctrl+A selection and per-column display text, and raises
 * StartDragAndDrop when a row is dragged.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Reports;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.TradeHistory.Models;
using ZalraVo.Terminal.TradeHistory.ViewModels;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.TradeHistory.Views
{
    /// <summary>
    /// Interaction logic for TradeHistory.xaml
    /// </summary>
    public partial class TradeHistory
    {
        /// <summary>
        /// Fixed width given to the asset, gross P/L, commission and net P/L columns when
        /// GetGridForHistoryReport prepares a grid for PDF. It is static, so every instance of this
        /// view uses the same value.
        /// </summary>
        private static int PdfReportNegativeValueColumnWidth = 150;

        private SummaryDataModel _grossNetSummary = new SummaryDataModel();
        /// <summary>
        /// Keyed by asset name and filled only through TryAddNewAsset, which keeps the first format
        /// and precision seen for a name.
        /// </summary>
        private Dictionary<string, SummaryDataModel> _assetSummaries = new Dictionary<string, SummaryDataModel>();

        /// <summary>
        /// Picks between the backtester and regular layout file paths, and turns on the
        /// star-to-fixed width conversion at first load. The paths are read at each save and
        /// restore, so the value should be set before the grids load.
        /// </summary>
        public bool IsBacktesting { get; set; }

        /// <summary>
        /// Each pair of flags makes two first-load steps run once per instance for one grid. WPF
        /// can raise Loaded more than once, so without them a later load would overwrite the
        /// default layout file with a layout the user has already changed.
        /// </summary>
        bool _isCashGridFixedSizeColumnWidthsRestored;
        bool _isCashGridDefaultLayoutSaved;

        bool _isGrossGridFixedSizeColumnWidthsRestored;
        bool _isGrossGridDefaultLayoutSaved;

        bool _isNetGridFixedSizeColumnWidthsRestored;
        bool _isNetGridDefaultLayoutSaved;

        Dictionary<string, decimal> _currentRatesCache;
        /// <summary>
        /// Drag state: the left button press position and the row under it, captured on mouse down
        /// and cleared on mouse enter.
        /// </summary>
        System.Windows.Point? _initialDragPos;
        TradeTransactionViewModel _initialDragViewModel;

        /// <summary>
        /// Raised with the dragged row's symbol unique name, resolved in GridControl_OnMouseMove.
        /// </summary>
        public event StartDragAndDropHandler StartDragAndDrop;

        public TradeHistory()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is not a TradeHistoryViewModel.
        /// </summary>
        private TradeHistoryViewModel ViewModel
        {
            get
            {
                return DataContext as TradeHistoryViewModel;
            }
        }

        #region  Public Methods
        /// <summary>
        /// Refreshes only the grids of the current accounting type, checking cash, then gross, then
        /// net, and stopping at the first flag that is set. Cash refreshes both its transaction
        /// grid and its summaries grid. Any exception, including one from a missing view model, is
        /// swallowed.
        /// </summary>
        public void GridRefreshData()
        {
            try
            {
                if (ViewModel.IsCashAccount)
                {
                    cashTradeHistoryGrid.RefreshData();
                    cashTradeHistorySummariesGrid.RefreshData();
                }
                else if (ViewModel.IsGrossAccount)
                {
                    grossTradeHistoryGrid.RefreshData();
                }
                else if (ViewModel.IsNetAccount)
                {
                    netTradeHistoryGrid.RefreshData();
                }
            }
            catch { }
        }

        #endregion //--- Public Methods

        #region  UI Events

        /// <summary>
        /// The order matters. Widths are made fixed first, so the default snapshot taken next
        /// already holds them. The default must be saved before the user layout is restored, or it
        /// would capture the user's layout instead.
        /// </summary>
        private void CashTradeHistoryGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            RestoreCashGridFixedSizeColumnWidthsIfRequired();
            SaveCashGridDefaultLayoutIfRequired();

            RestoreCashGridLayout();
        }

        /// <summary>
        /// Only PDF export changes the live grid (see GetGridForHistoryReport), after saving its
        /// layout to the user layout file. This reloads that file to put the layout back. Other
        /// export targets work on a copy, so nothing needs restoring for them.
        /// </summary>
        public void RestoreGridLayout(AccountingType accountType, ExportTo exportTo)
        {
            if(exportTo == ExportTo.Pdf)
            {
                switch(accountType)
                {
                    case AccountingType.Gross:
                        RestoreGrossGridLayout();
                        break;
                    case AccountingType.Net:
                        RestoreNetGridLayout();
                        break;
                    case AccountingType.Cash:
                        RestoreCashGridLayout();
                        break;
                }
            }
        }

        /// <summary>
        /// Runs only when backtesting, and at most once per instance. The flag is set before the
        /// conversion, so a failed conversion is not retried on a later load.
        /// </summary>
        private void RestoreCashGridFixedSizeColumnWidthsIfRequired()
        {
            if (!IsBacktesting || _isCashGridFixedSizeColumnWidthsRestored)
            {
                return;
            }

            _isCashGridFixedSizeColumnWidthsRestored = true;
            RestoreFixedSizeColumnWidths(cashTradeHistoryGrid);
        }

        /// <summary>
        /// Writes the grid's layout as it is at first load to the default layout file, which the
        /// restore default menu item reads later. The flag is set before the try block, so a failed
        /// save is not retried.
        /// </summary>
        private void SaveCashGridDefaultLayoutIfRequired()
        {
            if (_isCashGridDefaultLayoutSaved)
            {
                return;
            }

            _isCashGridDefaultLayoutSaved = true;
            try
            {
                if (cashTradeHistoryGrid != null)
                {
                    cashTradeHistoryGrid.SaveLayoutToXml(IsBacktesting ? Config.DefaultCashHistoryBacktesterGridLayoutFilePath : Config.DefaultCashHistoryGridLayoutFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// When no saved user layout exists, the grid keeps its current layout. Read or parse
        /// errors are ignored and leave the grid as it is.
        /// </summary>
        private void RestoreCashGridLayout()
        {
            try
            {
                var filePath = IsBacktesting ? Config.CashHistoryBacktesterGridLayoutFilePath : Config.CashHistoryGridLayoutFilePath;
                if (File.Exists(filePath) && cashTradeHistoryGrid != null)
                {
                    cashTradeHistoryGrid.RestoreLayoutFromXml(filePath);
                }
            }
            catch { }
        }

        private void CashTradeHistoryGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            SaveCashGridLayout();
        }

        /// <summary>
        /// Writes to the same path that RestoreCashGridLayout reads. The path is chosen by
        /// IsBacktesting at the time of the call.
        /// </summary>
        private void SaveCashGridLayout()
        {
            try
            {
                if (cashTradeHistoryGrid != null)
                {
                    cashTradeHistoryGrid.SaveLayoutToXml(IsBacktesting ? Config.CashHistoryBacktesterGridLayoutFilePath : Config.CashHistoryGridLayoutFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Same load sequence as the cash grid, using the gross layout paths and flags.
        /// </summary>
        private void GrossTradeHistoryGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            RestoreGrossGridFixedSizeColumnWidthsIfRequired();
            SaveGrossGridDefaultLayoutIfRequired();

            RestoreGrossGridLayout();
        }

        /// <summary>
        /// Gross counterpart of RestoreCashGridFixedSizeColumnWidthsIfRequired: runs only when
        /// backtesting and once per instance.
        /// </summary>
        private void RestoreGrossGridFixedSizeColumnWidthsIfRequired()
        {
            if (!IsBacktesting || _isGrossGridFixedSizeColumnWidthsRestored)
            {
                return;
            }

            _isGrossGridFixedSizeColumnWidthsRestored = true;
            RestoreFixedSizeColumnWidths(grossTradeHistoryGrid);
        }

        /// <summary>
        /// Saves the gross grid's first-load layout as its default, once per instance.
        /// </summary>
        private void SaveGrossGridDefaultLayoutIfRequired()
        {
            if (_isGrossGridDefaultLayoutSaved)
            {
                return;
            }

            _isGrossGridDefaultLayoutSaved = true;
            try
            {
                if (grossTradeHistoryGrid != null)
                {
                    grossTradeHistoryGrid.SaveLayoutToXml(IsBacktesting ? Config.DefaultGrossHistoryBacktesterGridLayoutFilePath : Config.DefaultGrossHistoryGridLayoutFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Restores the gross user layout only if the file exists. Errors are ignored.
        /// </summary>
        private void RestoreGrossGridLayout()
        {
            try
            {
                var filePath = IsBacktesting ? Config.GrossHistoryBacktesterGridLayoutFilePath : Config.GrossHistoryGridLayoutFilePath;
                if (File.Exists(filePath) && grossTradeHistoryGrid != null)
                {
                    grossTradeHistoryGrid.RestoreLayoutFromXml(filePath);
                }
            }
            catch { }
        }

        private void GrossTradeHistoryGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            SaveGrossGridLayout();
        }

        /// <summary>
        /// Writes to the path that RestoreGrossGridLayout reads.
        /// </summary>
        private void SaveGrossGridLayout()
        {
            try
            {
                if (grossTradeHistoryGrid != null)
                {
                    grossTradeHistoryGrid.SaveLayoutToXml(IsBacktesting ? Config.GrossHistoryBacktesterGridLayoutFilePath : Config.GrossHistoryGridLayoutFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Same load sequence as the cash grid, using the net layout paths and flags.
        /// </summary>
        private void NetTradeHistoryGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            RestoreNetGridFixedSizeColumnWidthsIfRequired();
            SaveNetGridDefaultLayoutIfRequired();

            RestoreNetGridLayout();
        }

        /// <summary>
        /// Net counterpart: runs only when backtesting and once per instance.
        /// </summary>
        private void RestoreNetGridFixedSizeColumnWidthsIfRequired()
        {
            if (!IsBacktesting || _isNetGridFixedSizeColumnWidthsRestored)
            {
                return;
            }

            _isNetGridFixedSizeColumnWidthsRestored = true;
            RestoreFixedSizeColumnWidths(netTradeHistoryGrid);
        }

        /// <summary>
        /// Saves the net grid's first-load layout as its default, once per instance.
        /// </summary>
        private void SaveNetGridDefaultLayoutIfRequired()
        {
            if (_isNetGridDefaultLayoutSaved)
            {
                return;
            }

            _isNetGridDefaultLayoutSaved = true;
            try
            {
                if (netTradeHistoryGrid != null)
                {
                    netTradeHistoryGrid.SaveLayoutToXml(IsBacktesting ? Config.DefaultNetHistoryBacktesterGridLayoutFilePath : Config.DefaultNetHistoryGridLayoutFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Restores the net user layout only if the file exists. Errors are ignored.
        /// </summary>
        private void RestoreNetGridLayout()
        {
            try
            {
                var filePath = IsBacktesting ? Config.NetHistoryBacktesterGridLayoutFilePath : Config.NetHistoryGridLayoutFilePath;
                if (File.Exists(filePath) && netTradeHistoryGrid != null)
                {
                    netTradeHistoryGrid.RestoreLayoutFromXml(filePath);
                }
            }
            catch { }
        }

        private void NetTradeHistoryGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            SaveNetGridLayout();
        }

        /// <summary>
        /// Writes to the path that RestoreNetGridLayout reads.
        /// </summary>
        private void SaveNetGridLayout()
        {
            try
            {
                if (netTradeHistoryGrid != null)
                {
                    netTradeHistoryGrid.SaveLayoutToXml(IsBacktesting ? Config.NetHistoryBacktesterGridLayoutFilePath : Config.NetHistoryGridLayoutFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Saves all three layouts whichever grid is shown. Each save skips a null grid and ignores
        /// its own errors, so one failure does not stop the others.
        /// </summary>
        public void OnAppClosing()
        {
            SaveCashGridLayout();
            SaveGrossGridLayout();
            SaveNetGridLayout();
        }

        /// <summary>
        /// Replaces each star width with a fixed width of seven times its star factor, so a 20*
        /// column becomes 140. Columns that already have fixed widths are left as they are. An
        /// exception is logged at debug level and ends the loop, so later columns keep their star
        /// widths.
        /// </summary>
        private void RestoreFixedSizeColumnWidths(GridControl gridControl)
        {
            try
            {
                foreach (var column in gridControl.Columns)
                {
                    if (column.Width.IsStar)
                    {
                        column.Width = new GridColumnWidth(column.Width.Value * 7);
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.MiscellaneousControls, exception.ToString());
            }
        }

        /// <summary>
        /// Reloads the default layout snapshot taken at first load. If that file was never written,
        /// nothing changes. Errors are logged rather than swallowed.
        /// </summary>
        private void RestoreDefaultCashGridLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var filePath = IsBacktesting ? Config.DefaultCashHistoryBacktesterGridLayoutFilePath : Config.DefaultCashHistoryGridLayoutFilePath;
                if (File.Exists(filePath) && cashTradeHistoryGrid != null)
                {
                    cashTradeHistoryGrid.RestoreLayoutFromXml(filePath);
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.MiscellaneousControls, exception.ToString());
            }
        }

        /// <summary>
        /// Gross counterpart of the restore default layout item.
        /// </summary>
        private void RestoreDefaultGrossGridLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var filePath = IsBacktesting ? Config.DefaultGrossHistoryBacktesterGridLayoutFilePath : Config.DefaultGrossHistoryGridLayoutFilePath;
                if (File.Exists(filePath) && grossTradeHistoryGrid != null)
                {
                    grossTradeHistoryGrid.RestoreLayoutFromXml(filePath);
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.MiscellaneousControls, exception.ToString());
            }
        }

        /// <summary>
        /// Net counterpart of the restore default layout item.
        /// </summary>
        private void RestoreDefaultNetGridLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var filePath = IsBacktesting ? Config.DefaultNetHistoryBacktesterGridLayoutFilePath : Config.DefaultNetHistoryGridLayoutFilePath;
                if (File.Exists(filePath) && netTradeHistoryGrid != null)
                {
                    netTradeHistoryGrid.RestoreLayoutFromXml(filePath);
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.MiscellaneousControls, exception.ToString());
            }
        }

        /// <summary>
        /// Requires Control alone, so Ctrl+Shift+A is not handled. On the cash tab control, the
        /// summaries grid is selected when its tab is active, otherwise the transaction grid. The
        /// gross and net grids are each checked on their own visibility.
        /// </summary>
        private void TradeHistory_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                if (cashHistoryTabCtrl != null && cashHistoryTabCtrl.Visibility == Visibility.Visible)
                {
                    if (tabItemSummariesGrid != null && tabItemSummariesGrid.IsSelected && cashTradeHistorySummariesGrid != null)
                    {
                        cashTradeHistorySummariesGrid.SelectAll();
                    }
                    else if (cashTradeHistoryGrid != null)
                    {
                        cashTradeHistoryGrid.SelectAll();
                    }
                }

                if (grossTradeHistoryGrid != null && grossTradeHistoryGrid.Visibility == Visibility.Visible)
                {
                    grossTradeHistoryGrid.SelectAll();
                }

                if (netTradeHistoryGrid != null && netTradeHistoryGrid.Visibility == Visibility.Visible)
                {
                    netTradeHistoryGrid.SelectAll();
                }

                // Marked handled for every Ctrl+A, even when no grid was visible, so the key does
                // not reach other handlers.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Replaces the default text of the listed columns for TradeTransactionViewModel rows.
        /// Date, time, slippage and expiration columns take the view model's preformatted strings.
        /// Decimal columns use decimal.ToString in the current culture, which keeps the value's
        /// scale, so 1.50m shows as "1.50". Unlisted columns and other row types keep their default
        /// text. GetHistoryReportEnvironments also passes this method as the display callback for
        /// gross and net reports.
        /// </summary>
        private void GrossNetTradeHistoryGrid_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Row is TradeTransactionViewModel transactionViewModel)
            {
                switch (e.Column.FieldName)
                {
                    case nameof(TradeTransactionViewModel.DateValue):
                        e.DisplayText = transactionViewModel.Date;
                        break;

                    case nameof(TradeTransactionViewModel.PositionClosedValue):
                        e.DisplayText = transactionViewModel.PositionClosed;
                        break;

                    case nameof(TradeTransactionViewModel.FillTimeValue):
                        e.DisplayText = transactionViewModel.FillTime;
                        break;

                    case nameof(TradeTransactionViewModel.ExpirationTimeDt):
                        e.DisplayText = transactionViewModel.ExpirationTimeStr;
                        break;

                    case nameof(TradeTransactionViewModel.Slippage):
                        e.DisplayText = transactionViewModel.SlippageStr;
                        break;

                    case nameof(TradeTransactionViewModel.RequestedVolumeDecimalValue):
                        e.DisplayText = transactionViewModel.RequestedVolumeDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.RequestedPriceDecimalValue):
                        e.DisplayText = transactionViewModel.RequestedPriceDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.AmountDecimalValue):
                        e.DisplayText = transactionViewModel.AmountDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.MaxVisibleVolumeDecimalValue):
                        e.DisplayText = transactionViewModel.MaxVisibleVolumeDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.PriceDecimalValue):
                        e.DisplayText = transactionViewModel.PriceDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.LimitPriceDecimalValue):
                        e.DisplayText = transactionViewModel.LimitPriceDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.StopLossDecimalValue):
                        e.DisplayText = transactionViewModel.StopLossDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.TakeProfitDecimalValue):
                        e.DisplayText = transactionViewModel.TakeProfitDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.PositionLastAmountDecimalValue):
                        e.DisplayText = transactionViewModel.PositionLastAmountDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.PositionClosePriceDecimalValue):
                        e.DisplayText = transactionViewModel.PositionClosePriceDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.PositionLeavesAmountDecimalValue):
                        e.DisplayText = transactionViewModel.PositionLeavesAmountDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.GrossPLDecimalValue):
                        e.DisplayText = transactionViewModel.GrossPLDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.CommissionDecimalValue):
                        e.DisplayText = transactionViewModel.CommissionDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.RebateDecimalValue):
                        e.DisplayText = transactionViewModel.RebateDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.SwapDecimalValue):
                        e.DisplayText = transactionViewModel.SwapDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.TaxDecimalValue):
                        e.DisplayText = transactionViewModel.TaxDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.FeeDecimalValue):
                        e.DisplayText = transactionViewModel.FeeDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.ProfitDecimalValue):
                        e.DisplayText = transactionViewModel.ProfitDecimalValue.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Cash variant. Commission and rebate show the view model's strings instead of decimals,
        /// and fee discount is added. Asset1 and Asset2 are formatted with the invariant culture,
        /// so 1234.5 shows as "1234.5" even where the current culture would print "1234,5".
        /// </summary>
        private void CashTradeHistoryGrid_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Row is TradeTransactionViewModel transactionViewModel)
            {
                switch (e.Column.FieldName)
                {
                    case nameof(TradeTransactionViewModel.DateValue):
                        e.DisplayText = transactionViewModel.Date;
                        break;

                    case nameof(TradeTransactionViewModel.PositionClosedValue):
                        e.DisplayText = transactionViewModel.PositionClosed;
                        break;

                    case nameof(TradeTransactionViewModel.FillTimeValue):
                        e.DisplayText = transactionViewModel.FillTime;
                        break;

                    case nameof(TradeTransactionViewModel.CommissionDecimalValue):
                        e.DisplayText = transactionViewModel.Commission;
                        break;

                    case nameof(TradeTransactionViewModel.RebateDecimalValue):
                        e.DisplayText = transactionViewModel.Rebate;
                        break;

                    case nameof(TradeTransactionViewModel.FeeDiscount):
                        e.DisplayText = transactionViewModel.FeeDiscountStr;
                        break;

                    case nameof(TradeTransactionViewModel.ExpirationTimeDt):
                        e.DisplayText = transactionViewModel.ExpirationTimeStr;
                        break;

                    case nameof(TradeTransactionViewModel.Slippage):
                        e.DisplayText = transactionViewModel.SlippageStr;
                        break;

                    case nameof(TradeTransactionViewModel.AmountDecimalValue):
                        e.DisplayText = transactionViewModel.AmountDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.MaxVisibleVolumeDecimalValue):
                        e.DisplayText = transactionViewModel.MaxVisibleVolumeDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.PriceDecimalValue):
                        e.DisplayText = transactionViewModel.PriceDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.LimitPriceDecimalValue):
                        e.DisplayText = transactionViewModel.LimitPriceDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.PositionLastAmountDecimalValue):
                        e.DisplayText = transactionViewModel.PositionLastAmountDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.PositionClosePriceDecimalValue):
                        e.DisplayText = transactionViewModel.PositionClosePriceDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.PositionLeavesAmountDecimalValue):
                        e.DisplayText = transactionViewModel.PositionLeavesAmountDecimalValue.ToString();
                        break;

                    case nameof(TradeTransactionViewModel.Asset1DecimalValue):
                        e.DisplayText = transactionViewModel.Asset1DecimalValue.ToString(CultureInfo.InvariantCulture);
                        break;

                    case nameof(TradeTransactionViewModel.Asset2DecimalValue):
                        e.DisplayText = transactionViewModel.Asset2DecimalValue.ToString(CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        /// <summary>
        /// A null name is ignored. A name already present keeps its first format and precision.
        /// </summary>
        private void TryAddNewAsset(string assetName, string assetFormat, int assetPrecision)
        {
            if (assetName == null || _assetSummaries.ContainsKey(assetName))
            {
                return;
            }

            _assetSummaries.Add(assetName, new SummaryDataModel { CurrencyFormat = assetFormat, CurrencyPrecision = assetPrecision });
        }

        /// <summary>
        /// Gross and net yield one environment. Cash yields two, the transactions first and then
        /// the summaries. Any other accounting type yields an empty list. The gross header template
        /// comes from this view's resources, while the net and cash header templates are looked up
        /// on the main window and are null if there is no main window or the resource is missing.
        /// The cash environment sets no footer template.
        /// </summary>
        public List<GridControlReportEnvironment> GetHistoryReportEnvironments(AccountingType accountType, ExportTo exportTo)
        {
            var reportEnvironments = new List<GridControlReportEnvironment>();

            switch (accountType)
            {
                case AccountingType.Gross:
                    var grossReportEnvironment = new GridControlReportEnvironment
                    {
                        Grid = GetGridForHistoryReport(exportTo, grossTradeHistoryGrid),
                        CustomColumnDisplayCallback = GrossNetTradeHistoryGrid_OnCustomColumnDisplayText,
                        ReportHeaderTemplate = (DataTemplate)Resources["GrossReportHeaderTemplate"],
                        ReportFooterTemplate = (DataTemplate)Resources["GrossReportFooterTemplate"]
                    };
                    reportEnvironments.Add(grossReportEnvironment);
                    break;
                case AccountingType.Net:
                    var netReportEnvironment = new GridControlReportEnvironment
                    {
                        Grid = GetGridForHistoryReport(exportTo, netTradeHistoryGrid),
                        CustomColumnDisplayCallback = GrossNetTradeHistoryGrid_OnCustomColumnDisplayText,
                        ReportHeaderTemplate = Application.Current?.MainWindow?.TryFindResource("TradeReportHeaderTemplate") as DataTemplate,
                        ReportFooterTemplate = (DataTemplate)Resources["NetReportFooterTemplate"],
                    };
                    reportEnvironments.Add(netReportEnvironment);
                    break;
                case AccountingType.Cash:
                    var cashReportEnvironment = new GridControlReportEnvironment
                    {
                        Grid = GetGridForHistoryReport(exportTo, cashTradeHistoryGrid),
                        CustomColumnDisplayCallback = CashTradeHistoryGrid_OnCustomColumnDisplayText,
                        ReportHeaderTemplate = Application.Current?.MainWindow?.TryFindResource("TradeReportHeaderTemplate") as DataTemplate,
                    };
                    reportEnvironments.Add(cashReportEnvironment);

                    // For value export, the summaries are rebuilt into a detached grid. Otherwise
                    // the live summaries grid is passed unchanged, without the print style changes
                    // applied to the transaction grid.
                    if (exportTo == ExportTo.XlsxValue)
                    {
                        reportEnvironments.Add(new GridControlReportEnvironment
                        {
                            Grid = CopyTradeHistorySummariesGridForValueReport(cashTradeHistorySummariesGrid)
                        });
                    }
                    else
                    {
                        reportEnvironments.Add(new GridControlReportEnvironment
                        {
                            Grid = cashTradeHistorySummariesGrid
                        });
                    }
                    break;
            }

            return reportEnvironments;
        }

        /// <summary>
        /// Returns the live grid itself for PDF, or a detached copy for any other target.
        /// </summary>
        private GridControl GetGridForHistoryReport(ExportTo exportTo, GridControl grid)
        {
            if (exportTo == ExportTo.Pdf)
            {
                ((TableView)grid.View).PrintColumnHeaderStyle = Application.Current?.MainWindow?.TryFindResource("pdfPrintColumnHeaderStyle") as Style;
                ((TableView)grid.View).PrintCellStyle = Application.Current?.MainWindow?.TryFindResource("pdfPrintCellStyle") as Style;
                ((TableView)grid.View).PrintAutoWidth = true;

                // The user layout is saved before the PDF widths are applied, so the file keeps
                // the user's widths and RestoreGridLayout can reload it afterwards. Only the cash
                // grid is best-fitted before its asset columns are fixed.
                if (grid == cashTradeHistoryGrid)
                {
                    SaveCashGridLayout();
                    ((TableView)grid.View).BestFitColumns();
                    cashAsset1Col.Width = PdfReportNegativeValueColumnWidth;
                    cashAsset2Col.Width = PdfReportNegativeValueColumnWidth;
                }
                else if (grid == grossTradeHistoryGrid)
                {
                    SaveGrossGridLayout();
                    grossGrossPLCol.Width = PdfReportNegativeValueColumnWidth;
                    grossCommissionCol.Width = PdfReportNegativeValueColumnWidth;
                    grossNetPLCol.Width = PdfReportNegativeValueColumnWidth;
                }
                else if (grid == netTradeHistoryGrid)
                {
                    SaveNetGridLayout();
                    netGrossPLCol.Width = PdfReportNegativeValueColumnWidth;
                    netCommissionCol.Width = PdfReportNegativeValueColumnWidth;
                    netNetPLCol.Width = PdfReportNegativeValueColumnWidth;
                }

                return grid;
            }
            else
            {
                // The layout goes to a unique temporary file, so the live grid can be best-fitted
                // for the copy and then returned to its state before export.
                var tempLayoutPath = Path.GetTempPath() + Guid.NewGuid().ToString() + ".xml";
                grid.SaveLayoutToXml(tempLayoutPath);

                ((TableView)grid.View).PrintColumnHeaderStyle = Application.Current?.MainWindow?.TryFindResource("defaultPrintColumnHeaderStyle") as Style;
                ((TableView)grid.View).PrintCellStyle = Application.Current?.MainWindow?.TryFindResource("defaultPrintCellStyle") as Style;
                ((TableView)grid.View).PrintAutoWidth = false;
                grid.BestFitEachColumn();

                var reportGrid = new GridControl();

                // Only visible columns are copied, each given the wrapping cell style, so hidden
                // columns do not appear in the report.
                foreach (var column in grid.Columns)
                {
                    if (column.Visible)
                    {
                        var copiedColumn = column.Copy();
                        copiedColumn.Style = (Style)Resources["GridColumnWrapCellStyle"];
                        reportGrid.Columns.Add(copiedColumn);
                    }
                }

                reportGrid.ItemsSource = grid.GetSource<TradeTransactionViewModel>();
                ((TableView)reportGrid.View).PrintAutoWidth = false;

                // The saved layout is applied to the copy first, and the best-fit widths are
                // copied after it so the restore does not overwrite them. Restoring the live grid
                // then undoes its own best fit.
                reportGrid.RestoreLayoutFromXml(tempLayoutPath);
                grid.CopyColumnWidthToGrid(reportGrid);
                grid.RestoreLayoutFromXml(tempLayoutPath);

                try
                {
                    // A failed delete is ignored and leaves the temporary file behind.
                    File.Delete(tempLayoutPath);
                }
                catch { }

                return reportGrid;
            }
        }

        /// <summary>
        /// Builds a detached summaries grid for value export. Each SummaryTransactionViewModel row
        /// is wrapped in SummaryTransactionValueReportViewModel in a new collection, so the live
        /// grid and its rows are not modified. Only visible columns are copied, headers are hidden,
        /// and rows take the summary row style.
        /// </summary>
        private GridControl CopyTradeHistorySummariesGridForValueReport(GridControl grid)
        {
            var reportGrid = new GridControl();

            foreach (var column in grid.Columns)
            {
                if (column.Visible)
                {
                    var copiedColumn = column.Copy();
                    reportGrid.Columns.Add(copiedColumn);
                }
            }

            var itemsSource = new ObservableCollection<SummaryTransactionValueReportViewModel>();

            foreach (var transaction in grid.GetSource<SummaryTransactionViewModel>())
            {
                itemsSource.Add(new SummaryTransactionValueReportViewModel(transaction));
            }

            reportGrid.ItemsSource = itemsSource;
            ((TableView)reportGrid.View).PrintAutoWidth = true;
            ((TableView)reportGrid.View).ShowColumnHeaders = false;
            ((TableView)reportGrid.View).RowStyle = (Style)Resources["SummaryRowControlStyle"];

            return reportGrid;
        }

        /// <summary>
        /// Clears any drag state so a press begun outside the grid cannot start a drag after the
        /// pointer enters it.
        /// </summary>
        private void GridControl_OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _initialDragPos = null;
            _initialDragViewModel = null;
        }

        /// <summary>
        /// The position is stored on every left press. The row view model is kept only when the
        /// event source is the TableView and the hit lands on a row; presses on headers or empty
        /// space clear it, so no drag can start from them.
        /// </summary>
        private void GridControl_OnPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var grid = sender as GridControl;
                var tableView = e.Source as TableView;
                _initialDragPos = e.GetPosition(grid);
                if (grid != null && tableView != null)
                {
                    var hitInfo = tableView.CalcHitInfo(e.GetPosition(grid));
                    if (hitInfo.InRow)
                    {
                        _initialDragViewModel = grid.GetRow(hitInfo.RowHandle) as TradeTransactionViewModel;
                        return;
                    }
                }
            }
            _initialDragViewModel = null;
        }

        /// <summary>
        /// Raises the event once the pointer has moved past the system minimum drag distance on
        /// either axis since the press. For example, 10 pixels right and 1 down counts if 10
        /// exceeds the horizontal minimum. The state is not cleared after raising, so each further
        /// move with the button held raises the event again. The name comes from Symbol.UniqueName,
        /// or from SymbolUniqueName when Symbol or its unique name is null.
        /// </summary>
        private void GridControl_OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && _initialDragPos.HasValue && _initialDragViewModel != null)
            {
                var grid = sender as GridControl;
                var currentPos = e.GetPosition(grid);
                var moveVector = _initialDragPos.Value - currentPos;
                if (Math.Abs(moveVector.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(moveVector.Y) > SystemParameters.MinimumVerticalDragDistance)
                    StartDragAndDrop?.Invoke(_initialDragViewModel.Symbol?.UniqueName ?? _initialDragViewModel.SymbolUniqueName);
            }
        }

        /// <summary>
        /// Suppresses only the total summary context menu. Column and other grid menus still open.
        /// </summary>
        private void GrossNetTradeHistoryGridTableView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType == GridMenuType.TotalSummary)
            {
                // do not show total summary menu
                e.Handled = true;
            }
        }

        #endregion //--- UI Events
    }
}
