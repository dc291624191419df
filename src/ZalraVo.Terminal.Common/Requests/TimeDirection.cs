/*
 * Values start at 1, so a default TimeDirection of 0 names neither member.
 */
namespace ZalraVo.Terminal.Common.Requests
{
	public enum TimeDirection
	{
		Forward = 1,
		Backward = 2
	}
}
