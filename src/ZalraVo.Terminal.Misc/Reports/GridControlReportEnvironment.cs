using System.Windows;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.Misc.Reports
{
    /// <summary>
    /// One grid of a report with what prints around it: the display-text handler its cells need,
    /// and the header and footer templates. Grids without them leave them null.
    /// </summary>
    public class GridControlReportEnvironment
    {
        public GridControl Grid { get; set; }

        public CustomColumnDisplayTextEventHandler CustomColumnDisplayCallback { get; set; }

        public DataTemplate ReportHeaderTemplate { get; set; }

        public DataTemplate ReportFooterTemplate { get; set; }
    }
}
