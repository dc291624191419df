/*
 * Defines report export formats and callback signatures that, per accounting type and target
 * format, supply a printable grid link with its row count, restore grid layout, or list grid
 * report environments.
 */
using DevExpress.Xpf.Printing;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Misc.Reports
{
    public enum ExportTo
    {
        Pdf, Html, Xls, XlsxText, XlsxValue, Csv, pdfByValue
    }

    public delegate PrintableControlLink GetPrintableControlLinkCallBackHandler(AccountingType accountType, ExportTo exportTo, out int rowCount);
    public delegate void GridControlRestoreLayoutCallBackHandler(AccountingType accountType, ExportTo exportTo);
    public delegate List<GridControlReportEnvironment> GridControlReportEnvironmentsCallBackHandler(AccountingType accountType, ExportTo exportTo);
}
