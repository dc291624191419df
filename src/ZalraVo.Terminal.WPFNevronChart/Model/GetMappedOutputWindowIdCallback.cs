/*
 * Maps a default window id to another id, or null.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public delegate int? GetMappedOutputWindowIdCallBackHandler(int defaultWindowId);
}
