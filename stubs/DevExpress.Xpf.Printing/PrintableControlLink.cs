// Stand-in for DevExpress WPF, which no registry serves: the link that holds a printable grid view with the page settings and report header and footer of an export.
using System;
using System.Drawing.Printing;
using System.Windows;

namespace DevExpress.Xpf.Printing
{
    /// <summary>
    /// A control that a link can print or export (grid views are).
    /// </summary>
    public interface IPrintableControl
    {
    }

    public class PrintableControlLink : IDisposable
    {
        public PrintableControlLink(IPrintableControl printableControl)
        {
            PrintableControl = printableControl;
        }

        public IPrintableControl PrintableControl { get; }

        public DataTemplate ReportHeaderTemplate { get; set; }

        public DataTemplate ReportFooterTemplate { get; set; }

        public object ReportHeaderData { get; set; }

        public Margins Margins { get; set; }

        public PaperKind PaperKind { get; set; }

        public bool Landscape { get; set; }

        public void Dispose()
        {
        }
    }
}
