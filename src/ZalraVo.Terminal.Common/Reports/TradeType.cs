/*
 * Six trade kinds, numbered from zero in declared order.
 */
namespace ZalraVo.Terminal.Common.Reports
{
	public enum TradeType
	{
		New,
		Trade,
		Expired,
		Canceled,
		Balance,
		Credit
	}
}
