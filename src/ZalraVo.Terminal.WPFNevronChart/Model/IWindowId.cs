/*
 * Anything carrying a readable and writable integer window id.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public interface IWindowId
    {
        int WindowId { get; set; }
    }
}
