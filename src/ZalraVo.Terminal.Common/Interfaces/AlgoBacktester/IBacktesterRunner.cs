/*
 * Factory contract that asynchronously builds a new backtester controller from a configuration
 * file path.
 */
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.AlgoBacktester
{
	public interface IBacktesterRunner
	{
		Task<IBacktesterController> CreateNewInstance(string configPath);
	}
}
