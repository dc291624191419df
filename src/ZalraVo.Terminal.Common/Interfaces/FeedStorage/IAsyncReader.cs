/*
 * Asynchronous cursor contract: a boolean-returning ReadNextAsync paired with a Current property,
 * plus CloseAsync to end reading.
 */
using System.Threading.Tasks;

namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	public interface IAsyncReader<T>
	{
		Task<bool> ReadNextAsync();

		T Current { get; }

		Task CloseAsync();
	}
}
