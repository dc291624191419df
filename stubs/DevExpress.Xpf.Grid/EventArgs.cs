// Stand-in for DevExpress WPF, which no registry serves: the arguments of the grid's events (display text, sorting, summaries, row filter, group rows, grid menu).
using System.Windows;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnDisplayTextEventArgs : RoutedEventArgs
    {
        public ColumnBase Column { get; set; }

        public object Row { get; set; }

        public string DisplayText { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    /// <summary>
    /// This stub's arguments carry only the column, the two values and Result; DevExpress's also
    /// give the two rows' indexes in the list and the column's sort order.
    /// </summary>
    public class CustomColumnSortEventArgs : RoutedEventArgs
    {
        public GridColumn Column { get; set; }

        public object Value1 { get; set; }

        public object Value2 { get; set; }

        public int Result { get; set; }
    }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

    public class CustomSummaryEventArgs : RoutedEventArgs
    {
        public CustomSummaryProcess SummaryProcess { get; set; }

        public GridSummaryItem Item { get; set; }

        public bool IsGroupSummary { get; set; }

        public object Row { get; set; }

        public int GroupRowHandle { get; set; }

        public int GroupLevel { get; set; }

        public object TotalValue { get; set; }

        public bool TotalValueReady { get; set; }
    }

    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    public class RowFilterEventArgs : RoutedEventArgs
    {
        public int ListSourceRowIndex { get; set; }

        public bool Visible { get; set; } = true;
    }

    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

    public class RowAllowEventArgs : RoutedEventArgs
    {
        public object Row { get; set; }

        public bool Allow { get; set; } = true;
    }

    public class ShowingGroupFooterEventArgs : RowAllowEventArgs
    {
    }

    public enum GridMenuType
    {
        Column,
        TotalSummary,
        FixedTotalSummary
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuType? MenuType { get; set; }
    }
}
