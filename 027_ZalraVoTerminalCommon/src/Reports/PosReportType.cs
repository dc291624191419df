namespace ZalraVo.Terminal.Common.Reports
{
	public enum PosReportType
	{
		/// <summary>
		/// Unknown is -1, which makes Login 0. An unset PosReportType reads as Login, not Unknown.
		/// </summary>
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
		Activation,
		Asynchronous,
		Canceled,
		ChangingSides,
		Close,
		Closed,
		Completed,
		Dividend,
		Forward,
		InProcess,
		Merged,
		Mna,
		Modified,
		New,
		NewTrade,
		PartiallyCompleted,
		PositionReplaced,
		Replace,
		Status,
		StatusReply,
		StatusReplyUnsubscribe,
		Trade,
		TransferFromIn,
		TransferToOut,
		Zero,
	}
}
