/*
 * Declares enums for client request throttling, currency conversion rates and client-side
 * contingent order, commission and swap settings. Members take implicit values from zero in
 * declaration order except where set, so reordering changes stored or sent numbers. The
 * client-side enums carry Description strings prefixed with the enum's name, except
 * ClientCommissionChargeType, which has none.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// UnknownMethod is pinned at 999, so the members declared after it continue from there:
    /// ClosePosition = 1000 up to UpdateClientSettiongs = 1008, while Login to Trade hold 0 to 23.
    /// A new member added before UnknownMethod takes 24 and leaves the later block unchanged.
    /// </summary>
    public enum ClientThrottlingMethod
    {
        Login,
        TwoFactor,
        SessionInfo,
        Currencies,
        Symbols,
        Ticks,
        Level2,
        Tickers,
        FeedSubscribe,
        QuoteHistory,
        QuoteHistoryCache,
        TradeSessionInfo,
        TradeServerInfo,
        Account,
        Assets,
        Positions,
        Trades,
        TradeCreate,
        TradeModify,
        TradeDelete,
        TradeHistory,
        DailyAccountSnapshots,
        Configuration,
        Trade,
        UnknownMethod = 999,
        ClosePosition,
        MovePositionToBook,
        OpenPosition,
        RemovePosition,
        RequestOrderById,
        RequestPositionById,
        RequestTickTrades,
        SubscribeToTrades,
        UpdateClientSettiongs,
    }
    /// <summary>
    /// Values are pinned 0 to 4; the default, 0, is PositiveAmountConversion.
    /// </summary>
    public enum ConversionRateType // set ijnt values for compatibility
    {
        PositiveAmountConversion = 0,
        NegativeAmountConversion = 1,
        BidAsk = 2,
        Mid = 3,
        RealTime = 4,
    }

    #region client side

    public enum ContingentOrderTriggerType
    {
        [Description("ContingentOrderTriggerType_OnPendingOrderExpired")]
        OnPendingOrderExpired,
        [Description("ContingentOrderTriggerType_OnPendingOrderPartiallyFilled")]
        OnPendingOrderPartiallyFilled,
        [Description("ContingentOrderTriggerType_OnTime")]
        OnTime,
        [Description("ContingentOrderTriggerType_ContingentOcoLeg2")]
        ContingentOcoLeg2,
    }

    public enum ClientCommissionChargeMethod
    {
        [Description("ClientCommissionChargeMethod_OneWay")]
        OneWay,
        [Description("ClientCommissionChargeMethod_RoundTurn")]
        RoundTurn,
    }

    public enum ClientCommissionChargeType
    {
        PerTrade,
        PerLot,
    }

    /// <summary>
    /// Fourteen members numbered 0 to 13 in declaration order, ending with ValuePerLot = 13.
    /// </summary>
    public enum ClientCommissionType
    {
        [Description("ClientCommissionType_PerUnit")]
        PerUnit,
        [Description("ClientCommissionType_Percent")]
        Percent,
        [Description("ClientCommissionType_Absolute")]
        Absolute,
        [Description("ClientCommissionType_PercentageWaivedCash")]
        PercentageWaivedCash,
        [Description("ClientCommissionType_PercentageWaivedEnhanced")]
        PercentageWaivedEnhanced,
        [Description("ClientCommissionType_PerBond")]
        PerBond,
        [Description("ClientCommissionType_ByPip")]
        ByPip,
        [Description("ClientCommissionType_FixedPerTrade")]
        FixedPerTrade,
        [Description("ClientCommissionType_Markup")]
        Markup,
        [Description("ClientCommissionType_PerConversion")]
        PerConversion,
        [Description("ClientCommissionType_PerMillion")]
        PerMillion,
        [Description("ClientCommissionType_PerUsViolationLot")]
        PerUsViolationLot,
        [Description("ClientCommissionType_Spread")]
        Spread,
        [Description("ClientCommissionType_ValuePerLot")]
        ValuePerLot,
    }

    public enum ClientSwapType
    {
        [Description("ClientSwapType_Points")]
        Points,
        [Description("ClientSwapType_PercentPerYear")]
        PercentPerYear,
        [Description("ClientSwapType_Money")]
        Money,
    }

    #endregion
}
