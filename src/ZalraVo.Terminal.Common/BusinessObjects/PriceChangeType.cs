/*
 * Which price moved: bid (0), ask (1) or spread (2).
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum PriceChangeType
    {
        Bid = 0,
        Ask = 1,
        Spread = 2,
    }
}
