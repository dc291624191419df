/*
 * Stop levels expressed as a price (0), in points or as profit.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum StopLevelType
    {
        InPrice,
        InPoints,
        InProfit,
    }
}
