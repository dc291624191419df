/*
 * Two streaming directions; Forward is 0 and therefore the default.
 */
namespace ZalraVo.Terminal.Common.Requests
{
	public enum StreamingDirections
	{
		Forward,
		Backward
	}
}
