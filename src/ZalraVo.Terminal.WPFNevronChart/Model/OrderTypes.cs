/*
 * Order kinds; Market is the default 0.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum OrderTypes
    {
        Market,
        Limit,
        Stop,
        StopLimit,
        Position
    }
}
