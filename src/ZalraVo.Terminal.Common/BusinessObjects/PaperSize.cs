/*
 * Paper sizes, with Letter as value 0 ahead of A4.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum PaperSize
    {
        Letter,
        A4,
        A3,
        A2
    }
}
