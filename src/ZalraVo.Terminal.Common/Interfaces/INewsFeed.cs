/*
 * Hands out the INewsFeedLoader that issues news requests and raises update events.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
	public interface INewsFeed
	{
		INewsFeedLoader GetNewsFeedLoader();
	}
}
