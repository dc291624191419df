/*
 * Contract for a disposable controller that is started and stopped asynchronously, can be awaited
 * until it stops, reports state and progress through two events, and returns a results path.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.AlgoBacktester
{
	public interface IBacktesterController : IDisposable
	{
		event Action<AlgoBacktesterStateUpdate> StateUpdateEvent;
		event Action<AlgoBacktesterProgressUpdate> ProgressUpdateEvent;

		Task StartAsync();
		Task StopAsync();
		Task AwaitStop();

		string GetResultsPath();
	}
}
