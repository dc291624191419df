// Stand-in for DevExpress WPF, which no registry serves: the grid control, which shows its view, keeps its items through its fixed filter, filter criteria and row filter (following a binding list's changes too), sorts them by its columns' sort orders (through CustomColumnSort for a custom-sorted column), groups them by its grouped columns with each group's summaries from CustomSummary, keeps its selection in step with the view's rows, runs its own mouse and key bindings for a row, gives its rows and group rows back by handle, tells its data controller when its rows change and saves its column layout to XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core.Serialization;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "DevExpress.Xpf.Grid")]

namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode
    {
        None,
        Row
    }

    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public object OldItemsSource { get; }

        public object NewItemsSource { get; }
    }

    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);

    /// <summary>
    /// Rows are the items of ItemsSource that pass the fixed filter, the filter criteria and
    /// CustomRowFilter, in their order (sorted and grouped, in a grid): a row's handle is its index
    /// among them. An IBindingList's rows are filtered again whenever it raises ListChanged.
    /// </summary>
    public class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(DataControlBase),
                new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(DataControlBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DataControlBase)d).OnSelectedItemChanged(e.NewValue)));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(DataControlBase),
                new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnSelectedItemsChanged(e.OldValue as INotifyCollectionChanged, e.NewValue as INotifyCollectionChanged)));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(MultiSelectMode), typeof(DataControlBase), new PropertyMetadata(MultiSelectMode.None));

        public static readonly DependencyProperty FilterCriteriaProperty =
            DependencyProperty.Register("FilterCriteria", typeof(CriteriaOperator), typeof(DataControlBase), new PropertyMetadata(null, (d, e) => ((DataControlBase)d).RefreshData()));

        public static readonly DependencyProperty FilterStringProperty =
            DependencyProperty.Register("FilterString", typeof(string), typeof(DataControlBase), new PropertyMetadata(null));

        public static readonly DependencyProperty FixedFilterProperty =
            DependencyProperty.Register("FixedFilter", typeof(CriteriaOperator), typeof(DataControlBase), new PropertyMetadata(null, (d, e) => ((DataControlBase)d).RefreshData()));

        private ICollectionView rows;

        public DataControlBase()
        {
            SelectedItems = new ObservableCollection<object>();
        }

        public event ItemsSourceChangedEventHandler ItemsSourceChanged;

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public MultiSelectMode SelectionMode
        {
            get { return (MultiSelectMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public CriteriaOperator FilterCriteria
        {
            get { return (CriteriaOperator)GetValue(FilterCriteriaProperty); }
            set { SetValue(FilterCriteriaProperty, value); }
        }

        public string FilterString
        {
            get { return (string)GetValue(FilterStringProperty); }
            set { SetValue(FilterStringProperty, value); }
        }

        public CriteriaOperator FixedFilter
        {
            get { return (CriteriaOperator)GetValue(FixedFilterProperty); }
            set { SetValue(FixedFilterProperty, value); }
        }

        /// <summary>
        /// The peer WPF has created for the control, or null while none has been asked for.
        /// </summary>
        protected AutomationPeer AutomationPeer => UIElementAutomationPeer.FromElement(this);

        protected IList<object> Rows => rows?.Cast<object>().ToList() ?? new List<object>();

        /// <summary>
        /// The rows the view shows: the items of ItemsSource that pass the filters.
        /// </summary>
        internal ICollectionView RowsView => rows;

        /// <summary>
        /// The view that draws the rows; it follows the grid's rows and selection.
        /// </summary>
        internal DataViewBase DataView { get; set; }

        /// <summary>
        /// Set while the view writes the user's selection to the grid, so the grid does not
        /// write it back.
        /// </summary>
        internal bool SelectionFromRows { get; set; }

        /// <summary>
        /// The rows shown, with the group rows and without the rows of collapsed groups.
        /// </summary>
        public int VisibleRowCount => VisibleRowHandles?.Count ?? DataRowCount;

        /// <summary>
        /// The data rows, shown or in collapsed groups.
        /// </summary>
        internal int DataRowCount => rows is CollectionView view ? view.Count : 0;

        /// <summary>
        /// The handles of the rows shown, in their order, while the rows are grouped; else null,
        /// and a row's visible index is its handle.
        /// </summary>
        private protected virtual IList<int> VisibleRowHandles => null;

        public object GetRow(int rowHandle)
        {
            return rows is CollectionView view && rowHandle >= 0 && rowHandle < view.Count ? view.GetItemAt(rowHandle) : null;
        }

        /// <summary>
        /// The item at the index in ItemsSource, whether the filters show it or not.
        /// </summary>
        public object GetRowByListIndex(int listSourceRowIndex)
        {
            return ItemsSource is IList items && listSourceRowIndex >= 0 && listSourceRowIndex < items.Count ? items[listSourceRowIndex] : null;
        }

        public int GetRowHandleByVisibleIndex(int visibleIndex)
        {
            var handles = VisibleRowHandles;
            if (handles == null)
                return visibleIndex;
            return visibleIndex >= 0 && visibleIndex < handles.Count ? handles[visibleIndex] : int.MinValue;
        }

        public bool IsGroupRowHandle(int rowHandle)
        {
            return rowHandle < 0;
        }

        /// <summary>
        /// Adds the row to the selected items.
        /// </summary>
        public void SelectItem(int rowHandle)
        {
            var row = GetRow(rowHandle);
            if (row != null && SelectedItems != null && !SelectedItems.Contains(row))
                SelectedItems.Add(row);
            DataView?.ShowSelection();
        }

        public void SelectAll()
        {
            if (SelectedItems == null)
                return;
            foreach (var row in Rows)
                if (!SelectedItems.Contains(row))
                    SelectedItems.Add(row);
            DataView?.ShowSelection();
        }

        public void UnselectAll()
        {
            SelectedItems?.Clear();
            SelectedItem = null;
            DataView?.ShowSelection();
        }

        /// <summary>
        /// Filters the items again.
        /// </summary>
        public void RefreshData()
        {
            rows?.Refresh();
        }

        public void BeginDataUpdate()
        {
        }

        public void EndDataUpdate()
        {
        }

        protected virtual bool OnDeserializeAllowProperty(AllowPropertyEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// Called when the rows are made anew for a new ItemsSource, before the view shows them.
        /// </summary>
        private protected virtual void OnRowsChanged(ICollectionView oldRows)
        {
        }

        /// <summary>
        /// Whether the item passes the fixed filter and the filter criteria.
        /// </summary>
        internal virtual bool IsRowVisible(object row)
        {
            return Fits(FixedFilter, row) && Fits(FilterCriteria, row);
        }

        /// <summary>
        /// The value of the row's property that the field names, or null.
        /// </summary>
        public static object GetFieldValue(object row, string fieldName)
        {
            return row == null || string.IsNullOrEmpty(fieldName) ? null : row.GetType().GetProperty(fieldName)?.GetValue(row);
        }

        /// <summary>
        /// A field equals a value when both are equal or read the same as text (markup and code
        /// give booleans as "True" and "False"); an or group fits when one of its operands does.
        /// </summary>
        private static bool Fits(CriteriaOperator criteria, object row)
        {
            switch (criteria)
            {
                case BinaryOperator binary:
                    var value = GetFieldValue(row, binary.PropertyName);
                    return Equals(value, binary.Value)
                           || string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(binary.Value, CultureInfo.InvariantCulture));
                case GroupOperator group:
                    return group.Operands.Any(o => Fits(o, row));
                default:
                    return true;
            }
        }

        /// <summary>
        /// A ListCollectionView follows only INotifyCollectionChanged; an IBindingList that raises
        /// ListChanged instead has its rows made again on each change.
        /// </summary>
        private void OnItemsSourceChanged(object oldItemsSource, object newItemsSource)
        {
            if (oldItemsSource is IBindingList oldBindingList && !(oldItemsSource is INotifyCollectionChanged))
                oldBindingList.ListChanged -= ItemsSource_ListChanged;
            var items = newItemsSource as IEnumerable;
            var oldRows = rows;
            rows = items is IList list ? new ListCollectionView(list) : items != null ? new CollectionView(items) : null;
            if (rows != null)
                rows.Filter = IsRowVisible;
            if (newItemsSource is IBindingList bindingList && !(newItemsSource is INotifyCollectionChanged))
                bindingList.ListChanged += ItemsSource_ListChanged;
            OnRowsChanged(oldRows);
            ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(oldItemsSource, newItemsSource));
            DataView?.ShowRows();
        }

        private void ItemsSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// An item set from outside becomes the only selected one unless it is selected already.
        /// </summary>
        private void OnSelectedItemChanged(object item)
        {
            if (SelectionFromRows)
                return;
            if (SelectedItems != null && !SelectedItems.Contains(item))
            {
                SelectedItems.Clear();
                if (item != null)
                    SelectedItems.Add(item);
            }
            DataView?.ShowSelection();
        }

        private void OnSelectedItemsChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
                oldItems.CollectionChanged -= SelectedItems_CollectionChanged;
            if (newItems != null)
                newItems.CollectionChanged += SelectedItems_CollectionChanged;
            DataView?.ShowSelection();
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!SelectionFromRows)
                DataView?.ShowSelection();
        }
    }

    /// <summary>
    /// Its template shows its view, which draws the rows; the view and the columns are its
    /// logical children, so their bindings read the grid's DataContext. The rows are sorted by the
    /// grouped columns in GroupIndex order, then by the other columns with a SortOrder, and grouped
    /// by the grouped columns; a group row's handle is negative: -1 for the first, -2 for the next,
    /// and so on in the order they are shown.
    /// </summary>
    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(GridViewBase), typeof(GridControl),
                new PropertyMetadata(null, (d, e) => ((GridControl)d).OnViewChanged((GridViewBase)e.OldValue, (GridViewBase)e.NewValue)));

        /// <summary>
        /// The routed event that CustomRowFilter's arguments carry, so that a handler can mark them handled.
        /// </summary>
        private static readonly RoutedEvent CustomRowFilterEvent =
            EventManager.RegisterRoutedEvent("CustomRowFilter", RoutingStrategy.Direct, typeof(RowFilterEventHandler), typeof(GridControl));

        /// <summary>
        /// The routed event that CustomColumnSort's arguments carry, so that a handler can mark them handled.
        /// </summary>
        private static readonly RoutedEvent CustomColumnSortEvent =
            EventManager.RegisterRoutedEvent("CustomColumnSort", RoutingStrategy.Direct, typeof(CustomColumnSortEventHandler), typeof(GridControl));

        private static readonly ControlTemplate ViewTemplate = CreateViewTemplate();

        /// <summary>
        /// The group row of each group of the rows.
        /// </summary>
        private readonly Dictionary<CollectionViewGroup, GroupRow> groupRows = new Dictionary<CollectionViewGroup, GroupRow>();

        /// <summary>
        /// The group rows in the order they are shown; a group row's handle is -1 less its index.
        /// </summary>
        private readonly List<GroupRow> groupRowList = new List<GroupRow>();

        /// <summary>
        /// The keys of the collapsed groups, which stay collapsed when the rows are grouped anew.
        /// </summary>
        private readonly HashSet<string> collapsedGroups = new HashSet<string>();

        /// <summary>
        /// The columns the rows are grouped by, outermost first.
        /// </summary>
        private List<GridColumn> groupedColumns = new List<GridColumn>();

        private List<int> visibleRowHandles;

        /// <summary>
        /// Set while a header click changes the columns' sort orders, so they are applied once.
        /// </summary>
        private bool sortingByUser;

        public GridControl()
        {
            Template = ViewTemplate;
            DataController = new DataControllerInfo(this);
            Columns.CollectionChanged += Columns_CollectionChanged;
            GroupSummary.CollectionChanged += (s, e) => ShowGroupRows();
            View = new TableView();
        }

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public event CustomColumnSortEventHandler CustomColumnSort;

        public event CustomSummaryEventHandler CustomSummary;

        public event RowFilterEventHandler CustomRowFilter;

        public event RowAllowEventHandler GroupRowExpanding;

        public event RowAllowEventHandler GroupRowCollapsing;

        public event RoutedEventHandler EndGrouping;

        public event RoutedEventHandler EndSorting;

        public event RoutedEventHandler FilterChanged;

        public GridViewBase View
        {
            get { return (GridViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public DataControllerInfo DataController { get; }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public GridSummaryItemCollection GroupSummary { get; } = new GridSummaryItemCollection();

        public DataControlDetailDescriptor DetailDescriptor { get; set; }

        public bool ShowTotalSummary { get; set; }

        protected override IEnumerator LogicalChildren => new object[] { View }.Where(v => v != null).Concat(Columns).GetEnumerator();

        /// <summary>
        /// While the rows are grouped, each group row followed by the rows of its group if it is
        /// expanded.
        /// </summary>
        private protected override IList<int> VisibleRowHandles
        {
            get
            {
                var groups = RowsView?.Groups;
                if (groups == null)
                    return null;
                if (visibleRowHandles == null)
                {
                    visibleRowHandles = new List<int>();
                    var dataRowHandle = 0;
                    ListVisibleRows(groups, ref dataRowHandle);
                }
                return visibleRowHandles;
            }
        }

        /// <summary>
        /// The text a cell shows: the row's value of the column's field, as CustomColumnDisplayText gives it.
        /// </summary>
        public string GetCellDisplayText(int rowHandle, GridColumn column)
        {
            var row = GetRow(rowHandle);
            return GetDisplayText(column, row, GetFieldValue(row, column.FieldName));
        }

        /// <summary>
        /// The value's text as CustomColumnDisplayText gives it for the column and row.
        /// </summary>
        internal string GetDisplayText(GridColumn column, object row, object value)
        {
            var args = new CustomColumnDisplayTextEventArgs { Column = column, Row = row, DisplayText = value?.ToString() ?? string.Empty };
            CustomColumnDisplayText?.Invoke(this, args);
            return args.DisplayText;
        }

        /// <summary>
        /// A mouse or key gesture on a row runs the grid's own binding for it, which the row would
        /// otherwise take for its selection.
        /// </summary>
        internal void ExecuteInputBinding(InputEventArgs e)
        {
            foreach (InputBinding binding in InputBindings)
            {
                if (binding.Gesture != null && binding.Gesture.Matches(this, e) && binding.Command != null && binding.Command.CanExecute(binding.CommandParameter))
                {
                    binding.Command.Execute(binding.CommandParameter);
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// After the fixed filter and the criteria, CustomRowFilter may show or hide the row; it
        /// is given the row's index in ItemsSource.
        /// </summary>
        internal override bool IsRowVisible(object row)
        {
            var visible = base.IsRowVisible(row);
            if (CustomRowFilter == null)
                return visible;
            var args = new RowFilterEventArgs { RoutedEvent = CustomRowFilterEvent, ListSourceRowIndex = (ItemsSource as IList)?.IndexOf(row) ?? -1, Visible = visible };
            CustomRowFilter(this, args);
            return args.Visible;
        }

        private static ControlTemplate CreateViewTemplate()
        {
            var view = new FrameworkElementFactory(typeof(ContentPresenter));
            view.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ViewProperty));
            var template = new ControlTemplate(typeof(GridControl)) { VisualTree = view };
            template.Seal();
            return template;
        }

        private void OnViewChanged(GridViewBase oldView, GridViewBase newView)
        {
            if (oldView != null)
                RemoveLogicalChild(oldView);
            if (newView != null)
            {
                AddLogicalChild(newView);
                newView.Grid = this;
            }
            DataView = newView;
        }

        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var column in e.OldItems?.Cast<object>() ?? Enumerable.Empty<object>())
                RemoveLogicalChild(column);
            foreach (var column in e.NewItems?.Cast<object>() ?? Enumerable.Empty<object>())
                AddLogicalChild(column);
            View?.ShowColumns();
            ArrangeRows();
        }

        /// <summary>
        /// A group row's level is its depth among the groups, 0 the outermost; a data row's is the
        /// number of columns the rows are grouped by.
        /// </summary>
        public int GetRowLevelByRowHandle(int rowHandle)
        {
            return IsGroupRowHandle(rowHandle) ? GetGroupRow(rowHandle)?.Level ?? 0 : groupedColumns.Count;
        }

        /// <summary>
        /// The value the group row's rows share in its column.
        /// </summary>
        public object GetGroupRowValue(int rowHandle)
        {
            return GetGroupRow(rowHandle)?.Group.Name;
        }

        public object GetGroupSummaryValue(int rowHandle, GridSummaryItem item)
        {
            return GetGroupRow(rowHandle)?.Summaries.FirstOrDefault(s => s.SummaryItem == item)?.SummaryValue;
        }

        public bool IsGroupRowExpanded(int rowHandle)
        {
            return GetGroupRow(rowHandle)?.IsExpanded == true;
        }

        public void ExpandGroupRow(int rowHandle)
        {
            var groupRow = GetGroupRow(rowHandle);
            if (groupRow != null)
                groupRow.IsExpanded = true;
        }

        public void CollapseGroupRow(int rowHandle)
        {
            var groupRow = GetGroupRow(rowHandle);
            if (groupRow != null)
                groupRow.IsExpanded = false;
        }

        public void ExpandAllGroups()
        {
            foreach (var groupRow in groupRowList)
                groupRow.IsExpanded = true;
        }

        public void CollapseAllGroups()
        {
            foreach (var groupRow in groupRowList)
                groupRow.IsExpanded = false;
        }

        /// <summary>
        /// The group row of the group the view draws, or null.
        /// </summary>
        internal GroupRow GetGroupRow(CollectionViewGroup group)
        {
            if (group == null)
                return null;
            if (!groupRows.ContainsKey(group))
                ListGroupRows();
            return groupRows.TryGetValue(group, out var groupRow) ? groupRow : null;
        }

        /// <summary>
        /// A click on a column's header sorts the rows by it: ascending, or descending when they
        /// were sorted ascending by it. The other columns that are not grouped lose their sort
        /// order unless Shift is held.
        /// </summary>
        internal void SortByUser(GridColumn column, bool keepOtherSortOrders)
        {
            if (!column.AllowSorting)
                return;
            sortingByUser = true;
            try
            {
                if (!keepOtherSortOrders)
                    foreach (var other in Columns.Where(c => c != column && !c.IsGrouped))
                        other.SortOrder = ColumnSortOrder.None;
                column.SortOrder = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            }
            finally
            {
                sortingByUser = false;
            }
            ArrangeRows();
            EndSorting?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// A column's sort order or group index changed: the rows are sorted and grouped again.
        /// </summary>
        internal void OnColumnArrangementChanged(bool grouping)
        {
            if (sortingByUser)
                return;
            ArrangeRows();
            if (grouping)
                EndGrouping?.Invoke(this, new RoutedEventArgs());
            else
                EndSorting?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// The group row was expanded or collapsed: its rows are shown or hidden.
        /// </summary>
        internal void OnGroupRowExpandedChanged(GroupRow groupRow)
        {
            if (groupRow.IsExpanded)
                collapsedGroups.Remove(groupRow.Key);
            else
                collapsedGroups.Add(groupRow.Key);
            visibleRowHandles = null;
        }

        /// <summary>
        /// New rows are sorted and grouped by the columns, and followed for their group rows and
        /// their count.
        /// </summary>
        private protected override void OnRowsChanged(ICollectionView oldRows)
        {
            if (oldRows != null)
                oldRows.CollectionChanged -= Rows_CollectionChanged;
            if (RowsView != null)
                RowsView.CollectionChanged += Rows_CollectionChanged;
            ArrangeRows();
            ShowGroupRows();
        }

        private void Rows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowGroupRows();
            DataController.OnVisibleRowCountChanged();
        }

        /// <summary>
        /// Sorts the rows by the grouped columns in GroupIndex order, then by the other columns
        /// with a sort order in their order, and groups them by the grouped columns. Only a
        /// ListCollectionView, the rows of an IList, can be sorted and grouped.
        /// </summary>
        private void ArrangeRows()
        {
            var grouped = Columns.Where(c => c.IsGrouped && !string.IsNullOrEmpty(c.FieldName)).OrderBy(c => c.GroupIndex).ToList();
            var sorted = grouped.Concat(Columns.Where(c => !c.IsGrouped && c.SortOrder != ColumnSortOrder.None)).ToList();
            if (RowsView is ListCollectionView view)
            {
                groupedColumns = grouped;
                using (view.DeferRefresh())
                {
                    if (sorted.Count > 0 || view.CustomSort != null)
                        view.CustomSort = sorted.Count > 0 ? new RowComparer(this, sorted) : null;
                    if (!view.GroupDescriptions.OfType<PropertyGroupDescription>().Select(g => g.PropertyName).SequenceEqual(grouped.Select(c => c.FieldName)))
                    {
                        view.GroupDescriptions.Clear();
                        foreach (var column in grouped)
                            view.GroupDescriptions.Add(new PropertyGroupDescription(column.FieldName));
                    }
                }
            }
            else
            {
                groupedColumns = new List<GridColumn>();
            }
            View?.ShowSortOrders();
        }

        /// <summary>
        /// Compares two rows by the values of the column: for a column whose SortMode is Custom,
        /// CustomColumnSort is raised, and its Result counts if a handler marks it handled; else a
        /// null value comes first, values of one comparable type compare by their order and others
        /// by their text.
        /// </summary>
        internal int CompareRows(GridColumn column, object row1, object row2)
        {
            var value1 = GetFieldValue(row1, column.FieldName);
            var value2 = GetFieldValue(row2, column.FieldName);
            if (column.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
            {
                var args = new CustomColumnSortEventArgs { RoutedEvent = CustomColumnSortEvent, Column = column, Value1 = value1, Value2 = value2 };
                CustomColumnSort(this, args);
                if (args.Handled)
                    return args.Result;
            }
            if (value1 == null || value2 == null)
                return value1 == null ? value2 == null ? 0 : -1 : 1;
            if (value1 is IComparable comparable && value1.GetType() == value2.GetType())
                return comparable.CompareTo(value2);
            return string.Compare(Convert.ToString(value1, CultureInfo.CurrentCulture), Convert.ToString(value2, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
        }

        /// <summary>
        /// The rows changed: the group rows are listed again, with their summaries and text.
        /// </summary>
        private void ShowGroupRows()
        {
            visibleRowHandles = null;
            ListGroupRows();
            foreach (var groupRow in groupRowList)
            {
                var rows = GetGroupRows(groupRow.Group).ToList();
                groupRow.Summaries = new List<GridGroupSummaryData>();
                foreach (var item in GroupSummary)
                    groupRow.Summaries.Add(new GridGroupSummaryData { SummaryItem = item, SummaryValue = CalculateGroupSummary(item, groupRow, rows), IsLast = item == GroupSummary.Last() });
                ShowGroupRow(groupRow);
            }
        }

        /// <summary>
        /// The summary of the group's rows that the item asks for: CustomSummary is raised with
        /// Start (its Row the group's first row), Calculate for each row unless Start set
        /// TotalValueReady, and Finalize (its Row the group's last row), whose TotalValue is the
        /// summary. A group's summaries are calculated one after the other in the order of
        /// GroupSummary, so a handler can read those before through GetGroupSummaryValue.
        /// </summary>
        private object CalculateGroupSummary(GridSummaryItem item, GroupRow groupRow, IList<object> rows)
        {
            if (item.SummaryType != SummaryItemType.Custom || CustomSummary == null)
                return null;
            var args = new CustomSummaryEventArgs
            {
                SummaryProcess = CustomSummaryProcess.Start,
                Item = item,
                IsGroupSummary = true,
                Row = rows.FirstOrDefault(),
                GroupRowHandle = groupRow.Handle,
                GroupLevel = groupRow.Level
            };
            CustomSummary(this, args);
            if (!args.TotalValueReady)
            {
                args.SummaryProcess = CustomSummaryProcess.Calculate;
                foreach (var row in rows)
                {
                    args.Row = row;
                    CustomSummary(this, args);
                }
            }
            args.SummaryProcess = CustomSummaryProcess.Finalize;
            args.Row = rows.LastOrDefault();
            CustomSummary(this, args);
            return args.TotalValue;
        }

        /// <summary>
        /// A group row shows its column's header and value, then each summary that has a value
        /// after the header of the column of its field.
        /// </summary>
        private void ShowGroupRow(GroupRow groupRow)
        {
            var text = new StringBuilder();
            text.Append(Convert.ToString(groupRow.Column?.Header ?? groupRow.Column?.FieldName, CultureInfo.CurrentCulture));
            text.Append(": ").Append(Convert.ToString(groupRow.Group.Name, CultureInfo.CurrentCulture));
            foreach (var summary in groupRow.Summaries.Where(s => s.SummaryValue != null))
            {
                var column = Columns.GetColumnByFieldName(summary.SummaryItem.FieldName);
                text.Append("    ").Append(Convert.ToString(column?.Header ?? summary.SummaryItem.FieldName, CultureInfo.CurrentCulture));
                text.Append(": ").Append(Convert.ToString(summary.SummaryValue, CultureInfo.CurrentCulture));
            }
            groupRow.Text = text.ToString();
        }

        /// <summary>
        /// The group rows of the groups the rows view has now, in the order they are shown; a group
        /// row already made for a group is kept.
        /// </summary>
        private void ListGroupRows()
        {
            var previous = new Dictionary<CollectionViewGroup, GroupRow>(groupRows);
            groupRows.Clear();
            groupRowList.Clear();
            if (RowsView?.Groups != null)
                ListGroupRows(RowsView.Groups, 0, string.Empty, previous);
        }

        /// <summary>
        /// A group's key is made of its value and those of the groups around it.
        /// </summary>
        private void ListGroupRows(IEnumerable items, int level, string parentKey, Dictionary<CollectionViewGroup, GroupRow> previous)
        {
            foreach (var group in items.OfType<CollectionViewGroup>())
            {
                if (!previous.TryGetValue(group, out var groupRow))
                {
                    var key = parentKey + "\n" + Convert.ToString(group.Name, CultureInfo.InvariantCulture);
                    groupRow = new GroupRow(this, group, key, !collapsedGroups.Contains(key));
                }
                groupRow.Handle = -1 - groupRowList.Count;
                groupRow.Level = level;
                groupRow.Column = level < groupedColumns.Count ? groupedColumns[level] : null;
                groupRows[group] = groupRow;
                groupRowList.Add(groupRow);
                if (groupRow.Text == null)
                    ShowGroupRow(groupRow);
                ListGroupRows(group.Items, level + 1, groupRow.Key, previous);
            }
        }

        /// <summary>
        /// A data row's handle counts the rows before it, in collapsed groups too.
        /// </summary>
        private void ListVisibleRows(IEnumerable items, ref int dataRowHandle)
        {
            foreach (var item in items)
            {
                if (item is CollectionViewGroup group)
                {
                    var groupRow = GetGroupRow(group);
                    visibleRowHandles.Add(groupRow.Handle);
                    if (groupRow.IsExpanded)
                        ListVisibleRows(group.Items, ref dataRowHandle);
                    else
                        dataRowHandle += group.ItemCount;
                }
                else
                {
                    visibleRowHandles.Add(dataRowHandle++);
                }
            }
        }

        private GroupRow GetGroupRow(int rowHandle)
        {
            var index = -1 - rowHandle;
            return index >= 0 && index < groupRowList.Count ? groupRowList[index] : null;
        }

        /// <summary>
        /// The data rows of the group and of the groups within it, in their order.
        /// </summary>
        private static IEnumerable<object> GetGroupRows(CollectionViewGroup group)
        {
            foreach (var item in group.Items)
            {
                if (item is CollectionViewGroup subgroup)
                    foreach (var row in GetGroupRows(subgroup))
                        yield return row;
                else
                    yield return item;
            }
        }

        /// <summary>
        /// Writes each column's name, field, visibility, width, sort and group settings.
        /// </summary>
        public void SaveLayoutToXml(string path)
        {
            new XElement("Layout", Columns.Select(c => new XElement("Column",
                new XAttribute("Name", c.Name ?? ""),
                new XAttribute("FieldName", c.FieldName ?? ""),
                new XAttribute("Visible", c.Visible),
                new XAttribute("Width", c.Width.Value),
                new XAttribute("SortOrder", c.SortOrder),
                new XAttribute("GroupIndex", c.GroupIndex)))).Save(path);
        }

        /// <summary>
        /// Gives the columns saved by SaveLayoutToXml their settings back; a column is found by
        /// name, else by field name, and saved columns the grid lacks are skipped.
        /// </summary>
        public void RestoreLayoutFromXml(string path)
        {
            foreach (var saved in XElement.Load(path).Elements("Column"))
            {
                var name = (string)saved.Attribute("Name");
                var fieldName = (string)saved.Attribute("FieldName");
                var column = Columns.FirstOrDefault(c => !string.IsNullOrEmpty(name) && c.Name == name)
                             ?? Columns.FirstOrDefault(c => c.FieldName == fieldName);
                if (column == null)
                    continue;
                column.Visible = (bool)saved.Attribute("Visible");
                column.Width = new GridColumnWidth((double)saved.Attribute("Width"));
                column.SortOrder = Enum.Parse<DevExpress.Data.ColumnSortOrder>((string)saved.Attribute("SortOrder"));
                column.GroupIndex = (int)saved.Attribute("GroupIndex");
            }
        }
    }

    /// <summary>
    /// One group of a grid's rows: its handle, level and column, whether its rows are shown, its
    /// summaries and the text it shows. Its key (its value and those of the groups around it) keeps
    /// it collapsed when the rows are grouped anew.
    /// </summary>
    internal class GroupRow : INotifyPropertyChanged
    {
        private readonly GridControl grid;
        private bool isExpanded;
        private string text;

        public GroupRow(GridControl grid, CollectionViewGroup group, string key, bool isExpanded)
        {
            this.grid = grid;
            this.isExpanded = isExpanded;
            Group = group;
            Key = key;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public CollectionViewGroup Group { get; }

        public string Key { get; }

        public int Handle { get; set; }

        public int Level { get; set; }

        public GridColumn Column { get; set; }

        public IList<GridGroupSummaryData> Summaries { get; set; } = new List<GridGroupSummaryData>();

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                grid.OnGroupRowExpandedChanged(this);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpanded)));
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                if (text == value)
                    return;
                text = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
            }
        }
    }

    /// <summary>
    /// Compares two rows by the columns in turn; a column sorted descending reverses the order.
    /// </summary>
    internal class RowComparer : IComparer
    {
        private readonly GridControl grid;
        private readonly IList<GridColumn> columns;

        public RowComparer(GridControl grid, IList<GridColumn> columns)
        {
            this.grid = grid;
            this.columns = columns;
        }

        public int Compare(object x, object y)
        {
            foreach (var column in columns)
            {
                var result = grid.CompareRows(column, x, y);
                if (result != 0)
                    return column.SortOrder == ColumnSortOrder.Descending ? -result : result;
            }
            return 0;
        }
    }

    /// <summary>
    /// The count of the grid's data rows, and an event when its rows change.
    /// </summary>
    public class DataControllerInfo
    {
        private readonly DataControlBase grid;

        public DataControllerInfo(DataControlBase grid)
        {
            this.grid = grid;
        }

        public event EventHandler VisibleRowCountChanged;

        public int VisibleListSourceRowCount => grid.DataRowCount;

        internal void OnVisibleRowCountChanged()
        {
            VisibleRowCountChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
