/*
 * Handler receiving an array of TradeReport objects and returning nothing.
 */
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void TradeHistoryReportHandler(TradeReport[] reports);
}
