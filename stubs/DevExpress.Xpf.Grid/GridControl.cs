// Stand-in for DevExpress WPF, which no registry serves: the grid control, which shows its view, keeps its items through its fixed filter, filter criteria and row filter (following a binding list's changes too), keeps its selection in step with the view's rows, runs its own mouse and key bindings for a row, gives its rows back by handle and saves its column layout to XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Linq;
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
    /// CustomRowFilter, in their order: a row's handle is its index among them. An IBindingList's
    /// rows are filtered again whenever it raises ListChanged.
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

        public int VisibleRowCount => rows is CollectionView view ? view.Count : 0;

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
            return visibleIndex;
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
            rows = items is IList list ? new ListCollectionView(list) : items != null ? new CollectionView(items) : null;
            if (rows != null)
                rows.Filter = IsRowVisible;
            if (newItemsSource is IBindingList bindingList && !(newItemsSource is INotifyCollectionChanged))
                bindingList.ListChanged += ItemsSource_ListChanged;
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
    /// logical children, so their bindings read the grid's DataContext.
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

        private static readonly ControlTemplate ViewTemplate = CreateViewTemplate();

        private readonly HashSet<int> expandedGroupRows = new HashSet<int>();

        public GridControl()
        {
            Template = ViewTemplate;
            Columns.CollectionChanged += Columns_CollectionChanged;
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

        public DataControllerInfo DataController => new DataControllerInfo(VisibleRowCount);

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public GridSummaryItemCollection GroupSummary { get; } = new GridSummaryItemCollection();

        public DataControlDetailDescriptor DetailDescriptor { get; set; }

        public bool ShowTotalSummary { get; set; }

        protected override IEnumerator LogicalChildren => new object[] { View }.Where(v => v != null).Concat(Columns).GetEnumerator();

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
        }

        /// <summary>
        /// Rows are not grouped here: every row is at level 0 and no group row has a value.
        /// </summary>
        public int GetRowLevelByRowHandle(int rowHandle)
        {
            return 0;
        }

        public object GetGroupRowValue(int rowHandle)
        {
            return null;
        }

        public object GetGroupSummaryValue(int rowHandle, GridSummaryItem item)
        {
            return null;
        }

        public bool IsGroupRowExpanded(int rowHandle)
        {
            return expandedGroupRows.Contains(rowHandle);
        }

        public void ExpandGroupRow(int rowHandle)
        {
            expandedGroupRows.Add(rowHandle);
        }

        public void CollapseGroupRow(int rowHandle)
        {
            expandedGroupRows.Remove(rowHandle);
        }

        public void ExpandAllGroups()
        {
        }

        public void CollapseAllGroups()
        {
            expandedGroupRows.Clear();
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

    public class DataControllerInfo
    {
        public DataControllerInfo(int visibleListSourceRowCount)
        {
            VisibleListSourceRowCount = visibleListSourceRowCount;
        }

        public int VisibleListSourceRowCount { get; }
    }
}
