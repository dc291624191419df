/*
 * Chooses whether an indicator updates on each tick or at bar closing.
 */
namespace ZalraVo.Terminal.Settings.Templates
{
    public enum UpdateIndicatorTypes
    {
        RealTick,
        PerBarClosing
    }
}
