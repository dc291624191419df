/*
 * Converts backtester configs and results between the terminal's business objects and the
 * backtester API types, and exposes one shared runner. Saving converts first, optionally
 * validates, then writes. Loading a config rethrows any load failure. Loading results tolerates a
 * config that cannot be read or converted: the error is logged and the results are converted with
 * a null config.
 */
using System;
using System.Linq;
using ZalraVo.Algo.BacktesterApi;
using ZalraVo.Terminal.Backtester.Extensions;
using ZalraVo.Terminal.Backtester.Runner;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.AlgoBacktester;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.Backtester
{
    public static class BacktesterApi
    {
        /// <summary>
        /// Created once, when the class is first used; its constructor points the shared runner at
        /// the configured binary and results directories.
        /// </summary>
        public static IBacktesterRunner BacktesterRunnerInstance { get; } = new BacktesterRunnerAdapter();

        public static void SaveBacktesterConfig(AlgoBacktesterConfig config, string filePath, bool validate)
        {
            var apiConfig = BacktesterApiConverter.ToApi(config);
            // Validation runs on the converted API object, so it checks exactly what will be
            // written, and only when asked.
            if (validate)
                apiConfig.Validate();
            apiConfig.Save(filePath);
        }

        public static AlgoBacktesterConfig LoadConfig(string filePath, ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            var res = BacktesterConfig.TryLoad(filePath);
            // A failed load surfaces as the exception captured by TryLoad instead of a null
            // config.
            if (!res)
                throw res.Exception;

            return BacktesterApiConverter.ToTerminal(res.ResultValue, symbolProvider, currencyProvider);
        }

        public static AlgoBacktesterResults LoadBacktesterResults(string path, ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            var backtesterResults = BacktesterResults.Load(path);

            AlgoBacktesterConfig backtesterConfig;
            // Any exception from fetching or converting the embedded config is caught, so a bad
            // config never blocks the results themselves.
            try
            {
                backtesterConfig = BacktesterApiConverter.ToTerminal(backtesterResults.TryGetConfig().ResultValue, symbolProvider, currencyProvider);
            }
            catch(Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoModule, "Failed to load config for Backtester results from '{0}': {1}", path, ex);
                backtesterConfig = null;
            }

            return BacktesterApiConverter.ToTerminal(backtesterResults, backtesterConfig);
        }
    }
}
