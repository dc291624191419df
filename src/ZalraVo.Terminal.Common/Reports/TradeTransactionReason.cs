/*
 * Reasons for a trade transaction; None is -1, so ClientRequest is 0 and each later member counts
 * up from there.
 */
namespace ZalraVo.Terminal.Common.Reports
{
	public enum TradeTransactionReason
	{
		None = -1,
		ClientRequest,
		PendingOrderActivation,
		StopOut,
		StopLossActivation,
		TakeProfitActivation,
		DealerDecision,
		Rollover,
		DeleteAccount,
		Expired,
		TransferMoney,
		Split,
		Dividend,
		OneCancelsTheOther,
		CorporateAction,
	}
}
