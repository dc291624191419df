/*
 * Declares trading event, notification message and collection update kinds, each numbered from
 * zero in declaration order.
 */
namespace ZalraVo.Terminal.Common;

using System.ComponentModel;

public enum TradingEventType
{
	[Description("")]
	Connect,
	[Description("")]
	Disconnect,
	TradingSuccess,
	TradingFail,
	Timeout,
	EconomicCalendar,
	AccountUpdated,
	OrderUpdate,
}

public enum NotifyEventType
{
	OUT_FIXMSG,
	IN_FIXMSG,
	INFO
}

public enum UpdateAction
{
    Add,
	Change,
	Remove,
	RemoveAll
}
