// Stand-in for DevExpress WPF, which no registry serves: the grid's table view, which keeps its display options and the focused row and moves focus over the grid's rows.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Grid
{
    public enum GridViewNavigationStyle
    {
        Row,
        Cell
    }

    public enum ColumnFilterPopupMode
    {
        Default,
        Excel
    }

    public class DataViewBase : Control
    {
        public static readonly DependencyProperty FocusedRowHandleProperty =
            DependencyProperty.Register("FocusedRowHandle", typeof(int), typeof(DataViewBase),
                new FrameworkPropertyMetadata(0, (d, e) => ((DataViewBase)d).OnFocusedRowHandleChanged((int)e.OldValue)));

        public static readonly DependencyProperty AllowEditingProperty =
            DependencyProperty.Register("AllowEditing", typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty NavigationStyleProperty =
            DependencyProperty.Register("NavigationStyle", typeof(GridViewNavigationStyle), typeof(DataViewBase), new PropertyMetadata(GridViewNavigationStyle.Cell));

        private SelectionStrategyBase selectionStrategy;

        public static bool DisableOptimizedModeVerification { get; set; }

        public int FocusedRowHandle
        {
            get { return (int)GetValue(FocusedRowHandleProperty); }
            set { SetValue(FocusedRowHandleProperty, value); }
        }

        public bool AllowEditing
        {
            get { return (bool)GetValue(AllowEditingProperty); }
            set { SetValue(AllowEditingProperty, value); }
        }

        public GridViewNavigationStyle NavigationStyle
        {
            get { return (GridViewNavigationStyle)GetValue(NavigationStyleProperty); }
            set { SetValue(NavigationStyleProperty, value); }
        }

        public bool IsColumnChooserVisible { get; private set; }

        internal DataControlBase DataControl { get; set; }

        private SelectionStrategyBase SelectionStrategy => selectionStrategy ??= CreateSelectionStrategy();

        public void ShowColumnChooser()
        {
            IsColumnChooserVisible = true;
        }

        public void HideColumnChooser()
        {
            IsColumnChooserVisible = false;
        }

        public void MoveNextRow()
        {
            if (DataControl != null && FocusedRowHandle < DataControl.VisibleRowCount - 1)
                FocusedRowHandle++;
        }

        public void MovePrevRow()
        {
            if (FocusedRowHandle > 0)
                FocusedRowHandle--;
        }

        public void MoveFirstRow()
        {
            FocusedRowHandle = 0;
        }

        public void MoveLastRow()
        {
            if (DataControl != null)
                FocusedRowHandle = Math.Max(0, DataControl.VisibleRowCount - 1);
        }

        /// <summary>
        /// Rows get no elements of their own here.
        /// </summary>
        public FrameworkElement GetRowElementByRowHandle(int rowHandle)
        {
            return null;
        }

        public void ScrollIntoView(object row)
        {
        }

        public FrameworkElement GetCellElementByRowHandleAndColumn(int rowHandle, ColumnBase column)
        {
            return null;
        }

        protected virtual SelectionStrategyBase CreateSelectionStrategy()
        {
            return new SelectionStrategyBase(this);
        }

        private void OnFocusedRowHandleChanged(int oldRowHandle)
        {
            SelectionStrategy.OnFocusedRowHandleChanged(oldRowHandle);
        }
    }

    public class GridViewBase : DataViewBase
    {
        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register("ShowGroupPanel", typeof(bool), typeof(GridViewBase), new PropertyMetadata(true));

        public GridControl Grid
        {
            get { return (GridControl)DataControl; }
            internal set { DataControl = value; }
        }

        public bool ShowGroupPanel
        {
            get { return (bool)GetValue(ShowGroupPanelProperty); }
            set { SetValue(ShowGroupPanelProperty, value); }
        }

        public DataTemplate PrintGroupRowTemplate { get; set; }
    }

    public class TableView : GridViewBase
    {
        public static readonly DependencyProperty AutoWidthProperty =
            DependencyProperty.Register("AutoWidth", typeof(bool), typeof(TableView), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowHorizontalLinesProperty =
            DependencyProperty.Register("ShowHorizontalLines", typeof(bool), typeof(TableView), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowVerticalLinesProperty =
            DependencyProperty.Register("ShowVerticalLines", typeof(bool), typeof(TableView), new PropertyMetadata(true));

        public bool AutoWidth
        {
            get { return (bool)GetValue(AutoWidthProperty); }
            set { SetValue(AutoWidthProperty, value); }
        }

        public bool ShowHorizontalLines
        {
            get { return (bool)GetValue(ShowHorizontalLinesProperty); }
            set { SetValue(ShowHorizontalLinesProperty, value); }
        }

        public bool ShowVerticalLines
        {
            get { return (bool)GetValue(ShowVerticalLinesProperty); }
            set { SetValue(ShowVerticalLinesProperty, value); }
        }

        public event GridMenuEventHandler ShowGridMenu;

        public bool ShowColumnHeaders { get; set; } = true;

        public ScrollBarVisibility HorizontalScrollbarVisibility { get; set; }

        public ColumnFilterPopupMode ColumnFilterPopupMode { get; set; }

        public bool ShowSearchPanelCloseButton { get; set; } = true;

        public double DataRowHeight { get; set; }

        public bool AllowColumnFiltering { get; set; } = true;

        public bool ShowGroupFooters { get; set; }

        public bool ShowGroupTotals { get; set; }

        public bool AllowPrintDetails { get; set; }

        public bool AllowPrintGroupFooter { get; set; }

        public bool AllowPrintGroupHeaderContent { get; set; }

        public bool AllowPrintGroupRowContent { get; set; }

        public bool AllowPrintTotalFooter { get; set; }

        /// <summary>
        /// The menu shown on a column header (a bar manager with its popup menu).
        /// </summary>
        public object ColumnHeaderContextMenu { get; set; }

        public Style RowStyle { get; set; }

        public bool PrintAutoWidth { get; set; }

        public Style PrintColumnHeaderStyle { get; set; }

        public Style PrintCellStyle { get; set; }

        public ObservableCollection<object> RowCellMenuCustomizations { get; } = new ObservableCollection<object>();

        public ObservableCollection<object> ColumnMenuCustomizations { get; } = new ObservableCollection<object>();

        public TableViewHitInfo CalcHitInfo(Point point)
        {
            return new TableViewHitInfo();
        }

        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            return new TableViewHitInfo();
        }

        public void BestFitColumns()
        {
        }

        public void BestFitColumn(GridColumn column)
        {
        }
    }
}
