/*
 * Two series kinds with explicit values, so Profit is 0 and is the enum's default.
 */
namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.ReportPage
{
    public enum DataSeriesType
    {
        Profit = 0,
        Loss = 1
    }
}
