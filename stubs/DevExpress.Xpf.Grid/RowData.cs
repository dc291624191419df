// Stand-in for DevExpress WPF, which no registry serves: the data objects behind grid rows, cells and group values, the DataGrid, row elements and cells that draw them (a column's edit settings as their editor on a writable field, a row's detail grid under the row), hit information and the detail descriptor.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public enum SelectionState
    {
        None,
        Focused,
        Selected,
        FocusedAndSelected
    }

    public class RowData : DependencyObject
    {
        public object Row { get; set; }
    }

    public class EditGridCellData : EditableDataObject
    {
        public RowData RowData { get; set; }
    }

    public class GridGroupValueData : EditableDataObject
    {
    }

    /// <summary>
    /// The element of a row; its DataContext is the row's RowData.
    /// </summary>
    public class RowControl : DataGridRow
    {
    }

    /// <summary>
    /// The row and the column found at a point or element; RowHandle is int.MinValue outside the rows.
    /// </summary>
    public class TableViewHitInfo
    {
        internal TableViewHitInfo(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public bool InRow => RowHandle >= 0;

        public int RowHandle { get; }

        public GridColumn Column { get; }
    }

    /// <summary>
    /// The DataGrid of a view: read-only (an editable cell shows its column's editor itself), its
    /// rows RowControls. Enter is left to the grid's own key bindings. Where the grid has a detail
    /// descriptor, the selected rows show their detail grid under them.
    /// </summary>
    internal class RowsGrid : DataGrid
    {
        private static readonly DataTemplate DetailsTemplate = CreateDetailsTemplate();

        public RowsGrid()
        {
            AutoGenerateColumns = false;
            IsReadOnly = true;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            SelectionUnit = DataGridSelectionUnit.FullRow;
            HeadersVisibility = DataGridHeadersVisibility.Column;
            RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
        }

        /// <summary>
        /// The grid whose view this DataGrid draws; none for a detail grid.
        /// </summary>
        private GridControl Grid => (TemplatedParent as DataViewBase)?.DataControl as GridControl;

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RowControl();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((RowControl)element).DataContext = new RowData { Row = item };
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            RowDetailsTemplate = Grid?.DetailDescriptor?.DataControl is GridControl ? DetailsTemplate : null;
        }

        /// <summary>
        /// A row's details are the detail grid's columns over the row's collection that
        /// ItemsSourcePath names.
        /// </summary>
        protected override void OnLoadingRowDetails(DataGridRowDetailsEventArgs e)
        {
            base.OnLoadingRowDetails(e);
            var descriptor = Grid?.DetailDescriptor;
            if (e.DetailsElement is not RowsGrid details || descriptor?.DataControl is not GridControl detailGrid || details.Columns.Count > 0)
                return;
            foreach (var column in detailGrid.Columns)
                details.Columns.Add(new GridColumnCells(detailGrid, column));
            details.SetBinding(ItemsSourceProperty, new Binding(descriptor.ItemsSourcePath));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                base.OnKeyDown(e);
        }

        private static DataTemplate CreateDetailsTemplate()
        {
            var details = new FrameworkElementFactory(typeof(RowsGrid));
            details.SetValue(MarginProperty, new Thickness(20, 0, 0, 4));
            var template = new DataTemplate { VisualTree = details };
            template.Seal();
            return template;
        }
    }

    /// <summary>
    /// The cells of a grid column: Header (else FieldName), Visible and Width follow the column; a
    /// cell shows the column's CellTemplate for its EditGridCellData, else, where the field can be
    /// edited, the editor of the column's EditSettings two-way on the field, else the field's text
    /// as CustomColumnDisplayText gives it. A double click on a cell that nothing inside
    /// handled runs the grid's mouse binding.
    /// </summary>
    internal class GridColumnCells : DataGridColumn
    {
        private readonly GridControl grid;

        public GridColumnCells(GridControl grid, GridColumn column)
        {
            this.grid = grid;
            Column = column;
            column.Cells = this;
            BindingOperations.SetBinding(this, HeaderProperty, new Binding(nameof(ColumnBase.Header)) { Source = column, TargetNullValue = column.FieldName });
            BindingOperations.SetBinding(this, VisibilityProperty, new Binding(nameof(ColumnBase.Visible)) { Source = column, Converter = new BooleanToVisibilityConverter() });
            BindingOperations.SetBinding(this, WidthProperty, new Binding(nameof(ColumnBase.Width)) { Source = column, Converter = new WidthConverter() });
        }

        public GridColumn Column { get; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var value = new Binding(string.IsNullOrEmpty(Column.FieldName) ? "." : Column.FieldName) { Source = dataItem, Mode = BindingMode.OneWay };
            FrameworkElement content = null;
            if (Column.CellTemplate != null)
            {
                var cellData = new EditGridCellData { RowData = new RowData { Row = dataItem } };
                BindingOperations.SetBinding(cellData, EditableDataObject.ValueProperty, value);
                content = new ContentPresenter { Content = cellData, ContentTemplate = Column.CellTemplate };
            }
            else if (Column.EditSettings != null && CanEdit(dataItem))
            {
                content = Column.EditSettings.CreateEditor(dataItem, Column.FieldName);
            }
            if (content == null)
            {
                var text = new MultiBinding { Converter = new DisplayTextConverter(grid, Column, dataItem) };
                text.Bindings.Add(value);
                content = new TextBlock();
                content.SetBinding(TextBlock.TextProperty, text);
            }
            var border = new Border { Background = Brushes.Transparent, Child = content };
            border.MouseLeftButtonDown += (s, e) => grid.ExecuteInputBinding(e);
            return border;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return GenerateElement(cell, dataItem);
        }

        /// <summary>
        /// Whether the row's field can be edited in this column: the view allows editing cell by
        /// cell and the row's property of the field can be written.
        /// </summary>
        internal bool CanEdit(object row)
        {
            var view = grid.View;
            if (view == null || !view.AllowEditing || view.NavigationStyle != GridViewNavigationStyle.Cell || row == null || string.IsNullOrEmpty(Column.FieldName))
                return false;
            var property = TypeDescriptor.GetProperties(row)[Column.FieldName];
            return property != null && !property.IsReadOnly;
        }

        /// <summary>
        /// The field's value as text; a field the row lacks gives no value, and the handlers of
        /// CustomColumnDisplayText may still give the text.
        /// </summary>
        private class DisplayTextConverter : IMultiValueConverter
        {
            private readonly GridControl grid;
            private readonly GridColumn column;
            private readonly object row;

            public DisplayTextConverter(GridControl grid, GridColumn column, object row)
            {
                this.grid = grid;
                this.column = column;
                this.row = row;
            }

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                var value = string.IsNullOrEmpty(column.FieldName) || values[0] == DependencyProperty.UnsetValue ? null : values[0];
                return grid.GetDisplayText(column, row, value);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// A width in pixels, or Auto while none is set.
        /// </summary>
        private class WidthConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                var width = ((GridColumnWidth)value).Value;
                return double.IsNaN(width) ? DataGridLength.Auto : new DataGridLength(width);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// The detail grid of a master row: DataControl's columns over the row's collection that
    /// ItemsSourcePath names; the master's selected rows show it under them.
    /// </summary>
    [ContentProperty("DataControl")]
    public class DataControlDetailDescriptor : DependencyObject
    {
        public string ItemsSourcePath { get; set; }

        public DataControlBase DataControl { get; set; }
    }
}
