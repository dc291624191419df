/*
 * Defines a host for algorithm indicators on a chart. It changes bar boundaries and period, and
 * adds, updates and removes indicators, all asynchronously. It raises an event for output model
 * updates and is disposed asynchronously.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost
{
    /// <summary>
    /// Handlers receive ItemUpdatedEventArgs wrapping an AlgoPluginOutputModel.
    /// </summary>
    public delegate void AlgoPluginOutputModelUpdatedHandler(ItemUpdatedEventArgs<AlgoPluginOutputModel> e);
}

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost
{
    public interface IAlgoChartHost : IAsyncDisposable
    {
        event AlgoPluginOutputModelUpdatedHandler AlgoPluginOutputModelUpdated;
        AlgoChartParams ChartParams { get; }

        Task ChangeBoundaries(int barsCount);
        Task ChangePeriod(BarPeriod period);
        Task AddIndicatorAsync(AlgoPluginConfig config);
        Task UpdateIndicatorAsync(AlgoPluginConfig config);
        /// <summary>
        /// Removal takes only the indicator id string, while add and update take a full
        /// AlgoPluginConfig.
        /// </summary>
        Task RemoveIndicatorAsync(string indicatorId);
    }
}
