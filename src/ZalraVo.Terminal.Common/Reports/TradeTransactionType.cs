/*
 * Trade transaction kinds. None is -1, which makes OrderOpened 0, OrderCanceled 1 and so on, so
 * inserting a member shifts every later value.
 */
namespace ZalraVo.Terminal.Common.Reports
{
	public enum TradeTransactionType
	{
		None = -1,
		OrderOpened,
		OrderCanceled,
		OrderExpired,
		OrderFilled,
		PositionClosed,
		Balance,
		Credit,
		PositionOpened,
		OrderActivated,
		TradeModified,
		ContingentOrderTrigger,
		ExternalAssetTransaction,
		Income,
		MarginCrossCollateral,
		MarginCrossConversion,
		NetChange,
		Order,
		PositionBooked,
		PositionRolloved,
		Split,
		SwapApplied,
		SymbolInfo,
	}
}
