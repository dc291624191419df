/*
 * Callback taking isBuy, an amount and a price; its decimal result may be null.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate decimal? GetStopLevelValueHandler(bool isBuy, decimal orderAmount, decimal orderPrice);
}
