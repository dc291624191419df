// Stand-in for DevExpress WPF, which no registry serves: the data objects behind grid rows, cells and group values, row elements, hit information and the detail descriptor.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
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

    public class RowControl : Control
    {
    }

    /// <summary>
    /// Rows are not laid out here, so no point or element lies in a row.
    /// </summary>
    public class TableViewHitInfo
    {
        public bool InRow => false;

        public int RowHandle => int.MinValue;

        public GridColumn Column => null;
    }

    [ContentProperty("DataControl")]
    public class DataControlDetailDescriptor : DependencyObject
    {
        public string ItemsSourcePath { get; set; }

        public DataControlBase DataControl { get; set; }
    }
}
