using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Each member carries two localization keys: a primary one and an extra description.
    /// </summary>
    public enum SymbolSessionStatus
    {
        [Description("SymbolSessionStatus_Unknown"), ExtraDescription("SymbolSessionStatus_Unknown_2")]
        Unknown = 0,
        [Description("SymbolSessionStatus_OpenMain"), ExtraDescription("SymbolSessionStatus_OpenMain_2")]
        OpenMain = 1,
        [Description("SymbolSessionStatus_OpenAdditional"), ExtraDescription("SymbolSessionStatus_OpenAdditional_2")]
        OpenAdditional = 2,
        [Description("SymbolSessionStatus_Closed"), ExtraDescription("SymbolSessionStatus_Closed_2")]
        Closed = 3,
        [Description("SymbolSessionStatus_Additional")]
        Additional = 4,
        [Description("SymbolSessionStatus_AdditionalClosed")]
        AdditionalClosed = 5,
        [Description("SymbolSessionStatus_AdditionalTrading")]
        AdditionalTrading = 6,
        [Description("SymbolSessionStatus_Break")]
        Break = 7,
        [Description("SymbolSessionStatus_Close")]
        Close = 8,
        [Description("SymbolSessionStatus_ClosedSession")]
        ClosedSession = 9,
        [Description("SymbolSessionStatus_Closing")]
        Closing = 10,
        [Description("SymbolSessionStatus_MarketClosed")]
        MarketClosed = 11,
        [Description("SymbolSessionStatus_MarketOpen")]
        MarketOpen = 12,
        [Description("SymbolSessionStatus_NextOpen")]
        NextOpen = 13,
        [Description("SymbolSessionStatus_Open")]
        Open = 14,
        [Description("SymbolSessionStatus_Reduced")]
        Reduced = 15,
        [Description("SymbolSessionStatus_SessionCloseOnly")]
        SessionCloseOnly = 16,
    }
}
