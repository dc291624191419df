// Stand-in for DevExpress WPF, which no registry serves: writes a grid's report, its header values, column headers and rows, as CSV, HTML, XLS or XLSX (NPOI) and PDF (PDFsharp).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.Xpf.Printing
{
    /// <summary>
    /// A cell of a report: the text the grid shows and the value behind it.
    /// </summary>
    internal sealed class ReportCell
    {
        public ReportCell(string text, object value)
        {
            Text = text ?? string.Empty;
            Value = value;
        }

        public string Text { get; }

        public object Value { get; }

        public bool IsNumber => Value is byte || Value is short || Value is int || Value is long || Value is float || Value is double || Value is decimal;
    }

    /// <summary>
    /// What a report holds: the header data's values, one a line, then the column headers (null
    /// where the view hides them) and the rows.
    /// </summary>
    internal sealed class ReportTable
    {
        public ReportTable(IList<ReportCell> headerValues, IList<string> columnHeaders, IList<ReportCell[]> rows)
        {
            HeaderValues = headerValues;
            ColumnHeaders = columnHeaders;
            Rows = rows;
        }

        public IList<ReportCell> HeaderValues { get; }

        public IList<string> ColumnHeaders { get; }

        public IList<ReportCell[]> Rows { get; }

        public int ColumnCount => ColumnHeaders?.Count ?? (Rows.Count > 0 ? Rows[0].Length : 0);
    }

    /// <summary>
    /// The page of a printed report: the paper by its name and its number in the printer's list
    /// (0 where none is set), the orientation, and the margins in hundredths of an inch.
    /// </summary>
    internal sealed class ReportPage
    {
        public string PaperName { get; set; }

        public short PaperNumber { get; set; }

        public bool Landscape { get; set; }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Top { get; set; }

        public int Bottom { get; set; }
    }

    internal static class ReportFile
    {
        private const double FontSize = 8;

        private const double CellPadding = 2;

        static ReportFile()
        {
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        }

        public static void WriteCsv(string path, ReportTable table)
        {
            var text = new StringBuilder();
            // Header values are written as plain lines of text, one for each public property of
            // the header data, and the same holds for the HTML, workbook and PDF writers below.
            // DevExpress instead renders ReportHeaderTemplate with ReportHeaderData as its
            // content, and it prints ReportFooterTemplate as well; this stub reads neither
            // template.
            foreach (var value in table.HeaderValues)
                text.AppendLine(CsvField(value.Text));
            if (table.ColumnHeaders != null)
                text.AppendLine(string.Join(",", table.ColumnHeaders.Select(CsvField)));
            foreach (var row in table.Rows)
                text.AppendLine(string.Join(",", row.Select(c => CsvField(c.Text))));
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(true));
        }

        public static void WriteHtml(string path, ReportTable table)
        {
            var text = new StringBuilder();
            text.AppendLine("<!DOCTYPE html>");
            text.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(table.HeaderValues.FirstOrDefault()?.Text ?? string.Empty) + "</title></head><body>");
            foreach (var value in table.HeaderValues)
                text.AppendLine("<p>" + WebUtility.HtmlEncode(value.Text) + "</p>");
            text.AppendLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\">");
            if (table.ColumnHeaders != null)
                text.AppendLine("<tr>" + string.Concat(table.ColumnHeaders.Select(h => "<th>" + WebUtility.HtmlEncode(h) + "</th>")) + "</tr>");
            foreach (var row in table.Rows)
                text.AppendLine("<tr>" + string.Concat(row.Select(c => "<td>" + WebUtility.HtmlEncode(c.Text) + "</td>")) + "</tr>");
            text.AppendLine("</table></body></html>");
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// One sheet; by value, number cells hold their numbers, else every cell holds its text.
        /// The page's paper, orientation and margins go to the sheet's print setup.
        /// </summary>
        public static void WriteWorkbook(string path, ReportTable table, bool xlsx, bool byValue, ReportPage page)
        {
            using (IWorkbook workbook = xlsx ? new XSSFWorkbook() : new HSSFWorkbook())
            {
                var sheet = workbook.CreateSheet("Report");
                var bold = workbook.CreateCellStyle();
                var boldFont = workbook.CreateFont();
                boldFont.IsBold = true;
                bold.SetFont(boldFont);

                var rowIndex = 0;
                foreach (var value in table.HeaderValues)
                    SetCell(sheet.CreateRow(rowIndex++).CreateCell(0), value, byValue);
                if (table.ColumnHeaders != null)
                {
                    var headerRow = sheet.CreateRow(rowIndex++);
                    for (var i = 0; i < table.ColumnHeaders.Count; i++)
                    {
                        var cell = headerRow.CreateCell(i);
                        cell.SetCellValue(table.ColumnHeaders[i]);
                        cell.CellStyle = bold;
                    }
                }
                foreach (var row in table.Rows)
                {
                    var sheetRow = sheet.CreateRow(rowIndex++);
                    for (var i = 0; i < row.Length; i++)
                        SetCell(sheetRow.CreateCell(i), row[i], byValue);
                }

                for (var i = 0; i < table.ColumnCount; i++)
                    sheet.SetColumnWidth(i, Math.Min(255, ColumnTexts(table, i).Select(t => t.Length).DefaultIfEmpty(0).Max() + 2) * 256);

                sheet.PrintSetup.Landscape = page.Landscape;
                if (page.PaperNumber > 0)
                    sheet.PrintSetup.PaperSize = page.PaperNumber;
                sheet.SetMargin(MarginType.LeftMargin, page.Left / 100d);
                sheet.SetMargin(MarginType.RightMargin, page.Right / 100d);
                sheet.SetMargin(MarginType.TopMargin, page.Top / 100d);
                sheet.SetMargin(MarginType.BottomMargin, page.Bottom / 100d);

                using (var stream = File.Create(path))
                    workbook.Write(stream, false);
            }
        }

        /// <summary>
        /// The header values, then the table with its column headers on each page. Columns share
        /// the page's width after the widths of their texts; a text wider than its cell is cut.
        /// </summary>
        public static void WritePdf(string path, ReportTable table, ReportPage page)
        {
            using (var document = new PdfDocument())
            {
                var font = new XFont("Arial", FontSize);
                var boldFont = new XFont("Arial", FontSize, XFontStyleEx.Bold);
                var pdfPage = AddPage(document, page);
                var gfx = XGraphics.FromPdfPage(pdfPage);
                var left = page.Left * 0.72;
                var top = page.Top * 0.72;
                var width = pdfPage.Width.Point - left - page.Right * 0.72;
                var bottom = pdfPage.Height.Point - page.Bottom * 0.72;
                var lineHeight = gfx.MeasureString("Xg", font).Height + 2 * CellPadding;

                var widths = Enumerable.Range(0, table.ColumnCount)
                    .Select(i => ColumnTexts(table, i).Select(t => gfx.MeasureString(t, boldFont).Width).DefaultIfEmpty(0).Max() + 2 * CellPadding)
                    .ToArray();
                var scale = Math.Min(1, width / Math.Max(1, widths.Sum()));

                var y = top;
                foreach (var value in table.HeaderValues)
                {
                    gfx.DrawString(value.Text, font, XBrushes.Black, new XRect(left, y, width, lineHeight), XStringFormats.CenterLeft);
                    y += lineHeight;
                }
                y += lineHeight;
                if (table.ColumnHeaders != null)
                    y = DrawRow(gfx, table.ColumnHeaders, boldFont, widths, scale, left, y, lineHeight);

                foreach (var row in table.Rows)
                {
                    if (y + lineHeight > bottom)
                    {
                        gfx.Dispose();
                        gfx = XGraphics.FromPdfPage(AddPage(document, page));
                        y = top;
                        if (table.ColumnHeaders != null)
                            y = DrawRow(gfx, table.ColumnHeaders, boldFont, widths, scale, left, y, lineHeight);
                    }
                    y = DrawRow(gfx, row.Select(c => c.Text).ToList(), font, widths, scale, left, y, lineHeight);
                }
                gfx.Dispose();
                document.Save(path);
            }
        }

        private static PdfPage AddPage(PdfDocument document, ReportPage page)
        {
            var pdfPage = document.AddPage();
            // The paper is matched to a PDFsharp page size by the name of its PaperKind. A name
            // with no matching size, and Custom as well, falls back to A4 here, whereas DevExpress
            // lays the page out on the PaperKind that was set.
            pdfPage.Size = Enum.TryParse(page.PaperName, out PageSize size) && size != PageSize.Undefined ? size : PageSize.A4;
            pdfPage.Orientation = page.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
            return pdfPage;
        }

        private static double DrawRow(XGraphics gfx, IList<string> texts, XFont font, double[] widths, double scale, double x, double y, double height)
        {
            for (var i = 0; i < texts.Count && i < widths.Length; i++)
            {
                var cell = new XRect(x, y, widths[i] * scale, height);
                gfx.DrawRectangle(XPens.LightGray, cell);
                var state = gfx.Save();
                gfx.IntersectClip(cell);
                gfx.DrawString(texts[i], font, XBrushes.Black, new XRect(cell.X + CellPadding, cell.Y, cell.Width, cell.Height), XStringFormats.CenterLeft);
                gfx.Restore(state);
                x += cell.Width;
            }
            return y + height;
        }

        private static IEnumerable<string> ColumnTexts(ReportTable table, int column)
        {
            if (table.ColumnHeaders != null && column < table.ColumnHeaders.Count)
                yield return table.ColumnHeaders[column];
            foreach (var row in table.Rows)
                if (column < row.Length)
                    yield return row[column].Text;
        }

        private static void SetCell(ICell cell, ReportCell value, bool byValue)
        {
            if (byValue && value.IsNumber)
                cell.SetCellValue(Convert.ToDouble(value.Value, CultureInfo.InvariantCulture));
            else
                cell.SetCellValue(value.Text);
        }

        private static string CsvField(string text)
        {
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
