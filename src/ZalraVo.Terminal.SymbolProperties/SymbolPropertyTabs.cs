/*
 * Declares a callback signature that receives a merger-and-acquisition view model, and an internal
 * enum naming sixteen symbol property categories.
 */
using ZalraVo.Terminal.Core.ViewModels;

namespace ZalraVo.Terminal.SymbolProperties
{
    public delegate void ShowMergerAndAcquisitionDetailsCallBackHandler(MergerAndAcquisitionViewModel vm);

    /// <summary>
    /// Each member has an explicit integer value from 0 to 15, so inserting or reordering members
    /// changes no existing value.
    /// </summary>
    internal enum SymbolPropertyTabs
    {
        MainProperties = 0,
        Schedule = 1,
        Dividends = 2,
        Splits = 3,
        MergersAndAcquisitions = 4,
        Earnings = 5,
        UpcomingEarnings = 6,
        BalanceSheets = 7,
        CashFlows = 8,
        FundOwnerships = 9,
        InsiderRosters = 10,
        InsiderSummaries = 11,
        InsiderTransactions = 12,
        InstitutionalOwnerships = 13,
        CryptoMarginCurrency = 14,
        CryptoProfitCurrency = 15
    }

}
