/*
 * Log entry kinds valued 0 to 7; Debug is highest, so values do not rank severity.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum AlgoLogSeverity
    {
        Info,
        Error,
        Trade,
        TradeSuccess,
        TradeFail,
        Custom,
        Alert,
        Debug,
    }
}
