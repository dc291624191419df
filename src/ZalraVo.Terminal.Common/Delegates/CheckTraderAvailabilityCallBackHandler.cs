/*
 * Callback that returns a bool for a symbol name and nine flags; if a caller omits the last three,
 * they default to true, true and false.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate bool CheckTraderAvailabilityCallBackHandler(string symbolName, bool showMessage,bool showPopup, bool checkBalance,bool checkSymbolSession,bool confirmAdditionalSessionTrading, bool checkIsReadOnlyAccount = true, bool checkIsTradeDisabled = true, bool checkIsCloseOnly = false);
}
