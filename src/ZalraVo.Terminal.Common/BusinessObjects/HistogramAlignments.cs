/*
 * Aligns histogram bars to the borders (value 0) or to the center.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum HistogramAlignments
    {
        HistogramAlignToBorders,
        HistogramAlignToCenter,
    }
}
