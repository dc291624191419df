/*
 * Two negative window id values: -2 and -1.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public static class WindowIdConstants
    {
        public const int RemovedWindowId = -2;
        public const int ReplacementValue = -1;
    }
}
