// Stand-in for DevExpress WPF, which no registry serves: the data objects behind grid rows, cells and group values, the DataGrid, row elements and cells that draw them, hit information and the detail descriptor.
using System;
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
    /// The DataGrid of a view: read-only, its rows RowControls. Enter is left to the grid's own
    /// key bindings.
    /// </summary>
    internal class RowsGrid : DataGrid
    {
        public RowsGrid()
        {
            AutoGenerateColumns = false;
            IsReadOnly = true;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            SelectionUnit = DataGridSelectionUnit.FullRow;
            HeadersVisibility = DataGridHeadersVisibility.Column;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RowControl();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((RowControl)element).DataContext = new RowData { Row = item };
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                base.OnKeyDown(e);
        }
    }

    /// <summary>
    /// The cells of a grid column: Header (else FieldName), Visible and Width follow the column; a
    /// cell shows the column's CellTemplate for its EditGridCellData, else the field's text as
    /// CustomColumnDisplayText gives it. A double click on a cell that nothing inside handled
    /// runs the grid's mouse binding.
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
            FrameworkElement content;
            if (Column.CellTemplate != null)
            {
                var cellData = new EditGridCellData { RowData = new RowData { Row = dataItem } };
                BindingOperations.SetBinding(cellData, EditableDataObject.ValueProperty, value);
                content = new ContentPresenter { Content = cellData, ContentTemplate = Column.CellTemplate };
            }
            else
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

    [ContentProperty("DataControl")]
    public class DataControlDetailDescriptor : DependencyObject
    {
        public string ItemsSourcePath { get; set; }

        public DataControlBase DataControl { get; set; }
    }
}
