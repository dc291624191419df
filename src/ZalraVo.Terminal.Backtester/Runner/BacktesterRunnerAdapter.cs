/*
 * Adapts the singleton API runner to IBacktesterRunner. Construction sets its host binary and work
 * directories from the terminal config. Each CreateNewInstance awaits a new controller for the
 * given config file and wraps it in a BacktesterControllerAdapter.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Algo.BacktesterApi;
using ZalraVo.Terminal.Common.Interfaces.AlgoBacktester;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Backtester.Runner
{
    internal class BacktesterRunnerAdapter : IBacktesterRunner
    {
        public BacktesterRunnerAdapter()
        {
            BacktesterRunner.Instance.BinDirPath = Config.BacktesterHostBinDirectory;
            BacktesterRunner.Instance.WorkDir = Config.BacktestResultsDirectory;
        }

        public async Task<IBacktesterController> CreateNewInstance(string configPath)
        {
            var controller = await BacktesterRunner.Instance.NewInstance(configPath);
            return new BacktesterControllerAdapter(controller);
        }
    }
}
