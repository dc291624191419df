/*
 * Marks which kind of request group an order belongs to; Regular is 0 and therefore the default.
 */
namespace ZalraVo.Terminal.Common.Requests
{
	public enum RequestPartOfEnum
	{
		Regular,
		Oco,
		Ladder,
		Ota,
		SellMultipleAssets,
	}
}
