using System.IO;
using DevExpress.Xpf.Printing;
using Microsoft.Win32;

namespace ZalraVo.Terminal.Misc.Reports
{
    /// <summary>
    /// Saving a grid report: the user picks the file, then the link writes the grid in the chosen
    /// format.
    /// </summary>
    public static class DevExpressGridControlReport
    {
        /// <summary>
        /// Offers fileName (a bare name or a full path) in a save dialog limited to the format's
        /// files. Returns the chosen path, or an empty string when the user cancels.
        /// </summary>
        public static string GetFilePath(ExportTo exportTo, string fileName)
        {
            var extension = ExportToExt.GetExtensionsByExportTo(exportTo, exportTo.ToString());
            var dialog = new SaveFileDialog
            {
                FileName = Path.GetFileName(fileName),
                DefaultExt = extension,
                AddExtension = true,
                OverwritePrompt = true,
                Filter = string.Format("{0} (*.{1})|*.{1}", extension.ToUpperInvariant(), extension)
            };

            var directory = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
                dialog.InitialDirectory = directory;

            return dialog.ShowDialog() == true ? dialog.FileName : string.Empty;
        }

        public static void ExportGridControl(ExportTo exportTo, string fileName, PrintableControlLink link)
        {
            link.CreateDocument();
            switch (exportTo)
            {
                case ExportTo.Pdf:
                case ExportTo.pdfByValue:
                    link.ExportToPdf(fileName);
                    break;
                case ExportTo.Html:
                    link.ExportToHtml(fileName);
                    break;
                case ExportTo.Xls:
                    link.ExportToXls(fileName);
                    break;
                case ExportTo.Csv:
                    link.ExportToCsv(fileName);
                    break;
                default:
                    link.ExportToXlsx(fileName, exportTo == ExportTo.XlsxValue);
                    break;
            }
        }
    }
}
