/*
 * Lists the reasons an order can be rejected, each tied by its Description attribute to a text key
 * built as OrderRejectReason_ plus the member name. The values are explicit so that a number
 * received or stored maps to one member. Casting a number that is not listed still gives a value,
 * but it has no member name and no key. Because DealerReject, not None, holds zero, an unset field
 * reads as DealerReject.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Values have gaps (7 to 10, 12, 45 to 98) and None is -1, so do not assume a contiguous
    /// range.
    /// </summary>
    public enum OrderRejectReason
    {
        [Description("OrderRejectReason_None")]
        None = -1,
        [Description("OrderRejectReason_DealerReject")]
        DealerReject = 0,
        [Description("OrderRejectReason_UnknownSymbol")]
        UnknownSymbol = 1,
        [Description("OrderRejectReason_TradeSessionIsClosed")]
        TradeSessionIsClosed = 2,
        [Description("OrderRejectReason_OrderExceedsLImit")]
        OrderExceedsLImit = 3,
        [Description("OrderRejectReason_OffQuotes")]
        OffQuotes = 4,
        [Description("OrderRejectReason_UnknownOrder")]
        UnknownOrder = 5,
        [Description("OrderRejectReason_DuplicateClientOrderId")]
        DuplicateClientOrderId = 6,
        /// <summary>
        /// Numbering jumps from 6 to 11 here and from 11 to 13 next, so a loop over 0 to 44 meets
        /// numbers with no member.
        /// </summary>
        [Description("OrderRejectReason_InvalidTradeRecordParameters")]
        InvalidTradeRecordParameters = 11,
        [Description("OrderRejectReason_IncorrectQuantity")]
        IncorrectQuantity = 13,
        [Description("OrderRejectReason_TradeNotAllowed")]
        TradeNotAllowed = 14,
        [Description("OrderRejectReason_ThrottlingLimits")]
        ThrottlingLimits = 15,
        [Description("OrderRejectReason_RequestCancelled")]
        RequestCancelled = 16,
        [Description("OrderRejectReason_InternalServerError")]
        InternalServerError = 17,
        /// <summary>
        /// CloseOnly, LongOnly, ShortOnly, BuyOnly and SellOnly share names with TradingMode
        /// members but not numbers: CloseOnly is 18 here and 2 there, and BuyOnly is 42 here and 3
        /// there. Converting between the two enums by number therefore lands on a different member;
        /// only the names line up.
        /// </summary>
        [Description("OrderRejectReason_CloseOnly")]
        CloseOnly = 18,
        [Description("OrderRejectReason_LongOnly")]
        LongOnly = 19,
        [Description("OrderRejectReason_OrdersLimitExceeded")]
        OrdersLimitExceeded = 20,
        [Description("OrderRejectReason_DealerTimeout")]
        DealerTimeout = 21,
        [Description("OrderRejectReason_SessionIsReadonly")]
        SessionIsReadonly = 22,
        [Description("OrderRejectReason_OrderIsLocked")]
        OrderIsLocked = 23,
        [Description("OrderRejectReason_IncorrectExpiration")]
        IncorrectExpiration = 24,
        [Description("OrderRejectReason_IncorrectPrice")]
        IncorrectPrice = 25,
        [Description("OrderRejectReason_IncorrectMaxVisibleAmount")]
        IncorrectMaxVisibleAmount = 26,
        [Description("OrderRejectReason_IncorrectAmountChange")]
        IncorrectAmountChange = 27,
        [Description("OrderRejectReason_IncorrectCloseBySymbol")]
        IncorrectCloseBySymbol = 28,
        [Description("OrderRejectReason_IncorrectCloseBySide")]
        IncorrectCloseBySide = 29,
        [Description("OrderRejectReason_Unsupported")]
        Unsupported = 30,
        [Description("OrderRejectReason_UnknownRelatedOrder")]
        UnknownRelatedOrder = 31,
        [Description("OrderRejectReason_IncorrectRelatedOrder")]
        IncorrectRelatedOrder = 32,
        [Description("OrderRejectReason_IncorrectRelatedOrderSymbol")]
        IncorrectRelatedOrderSymbol = 33,
        [Description("OrderRejectReason_IncorrectTriggerType")]
        IncorrectTriggerType = 34,
        [Description("OrderRejectReason_IncorrectTriggerTime")]
        IncorrectTriggerTime = 35,
        [Description("OrderRejectReason_UnknownTriggerOrder")]
        UnknownTriggerOrder = 36,
        [Description("OrderRejectReason_IncorrectTriggerOrder")]
        IncorrectTriggerOrder = 37,
        [Description("OrderRejectReason_IncorrectTriggerOrderType")]
        IncorrectTriggerOrderType = 38,
        [Description("OrderRejectReason_IncorrectTriggerOrderSymbol")]
        IncorrectTriggerOrderSymbol = 39,
        [Description("OrderRejectReason_IncorrectTriggerOrderExpiration")]
        IncorrectTriggerOrderExpiration = 40,
        [Description("OrderRejectReason_ShortOnly")]
        ShortOnly = 41,
        [Description("OrderRejectReason_BuyOnly")]
        BuyOnly = 42,
        [Description("OrderRejectReason_SellOnly")]
        SellOnly = 43,
        /// <summary>
        /// UnknownAccounts at 44 closes the contiguous block that starts at 13; the next value is
        /// Other at 99.
        /// </summary>
        [Description("OrderRejectReason_UnknownAccounts")]
        UnknownAccounts = 44,
        /// <summary>
        /// 99 is the catch-all for reasons not listed above.
        /// </summary>
        [Description("OrderRejectReason_Other")]
        Other = 99,
        /// <summary>
        /// Values above 99 climb with gaps, from FIFOViolation at 109 up to WrongOrderState at 158,
        /// the highest value.
        /// </summary>
        [Description("OrderRejectReason_FIFOViolation")]
        FIFOViolation = 109,
        [Description("OrderRejectReason_HedgingProhibited")]
        HedgingProhibited = 110,
        [Description("OrderRejectReason_IncorrectSlippage")]
        IncorrectSlippage = 114,
        [Description("OrderRejectReason_IncorrectStopLoss")]
        IncorrectStopLoss = 115,
        [Description("OrderRejectReason_IncorrectTakeProfit")]
        IncorrectTakeProfit = 116,
        [Description("OrderRejectReason_InvalidForNetAccount")]
        InvalidForNetAccount = 119,
        [Description("OrderRejectReason_InvalidLabel")]
        InvalidLabel = 120,
        /// <summary>
        /// MarginCall here is 127 and StopOut is 149; they are reject reasons with numbers separate
        /// from the NotificationType members of the same names.
        /// </summary>
        [Description("OrderRejectReason_MarginCall")]
        MarginCall = 127,
        [Description("OrderRejectReason_NetOrderRejected")]
        NetOrderRejected = 131,
        [Description("OrderRejectReason_NoHistory")]
        NoHistory = 134,
        [Description("OrderRejectReason_NotEnoughMoney")]
        NotEnoughMoney = 136,
        [Description("OrderRejectReason_OtherPending")]
        OtherPending = 140,
        [Description("OrderRejectReason_ReplaceFromLimit")]
        ReplaceFromLimit = 146,
        /// <summary>
        /// The three Replace reasons take the consecutive values 146 to 148, and StopOut follows at
        /// 149.
        /// </summary>
        [Description("OrderRejectReason_ReplaceFromMarket")]
        ReplaceFromMarket = 147,
        [Description("OrderRejectReason_ReplaceFromStop")]
        ReplaceFromStop = 148,
        [Description("OrderRejectReason_StopOut")]
        StopOut = 149,
        [Description("OrderRejectReason_TimeOut")]
        TimeOut = 152,
        /// <summary>
        /// Each number appears once; if two members shared a number, the name returned for that
        /// number would not be fixed.
        /// </summary>
        [Description("OrderRejectReason_WrongOrderState")]
        WrongOrderState = 158,
    }
}
