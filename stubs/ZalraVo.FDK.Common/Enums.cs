// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the enumerations of its data types, as the trading server names them on the wire.
namespace ZalraVo.FDK.Common
{
    public enum TickTypes
    {
        Quote,
        Trade,
        Mixed,
        Other,
        Ctrl,
        Unknown
    }

    public enum PriceType
    {
        Bid,
        Ask
    }

    public enum BarPeriod
    {
        S1,
        S10,
        M1,
        M5,
        M15,
        M30,
        H1,
        H4,
        D1,
        W1,
        MN1
    }

    public enum BarSubscriptionMode
    {
        Snapshots,
        Updates
    }

    public enum OrderType
    {
        Market,
        Limit,
        Stop,
        Position,
        StopLimit
    }

    public enum OrderSide
    {
        Buy,
        Sell
    }

    public enum OrderTimeInForce
    {
        GoodTillCancel,
        ImmediateOrCancel,
        GoodTillDate
    }

    public enum OrderStatus
    {
        New,
        Calculated,
        Filled,
        PartiallyFilled,
        Canceled,
        PendingCancel,
        Rejected,
        Expired,
        PendingReplace,
        DoneForDay,
        Stopped
    }

    public enum ExecutionType
    {
        New,
        Calculated,
        Filled,
        PartialFill,
        Canceled,
        Rejected,
        Expired,
        Replace,
        CancelRejected,
        ReplaceRejected,
        DoneForDay,
        Stopped
    }

    public enum RejectReason
    {
        None,
        SymbolNotFound,
        Other,
        IncorrectAmount,
        PriceNotInBid,
        PriceNotInAsk,
        NoMoney,
        OrderExceedsLimit,
        UnknownOrderId,
        UnknownPosition,
        PositionLocked,
        SymbolFrozen,
        IncorrectStopLoss,
        IncorrectTakeProfit,
        TradeNotAllowed,
        MarketClosed,
        NoQuotes,
        ReplaceFromMarket,
        ReplaceFromStop,
        ReplaceFromLimit,
        IncorrectExpirationTime,
        NoHistory,
        LimitExceeded,
        IncorrectMaxVisibleVolume,
        NetOrderRejected,
        ExceededSingleOrderBalance,
        TooManyRequests,
        TooManyPositions,
        TooManyOrders,
        ClosingOnly,
        FIFOViolation,
        HedgingProhibited,
        InvalidLabel,
        IncorrectSlippage,
        MarginCall,
        StopOut,
        InvalidOrTooSmallQuantity,
        WrongOrderState,
        InvalidForNetAccount,
        InvalidOCO,
        Throttling,
        ServerIsBusy
    }

    public enum AccountType
    {
        Gross,
        Net,
        Cash
    }

    public enum MarginLevelStates
    {
        Normal,
        MarginCall,
        StopOut
    }

    public enum PosReportType
    {
        Forward,
        Merged,
        ChangingSides,
        Zero,
        Split,
        Dividend,
        TransferToOut,
        TransferFromIn,
        Mna
    }

    public enum TimeDirection
    {
        Forward,
        Backward
    }

    public enum TradeTransactionReportType
    {
        OrderActivation,
        PositionActivated,
        PositionOpened,
        PositionModified,
        PositionClosed,
        PositionRolloverCancelled,
        PositionBooked,
        BalanceTransaction,
        ContingentOrderTrigger,
        AssetTransaction,
        OrderCanceled
    }

    public enum TradeTransactionReason
    {
        None,
        Mobile,
        Web,
        Api,
        DealerDecision,
        StopOut,
        Rollover,
        StopLossActivation,
        TakeProfitActivation,
        CorporateAction,
        DividendAccrual,
        ExternalAssetTransfer
    }

    public enum TriggerResultState
    {
        Ok,
        RolledBack
    }

    public enum ContingentOrderTriggerType
    {
        OnOpen,
        OnClose,
        OnPartialClose
    }

    public enum NotificationType
    {
        Config,
        AccountMarginLevelMarginCall,
        AccountMarginLevelPriorMarginCall,
        AccountMarginLevelStopOut,
        AccountMarginLevelOpenOrderBlock,
        AccountMarginLevelLargeExposureMarginOrderBlock,
        AccountMarginLevelLargeExposureCloseOrder,
        AccountBalanceLow,
        EnableImMobile
    }

    public enum NotificationSeverity
    {
        Info,
        Warning,
        Error
    }

    public enum BalanceTransactionType
    {
        Deposit,
        Withdrawal
    }

    public enum LogoutReason
    {
        ApplicationRequested,
        Blocked,
        CancelPassword,
        ExpirePassword,
        ExpiredOTP,
        NotAuthorized,
        NotImplemented,
        Rejected,
        ResetPassword,
        ResetPasswordIPBanned,
        ServerChanged,
        ServerConnectionError,
        ServerError,
        SlowConnection,
        WrongLogin
    }

    public enum CurrencyType
    {
        Fiat,
        CFD,
        DigitalCoin,
        Stock,
        Crypto,
        Forex,
        Future,
        Index,
        Commodity,
        Option,
        Other
    }

    public enum TradingMode
    {
        FullAccess,
        Disabled,
        CloseOnly,
        LimitSLTPDisCancelPending,
        UnableToOpenOCODisabled,
        UnableToOpenDisOpenPostponedOrders,
        CloseOnlyCancelPending
    }

    public enum SlippageType
    {
        RegularVolumePips
    }

    public enum MarginCalcMode
    {
        Forex,
        CFD,
        Futures,
        CFDIndex,
        CFDLeverage
    }

    public enum ProfitCalcMode
    {
        Forex,
        CFD,
        Futures,
        CFDIndex,
        CFDUsStockOption
    }

    public enum CommissionType
    {
        PerMillion,
        PerLot,
        Relative,
        Markup,
        PerConversion,
        PerUsViolationLot
    }

    public enum CommissionChargeMethod
    {
        OneWay,
        RoundTurn
    }

    public enum CommissionChargeType
    {
        PerLot,
        PerDeal
    }

    public enum SwapType
    {
        Pips,
        Percentage
    }

    public enum ThrottlingMethod
    {
        Login,
        NewOrder,
        ReplaceOrder,
        RemoveOrder,
        OpenPosition,
        ClosePosition,
        RemovePosition,
        MovePositionToBook,
        RequestAccountInfo,
        RequestAssets,
        RequestClientSetting,
        RequestOrderById,
        RequestOrders,
        RequestPositionById,
        RequestPositions,
        RequestTickTrades,
        SubscribeToTrades,
        UpdateClientSettiongs,
        MaxCountThrottlingMethods
    }
}
