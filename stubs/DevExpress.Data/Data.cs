// Stand-in for DevExpress WPF, which no registry serves: the sort, summary and boolean enums that grids and converters use.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    public enum SummaryItemType
    {
        Custom
    }

    public enum CustomSummaryProcess
    {
        Start,
        Calculate,
        Finalize
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False
    }
}
