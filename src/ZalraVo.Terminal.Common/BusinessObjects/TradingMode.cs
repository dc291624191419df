/*
 * Lists trading restrictions with implicit values, Enabled at 0 through UnableToOpenOCODisabled at
 * 12, so an unset field reads as Enabled.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Restricts which trades may be placed.
    /// </summary>
    public enum TradingMode
    {
        Enabled, Disabled, CloseOnly, BuyOnly, LongOnly, SellOnly, ShortOnly,
        CloseOnlyCancelPending,
        FullForceClosePosition,
        LimitSLTPDisCancelPending,
        OpenOnly,
        UnableToOpenDisOpenPostponedOrders,
        UnableToOpenOCODisabled,
    }
}
