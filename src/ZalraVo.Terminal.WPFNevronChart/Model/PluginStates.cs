/*
 * Plugin lifecycle states; Stopped is the default 0.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum PluginStates
    {
        Stopped,
        Starting,
        Faulted,
        Running,
        Stopping,
        Broken,
        Disposed
    }
}
