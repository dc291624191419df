/*
 * Trade confirmation modes, with confirmTradeRequest as value 0.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum OneClickTradingModes
    {
        confirmTradeRequest,
        oneClickTrading,
        doubleClickTrading
    }
}
