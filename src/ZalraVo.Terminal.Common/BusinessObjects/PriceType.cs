/*
 * Selects the bid (0) or ask (1) side of a price.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum PriceType
    {
        Bid, Ask
    }
}
