// Stand-in for DevExpress WPF, which no registry serves: grid columns and summary items as plain elements that keep what markup and code set on them; a column's sort order and group index rearrange its grid's rows when they change; a column's actual width is that of its drawn cells, and its edit settings are its logical child.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A column width in pixels; markup gives it as a number.
    /// </summary>
    [TypeConverter(typeof(GridColumnWidthConverter))]
    public struct GridColumnWidth
    {
        public GridColumnWidth(double value)
        {
            Value = value;
        }

        public double Value { get; }

        /// <summary>
        /// Widths here are always in pixels.
        /// </summary>
        public bool IsStar => false;

        public static implicit operator GridColumnWidth(double value)
        {
            return new GridColumnWidth(value);
        }
    }

    public class GridColumnWidthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                return new GridColumnWidth(double.Parse(text, CultureInfo.InvariantCulture));
            return base.ConvertFrom(context, culture, value);
        }
    }

    public enum ColumnSortMode
    {
        Default,
        Custom
    }

    public enum ColumnFilterMode
    {
        Value,
        DisplayText,
        ColumnHeader
    }

    public enum ColumnSearchMode
    {
        AllInWord,
        BeginWith,
        OnlyWhatTyped
    }

    public class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register("FieldName", typeof(string), typeof(ColumnBase), new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(ColumnBase), new PropertyMetadata(null));

        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(ColumnBase), new PropertyMetadata(true));

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(GridColumnWidth), typeof(ColumnBase), new PropertyMetadata(new GridColumnWidth(double.NaN)));

        public static readonly DependencyProperty EditSettingsProperty =
            DependencyProperty.Register("EditSettings", typeof(BaseEditSettings), typeof(ColumnBase),
                new PropertyMetadata(null, (d, e) => ((ColumnBase)d).OnEditSettingsChanged((BaseEditSettings)e.OldValue, (BaseEditSettings)e.NewValue)));

        public static readonly DependencyProperty CellTemplateProperty =
            DependencyProperty.Register("CellTemplate", typeof(DataTemplate), typeof(ColumnBase), new PropertyMetadata(null));

        public static readonly DependencyProperty SortOrderProperty =
            DependencyProperty.Register("SortOrder", typeof(ColumnSortOrder), typeof(ColumnBase),
                new PropertyMetadata(ColumnSortOrder.None, (d, e) => ((ColumnBase)d).OnArrangementChanged(false)));

        public static readonly DependencyProperty GroupIndexProperty =
            DependencyProperty.Register("GroupIndex", typeof(int), typeof(ColumnBase),
                new PropertyMetadata(-1, (d, e) => ((ColumnBase)d).OnArrangementChanged(true)));

        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public GridColumnWidth Width
        {
            get { return (GridColumnWidth)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// The width of the column's cells as drawn; the width set while the column is not drawn.
        /// </summary>
        public double ActualWidth => Cells?.ActualWidth ?? (double.IsNaN(Width.Value) ? 0d : Width.Value);

        /// <summary>
        /// The DataGrid column that draws the column's cells.
        /// </summary>
        internal System.Windows.Controls.DataGridColumn Cells { get; set; }

        public BaseEditSettings EditSettings
        {
            get { return (BaseEditSettings)GetValue(EditSettingsProperty); }
            set { SetValue(EditSettingsProperty, value); }
        }

        /// <summary>
        /// The edit settings are the column's logical child, so their bindings read the grid's
        /// DataContext.
        /// </summary>
        protected override IEnumerator LogicalChildren => new object[] { EditSettings }.Where(s => s != null).GetEnumerator();

        private void OnEditSettingsChanged(BaseEditSettings oldSettings, BaseEditSettings newSettings)
        {
            if (oldSettings != null)
                RemoveLogicalChild(oldSettings);
            if (newSettings != null)
                AddLogicalChild(newSettings);
        }

        /// <summary>
        /// The template of the column's cells; its data is the cell's EditGridCellData.
        /// </summary>
        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }

        public ColumnSortMode SortMode { get; set; }

        /// <summary>
        /// The order the grid sorts its rows in by the column's field, None while it does not.
        /// </summary>
        public ColumnSortOrder SortOrder
        {
            get { return (ColumnSortOrder)GetValue(SortOrderProperty); }
            set { SetValue(SortOrderProperty, value); }
        }

        /// <summary>
        /// The column's place among the columns the grid groups its rows by, -1 while it does not.
        /// </summary>
        public int GroupIndex
        {
            get { return (int)GetValue(GroupIndexProperty); }
            set { SetValue(GroupIndexProperty, value); }
        }

        public bool ShowInColumnChooser { get; set; } = true;

        public bool AllowSorting { get; set; } = true;

        public bool AllowSearch { get; set; } = true;

        public bool AllowAutoFilter { get; set; } = true;

        public bool AutoHeaderHeight { get; set; }

        public ColumnFilterMode FilterMode { get; set; }

        public ColumnSearchMode SearchMode { get; set; }

        public ColumnSearchMode AllowedSearchModes { get; set; }

        public Style PrintCellStyle { get; set; }

        /// <summary>
        /// The grid whose column this is sorts or groups its rows again.
        /// </summary>
        private void OnArrangementChanged(bool grouping)
        {
            (Parent as GridControl)?.OnColumnArrangementChanged(grouping);
        }
    }

    public class GridColumn : ColumnBase
    {
        public bool IsGrouped => GroupIndex >= 0;
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn GetColumnByFieldName(string fieldName)
        {
            return this.FirstOrDefault(c => c.FieldName == fieldName);
        }
    }

    public class GridSummaryItem : DependencyObject
    {
        public string FieldName { get; set; }

        public SummaryItemType SummaryType { get; set; }

        public object Tag { get; set; }
    }

    /// <summary>
    /// One summary value of a group row.
    /// </summary>
    public class GridGroupSummaryData
    {
        public GridSummaryItem SummaryItem { get; set; }

        public object SummaryValue { get; set; }

        public bool IsLast { get; set; }
    }

    public class GridSummaryItemCollection : ObservableCollection<GridSummaryItem>
    {
    }
}
