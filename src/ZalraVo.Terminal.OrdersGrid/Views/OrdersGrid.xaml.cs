/*
 * Code-behind for a WPF control that shows orders in six DevExpress grids (cash, net and gross
 * orders, each with a strategies grid) and keeps their column layouts in XML files. The
 * constructor fits the orders grids and saves every grid's layout as a default. Loaded handlers
 * then restore the user's saved layout, and Unloaded or OnAppClosing write it back. Custom summary
 * handling totals each group in shared fields across the grid's Start, Calculate and Finalize
 * calls and hands nested totals to the OrdersViewModel. Report methods copy visible rows and
 * columns into new grids, restoring the live grid from a temporary layout file afterwards.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.BitmapTools;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.Reports;
using ZalraVo.Terminal.OrdersGrid.ViewModels;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace ZalraVo.Terminal.OrdersGrid.Views
{
    /// <summary>
    /// Interaction logic for OrdersGrid.xaml
    /// </summary>
    public partial class OrdersGrid : UserControl
    {
        /// <summary>
        /// Single-row record for the report summary grids. Its property names match the field names
        /// of the copied money columns (CurrentProfitDisplayValue, Commission, Rebate, Swap,
        /// NetPL), so in a summary grid only those columns find a property to show. The other
        /// copied columns have no matching property. GetSourceForGrossTradePositionSummary fills
        /// every property from already formatted account state strings, which is why they are
        /// strings rather than decimals.
        /// </summary>
        public class Summ
        {
            public string CurrentProfitDisplayValue { get; set; }
                          
            public string Commission { get; set; }
                                
            public string Rebate { get; set; }
                    
            public string Swap { get; set; }

            public string NetPL { get; set; }
        }

        #region Fields

        /// <summary>
        /// Running totals for the group summaries in GridControl_OnCustomSummary. Every grid that
        /// routes its custom summary here shares these instance fields. Each summary's Start step
        /// must therefore reset its own field before Calculate adds to it, or Finalize would format
        /// whatever the previous group left behind. The two volume sums split one group's amount by
        /// order side.
        /// </summary>
        private decimal _grossVolumeSellSum;
        private decimal _grossVolumeBuySum;
        /// <summary>
        /// Nullable so it can stay null until a row with a non-null profit is seen; a group whose
        /// rows all lack a profit then yields a null total instead of a formatted zero.
        /// </summary>
        private decimal? _currentProfit;        
        private decimal _comission;
        private decimal _rebate;
        private decimal _swap;
        private decimal _netPL;

        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="OrdersGrid"/> class.
        /// </summary>
        public OrdersGrid()
        {
            // Set on the DataViewBase type rather than on one view instance, and before
            // InitializeComponent creates the grids' views from XAML, so it is already in effect
            // when they are built.
            DataViewBase.DisableOptimizedModeVerification = true;

            InitializeComponent();
            // Best-fits the columns of all three orders grids, visible or not, before the default
            // layouts below are saved, so the default files hold fitted widths rather than raw
            // XAML widths. The strategy grids are not fitted here.
            OnAutoArrange(isAllGrids: true);

            // Writes each grid's freshly built layout to its Default file on every construction,
            // replacing the previous copy. This runs before the Loaded handlers apply the user's
            // saved layout, so the defaults never contain user changes; the RestoreDefault item
            // handlers read these files back. Any exception is swallowed, and the saves after the
            // failing one in this block are skipped.
            try
            {
                if (this.CashOrdersGridControl != null)
                {
                    this.CashOrdersGridControl.SaveLayoutToXml(Config.DefaultCashOrdersGridLayoutFilePath);
                }

                if (this.CashStrategiesGridControl != null)
                {
                    this.CashStrategiesGridControl.SaveLayoutToXml(Config.DefaultCashStrategyOrdersGridLayoutFilePath);
                }

                if (this.NetOrdersGridControl != null)
                {
                    this.NetOrdersGridControl.SaveLayoutToXml(Config.DefaultNetOrdersGridLayoutFilePath);
                }

                if (this.NetStrategiesGridControl != null)
                {
                    this.NetStrategiesGridControl.SaveLayoutToXml(Config.DefaultNetStrategyOrdersGridLayoutFilePath);
                }

                if (this.GrossOrdersGridControl != null)
                {
                    this.GrossOrdersGridControl.SaveLayoutToXml(Config.DefaultGrossOrdersGridLayoutFilePath);
                }

                if (this.GrossStrategiesGridControl != null)
                {
                    this.GrossStrategiesGridControl.SaveLayoutToXml(Config.DefaultGrossStrategyOrdersGridLayoutFilePath);
                }

            }
            catch
            {
            }
            // Fixed filters are separate from the user-editable FilterString, which is why the
            // Loaded handlers can clear FilterString without bringing these rows back. The three
            // orders grids keep rows whose IsContingentOrderFlag equals false; the operand given
            // is the string form of false rather than a bool value.
            this.CashOrdersGridControl.FixedFilter = new BinaryOperator("IsContingentOrderFlag", bool.FalseString, BinaryOperatorType.Equal);
            this.NetOrdersGridControl.FixedFilter = new BinaryOperator("IsContingentOrderFlag", bool.FalseString, BinaryOperatorType.Equal);
            this.GrossOrdersGridControl.FixedFilter = new BinaryOperator("IsContingentOrderFlag", bool.FalseString, BinaryOperatorType.Equal);

            // The three strategy grids get a rule of their own: only rows whose IsStrategy equals
            // true. All six fixed filters are assigned after the default layouts above were
            // written.
            this.CashStrategiesGridControl.FixedFilter = new BinaryOperator("IsStrategy", bool.TrueString, BinaryOperatorType.Equal);
            this.NetStrategiesGridControl.FixedFilter = new BinaryOperator("IsStrategy", bool.TrueString, BinaryOperatorType.Equal);
            this.GrossStrategiesGridControl.FixedFilter = new BinaryOperator("IsStrategy", bool.TrueString, BinaryOperatorType.Equal);

        }

        /// <summary>
        /// Raised by OrdersGridControl_OnMouseMove once the pointer has moved past the system drag
        /// threshold from a pressed row; the argument is that row's symbol unique name, or null
        /// when the row has no symbol.
        /// </summary>
        public event Common.Delegates.StartDragAndDropHandler StartDragAndDrop;

        private void MainGrid_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hooks the view model's CloseOcoOrderPressed so ViewModel_OnCloseOcoOrderPressed can
            // open the OCO menu. A subscription is added on each change to an OrdersViewModel
            // context; a context of any other type is ignored.
            if (this.DataContext is OrdersViewModel ordersVm)
            {
                ordersVm.CloseOcoOrderPressed += ViewModel_OnCloseOcoOrderPressed;
            }
        }

        /// <summary>
        /// Applies the filter by currencies.
        /// </summary>
        /// <param name="currencies">The currencies.</param>
        public void ApplyFilterByCurrencies(IEnumerable<string> currencies)
        {
            // A null or empty sequence leaves every grid and tab untouched. The sequence is
            // enumerated here and again inside the deferred action below, so a lazily produced
            // sequence is evaluated a second time when the dispatcher runs that action.
            if (currencies == null || !currencies.Any())
            {
                return;
            }

            // Only one grid receives the filter, picked in the fixed order cash, gross, net: the
            // first whose container is visible. For cash and net the tab control's visibility is
            // tested and its orders tab is selected, so the filtered grid is the one on screen;
            // for gross the grid's own visibility is tested. If none matches, nothing happens.
            GridControl filterGridControl = null;

            if (CashOrdersGridControl != null && cashOrdersTabCtrl.Visibility == Visibility.Visible)
            {
                // IndexOf returns -1 when that tab item is not in this tab control; the selection
                // is then left alone, but the grid is still chosen for filtering.
                var cashTabIndex = cashOrdersTabCtrl.Items.IndexOf(tabItemCashOrdersGrid);

                if (cashTabIndex != -1)
                {
                    cashOrdersTabCtrl.SelectedIndex = cashTabIndex;
                }
                filterGridControl = CashOrdersGridControl;
            }
            else if (GrossOrdersGridControl != null && GrossOrdersGridControl.Visibility == Visibility.Visible)
            {
                filterGridControl = GrossOrdersGridControl;
            }
            else if (NetOrdersGridControl != null && netOrdersTabCtrl.Visibility == Visibility.Visible)
            {
                var netTabIndex = netOrdersTabCtrl.Items.IndexOf(tabItemNetOrdersGrid);

                if (netTabIndex != -1)
                {
                    netOrdersTabCtrl.SelectedIndex = netTabIndex;
                }
                filterGridControl = NetOrdersGridControl;
            }

            
            if (filterGridControl != null)
            {
                // The criteria are built and assigned at Loaded dispatcher priority, after the tab
                // selection above has had a chance to take effect. The result replaces the grid's
                // FilterCriteria outright instead of combining with a filter already there.
                Dispatcher.BeginInvoke((Action) (() =>
                {
                    CriteriaOperator finalCo = null;
                    // Builds one OR chain over all currencies, each term matching either margin or
                    // profit currency. For EUR and USD the result is (MarginCurrency = EUR or
                    // ProfitCurrency = EUR) or (MarginCurrency = USD or ProfitCurrency = USD).
                    // Null or empty entries are skipped; if every entry is skipped, finalCo stays
                    // null and the existing filter is kept.
                    foreach (var cur in currencies)
                    {
                        if (!string.IsNullOrEmpty(cur))
                        {
                            var co = new BinaryOperator("MarginCurrency", cur, BinaryOperatorType.Equal) |
                                     new BinaryOperator("ProfitCurrency", cur, BinaryOperatorType.Equal);

                            if (finalCo == null)
                            {
                                finalCo = co;
                            }
                            else
                            {
                                finalCo |= co;
                            }
                        }
                    }

                    if (finalCo != null)
                    {
                        filterGridControl.FilterCriteria = finalCo;
                    }
                }), System.Windows.Threading.DispatcherPriority.Loaded, null);
            }
        }

        private void OrdersGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+A or Ctrl+Alt+A fall through
            // unhandled. With Ctrl+A every visible orders grid selects all its rows, the strategy
            // grids are not touched, and the key is marked handled even when no grid was visible.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.A)
                {
                    if (CashOrdersGridControl != null && CashOrdersGridControl.Visibility == Visibility.Visible)
                    {
                        CashOrdersGridControl.SelectAll();
                    }

                    if (GrossOrdersGridControl != null && GrossOrdersGridControl.Visibility == Visibility.Visible)
                    {
                        GrossOrdersGridControl.SelectAll();
                    }

                    if (NetOrdersGridControl != null && NetOrdersGridControl.Visibility == Visibility.Visible)
                    {
                        NetOrdersGridControl.SelectAll();
                    }

                    e.Handled = true;
                }
            }
        }


        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            // Mirrors the Ctrl+A branch: only the orders grids that are currently visible lose
            // their selection, while hidden grids and all strategy grids keep theirs.
            if (CashOrdersGridControl != null && CashOrdersGridControl.Visibility == Visibility.Visible)
            {
                CashOrdersGridControl.UnselectAll();
            }

            if (GrossOrdersGridControl != null && GrossOrdersGridControl.Visibility == Visibility.Visible)
            {
                GrossOrdersGridControl.UnselectAll();
            }

            if (NetOrdersGridControl != null && NetOrdersGridControl.Visibility == Visibility.Visible)
            {
                NetOrdersGridControl.UnselectAll();
            }
        }

        /// <summary>
        /// Handles the OnClick event of the AutoArrange control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void AutoArrange_OnClick(object sender, RoutedEventArgs e)
        {
            OnAutoArrange();
        }


        /// <summary>
        /// Handles the auto arrange event.
        /// </summary>
        /// <param name="isAllGrids">if set to <c>true</c> [is all grids].</param>
        private void OnAutoArrange(bool isAllGrids = false)
        {
            // With isAllGrids false, as from the toolbar click, only visible orders grids are
            // best-fitted; the constructor passes true so hidden grids get fitted widths as well.
            // A grid whose View is not a TableView is skipped, and the strategy grids are never
            // fitted here.
            if (CashOrdersGridControl != null && (CashOrdersGridControl.Visibility == Visibility.Visible || isAllGrids))
            {
                var view = CashOrdersGridControl.View as TableView;
                if (view != null)
                {
                    view.BestFitColumns();
                }
            }

            if (GrossOrdersGridControl != null && (GrossOrdersGridControl.Visibility == Visibility.Visible ||
                isAllGrids))
            {
                var view = GrossOrdersGridControl.View as TableView;
                if (view != null)
                {
                    view.BestFitColumns();
                }
            }

            if (NetOrdersGridControl != null && (NetOrdersGridControl.Visibility == Visibility.Visible || isAllGrids))
            {
                var view = NetOrdersGridControl.View as TableView;
                if (view != null)
                {
                    view.BestFitColumns();
                }
            }
        }

        private void CashOrdersGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Applies the user's saved layout if its file exists, then clears FilterString so a
            // filter stored in that layout does not return on reload. The fixed filter from the
            // constructor is a separate property and stays. Any failure, such as an unreadable
            // file, is swallowed and the grid keeps its current layout. The other five Loaded
            // handlers follow this same pattern with their own files.
            try
            {
                if (File.Exists(Config.CashOrdersGridLayoutFilePath) && CashOrdersGridControl != null)
                {
                    CashOrdersGridControl.RestoreLayoutFromXml(Config.CashOrdersGridLayoutFilePath);
                }

                if (CashOrdersGridControl != null)
                {
                    CashOrdersGridControl.FilterString = String.Empty;
                }

            }
            catch { }
        }

        private void CashOrdersGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Persists the layout whenever the grid leaves the visual tree, so column changes
            // survive switching away; OnAppClosing writes the same file again at shutdown. Errors
            // are swallowed.
            try
            {
                if (CashOrdersGridControl != null)
                {
                    CashOrdersGridControl.SaveLayoutToXml(Config.CashOrdersGridLayoutFilePath);
                }
            }
            catch { }
        }

        private void CashStrategiesGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Same restore-then-clear-filter sequence as the cash orders grid, using the cash
            // strategy layout file.
            try
            {
                if (File.Exists(Config.CashStrategyOrdersGridLayoutFilePath) && CashStrategiesGridControl != null)
                {
                    CashStrategiesGridControl.RestoreLayoutFromXml(Config.CashStrategyOrdersGridLayoutFilePath);
                }

                if (CashStrategiesGridControl != null)
                {
                    CashStrategiesGridControl.FilterString = String.Empty;
                }
            }
            catch { }
        }

        private void CashStrategiesGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Saves the cash strategies layout to the file its Loaded handler reads.
            try
            {
                if (CashStrategiesGridControl != null)
                {
                    CashStrategiesGridControl.SaveLayoutToXml(Config.CashStrategyOrdersGridLayoutFilePath);
                }
            }
            catch { }
        }


        /// <summary>
        /// Handles the Loaded event of the NetOrdersGridControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void NetOrdersGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Net orders counterpart of the restore-then-clear-filter sequence, reading the net
            // orders layout file.
            try
            {
                if (File.Exists(Config.NetOrdersGridLayoutFilePath) && NetOrdersGridControl != null)
                {
                    NetOrdersGridControl.RestoreLayoutFromXml(Config.NetOrdersGridLayoutFilePath);
                }

                if (NetOrdersGridControl != null)
                {
                    NetOrdersGridControl.FilterString = String.Empty;
                }
            }
            catch { }
        }

        private void NetStrategiesGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Saves the net strategies layout to the file NetStrategiesGridControl_OnLoaded reads.
            try
            {
                if (NetStrategiesGridControl != null)
                {
                    NetStrategiesGridControl.SaveLayoutToXml(Config.NetStrategyOrdersGridLayoutFilePath);
                }
            }
            catch { }
        }


        private void NetStrategiesGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Restores the net strategies layout if present, then clears its FilterString; the
            // IsStrategy fixed filter remains.
            try
            {
                if (File.Exists(Config.NetStrategyOrdersGridLayoutFilePath) && NetStrategiesGridControl != null)
                {
                    NetStrategiesGridControl.RestoreLayoutFromXml(Config.NetStrategyOrdersGridLayoutFilePath);
                }

                if (NetStrategiesGridControl != null)
                {
                    NetStrategiesGridControl.FilterString = String.Empty;
                }
            }
            catch { }
        }

        private void NetOrdersGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Saves the net orders layout to the file NetOrdersGridControl_OnLoaded reads.
            try
            {
                if (NetOrdersGridControl != null)
                {
                    NetOrdersGridControl.SaveLayoutToXml(Config.NetOrdersGridLayoutFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Handles the loaded event for the <see cref="GrossOrdersGridControl" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void GrossOrdersGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Gross orders counterpart of the same sequence; the IsContingentOrderFlag fixed
            // filter remains after FilterString is cleared.
            try
            {
                if (File.Exists(Config.GrossOrdersGridLayoutFilePath) && GrossOrdersGridControl != null)
                {
                    GrossOrdersGridControl.RestoreLayoutFromXml(Config.GrossOrdersGridLayoutFilePath);
                }

                if (GrossOrdersGridControl != null)
                {
                    GrossOrdersGridControl.FilterString = String.Empty;
                }
            }
            catch { }
        }

        private void GrossOrdersGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Saves the gross orders layout to the file its Loaded handler reads.
            try
            {
                if (GrossOrdersGridControl != null)
                {
                    GrossOrdersGridControl.SaveLayoutToXml(Config.GrossOrdersGridLayoutFilePath);
                }
            }
            catch { }
        }

        private void GrossStrategiesGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Saves the gross strategies layout to the file GrossStrategiesGridControl_OnLoaded
            // reads.
            try
            {
                if (GrossStrategiesGridControl != null)
                {
                    GrossStrategiesGridControl.SaveLayoutToXml(Config.GrossStrategyOrdersGridLayoutFilePath);
                }
            }
            catch { }
        }

        private void GrossStrategiesGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Restores the gross strategies layout if present, then clears its FilterString.
            try
            {
                if (File.Exists(Config.GrossStrategyOrdersGridLayoutFilePath) && GrossStrategiesGridControl != null)
                {
                    GrossStrategiesGridControl.RestoreLayoutFromXml(Config.GrossStrategyOrdersGridLayoutFilePath);
                }

                if (GrossStrategiesGridControl != null)
                {
                    GrossStrategiesGridControl.FilterString = String.Empty;
                }
            }
            catch { }
        }

        public void OnAppClosing()
        {
            // Writes all six layouts to the same files the Unloaded handlers use, so layouts are
            // kept even for grids still loaded at shutdown. One try wraps all six saves, so an
            // exception from one grid skips every save after it in this sequence.
            try
            {
                if (this.CashOrdersGridControl != null)
                {
                    this.CashOrdersGridControl.SaveLayoutToXml(Config.CashOrdersGridLayoutFilePath);
                }

                if (this.CashStrategiesGridControl != null)
                {
                    this.CashStrategiesGridControl.SaveLayoutToXml(Config.CashStrategyOrdersGridLayoutFilePath);
                }

                if (this.GrossOrdersGridControl != null)
                {
                    this.GrossOrdersGridControl.SaveLayoutToXml(Config.GrossOrdersGridLayoutFilePath);
                }

                if (this.GrossStrategiesGridControl != null)
                {
                    this.GrossStrategiesGridControl.SaveLayoutToXml(Config.GrossStrategyOrdersGridLayoutFilePath);
                }

                if (this.NetOrdersGridControl != null)
                {
                    this.NetOrdersGridControl.SaveLayoutToXml(Config.NetOrdersGridLayoutFilePath);
                }

                if (this.NetStrategiesGridControl != null)
                {
                    this.NetStrategiesGridControl.SaveLayoutToXml(Config.NetStrategyOrdersGridLayoutFilePath);
                }
            }
            catch
            {

            }
        }


        private void RestoreDefaultCashLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Reloads the layout the constructor captured into the cash orders grid. Unlike the
            // Loaded handlers, it does not clear FilterString afterwards, and it logs any
            // exception at debug level instead of discarding it. If the default file was never
            // written, nothing happens.
            try
            {
                if (File.Exists(Config.DefaultCashOrdersGridLayoutFilePath) && CashOrdersGridControl != null)
                {
                    CashOrdersGridControl.RestoreLayoutFromXml(Config.DefaultCashOrdersGridLayoutFilePath);
                }
            }
            catch (Exception exp)
            {
                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.System, exp.ToString());
            }
        }

        private void RestoreDefaultCashStrategyLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Same default restore for the cash strategies grid, logging failures at debug level.
            try
            {
                if (File.Exists(Config.DefaultCashStrategyOrdersGridLayoutFilePath) && CashStrategiesGridControl != null)
                {
                    CashStrategiesGridControl.RestoreLayoutFromXml(Config.DefaultCashStrategyOrdersGridLayoutFilePath);
                }
            }
            catch (Exception exp)
            {
                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.System, exp.ToString());
            }
        }


        private void RestoreDefaultNetLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Same default restore for the net orders grid.
            try
            {
                if (File.Exists(Config.DefaultNetOrdersGridLayoutFilePath) && NetOrdersGridControl != null)
                {
                    NetOrdersGridControl.RestoreLayoutFromXml(Config.DefaultNetOrdersGridLayoutFilePath);
                }
            }
            catch (Exception exp)
            {
                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.System, exp.ToString());
            }
        }

        private void RestoreDefaultNetStrategiesLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Same default restore for the net strategies grid.
            try
            {
                if (File.Exists(Config.DefaultNetStrategyOrdersGridLayoutFilePath) && NetStrategiesGridControl != null)
                {
                    NetStrategiesGridControl.RestoreLayoutFromXml(Config.DefaultNetStrategyOrdersGridLayoutFilePath);
                }
            }
            catch (Exception exp)
            {
                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.System, exp.ToString());
            }
        }

        private void RestoreDefaultGrossLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Same default restore for the gross orders grid.
            try
            {
                if (File.Exists(Config.DefaultGrossOrdersGridLayoutFilePath) && GrossOrdersGridControl != null)
                {
                    GrossOrdersGridControl.RestoreLayoutFromXml(Config.DefaultGrossOrdersGridLayoutFilePath);
                }
            }
            catch (Exception exp)
            {
                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.System, exp.ToString());
            }
        }

        private void RestoreDefaultGrossStrategiesLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Same default restore for the gross strategies grid.
            try
            {
                if (File.Exists(Config.DefaultGrossStrategyOrdersGridLayoutFilePath) && GrossStrategiesGridControl != null)
                {
                    GrossStrategiesGridControl.RestoreLayoutFromXml(Config.DefaultGrossStrategyOrdersGridLayoutFilePath);
                }
            }
            catch (Exception exp)
            {
                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.System, exp.ToString());
            }
        }

        private void TableView_OnShowingGroupFooter(object sender, ShowingGroupFooterEventArgs e)
        {
            // Suppresses the group footer when the group's row object is an OrderViewModel; any
            // other row object keeps its footer.
            if (e.Row is OrderViewModel)
            {
                e.Allow = false;
            }
        }

        /// <summary>
        /// Grids the control on custom column sort.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.Xpf.Grid.CustomColumnSortEventArgs"/> instance containing the event data.</param>
        private void GridControl_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Custom order for the nullable IsPosition column so null has a defined place. Tracing
            // the branches, ascending order is false, then null, then true. Null against true
            // gives -1, so null comes first. Null against false gives 1, so false comes first. Two
            // nulls compare equal. Two non-null values use bool.CompareTo, where false precedes
            // true. Other columns keep the default sort because Handled stays false.
            if (e.Column.FieldName == nameof(OrderViewModel.IsPosition))
            {
                bool? first = e.Value1 as bool?;
                bool? second = e.Value2 as bool?;

                if (!first.HasValue && !second.HasValue)
                {
                    e.Result = 0;
                }
                else if (!first.HasValue && second.HasValue)
                {
                    e.Result = second.Value ? -1 : 1;
                }
                else if (!second.HasValue && first.HasValue)
                {
                    e.Result = first.Value ? 1 : -1;
                }
                else
                {
                    e.Result = first.Value.CompareTo(second.Value);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Grids the control on custom summary.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CustomSummaryEventArgs"/> instance containing the event data.</param>
        private void GridControl_OnCustomSummary(object sender, CustomSummaryEventArgs e)
        {
            // Total summaries are left untouched here; only group summaries are computed by hand.
            if (!e.IsGroupSummary)
                return;

            // The view model always comes from the gross grid's DataContext, whichever grid raised
            // the event; without one the handler returns before doing any work.
            var vm = this.GrossOrdersGridControl.DataContext as OrdersViewModel;
            if (vm == null)
            {
                return;
            }

            var summ = (GridSummaryItem)e.Item;

            // Only group summaries whose Tag text is exactly SymmaryBySymbol are handled. For any
            // other tag, or none, TotalValueReady is set, which tells the grid to skip the
            // Calculate calls for that item.
            if (summ.Tag?.ToString() != "SymmaryBySymbol")
            {
                e.TotalValueReady = true;
                return;
            }

            // Each supported field follows the grid's three-stage protocol. Start resets that
            // field's accumulator. Calculate is called once per data row of the group. Finalize
            // formats the result into TotalValue and, for nested groups, passes it to the view
            // model. An unlisted field name goes to the default branch.
            switch (summ.FieldName)
            {
                case nameof(OrderViewModel.AmountDecimalValue):
                    {
                        switch (e.SummaryProcess)
                        {
                            case CustomSummaryProcess.Start:
                                // Sells and buys are summed separately; any side other than Buy
                                // counts as a sell.
                                _grossVolumeSellSum = 0;
                                _grossVolumeBuySum = 0;

                                break;

                            case CustomSummaryProcess.Calculate:
                                // Sums row.Amount, not the AmountDecimalValue the column is bound
                                // to.
                                if (e.Row is OrderViewModel row)
                                {
                                    if (row.Side == OrderSide.Buy)
                                    {
                                        _grossVolumeBuySum += row.Amount;
                                    }
                                    else
                                    {
                                        _grossVolumeSellSum += row.Amount;
                                    }
                                }
                                break;

                            case CustomSummaryProcess.Finalize:
                                // Both sums are turned into lot-quantity text by the row's symbol,
                                // so a group whose finalize row has no symbol gets no total. If
                                // the formatter returns A for sells and B for buys, the grid cell
                                // gets A&B while the view model receives A / B.
                                if (e.Row is OrderViewModel finalizeRow)
                                {

                                    if (finalizeRow.Symbol != null)
                                    {
                                        var sellVol = finalizeRow.Symbol.VolumeToLotQtyFormatString(_grossVolumeSellSum);
                                        var buyVol = finalizeRow.Symbol.VolumeToLotQtyFormatString(_grossVolumeBuySum);

                                        var totalValue = string.Join("&", sellVol, buyVol);
                                        e.TotalValue = totalValue;

                                        // A GroupLevel above zero means a nested group, so only
                                        // nested totals are stored in the view model, keyed by
                                        // symbol name and the finalize row's IsPosition flag.
                                        if (e.GroupLevel > 0)
                                        {
                                            vm.StoryGrossVolumeSum(finalizeRow.SymbolName, finalizeRow.IsPosition, string.Format("{0} / {1}", sellVol, buyVol));
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                    }

                case nameof(OrderViewModel.CurrentProfitDisplayValue):
                    {
                        switch (e.SummaryProcess)
                        {
                            case CustomSummaryProcess.Start:
                                _currentProfit = null;

                                break;

                            case CustomSummaryProcess.Calculate:
                                if (e.Row is OrderViewModel row)
                                {
                                    // Which profit is summed depends on the static
                                    // ProfitLossDisplayMode at calculation time. Null values are
                                    // skipped, and the accumulator becomes 0 on the first non-null
                                    // value because adding to a null decimal? would keep it null.
                                    // Example: profits 10, null and -4 give 6, while three nulls
                                    // leave the total null. A mode other than the two listed adds
                                    // nothing.
                                    switch (OrderViewModel.ProfitLossDisplayMode)
                                    {
                                        case ProfitLossDisplayMode.InDepositCurrency:

                                            if (!_currentProfit.HasValue && row.CurrentProfit != null)
                                            {
                                                _currentProfit = 0;
                                            }

                                            if (row.CurrentProfit != null)
                                            {
                                                _currentProfit = _currentProfit + row.CurrentProfit;
                                            }
                                            break;

                                        case ProfitLossDisplayMode.InSymbolProfitCurrency:

                                            if (!_currentProfit.HasValue && row.CurrentProfitInProfitCurrency != null)
                                            {
                                                _currentProfit = 0;
                                            }

                                            if (row.CurrentProfitInProfitCurrency != null)
                                            {
                                                _currentProfit = _currentProfit + row.CurrentProfitInProfitCurrency;
                                            }
                                            break;
                                    }
                                }
                                break;

                            case CustomSummaryProcess.Finalize:
                                if (e.Row is OrderViewModel finalizeRow)
                                {
                                    string totalValue = null;
                                    // Deposit-currency totals use the row's DepoCurrencyFormat
                                    // with invariant culture. Profit-currency totals append the
                                    // symbol's profit currency after the number, for example 6.00
                                    // EUR if the format gives two decimals. A null total, a
                                    // missing symbol in the second mode, or any other mode leaves
                                    // TotalValue null.
                                    switch (OrderViewModel.ProfitLossDisplayMode)
                                    {
                                        case ProfitLossDisplayMode.InDepositCurrency:
                                            if (_currentProfit.HasValue)
                                            {
                                                totalValue =
                                                    _currentProfit.Value.ToString(finalizeRow.DepoCurrencyFormat,
                                                        CultureInfo.InvariantCulture);
                                            }
                                            break;

                                        case ProfitLossDisplayMode.InSymbolProfitCurrency:
                                            if (_currentProfit.HasValue && finalizeRow.Symbol != null)
                                            {
                                                totalValue = String.Format("{0} {1}",
                                                    _currentProfit.Value.ToString(finalizeRow.Symbol?.ProfitCurrencyFormat,
                                                        CultureInfo.InvariantCulture),
                                                    finalizeRow.Symbol?.ProfitCurrency);
                                            }
                                            break;
                                    }
                                    e.TotalValue = totalValue;

                                    // Only nested groups whose finalize row is a position pass the
                                    // profit text to the view model; pending-order groups do not.
                                    if (e.GroupLevel > 0 && finalizeRow.IsPosition)
                                    {
                                        vm.StoryPositionGrossPlSum(finalizeRow.SymbolName, totalValue);
                                    }
                                }
                                break;
                        }
                        break;
                    }

                // Commission, rebate and swap share one pattern. Nullable row values are added
                // when present and missing values count as nothing. A group with no values
                // therefore shows zero in deposit-currency format rather than an empty cell.
                // Example: commissions -1.5, null and -2 give -3.5.
                case nameof(OrderViewModel.Commission):
                    {
                        switch (e.SummaryProcess)
                        {
                            case CustomSummaryProcess.Start:
                                _comission = 0;
                                break;

                            case CustomSummaryProcess.Calculate:
                                if (e.Row is OrderViewModel calculateRow && calculateRow.Commission != null)
                                {
                                    _comission += calculateRow.Commission.Value;
                                }
                                break;

                            case CustomSummaryProcess.Finalize:
                                // Without a row object there is no format to take, so TotalValue
                                // is not set for this group.
                                var finalizeRow = e.Row as OrderViewModel;
                                if (finalizeRow == null)
                                {
                                    break;
                                }

                                var totalValue = _comission.ToString(finalizeRow.DepoCurrencyFormat, CultureInfo.InvariantCulture);
                                e.TotalValue = totalValue;

                                if (e.GroupLevel > 0 && finalizeRow.IsPosition)
                                {
                                    vm.StoryPositionCommissionSum(finalizeRow.SymbolName, totalValue);
                                }
                                break;
                        }
                        break;
                    }

                // Same accumulation as commission, for the Rebate field; its nested position total
                // goes to StoryPositionRebateSum.
                case nameof(OrderViewModel.Rebate):
                    {
                        switch (e.SummaryProcess)
                        {
                            case CustomSummaryProcess.Start:
                                _rebate = 0;
                                break;

                            case CustomSummaryProcess.Calculate:
                                if (e.Row is OrderViewModel calculateRow && calculateRow.Rebate != null)
                                {
                                    _rebate += calculateRow.Rebate.Value;
                                }
                                break;

                            case CustomSummaryProcess.Finalize:
                                var finalizeRow = e.Row as OrderViewModel;
                                if (finalizeRow == null)
                                {
                                    break;
                                }

                                var totalValue = _rebate.ToString(finalizeRow.DepoCurrencyFormat, CultureInfo.InvariantCulture);
                                e.TotalValue = totalValue;

                                if (e.GroupLevel > 0 && finalizeRow.IsPosition)
                                {
                                    vm.StoryPositionRebateSum(finalizeRow.SymbolName, totalValue);
                                }
                                break;
                        }
                        break;
                    }

                // Same accumulation for Swap; its nested position total goes to
                // StoryPositionSwapSum.
                case nameof(OrderViewModel.Swap):
                    {
                        switch (e.SummaryProcess)
                        {
                            case CustomSummaryProcess.Start:
                                _swap = 0;
                                break;

                            case CustomSummaryProcess.Calculate:
                                if (e.Row is OrderViewModel calculateRow && calculateRow.Swap != null)
                                {
                                    _swap += calculateRow.Swap.Value;
                                }
                                break;

                            case CustomSummaryProcess.Finalize:
                                var finalizeRow = e.Row as OrderViewModel;
                                if (finalizeRow == null)
                                {
                                    break;
                                }

                                var totalValue = _swap.ToString(finalizeRow.DepoCurrencyFormat, CultureInfo.InvariantCulture);
                                e.TotalValue = totalValue;

                                if (e.GroupLevel > 0 && finalizeRow.IsPosition)
                                {
                                    vm.StoryPositionSwapSum(finalizeRow.SymbolName, totalValue);
                                }
                                break;
                        }
                        break;
                    }

                // NetPL is added for every OrderViewModel row with no null check; the total is
                // then formatted in deposit currency like commission.
                case nameof(OrderViewModel.NetPL):
                    {
                        switch (e.SummaryProcess)
                        {
                            case CustomSummaryProcess.Start:
                                _netPL = 0;
                                break;

                            case CustomSummaryProcess.Calculate:
                                if (e.Row is OrderViewModel calculateRow)
                                {
                                    _netPL += calculateRow.NetPL;

                                }
                                break;

                            case CustomSummaryProcess.Finalize:
                                if (e.Row is OrderViewModel finalizeRow)
                                {
                                    var totalValue = _netPL.ToString(finalizeRow.DepoCurrencyFormat, CultureInfo.InvariantCulture);
                                    e.TotalValue = totalValue;

                                    if (e.GroupLevel > 0 && finalizeRow.IsPosition)
                                    {
                                        vm.StoryPositionNetPlSum(finalizeRow.SymbolName, totalValue);
                                    }
                                }
                                break;
                        }
                        break;
                    }

                default:
                    // Any other field that carries the tag is marked ready with no value computed.
                    e.TotalValueReady = true;
                    break;
            }

        }

        /// <summary>
        /// Grids the control on group row expanded event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.Xpf.Grid.RowAllowEventArgs"/> instance containing the event data.</param>
        private void GridControl_OnGroupRowExpanding(object sender, RowAllowEventArgs e)
        {
            // Blocks expanding a group row that has no row object behind it.
            if (e.Row == null)
                e.Allow = false;
        }

        private void GridControl_GroupRowCollapsing(object sender, RowAllowEventArgs e)
        {
        }


        /// <summary>
        /// Expand first level group of grid
        /// </summary>
        /// <param name="grid"></param>
        private void ExpandFirstLevelGroup(GridControl grid)
        {
            // Walks the currently visible rows and acts only on top-level group rows. A collapsed
            // group with a non-null group value is expanded, and an expanded group whose value is
            // null is collapsed. The calls are queued on the dispatcher rather than run inside the
            // loop, because expanding a group adds visible rows and would shift the visible
            // indices still being walked. Exceptions are swallowed.
            try
            {
                for (var visibleIndex = 0; visibleIndex < grid.VisibleRowCount; visibleIndex++)
                {
                    var rowHandle = grid.GetRowHandleByVisibleIndex(visibleIndex);
                    if (grid.GetRowLevelByRowHandle(rowHandle) == 0 && grid.IsGroupRowHandle(rowHandle))
                    {
                        if (!grid.IsGroupRowExpanded(rowHandle) && grid.GetGroupRowValue(rowHandle) != null)
                        {
                            // rowHandle is declared inside the loop body, so each queued action
                            // captures its own handle rather than the last one.
                            Dispatcher.BeginInvoke((Action)(() =>
                            {
                                grid.ExpandGroupRow(rowHandle);
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        else if (grid.IsGroupRowExpanded(rowHandle) && grid.GetGroupRowValue(rowHandle) == null)
                        {
                            Dispatcher.BeginInvoke((Action)(() =>
                            {

                                grid.CollapseGroupRow(rowHandle);
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Grids the control on end grouping.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void GridControl_EndGrouping(object sender, RoutedEventArgs e)
        {
            // Re-applies the first-level expansion rule after grouping changes; sorting and filter
            // changes do the same, since each can rebuild the group rows.
            var currentGridControl = sender as GridControl;
            if (currentGridControl != null)
            {
                ExpandFirstLevelGroup(currentGridControl);
            }

        }

        /// <summary>
        /// Grids the control on end sorting.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void GridControl_EndSorting(object sender, RoutedEventArgs e)
        {
            // Sorting can reorder and rebuild group rows, so the expansion rule runs again.
            var currentGridControl = sender as GridControl;
            if (currentGridControl != null)
            {
                ExpandFirstLevelGroup(currentGridControl);
            }
        }

        /// <summary>
        /// Grids the control on filter change.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void GridControl_FilterChanged(object sender, RoutedEventArgs e)
        {
            // A filter change can add or remove groups, so the expansion rule runs again.
            var currentGridControl = sender as GridControl;
            if (currentGridControl != null)
            {
                ExpandFirstLevelGroup(currentGridControl);
            }
        }


        /// <summary>
        /// Grids the control on custom row filter.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.Xpf.Grid.RowFilterEventArgs"/> instance containing the event data.</param>
        private void GridControl_OnCustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // Only rows the filter would hide are examined. If the grid returns no row object for
            // the list index, the row is forced visible and Handled tells the grid to use that
            // decision. Rows it can resolve keep the normal filter result.
            if (!e.Visible)
            {
                var currentGridControl = sender as GridControl;
                if (currentGridControl == null)
                {
                    return;
                }

                if (currentGridControl.GetRowByListIndex(e.ListSourceRowIndex) == null)
                {
                    e.Visible = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Grids the control on custom column display text.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs"/> instance containing the event data.</param>
        private void CashOrdersGridControl_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Replaces the grid's text with strings the view model already formats, so dates,
            // prices, commission, locked volume, expiry and slippage show exactly the view model's
            // text. The three decimal amount columns use decimal.ToString, which follows the
            // current culture. Unlisted fields keep the grid's own text. The cash report copy uses
            // this method as its display callback, so printed cells match.
            if (e.Column.FieldName == nameof(OrderViewModel.Created))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CreatedAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Modified))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.ModifiedAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.PriceFieldValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.PriceAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.StopLimitOrderLimitPrice))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.StopLimitOrderLimitPriceAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.CashAccCommission))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CashAccCommissionAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.LockedVolume))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.LockedVolumeAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Expired))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.ExpirationAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Slippage))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.SlippageAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.AmountDecimalValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.AmountDecimalValue.ToString();
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.MaxVisibleVolumeDecimalValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.MaxVisibleVolumeDecimalValue.ToString();
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.VolumeYDecimalValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.VolumeYDecimalValue.ToString();
                }
            }
        }

        /// <summary>
        /// Grosses the orders grid control on custom column display text.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs"/> instance containing the event data.</param>
        private void GrossOrdersGridControl_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Same mapping as the cash handler for the gross grid, adding profit, costs, stop
            // levels, margin and current price. It is the display callback for the gross positions
            // and pendings report grids, so printed cells match the screen.
            if (e.Column.FieldName == nameof(OrderViewModel.Created))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CreatedAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Modified))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.ModifiedAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.PriceFieldValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.PriceAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.StopLimitOrderLimitPrice))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.StopLimitOrderLimitPriceAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.VolumeInProfitCurrency))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.VolumeInProfitCurrencyAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.StopLoss))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.StopLossAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.TakeProfit))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.TakeProfitAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.CurrentPrice))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CurrentPriceAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.CurrentProfitDisplayValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CurrentProfitAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Commission))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CommissionAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Rebate))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.RebateAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Swap))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.SwapAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.NetPL))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.NetPLAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.UsedMargin))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.UsedMarginAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Expired))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.ExpirationAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Slippage))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.SlippageAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.AmountDecimalValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.AmountDecimalValue.ToString();
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.MaxVisibleVolumeDecimalValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.MaxVisibleVolumeDecimalValue.ToString();
                }
            }
        }

        /// <summary>
        /// Nets the orders grid control on custom column display text.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs"/> instance containing the event data.</param>
        private void NetOrdersGridControl_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The net grid mixes position nodes and pending orders, so several columns pick their
            // text by row kind. A NetPositionViewModel position shows a pair joined by a spaced
            // slash, and a pending OrderViewModel shows its single value. If a row passes both
            // tests, the pending text assigned second wins. Rows that are neither keep the grid's
            // default text.
            if (e.Column.FieldName == nameof(OrderViewModel.OrderId))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.OrderIdAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Created))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CreatedAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Modified))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.ModifiedAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.AmountDecimalValue))
            {
                // Amount and price pairs list the sell value first, then the buy value, for
                // example S  /  B.
                var nodePos = e.Row as NetPositionViewModel;
                if (nodePos != null && nodePos.IsPosition)
                {
                    e.DisplayText = nodePos.SellAmountAsString + "  /  " + nodePos.BuyAmountAsString;
                }
                var row = e.Row as OrderViewModel;
                if (row != null && row.IsPending)
                {
                    e.DisplayText = row.AmountDecimalValue.ToString();
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.PriceFieldValue))
            {
                var nodePos = e.Row as NetPositionViewModel;
                if (nodePos != null && nodePos.IsPosition)
                {
                    e.DisplayText = nodePos.SellPriceAsString + "  /  " + nodePos.BuyPriceAsString;
                }
                var row = e.Row as OrderViewModel;
                if (row != null && row.IsPending)
                {
                    e.DisplayText = row.PriceAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.StopLimitOrderLimitPrice))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.StopLimitOrderLimitPriceAsString;
                }

            }
            else if (e.Column.FieldName == nameof(OrderViewModel.VolumeInProfitCurrency))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.VolumeInProfitCurrencyAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.CurrentPrice))
            {
                // Current price lists the buy value first and the sell value second, the reverse
                // of the amount and price pairs.
                var nodePos = e.Row as NetPositionViewModel;
                if (nodePos != null && nodePos.IsPosition)
                {
                    e.DisplayText = nodePos.BuyCurrentPriceAsString + "  /  " + nodePos.SellCurrentPriceAsString;
                }
                var row = e.Row as OrderViewModel;
                if (row != null && row.IsPending)
                {
                    e.DisplayText = row.CurrentPriceAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.CurrentProfitDisplayValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CurrentProfitAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Commission))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.CommissionAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Swap))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.SwapAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.NetPL))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.NetPLAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.UsedMargin))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.UsedMarginAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Expired))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.ExpirationAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.Slippage))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.SlippageAsString;
                }
            }
            else if (e.Column.FieldName == nameof(OrderViewModel.MaxVisibleVolumeDecimalValue))
            {
                var row = e.Row as OrderViewModel;
                if (row != null)
                {
                    e.DisplayText = row.MaxVisibleVolumeDecimalValue.ToString();
                }
            }
        }

        /// <summary>
        /// Gets the printable control link.
        /// </summary>
        /// <param name="accountType">Type of the account.</param>
        /// <returns>Printable Control Link.</returns>
        public PrintableControlLink GetPrintableControlLink(AccountingType accountType)
        {
            // Cash prints its table view with the cash header template and Net prints the net
            // view. Every other accounting type, Gross included, prints the gross view with no
            // header template. These links print the live views, whereas
            // GetOrdersReportEnvironments builds copies.
            switch (accountType)
            {
                case AccountingType.Cash:
                    return new PrintableControlLink(this.CashOrdersGridTableView) { ReportHeaderTemplate = (DataTemplate)Resources["CashReportHeaderTemplate"] };
                case AccountingType.Net:
                    return new PrintableControlLink(this.NetOrdersGridTableView);
                default:
                    return new PrintableControlLink(this.GrossOrdersGridTableView);
            }
        }

        private List<string> GetExcludedColumnsForGrossTradePositions()
        {
            // Columns left out of the gross positions report: grouping and currency columns plus
            // pending-only columns such as max visible volume, limit price and expiration. Entries
            // are matched against GridColumn.Name, not FieldName.
            var excludedColumns = new List<string>
                                      {
                                          grossColGrouping.Name,
                                          grossMarginCurrency.Name,
                                          grossProfitCurrency.Name,
                                          grossColMaxVisibleVolume.Name,
                                          grossColLimitPrice.Name,
                                          grossColExpiration.Name
                                      };

            return excludedColumns;
        }

        private List<string> GetExcludedColumnsForGrossPendings()
        {
            // The gross pending-orders report drops the grouping and currency columns and every
            // profit and cost column: gross P/L, commission, rebate, swap and net P/L.
            var excludedColumns = new List<string>
                                      {
                                          grossColGrouping.Name,
                                          grossMarginCurrency.Name,
                                          grossProfitCurrency.Name,
                                          grossColGrossPL.Name,
                                          grossColCommission.Name,
                                          grossColRebate.Name,
                                          grossColSwap.Name,
                                          grossColNetPL.Name
                                      };

            return excludedColumns;
        }

        private List<string> GetExcludedColumnsForNetTradePositions()
        {
            // The net positions report also drops the open time column, alongside grouping,
            // currency and pending-only columns.
            var excludedColumns = new List<string>
                                      {
                                          netColGrouping.Name,
                                          netMarginCurrency.Name,
                                          netProfitCurrency.Name,
                                          netColOpenTime.Name,
                                          netColMaxVisibleVolume.Name,
                                          netColLimitPrice.Name,
                                          netColExpiration.Name
                                      };

            return excludedColumns;
        }

        private List<string> GetExcludedColumnsForNetPendings()
        {
            // The net pendings report drops grouping, currency and profit columns; this list has
            // no rebate entry.
            var excludedColumns = new List<string>
                                      {
                                          netColGrouping.Name,
                                          netMarginCurrency.Name,
                                          netProfitCurrency.Name,
                                          netColGrossPL.Name,
                                          netColCommission.Name,
                                          netColSwap.Name,
                                          netColNetPL.Name
                                      };

            return excludedColumns;
        }

        /// <summary>
        /// Gets the orders report environment.
        /// </summary>
        /// <param name="accountType">Type of the account.</param>
        /// <param name="exportTo">The export to.</param>
        /// <returns></returns>
        public List<GridControlReportEnvironment> GetOrdersReportEnvironments(AccountingType accountType, ExportTo exportTo)
        {
            // Returns the grids to print or export, in order. Gross and Net each add three
            // entries: positions with a header, the one-row account summary with no header, then
            // pending orders with header and footer. Cash adds one entry. Any other accounting
            // type yields an empty list.
            var environments = new List<GridControlReportEnvironment>();

            switch (accountType)
            {
                case AccountingType.Gross:
                    {
                        var excludedColumnsForGrossTradePositions = GetExcludedColumnsForGrossTradePositions();
                        var excludedColumnsForGrossPendings = GetExcludedColumnsForGrossPendings();

                        // Rows are read from the live grid before it is copied. The report
                        // therefore holds only the positions and pending orders visible there, in
                        // visible order, and filtered-out rows are left out.
                        var grossTradePositions = GetSourceForGrossTradePositions(this.GrossOrdersGridControl);
                        var grossPendings = GetSourceForGrossTradePendings(this.GrossOrdersGridControl);

                        GridControl grossTradePositionsGrid;
                        GridControl grossTradePositionsSummaryGrid;

                        GridControl grossPendingsGrid;
                        GridControl grossPendingsSummaryGrid;

                        // PDF and other exports use different copy routines. The PDF one lets
                        // columns auto-fit the page and widens some money columns, while the other
                        // keeps fixed best-fit widths. Each call copies the live grid once per
                        // exclusion list and restores the live grid's saved layout before
                        // returning.
                        if (exportTo == ExportTo.Pdf)
                        {
                            this.CopyGridWithSummaryForPdfReport(this.GrossOrdersGridControl, excludedColumnsForGrossTradePositions, grossTradePositions, out grossTradePositionsGrid, out grossTradePositionsSummaryGrid);
                            this.CopyGridWithSummaryForPdfReport(this.GrossOrdersGridControl, excludedColumnsForGrossPendings, grossPendings, out grossPendingsGrid, out grossPendingsSummaryGrid);
                        }
                        else
                        {
                            this.CopyGridWithSummaryForReport(this.GrossOrdersGridControl, excludedColumnsForGrossTradePositions, grossTradePositions, out grossTradePositionsGrid, out grossTradePositionsSummaryGrid);
                            this.CopyGridWithSummaryForReport(this.GrossOrdersGridControl, excludedColumnsForGrossPendings, grossPendings, out grossPendingsGrid, out grossPendingsSummaryGrid);
                        }

                        var grossPositionReportGroupRowTemplate = (DataTemplate)Resources["GrossReportPositionsPrintGroupRowTemplate"];
                        // The copies are new GridControls built in code, so they get this
                        // control's DataContext explicitly, and their group rows print with the
                        // gross report templates from the resources.
                        grossTradePositionsGrid.DataContext = this.DataContext;
                        grossTradePositionsGrid.View.PrintGroupRowTemplate = grossPositionReportGroupRowTemplate;

                        var grossPendingsReportGroupRowTemplate = (DataTemplate)Resources["GrossReportPendingsPrintGroupRowTemplate"];
                        grossPendingsGrid.DataContext = this.DataContext;
                        grossPendingsGrid.View.PrintGroupRowTemplate = grossPendingsReportGroupRowTemplate;

                        // The positions entry carries the gross display callback and header; the
                        // summary entry that follows has neither.
                        environments.Add(new GridControlReportEnvironment
                        {
                            Grid = grossTradePositionsGrid,
                            CustomColumnDisplayCallback = this.GrossOrdersGridControl_OnCustomColumnDisplayText,
                            ReportHeaderTemplate = (DataTemplate)Resources["GrossReportPositionsHeaderTemplate"]
                        });

                        environments.Add(new GridControlReportEnvironment
                        {
                            Grid = grossTradePositionsSummaryGrid
                        });

                        environments.Add(new GridControlReportEnvironment
                        {
                            Grid = grossPendingsGrid,
                            CustomColumnDisplayCallback = this.GrossOrdersGridControl_OnCustomColumnDisplayText,
                            ReportHeaderTemplate = (DataTemplate)Resources["GrossReportOrdersHeaderTemplate"],
                            ReportFooterTemplate = (DataTemplate)Resources["GrossReportOrdersFooterTemplate"]
                        });
                    }

                    break;
                case AccountingType.Net:
                    {
                        var excludedColumnsForNetTradePositions = GetExcludedColumnsForNetTradePositions();
                        var excludedColumnsForNetPendings = GetExcludedColumnsForNetPendings();

                        // The net grid is split with the same visible-row helpers as the gross
                        // grid, by IsPosition and IsPending.
                        var netTradePositions = GetSourceForGrossTradePositions(this.NetOrdersGridControl);
                        var netPendings = GetSourceForGrossTradePendings(this.NetOrdersGridControl);

                        GridControl netTradePositionsGrid;
                        GridControl netTradePositionsSummaryGrid;

                        GridControl netPendingsGrid;
                        GridControl netPendingsSummaryGrid;

                        if (exportTo == ExportTo.Pdf)
                        {
                            this.CopyGridWithSummaryForPdfReport(this.NetOrdersGridControl, excludedColumnsForNetTradePositions, netTradePositions, out netTradePositionsGrid, out netTradePositionsSummaryGrid);
                            this.CopyGridWithSummaryForPdfReport(this.NetOrdersGridControl, excludedColumnsForNetPendings, netPendings, out netPendingsGrid, out netPendingsSummaryGrid);
                        }
                        else
                        {
                            this.CopyGridWithSummaryForReport(this.NetOrdersGridControl, excludedColumnsForNetTradePositions, netTradePositions, out netTradePositionsGrid, out netTradePositionsSummaryGrid);
                            this.CopyGridWithSummaryForReport(this.NetOrdersGridControl, excludedColumnsForNetPendings, netPendings, out netPendingsGrid, out netPendingsSummaryGrid);
                        }

                        environments.Add(new GridControlReportEnvironment
                        {
                            Grid = netTradePositionsGrid,
                            CustomColumnDisplayCallback = this.NetOrdersGridControl_OnCustomColumnDisplayText,
                            ReportHeaderTemplate = (DataTemplate)Resources["GrossReportPositionsHeaderTemplate"]
                        });

                        environments.Add(new GridControlReportEnvironment
                        {
                            Grid = netTradePositionsSummaryGrid
                        });

                        environments.Add(new GridControlReportEnvironment
                        {
                            Grid = netPendingsGrid,
                            CustomColumnDisplayCallback = this.NetOrdersGridControl_OnCustomColumnDisplayText,
                            ReportHeaderTemplate = (DataTemplate)Resources["GrossReportOrdersHeaderTemplate"],
                            ReportFooterTemplate = (DataTemplate)Resources["GrossReportOrdersFooterTemplate"]
                        });
                    }

                    break;

                case AccountingType.Cash:
                    // Cash delegates to GetCashOrdersReportEnvironment, which builds no summary or
                    // pendings grid.
                    environments.Add(this.GetCashOrdersReportEnvironment(accountType, exportTo));
                    break;

            }

            return environments;
        }

        /// <summary>
        /// Copies the name of the get grid and the columns by.
        /// </summary>
        public void CopyGridWithSummaryForReport(GridControl inputGrid, List<string> excludedColumns, ObservableCollection<OrderViewModel> outputSource, out GridControl outputGrid, out GridControl summGrid)
        {
            // The live grid's layout is first saved to a uniquely named temp file. That file gives
            // the copies the live grid's grouping, sorting and column settings, and later puts the
            // live grid back. Between those points the live grid's widths are changed, so it
            // briefly shows best-fitted columns.
            var tempLayoutFile = Path.GetTempPath() + Guid.NewGuid() + ".xml";

            //Saving Layout
            inputGrid.SaveLayoutToXml(tempLayoutFile);
            ((TableView)inputGrid.View).PrintAutoWidth = false;
            ((TableView)inputGrid.View).BestFitColumns();

            // Each visible column is best-fitted and its actual width written back as a fixed
            // Width, so the widths carried into the report are concrete values.
            for (int i = 0; i < inputGrid.Columns.Count; i++)
            {
                if (inputGrid.Columns[i].Visible)
                {
                    ((TableView)inputGrid.View).BestFitColumn(inputGrid.Columns[i]);
                    inputGrid.Columns[i].Width = inputGrid.Columns[i].ActualWidth;
                }
            }

            outputGrid = new GridControl();
            summGrid = new GridControl();

            // The rows grid gets every visible column not in the exclusion list. The summary grid
            // gets the same set minus grouped columns, with a borderless print style, so its cells
            // line up under the data columns.
            foreach (var column in inputGrid.Columns)
            {
                if (column.Visible && !excludedColumns.Contains(column.Name))
                {
                    outputGrid.Columns.Add(column.Copy());
                    if (!column.IsGrouped)
                    {
                        var gColumn = column.Copy();
                        gColumn.PrintCellStyle = (Style)Resources["BorderLessColumnPrintStyle"];
                        summGrid.Columns.Add(gColumn);
                    }
                }
            }

            // Report rows come from the caller's collection. The summary grid always gets the
            // single account-state row, or null when the grid has no OrdersViewModel.
            outputGrid.ItemsSource = outputSource;
            summGrid.ItemsSource = GetSourceForGrossTradePositionSummary(inputGrid);
            ((TableView)outputGrid.View).PrintAutoWidth = false;
            ((TableView)summGrid.View).PrintAutoWidth = false;
            ((TableView)summGrid.View).ShowColumnHeaders = false;

            // Restoring the saved layout applies the live grid's grouping and sort to the copies.
            // The fitted widths are copied only afterwards, so the restore cannot reset them.
            outputGrid.RestoreLayoutFromXml(tempLayoutFile);
            summGrid.RestoreLayoutFromXml(tempLayoutFile);
            inputGrid.CopyColumnWidthToGrid(outputGrid);
            inputGrid.CopyColumnWidthToGrid(summGrid);

            // Returns the live grid to its layout from before the best-fit. The temp file is then
            // deleted; a failed delete is ignored and leaves the file in the temp folder.
            inputGrid.RestoreLayoutFromXml(tempLayoutFile);
            try
            {
                File.Delete(tempLayoutFile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the source for report.
        /// </summary>
        /// <param name="inputGrid">The input grid.</param>
        /// <returns>ObservableCollection of OrderViewModel for report.</returns>
        private static ObservableCollection<OrderViewModel> GetSourceForGrossTradePositions(GridControl inputGrid)
        {
            // Collects the OrderViewModel objects of visible rows that are positions. Rows
            // excluded by the filter or hidden in collapsed groups have no visible index, so they
            // are not collected. The Contains check keeps each object once even if more than one
            // visible handle resolves to it.
            var source = new ObservableCollection<OrderViewModel>();

            for (int i = 0; i < inputGrid.VisibleRowCount; i++)
            {
                var rowDataHandler = inputGrid.GetRowHandleByVisibleIndex(i);
                var row = inputGrid.GetRow(rowDataHandler) as OrderViewModel;

                if (row != null && row.IsPosition && !source.Contains(row))
                {
                    source.Add(row);
                }
            }

            return source;
        }

        /// <summary>
        /// Gets the source for report.
        /// </summary>
        /// <param name="inputGrid">The input grid.</param>
        /// <returns>ObservableCollection of OrderViewModel for report.</returns>
        private static ObservableCollection<OrderViewModel> GetSourceForGrossTradePendings(GridControl inputGrid)
        {
            // Same walk as the positions helper, keeping rows with IsPending instead. A row with
            // both flags set would appear in both reports.
            var source = new ObservableCollection<OrderViewModel>();

            for (int i = 0; i < inputGrid.VisibleRowCount; i++)
            {
                var rowDataHandler = inputGrid.GetRowHandleByVisibleIndex(i);
                var row = inputGrid.GetRow(rowDataHandler) as OrderViewModel;

                if (row != null && row.IsPending && !source.Contains(row))
                {
                    source.Add(row);
                }
            }

            return source;
        }

        /// <summary>
        /// The get source for report.
        /// </summary>
        /// <param name="inputGrid">
        /// The input grid.
        /// </param>
        /// <returns>
        /// The <see cref="ObservableCollection"/>.
        /// </returns>
        private static ObservableCollection<Summ> GetSourceForGrossTradePositionSummary(GridControl inputGrid)
        {
            ObservableCollection<Summ> source = null;

            // Builds the one-row source for the summary grids from the view model's AccountState
            // strings. With no OrdersViewModel as DataContext it returns null, and the summary
            // grid shows no rows.
            var vm = inputGrid.DataContext as OrdersViewModel;
            if (vm != null)
            {
                source = new ObservableCollection<Summ>
                                 {
                                     new Summ()
                                         {
                                             CurrentProfitDisplayValue = vm.AccountState.CurrentProfitAsString,
                                             Commission = vm.AccountState.CommissionAsString,
                                             Rebate = vm.AccountState.RebateAsString,
                                             Swap = vm.AccountState.SwapAsString,
                                             NetPL = vm.AccountState.NetPLAsString,
                                         }

                                 };
            }
            return source;
        }

        /// <summary>
        /// Field names of the gross money columns that MakeSomeColumnsWiderIfExportGrossToPdf
        /// widens for PDF export.
        /// </summary>
        private static List<string> GrossColumnsToWide = new List<string> { "CurrentProfitDisplayValue", "Commission", "Swap", "NetPL" };

        /// <summary>
        /// Width, in WPF device-independent units, given to those columns before they are copied.
        /// </summary>
        private static int PdfReportNegativeValueColumnWidth = 150;

        /// <summary>
        /// Copies the name of the get grid and the columns by.
        /// </summary>
        public void CopyGridWithSummaryForPdfReport(GridControl inputGrid, List<string> excludedColumns, ObservableCollection<OrderViewModel> outputSource, out GridControl outputGrid, out GridControl summGrid)
        {
            ((TableView)inputGrid.View).PrintAutoWidth = true;

            // Same save, fit, copy and restore sequence as CopyGridWithSummaryForReport, with
            // three differences. Print auto width is on, so columns scale to the page. Selected
            // gross money columns are widened first. Both copies use the wrapping cell style, so
            // long values wrap instead of being cut off.
            var tempLayoutFile = Path.GetTempPath() + Guid.NewGuid() + ".xml";

            //Saving Layout
            inputGrid.SaveLayoutToXml(tempLayoutFile);

            for (int i = 0; i < inputGrid.Columns.Count; i++)
            {
                if (inputGrid.Columns[i].Visible)
                {
                    ((TableView)inputGrid.View).BestFitColumn(inputGrid.Columns[i]);
                    inputGrid.Columns[i].Width = inputGrid.Columns[i].ActualWidth;
                }
            }

            // Runs after the best-fit loop so the fixed width replaces the fitted one for those
            // columns; only the gross grid is affected.
            MakeSomeColumnsWiderIfExportGrossToPdf(inputGrid);

            outputGrid = new GridControl();
            summGrid = new GridControl();
           
            foreach (var column in inputGrid.Columns)
            {
                if (column.Visible && !excludedColumns.Contains(column.Name))
                {
                    var gColumn = column.Copy();
                    gColumn.Style = (Style)this.Resources["GridColumnWrapCellStyle"];
                    outputGrid.Columns.Add(gColumn);

                    if (!column.IsGrouped)
                    {
                        var sColumn = column.Copy();
                        sColumn.Style = (Style)Resources["GridColumnWrapCellStyle"];
                        sColumn.PrintCellStyle = (Style)Resources["BorderLessColumnPrintStyle"];
                        summGrid.Columns.Add(sColumn);
                    }
                }
            }

            outputGrid.ItemsSource = outputSource;
            summGrid.ItemsSource = GetSourceForGrossTradePositionSummary(inputGrid);
            ((TableView)outputGrid.View).PrintColumnHeaderStyle = (Style)Resources["printColumnHeaderStyle"];
            ((TableView)outputGrid.View).PrintAutoWidth = true;
            ((TableView)summGrid.View).PrintAutoWidth = true;
            ((TableView)summGrid.View).ShowColumnHeaders = false;


            outputGrid.RestoreLayoutFromXml(tempLayoutFile);
            summGrid.RestoreLayoutFromXml(tempLayoutFile);

            // Widths are set after the layout restore, which would otherwise overwrite them. Each
            // copy takes the live column's actual width plus the margin, matched by Name. Example:
            // a live column 120 wide becomes 135 in the copy.
            foreach (var column in outputGrid.Columns)
            {
                var terminalCol = inputGrid.Columns.FirstOrDefault(c => c.Name == column.Name);

                if (terminalCol != null)
                {
                    column.Width = terminalCol.ActualWidth + 15; // coefficient 15 for centering
                }
            }

            foreach (var column in summGrid.Columns)
            {
                var terminalCol = inputGrid.Columns.FirstOrDefault(c => c.Name == column.Name);

                if (terminalCol != null)
                {
                    column.Width = terminalCol.ActualWidth + 15; // coefficient 15 for centering
                }
            }

            // Returns the live grid to its saved layout, undoing the fitted and widened widths.
            inputGrid.RestoreLayoutFromXml(tempLayoutFile);

            try
            {
                File.Delete(tempLayoutFile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Make some columns wider if export gross orders to pdf
        /// (if columns is outside of the print document -> they wont display)
        /// </summary>
        /// <param name="inputGrid"></param>
        private void MakeSomeColumnsWiderIfExportGrossToPdf(GridControl inputGrid)
        {
            // Applies only when the grid passed in is the gross orders grid; the net grid keeps
            // its fitted widths. Listed columns that are hidden keep their width.
            if (inputGrid == this.GrossOrdersGridControl)
            {
                foreach (var columnToWide in GrossColumnsToWide)
                {
                    if (inputGrid.Columns.GetColumnByFieldName(columnToWide).Visible)
                    {
                        inputGrid.Columns.GetColumnByFieldName(columnToWide).Width =
                            PdfReportNegativeValueColumnWidth;
                    }
                }
            }
        }

        /// <summary>
        /// The get cash orders report environment.
        /// </summary>
        /// <param name="accountType">The account type.</param>
        /// <param name="exportTo">The export to.</param>
        /// <returns>
        /// GridControlReportEnvironment.
        /// </returns>
        public GridControlReportEnvironment GetCashOrdersReportEnvironment(AccountingType accountType, ExportTo exportTo)
        {
            // For PDF, the live cash grid itself goes to the report with auto width switched on.
            // The printout follows its current rows and columns, and no display callback is set.
            // Other exports get a fixed-width copy built below.
            GridControl cashGrid = this.CashOrdersGridControl;

            if (exportTo == ExportTo.Pdf)
            {
                ((TableView)cashGrid.View).PrintAutoWidth = true;

                return new GridControlReportEnvironment()
                {
                    Grid = cashGrid,
                    ReportHeaderTemplate = (DataTemplate)Resources["CashReportHeaderTemplate"]
                };
            }

            // Same temp layout round trip as the gross and net copies. Here every visible column
            // is copied, with no exclusion list and no summary grid.
            var tempLayoutFile = Path.GetTempPath() + Guid.NewGuid() + ".xml";

            //Saving Layout
            this.CashOrdersGridControl.SaveLayoutToXml(tempLayoutFile);
            ((TableView)cashGrid.View).PrintAutoWidth = false;
            // Fits the live cash grid's columns before they are copied; the saved layout puts the
            // grid back at the end.
            cashGrid.BestFitEachColumn();
            var cashGridReport = new GridControl();
            foreach (var column in cashGrid.Columns)
            {
                if (column.Visible)
                {
                    var gColumn = column.Copy();
                    gColumn.Style = (Style)this.Resources["GridColumnWrapCellStyle"];
                    cashGridReport.Columns.Add(gColumn);
                }
            }

            // The copy's rows come from the cash grid's GetSource extension, not from the
            // visible-row walk used for gross and net.
            cashGridReport.ItemsSource = cashGrid.GetSource<OrderViewModel>();
            ((TableView)cashGridReport.View).PrintAutoWidth = false;
            cashGridReport.RestoreLayoutFromXml(tempLayoutFile);

            // Each copied column, matched by Name, gets the live column's actual width plus the
            // same 15-unit margin as the other exports.
            foreach (var column in cashGridReport.Columns)
            {
                var terminalCol = cashGrid.Columns.FirstOrDefault(c => c.Name == column.Name);

                if (terminalCol != null)
                {
                    column.Width = terminalCol.ActualWidth + 15; // coefficient 15 for centering
                }
            }

            this.CashOrdersGridControl.RestoreLayoutFromXml(tempLayoutFile);
            try
            {
                File.Delete(tempLayoutFile);
            }
            catch
            {
            }

            // The copy uses the cash display handler, so dates, prices and volumes print as the
            // grid shows them.
            return new GridControlReportEnvironment()
            {
                Grid = cashGridReport,
                ReportHeaderTemplate = (DataTemplate)Resources["CashReportHeaderTemplate"],
                CustomColumnDisplayCallback = this.CashOrdersGridControl_OnCustomColumnDisplayText,
            };
        }

        /// <summary>
        /// Drag start state: the pointer position and the row under it at the last left press. Only
        /// a press that lands on a row fills the view model.
        /// </summary>
        private Point? _initialDragPos;
        private OrderViewModel _initialDragViewModel;

        private void OrdersGridControl_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Entering the grid forgets any earlier press, so a press that began elsewhere and is
            // dragged in cannot start a drag.
            _initialDragPos = null;
            _initialDragViewModel = null;
        }
        private void OrdersGridControl_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The position is recorded for any left press. The row is kept only when the event
            // source is the TableView and the hit test lands in a row. Every other press,
            // including ones on headers, clears the row so the move handler does not start a drag.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var grid = sender as GridControl;
                var view = e.Source as TableView;

                _initialDragPos = e.GetPosition(grid);

                if (grid != null && view != null)
                {
                    var hitInfo = view.CalcHitInfo(e.GetPosition(grid));

                    if (hitInfo.InRow)
                    {
                        _initialDragViewModel = grid.GetRow(hitInfo.RowHandle) as OrderViewModel;
                        return;
                    }
                }
            }

            _initialDragViewModel = null;
        }
        private void OrdersGridControl_OnMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held and a press recorded both a
            // position and a row. The offset is tested per axis against the system minimum drag
            // distances. For example, moving 3 across and 8 down tests 3 against the horizontal
            // minimum and 8 against the vertical one, and either exceeding its minimum is enough.
            // The start state is not cleared afterwards, so further moves past the threshold raise
            // the event again.
            if (e.LeftButton == MouseButtonState.Pressed && _initialDragPos != null && _initialDragViewModel != null)
            {
                var grid = sender as GridControl;
                var curMousePos = e.GetPosition(grid);

                var vector = _initialDragPos.Value - curMousePos;

                if (Math.Abs(vector.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(vector.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Activate drag&drop
                    StartDragAndDrop?.Invoke(_initialDragViewModel.Symbol?.UniqueName);
                }
            }
        }

        #region OCO context menu

        /// <summary>
        /// The menu and its two items are created fresh each time the menu opens and released when
        /// it closes. The item fields are kept so the click handler can tell which item was chosen.
        /// </summary>
        private ContextMenu _ocoContextMenu;
        private MenuItem _miOcoUnlinkAndDelete, _miOcoDelete;

        private void CreateOcoContextMenu()
        {
            // The unlink icon is optional: if the resource key string is not found, that item is
            // created with no icon. The delete item always takes its icon from the icon resources,
            // and both headers are localized strings.
            Image image = null;

            var unlinkAndDeleteIconKey = TryFindResource("IconUnlinkAndDeleteStringKey") as string;
            if (unlinkAndDeleteIconKey != null)
            {
                var unlinkAndDeleteIcon = LocalizeDictionary.Instance.GetLocalizedObject<System.Drawing.Bitmap>("StringsResources", "Icons", unlinkAndDeleteIconKey, CultureInfo.CurrentCulture);
                var bitmapSource = BitmapTools.GetBitmapSourceFromHBitmap(unlinkAndDeleteIcon);
                image = new Image { Source = bitmapSource };
            }

            _miOcoUnlinkAndDelete = new MenuItem { Header = LocalizeDictionary.GetLocalizedString("Strings", "unlinkOcoAndDelete", null), Icon = image };
            _miOcoUnlinkAndDelete.Click += ProcessOcoContextMenu_OnClick;

            image = new Image { Source = StringsResources.Icons.redCross2.ToBitmapSource() };
            _miOcoDelete = new MenuItem { Header = LocalizeDictionary.GetLocalizedString("Strings", "deleteOcoPair", null), Icon = image };
            _miOcoDelete.Click += ProcessOcoContextMenu_OnClick;

            // Closed tears the menu down again, so every opening starts from a new instance with
            // the current localized text.
            _ocoContextMenu = new ContextMenu();
            _ocoContextMenu.Items.Add(_miOcoUnlinkAndDelete);
            _ocoContextMenu.Items.Add(_miOcoDelete);
            _ocoContextMenu.Closed += OcoContextMenuOnClosed;
        }

        private void ResetOcoContextMenu()
        {
            // Detaches the click handler from each item and replaces the items with null before
            // dropping the menu, so the items no longer reference this control's handler. The item
            // fields keep their last values. Errors are swallowed.
            try
            {
                if (_ocoContextMenu != null)
                {
                    for (int i = 0; i < _ocoContextMenu.Items.Count; ++i)
                    {
                        var mi = _ocoContextMenu.Items[i] as MenuItem;
                        if (mi != null)
                        {
                            mi.Click -= ProcessOcoContextMenu_OnClick;
                            _ocoContextMenu.Items[i] = null;
                        }
                    }
                    _ocoContextMenu = null;
                }
            }
            catch
            { }
        }

        private void OcoContextMenuOnClosed(object sender, RoutedEventArgs e)
        {
            ResetOcoContextMenu();
        }

        private void ViewModel_OnCloseOcoOrderPressed(Order order, bool isDblClick)
        {
            // The menu opens on a double click only in one-click mode, and on a single click only
            // in double-click or confirmation mode; every other combination does nothing.
            if ((isDblClick && Config.OneClickTrading == OneClickTradingModes.oneClickTrading) ||
                (!isDblClick && (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)))
            {
                // The menu is rebuilt before every opening and shown at once; the chosen action is
                // carried out by the view model's OCO methods.
                CreateOcoContextMenu();
                _ocoContextMenu.IsOpen = true;
            }
        }

        private void ProcessOcoContextMenu_OnClick(object sender, RoutedEventArgs e)
        {
            // The clicked item is identified by reference against the fields set by the latest
            // CreateOcoContextMenu call. The action runs on the current OrdersViewModel, and
            // nothing happens if the DataContext is of another type.
            var mi = sender as MenuItem;
            if (mi == null)
            {
                return;
            }

            var vm = this.DataContext as OrdersViewModel;
            if (vm == null)
            {
                return;
            }

            if (mi == _miOcoUnlinkAndDelete)
            {
                vm.OnUnlinkOcoAndDelete();
            }
            else if (mi == _miOcoDelete)
            {
                vm.OnDeleteOco();
            }
        }
        #endregion // OCO context menu
    }
}
