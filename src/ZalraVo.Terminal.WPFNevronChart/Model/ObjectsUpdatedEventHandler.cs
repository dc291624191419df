/*
 * Parameterless handler for an objects-updated notification.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public delegate void ObjectsUpdatedEventHandler();
}
