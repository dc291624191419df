/*
 * Switch for heat map coloring, with Disabled as value 0.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum HeatMapColoringMode
    {
        Disabled,
        Enabled
    }
}
