/*
 * Declares balance transaction kinds and corporate action kinds with Description strings.
 * CorpActionTypes lists each action as Recent then Upcoming, so every Recent member is even and
 * its Upcoming partner is the next odd value, for example RecentSplit = 2 and UpcomingSplit = 3.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum BalanceTransactionType
    {
        DepositWithdrawal,
        Dividend
    }

    public enum CorpActionTypes
    {
        [Description("CorpAction_RecentDividend")]
        RecentDividend,
        [Description("CorpAction_UpcomingDividend")]
        UpcomingDividend,

        [Description("CorpAction_RecentSplit")]
        RecentSplit,
        [Description("CorpAction_UpcomingSplit")]
        UpcomingSplit,

        [Description("CorpAction_RecentMnA")]
        RecentMnA,
        [Description("CorpAction_UpcomingMnA")]
        UpcomingMnA,

        [Description("CorpAction_RecentIpo")]
        RecentIpo,
        [Description("CorpAction_UpcomingIpo")]
        UpcomingIpo,

        [Description("CorpAction_RecentEarning")]
        RecentEarning,
        [Description("CorpAction_UpcomingEarning")]
        UpcomingEarning,
    }
}
