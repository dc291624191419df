// Stand-in for DevExpress WPF, which no registry serves: the link that holds a grid view with the page settings and report header of an export, and writes the grid's visible columns and rows with the header data into the file asked.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Printing
{
    public class PrintableControlLink : IDisposable
    {
        private ReportTable document;

        public PrintableControlLink(DataViewBase printableControl)
        {
            PrintableControl = printableControl;
        }

        public DataViewBase PrintableControl { get; }

        public DataTemplate ReportHeaderTemplate { get; set; }

        public DataTemplate ReportFooterTemplate { get; set; }

        public object ReportHeaderData { get; set; }

        public Margins Margins { get; set; }

        public PaperKind PaperKind { get; set; }

        public bool Landscape { get; set; }

        /// <summary>
        /// Reads the report: the header data's values, then the grid's visible columns and the
        /// display texts of its rows.
        /// </summary>
        public void CreateDocument()
        {
            var grid = (PrintableControl as GridViewBase)?.Grid;
            var columns = grid?.Columns.Where(c => c.Visible).ToList() ?? new List<GridColumn>();
            var rows = new List<ReportCell[]>();
            for (var i = 0; grid != null && i < grid.VisibleRowCount; i++)
            {
                var rowHandle = grid.GetRowHandleByVisibleIndex(i);
                if (grid.IsGroupRowHandle(rowHandle))
                    continue;
                var row = grid.GetRow(rowHandle);
                rows.Add(columns.Select(c => new ReportCell(grid.GetCellDisplayText(rowHandle, c), GridControl.GetFieldValue(row, c.FieldName))).ToArray());
            }

            var showHeaders = !(PrintableControl is TableView view) || view.ShowColumnHeaders;
            document = new ReportTable(HeaderValues(ReportHeaderData).ToList(),
                showHeaders ? columns.Select(c => Convert.ToString(c.Header ?? c.FieldName, CultureInfo.CurrentCulture)).ToList() : null,
                rows);
        }

        public void ExportToPdf(string filePath) => ReportFile.WritePdf(filePath, Document, Page);

        public void ExportToHtml(string filePath) => ReportFile.WriteHtml(filePath, Document);

        public void ExportToXls(string filePath) => ReportFile.WriteWorkbook(filePath, Document, false, false, Page);

        /// <summary>
        /// By value, number cells hold their numbers; else every cell holds the text it shows.
        /// </summary>
        public void ExportToXlsx(string filePath, bool byValue) => ReportFile.WriteWorkbook(filePath, Document, true, byValue, Page);

        public void ExportToCsv(string filePath) => ReportFile.WriteCsv(filePath, Document);

        public void Dispose()
        {
        }

        private ReportTable Document
        {
            get
            {
                if (document == null)
                    CreateDocument();
                return document;
            }
        }

        private ReportPage Page
        {
            get
            {
                var margins = Margins ?? new Margins();
                return new ReportPage
                {
                    PaperName = PaperKind.ToString(),
                    PaperNumber = (short)PaperKind,
                    Landscape = Landscape,
                    Left = margins.Left,
                    Right = margins.Right,
                    Top = margins.Top,
                    Bottom = margins.Bottom
                };
            }
        }

        /// <summary>
        /// The values of the header data's public properties, those of its base classes first;
        /// empty ones and flags, which only show or hide parts of a header, are left out.
        /// </summary>
        private static IEnumerable<ReportCell> HeaderValues(object data)
        {
            var types = new Stack<Type>();
            for (var type = data?.GetType(); type != null && type != typeof(object); type = type.BaseType)
                types.Push(type);
            foreach (var type in types)
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var value = property.GetIndexParameters().Length == 0 ? property.GetValue(data) : null;
                    var text = Convert.ToString(value, CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(text) && !(value is bool))
                        yield return new ReportCell(text, value);
                }
        }
    }
}
