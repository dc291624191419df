/*
 * Position report kinds; Unknown is pinned to -1, so Login starts at 0.
 */
namespace ZalraVo.Terminal.Common.Reports
{
	public enum PosReportType
	{
		Unknown = -1,
		Login,
		Response,
		Rollover,
		CreatePosition,
		ModifyPosition,
		CancelPosition,
		ClosePosition,
		Split,
		ChargedSwap,
		Dividend,
		Mna,
		TransferFromIn,
		TransferToOut,
	}
}
