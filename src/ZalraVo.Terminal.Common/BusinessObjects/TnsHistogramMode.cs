/*
 * TnS histogram mode: off (0), aligned to the left, or aligned to the right.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum TnsHistogramMode
    {
        None,
        AlignedToLeft,
        AlignedToRight
    }
}
