// Stand-in for DevExpress WPF, which no registry serves: the link that holds a printable grid view with the page settings and report header and footer of an export; its exports fail, as no document engine stands in.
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

        public void CreateDocument()
        {
        }

        // No document engine stands in: an export fails, and the program reports that the report
        // could not be made.
        public void ExportToPdf(string filePath) => throw NotExported(filePath);

        public void ExportToHtml(string filePath) => throw NotExported(filePath);

        public void ExportToXls(string filePath) => throw NotExported(filePath);

        public void ExportToXlsx(string filePath) => throw NotExported(filePath);

        public void ExportToCsv(string filePath) => throw NotExported(filePath);

        public void Dispose()
        {
        }

        private static NotSupportedException NotExported(string filePath)
        {
            return new NotSupportedException("The DevExpress printing stand-in cannot export " + filePath + ".");
        }
    }
}
