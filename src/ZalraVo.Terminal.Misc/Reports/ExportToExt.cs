namespace ZalraVo.Terminal.Misc.Reports
{
    public static class ExportToExt
    {
        /// <summary>
        /// The file extension, without the dot, of a report in this format: both pdf forms give
        /// "pdf" and every Excel form "xlsx". A format without one of its own gives the name it was
        /// asked by, in lower case.
        /// </summary>
        public static string GetExtensionsByExportTo(ExportTo exportTo, string exportToName)
        {
            switch (exportTo)
            {
                case ExportTo.Pdf:
                case ExportTo.pdfByValue:
                    return "pdf";
                case ExportTo.Html:
                    return "html";
                case ExportTo.Xls:
                    return "xls";
                case ExportTo.XlsxText:
                case ExportTo.XlsxValue:
                    return "xlsx";
                case ExportTo.Csv:
                    return "csv";
                default:
                    return exportToName?.ToLowerInvariant();
            }
        }
    }
}
