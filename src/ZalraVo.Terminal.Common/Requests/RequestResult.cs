/*
 * Request outcomes; Success is 0, so a default RequestResult reads as Success.
 */
namespace ZalraVo.Terminal.Common.Requests
{
	public enum RequestResult
	{
		Success,
		TimeOut,
		Failure,
		Rejected,
		Disabled,
		NoConnection,
		NoMoneyOrNoAsset,
		OffQuote,
		IndicativeBid,
		IndicativeAsk,
		InProgress,
		LimitOrderTooClose,
		OperationOverload,
	}
}
