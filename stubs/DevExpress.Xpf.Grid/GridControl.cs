// Stand-in for DevExpress WPF, which no registry serves: the grid control, which keeps its items, selection, columns, view and filters, gives its rows back by handle and saves its column layout to XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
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
    /// Rows are the items of ItemsSource in their order: a row's handle is its index, and every
    /// row is visible.
    /// </summary>
    public class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(DataControlBase),
                new PropertyMetadata(null, (d, e) => ((DataControlBase)d).ItemsSourceChanged?.Invoke(d, new ItemsSourceChangedEventArgs(e.OldValue, e.NewValue))));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(DataControlBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(DataControlBase), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(MultiSelectMode), typeof(DataControlBase), new PropertyMetadata(MultiSelectMode.None));

        public static readonly DependencyProperty FilterCriteriaProperty =
            DependencyProperty.Register("FilterCriteria", typeof(CriteriaOperator), typeof(DataControlBase), new PropertyMetadata(null));

        public static readonly DependencyProperty FilterStringProperty =
            DependencyProperty.Register("FilterString", typeof(string), typeof(DataControlBase), new PropertyMetadata(null));

        public static readonly DependencyProperty FixedFilterProperty =
            DependencyProperty.Register("FixedFilter", typeof(CriteriaOperator), typeof(DataControlBase), new PropertyMetadata(null));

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

        protected IList<object> Rows => (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        public int VisibleRowCount => Rows.Count;

        public object GetRow(int rowHandle)
        {
            var rows = Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        public object GetRowByListIndex(int listSourceRowIndex)
        {
            return GetRow(listSourceRowIndex);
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
        }

        public void SelectAll()
        {
            if (SelectedItems == null)
                return;
            foreach (var row in Rows)
                if (!SelectedItems.Contains(row))
                    SelectedItems.Add(row);
        }

        public void UnselectAll()
        {
            SelectedItems?.Clear();
            SelectedItem = null;
        }

        public void RefreshData()
        {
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
    }

    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(GridViewBase), typeof(GridControl),
                new PropertyMetadata(null, (d, e) =>
                {
                    if (e.NewValue is GridViewBase view)
                        view.Grid = (GridControl)d;
                }));

        private readonly HashSet<int> expandedGroupRows = new HashSet<int>();

        public GridControl()
        {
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

        /// <summary>
        /// The text a cell shows: the row's value of the column's field, as CustomColumnDisplayText gives it.
        /// </summary>
        public string GetCellDisplayText(int rowHandle, GridColumn column)
        {
            var row = GetRow(rowHandle);
            var property = row == null || string.IsNullOrEmpty(column.FieldName) ? null : row.GetType().GetProperty(column.FieldName);
            var args = new CustomColumnDisplayTextEventArgs { Column = column, Row = row, DisplayText = property?.GetValue(row)?.ToString() ?? string.Empty };
            CustomColumnDisplayText?.Invoke(this, args);
            return args.DisplayText;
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
