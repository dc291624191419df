/*
 * Histogram choice: none (0), non-aggregated or aggregated.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum HistogramTypes
    {
        HistogramNo,
        HistogramNonAggregated,
        HistogramAggregated
    }
}
