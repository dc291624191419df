/*
 * Describes one slice as a From–To time span and an item Count.
 */
namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	public interface ISliceInfo
	{
		System.DateTime From { get; }

		System.DateTime To { get; }

		int Count { get; }
	}
}
