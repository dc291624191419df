/*
 * Lists the backtester's busy states; None is declared first, so it is the enum's default value.
 */
namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester
{
    public enum BacktesterLoadingState { None, LoadingConfig, SavingConfig, CachingFeedData, LoadingResults, LoadingEmulationResults, Emulating }
}
