// Stand-in for DevExpress WPF, which no registry serves: the grid's table view, which draws the grid's rows and columns in a WPF DataGrid (each group of rows in an expander headed by its group row), sorts the grid by a column whose header is clicked, keeps the selection and the focused row in step with it, finds the row and column under a point or element, and shows its row, column and header menus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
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

    /// <summary>
    /// Draws the rows of its grid in a DataGrid (its template): one column per visible grid
    /// column, one RowControl per row, whose DataContext is the row's RowData; grouped rows in an
    /// expander per group, whose header is the group row's text.
    /// </summary>
    public class DataViewBase : Control
    {
        public static readonly DependencyProperty FocusedRowHandleProperty =
            DependencyProperty.Register("FocusedRowHandle", typeof(int), typeof(DataViewBase),
                new FrameworkPropertyMetadata(0, (d, e) => ((DataViewBase)d).OnFocusedRowHandleChanged((int)e.OldValue)));

        public static readonly DependencyProperty AllowEditingProperty =
            DependencyProperty.Register("AllowEditing", typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty NavigationStyleProperty =
            DependencyProperty.Register("NavigationStyle", typeof(GridViewNavigationStyle), typeof(DataViewBase), new PropertyMetadata(GridViewNavigationStyle.Cell));

        private const string RowsPartName = "PART_Rows";

        private static readonly ControlTemplate RowsTemplate = CreateRowsTemplate();

        private SelectionStrategyBase selectionStrategy;

        private bool showingSelection;

        public DataViewBase()
        {
            Template = RowsTemplate;
        }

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

        /// <summary>
        /// The DataGrid that draws the rows, once the template is applied.
        /// </summary>
        private protected DataGrid RowsGrid { get; private set; }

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
            if (DataControl != null && FocusedRowHandle < DataControl.DataRowCount - 1)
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
                FocusedRowHandle = Math.Max(0, DataControl.DataRowCount - 1);
        }

        /// <summary>
        /// The row's RowControl, or null while the row is scrolled out of sight.
        /// </summary>
        public FrameworkElement GetRowElementByRowHandle(int rowHandle)
        {
            var row = DataControl?.GetRow(rowHandle);
            return row == null ? null : RowsGrid?.ItemContainerGenerator.ContainerFromItem(row) as FrameworkElement;
        }

        public void ScrollIntoView(object row)
        {
            if (row != null && RowsGrid != null && RowsGrid.Items.Contains(row))
                RowsGrid.ScrollIntoView(row);
        }

        public FrameworkElement GetCellElementByRowHandleAndColumn(int rowHandle, ColumnBase column)
        {
            var cells = RowsGrid?.Columns.OfType<GridColumnCells>().FirstOrDefault(c => c.Column == column);
            var content = GetRowElementByRowHandle(rowHandle) is RowControl row ? cells?.GetCellContent(row) : null;
            return content?.Parent as FrameworkElement ?? content;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (RowsGrid != null)
            {
                RowsGrid.SelectionChanged -= RowsGrid_SelectionChanged;
                RowsGrid.CurrentCellChanged -= RowsGrid_CurrentCellChanged;
                RowsGrid.Sorting -= RowsGrid_Sorting;
            }
            RowsGrid = GetTemplateChild(RowsPartName) as DataGrid;
            if (RowsGrid == null)
                return;
            RowsGrid.SelectionChanged += RowsGrid_SelectionChanged;
            RowsGrid.CurrentCellChanged += RowsGrid_CurrentCellChanged;
            RowsGrid.Sorting += RowsGrid_Sorting;
            if (RowsGrid.GroupStyle.Count == 0)
                RowsGrid.GroupStyle.Add(CreateGroupStyle());
            VirtualizingPanel.SetIsVirtualizingWhenGrouping(RowsGrid, true);
            ShowColumns();
            ShowRows();
        }

        /// <summary>
        /// The rows of the grid, as its filters leave them.
        /// </summary>
        internal void ShowRows()
        {
            if (RowsGrid == null || DataControl == null)
                return;
            RowsGrid.SelectionMode = DataControl.SelectionMode == MultiSelectMode.Row ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;
            RowsGrid.ItemsSource = DataControl.RowsView;
            ShowSortOrders();
            ShowSelection();
        }

        /// <summary>
        /// One column of cells for each column of the grid.
        /// </summary>
        internal void ShowColumns()
        {
            if (RowsGrid == null || DataControl is not GridControl grid)
                return;
            RowsGrid.Columns.Clear();
            foreach (var column in grid.Columns)
                RowsGrid.Columns.Add(new GridColumnCells(grid, column) { CanUserSort = column.AllowSorting });
            ShowSortOrders();
        }

        /// <summary>
        /// Each column's header shows the order the rows are sorted in by it (the DataGrid clears
        /// it when its items change).
        /// </summary>
        internal void ShowSortOrders()
        {
            foreach (var cells in RowsGrid?.Columns.OfType<GridColumnCells>() ?? Enumerable.Empty<GridColumnCells>())
                cells.SortDirection = cells.Column.SortOrder == ColumnSortOrder.Ascending ? ListSortDirection.Ascending
                    : cells.Column.SortOrder == ColumnSortOrder.Descending ? ListSortDirection.Descending : null;
        }

        /// <summary>
        /// Selects in the DataGrid the grid's selected items, or its selected item alone.
        /// </summary>
        internal void ShowSelection()
        {
            if (RowsGrid == null || DataControl == null || DataControl.SelectionFromRows)
                return;
            showingSelection = true;
            try
            {
                if (RowsGrid.SelectionMode == DataGridSelectionMode.Single)
                {
                    RowsGrid.SelectedItem = DataControl.SelectedItem;
                }
                else
                {
                    var selected = DataControl.SelectedItems?.Cast<object>().ToList() ?? new List<object>();
                    if (selected.Count == 0 && DataControl.SelectedItem != null)
                        selected.Add(DataControl.SelectedItem);
                    foreach (var item in RowsGrid.SelectedItems.Cast<object>().Except(selected).ToList())
                        RowsGrid.SelectedItems.Remove(item);
                    foreach (var item in selected.Where(i => !RowsGrid.SelectedItems.Contains(i) && RowsGrid.Items.Contains(i)))
                        RowsGrid.SelectedItems.Add(item);
                }
            }
            finally
            {
                showingSelection = false;
            }
        }

        /// <summary>
        /// The row and the column of the cell that holds the element, looked for up to this view.
        /// </summary>
        private protected TableViewHitInfo CalcHitInfoCore(DependencyObject element)
        {
            var row = FindAncestor<RowControl>(element);
            var rowHandle = row == null || RowsGrid == null ? int.MinValue : RowsGrid.Items.IndexOf(row.Item);
            return new TableViewHitInfo(rowHandle, (FindAncestor<DataGridCell>(element)?.Column as GridColumnCells)?.Column as GridColumn);
        }

        /// <summary>
        /// The element or its nearest parent of the type, looked for up to this view.
        /// </summary>
        private protected T FindAncestor<T>(DependencyObject element)
            where T : DependencyObject
        {
            for (var current = element; current != null && current != this; current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
                if (current is T found)
                    return found;
            return null;
        }

        protected virtual SelectionStrategyBase CreateSelectionStrategy()
        {
            return new SelectionStrategyBase(this);
        }

        /// <summary>
        /// A group of rows is drawn as an expander, expanded while its group row is: its header is
        /// the group row's text, its content the rows of the group.
        /// </summary>
        private GroupStyle CreateGroupStyle()
        {
            var expander = new FrameworkElementFactory(typeof(Expander));
            expander.SetBinding(DataContextProperty, new Binding { Converter = new GroupRowConverter(this) });
            expander.SetBinding(HeaderedContentControl.HeaderProperty, new Binding(nameof(GroupRow.Text)));
            expander.SetBinding(Expander.IsExpandedProperty, new Binding(nameof(GroupRow.IsExpanded)) { Mode = BindingMode.TwoWay });
            expander.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            var style = new Style(typeof(GroupItem));
            style.Setters.Add(new Setter(TemplateProperty, new ControlTemplate(typeof(GroupItem)) { VisualTree = expander }));
            return new GroupStyle { ContainerStyle = style };
        }

        private static ControlTemplate CreateRowsTemplate()
        {
            var rows = new FrameworkElementFactory(typeof(RowsGrid), RowsPartName);
            var template = new ControlTemplate(typeof(DataViewBase)) { VisualTree = rows };
            template.Seal();
            return template;
        }

        private void OnFocusedRowHandleChanged(int oldRowHandle)
        {
            SelectionStrategy.OnFocusedRowHandleChanged(oldRowHandle);
            var row = DataControl?.GetRow(FocusedRowHandle);
            if (RowsGrid != null && row != null && !Equals(RowsGrid.CurrentItem, row))
            {
                RowsGrid.CurrentItem = row;
                RowsGrid.ScrollIntoView(row);
            }
        }

        /// <summary>
        /// The user's selection becomes the grid's: the DataGrid's selected item and the items
        /// added to and removed from its selection.
        /// </summary>
        private void RowsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (showingSelection || e.OriginalSource != RowsGrid || DataControl == null)
                return;
            DataControl.SelectionFromRows = true;
            try
            {
                var selectedItems = DataControl.SelectedItems;
                if (selectedItems != null && !selectedItems.IsReadOnly && !selectedItems.IsFixedSize)
                {
                    foreach (var item in e.RemovedItems)
                        selectedItems.Remove(item);
                    foreach (var item in e.AddedItems)
                        if (!selectedItems.Contains(item))
                            selectedItems.Add(item);
                }
                DataControl.SetCurrentValue(DataControlBase.SelectedItemProperty, RowsGrid.SelectedItem);
            }
            finally
            {
                DataControl.SelectionFromRows = false;
            }
        }

        /// <summary>
        /// A click on a column header sorts the grid's rows by the column (Shift keeps the other
        /// columns' sort orders), not the DataGrid's items by its own rule.
        /// </summary>
        private void RowsGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;
            if (DataControl is GridControl grid && e.Column is GridColumnCells cells)
                grid.SortByUser(cells.Column, (Keyboard.Modifiers & ModifierKeys.Shift) != 0);
        }

        /// <summary>
        /// The row of the DataGrid's current cell becomes the focused row.
        /// </summary>
        private void RowsGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            var rowHandle = RowsGrid.CurrentItem == null ? -1 : RowsGrid.Items.IndexOf(RowsGrid.CurrentItem);
            if (rowHandle < 0 || DataControl == null)
                return;
            DataControl.SelectionFromRows = true;
            try
            {
                SetCurrentValue(FocusedRowHandleProperty, rowHandle);
            }
            finally
            {
                DataControl.SelectionFromRows = false;
            }
        }
    }

    /// <summary>
    /// The group row of a group that the DataGrid draws.
    /// </summary>
    internal class GroupRowConverter : IValueConverter
    {
        private readonly DataViewBase view;

        public GroupRowConverter(DataViewBase view)
        {
            this.view = view;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (view.DataControl as GridControl)?.GetGroupRow(value as CollectionViewGroup);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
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

    /// <summary>
    /// A right click on a column header shows ColumnMenuCustomizations and the items of
    /// ColumnHeaderContextMenu (unless ShowGridMenu handles it), on a row RowCellMenuCustomizations
    /// (unless the grid has a context menu with items of its own, which then opens); these items
    /// are the view's logical children, so they bind to its DataContext.
    /// </summary>
    public class TableView : GridViewBase
    {
        public static readonly DependencyProperty AutoWidthProperty =
            DependencyProperty.Register("AutoWidth", typeof(bool), typeof(TableView), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowHorizontalLinesProperty =
            DependencyProperty.Register("ShowHorizontalLines", typeof(bool), typeof(TableView), new PropertyMetadata(true, (d, e) => ((TableView)d).ShowLines()));

        public static readonly DependencyProperty ShowVerticalLinesProperty =
            DependencyProperty.Register("ShowVerticalLines", typeof(bool), typeof(TableView), new PropertyMetadata(true, (d, e) => ((TableView)d).ShowLines()));

        /// <summary>
        /// The routed event that ShowGridMenu's arguments carry, so that a handler can mark them handled.
        /// </summary>
        private static readonly RoutedEvent ShowGridMenuEvent =
            EventManager.RegisterRoutedEvent("ShowGridMenu", RoutingStrategy.Direct, typeof(GridMenuEventHandler), typeof(TableView));

        private object columnHeaderContextMenu;

        public TableView()
        {
            RowCellMenuCustomizations.CollectionChanged += MenuCustomizations_CollectionChanged;
            ColumnMenuCustomizations.CollectionChanged += MenuCustomizations_CollectionChanged;
            MouseRightButtonUp += TableView_MouseRightButtonUp;
        }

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
        public object ColumnHeaderContextMenu
        {
            get { return columnHeaderContextMenu; }
            set
            {
                if (columnHeaderContextMenu != null)
                    RemoveLogicalChild(columnHeaderContextMenu);
                columnHeaderContextMenu = value;
                if (value != null)
                    AddLogicalChild(value);
            }
        }

        public Style RowStyle { get; set; }

        public bool PrintAutoWidth { get; set; }

        public Style PrintColumnHeaderStyle { get; set; }

        public Style PrintCellStyle { get; set; }

        public ObservableCollection<object> RowCellMenuCustomizations { get; } = new ObservableCollection<object>();

        public ObservableCollection<object> ColumnMenuCustomizations { get; } = new ObservableCollection<object>();

        protected override IEnumerator LogicalChildren =>
            RowCellMenuCustomizations.Concat(ColumnMenuCustomizations).Concat(new[] { columnHeaderContextMenu }.Where(m => m != null)).GetEnumerator();

        /// <summary>
        /// The row and column at the point, which is given relative to the grid (the view fills it).
        /// </summary>
        public TableViewHitInfo CalcHitInfo(Point point)
        {
            return CalcHitInfoCore(InputHitTest(point) as DependencyObject);
        }

        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            return CalcHitInfoCore(element);
        }

        public void BestFitColumns()
        {
        }

        public void BestFitColumn(GridColumn column)
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ShowLines();
            if (RowsGrid != null)
                RowsGrid.HeadersVisibility = ShowColumnHeaders ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None;
        }

        private void ShowLines()
        {
            if (RowsGrid != null)
                RowsGrid.GridLinesVisibility = ShowHorizontalLines
                    ? ShowVerticalLines ? DataGridGridLinesVisibility.All : DataGridGridLinesVisibility.Horizontal
                    : ShowVerticalLines ? DataGridGridLinesVisibility.Vertical : DataGridGridLinesVisibility.None;
        }

        private void MenuCustomizations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.OldItems?.Cast<object>() ?? Enumerable.Empty<object>())
                RemoveLogicalChild(item);
            foreach (var item in e.NewItems?.Cast<object>() ?? Enumerable.Empty<object>())
                AddLogicalChild(item);
        }

        private void TableView_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            IEnumerable<object> items;
            var source = e.OriginalSource as DependencyObject;
            if (FindAncestor<DataGridColumnHeader>(source) != null)
            {
                var args = new GridMenuEventArgs { RoutedEvent = ShowGridMenuEvent, MenuType = GridMenuType.Column };
                ShowGridMenu?.Invoke(this, args);
                if (args.Handled)
                    return;
                var headerMenu = (columnHeaderContextMenu as BarManager)?.Child as PopupMenuBase;
                items = ColumnMenuCustomizations.Concat(headerMenu?.Items ?? Enumerable.Empty<object>());
            }
            else if (FindAncestor<RowControl>(source) != null && DataControl?.ContextMenu?.HasItems != true)
            {
                items = RowCellMenuCustomizations;
            }
            else
            {
                return;
            }
            if (items.Any())
            {
                PopupMenuBase.ShowMenu(items, this);
                e.Handled = true;
            }
        }
    }
}
