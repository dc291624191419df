/*
 * Shows backtest results on a chart for the main symbol. Load takes that symbol's bar feed and
 * wraps each bar as a pair bar. It builds trade markers on a worker task and an indicator model
 * when the plugin is an indicator, then hands everything to InitChart. InitChart rebuilds the
 * chart control and makes the page visible. The stored trade history and the stock chart are
 * shared with the language handler, which rebuilds the markers from the chart's current data.
 * Clear resets the chart and hides the page, and disposing unsubscribes from the controller before
 * clearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.ChartPage
{
    public class BacktesterChartPageViewModel : ViewModelBase
    {
        #region Variables

        private readonly NevronChartControl _nevronChartControl;
        private readonly IController _controller;
        /// <summary>
        /// Resolved from the trade server's symbols, falling back to Symbol.Default when the main
        /// symbol is not listed.
        /// </summary>
        private Symbol _symbol;
        /// <summary>
        /// Assigned by InitChart; null until the first successful load.
        /// </summary>
        private IStockChart _stockChart;
        /// <summary>
        /// Trade history from the last Load; set to null by Clear, which makes the language handler
        /// do nothing.
        /// </summary>
        private List<TradeTransaction> _tradeHistory;
        private bool _isVisible;
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value)
                    return;

                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        #endregion Variables

        #region VM

        public BacktesterChartPageViewModel(NevronChartControl nevronChartControl, IController controller)
        {
            _nevronChartControl = nevronChartControl;
            _controller = controller;

            _controller.LanguageChanged += OnLanguageChanged;
            _controller.SubscribeOnThemeChanging(OnThemeChanging);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            _controller.LanguageChanged -= OnLanguageChanged;
            _controller.UnsubscribeOnThemeChanging(OnThemeChanging);
            Clear();
        }

        /// <summary>
        /// Rebuilds the trade markers from the stored history and the bars in the chart's data
        /// source, then redraws. If the source is not a CacheItemsArray of EasyPairBar, the cast
        /// yields null and nothing changes.
        /// </summary>
        private void OnLanguageChanged(object sender, EventArgs e)
        {
            try
            {
                // Reads the field once, so a Clear that sets it to null partway through cannot
                // cause a null reference here.
                var tradeHistory = _tradeHistory;
                var bars = _stockChart?.DataMdl?.Source as CacheItemsArray<EasyPairBar>;
                if (tradeHistory != null && bars != null)
                {
                    var markers = TradeHistoryAnnotation.CreateMarkers(tradeHistory, bars);

                    if (markers != null)
                    {
                        // Update trade history markers
                        _nevronChartControl.UpdateTradeHistoryAnnotation(markers);
                        _stockChart?.UpdateDataModel(null, false, true);
                        _stockChart?.RefreshChartCtrl();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Error updating trade history markers: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Any exception while recoloring is swallowed, so a theme switch never fails because of
        /// this page.
        /// </summary>
        private void OnThemeChanging(object sender, EventArgs e)
        {
            try
            {
                _nevronChartControl.Charts?.UpdateColors(Config.Instance.ThemeConfig.CurrentStockChartTheme);
            }
            catch
            {
            }
        }

        #endregion VM

        /// <summary>
        /// Hides the page and drops the trade history first. It then nulls the volume delegates,
        /// which capture the previous symbol, before removing the annotations and clearing the
        /// stock chart and the control.
        /// </summary>
        public void Clear()
        {
            IsVisible = false;
            _tradeHistory = null;

            if (_nevronChartControl.Charts?.MainChart != null)
            {
                _nevronChartControl.Charts.MainChart.VolumeToString = null;
                _nevronChartControl.Charts.MainChart.LotsToVolume = null;
            }

            _nevronChartControl.RemoveTradeHistoryAnnotation();
            if (_stockChart != null)
            {
                _stockChart.VolumeToString = null;
                _stockChart.Clear();
            }

            _nevronChartControl.Clear();
        }

        /// <summary>
        /// Expects non-null results and config. Returns without touching the chart when there is no
        /// main symbol or no feed for it, but _tradeHistory and _symbol are updated in the second
        /// case. Cancellation is checked before starting and again after the markers are built, so
        /// a cancelled load never reaches InitChart.
        /// </summary>
        public async Task Load(AlgoBacktesterResults results, AlgoBacktesterConfig config, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            if (config.Core.MainSymbol == null)
            {
                return;
            }

            _tradeHistory = results.TradeHistory;
            _symbol = config.TradeServer.Symbols.GetValueOrDefault(config.Core.MainSymbol) ?? Symbol.Default;

            if (results.Feed.TryGetValue(config.Core.MainSymbol, out var feed))
            {
                // We need to create EasyPairBar from the EasyBar objects.
                var pairBars = new CacheItemsArray<EasyPairBar>(feed.Count);
                // Each bar is used as both halves of its pair, and the array is sized to the feed
                // count before the insert.
                pairBars.InsertAtStartRangeAndMerge(feed.Select(b => new EasyPairBar(b, b)).ToArray(), EasyPairBarComparer.Instance);

                var barPeriod = config.Core.MainTimeframe.ToChartBarPeriod();

                var indicatorModel = CreateIndicatorModel(results, config);

                // The token only stops the task from starting if it is already cancelled; it does
                // not interrupt marker creation, hence the check that follows.
                var tradeHistoryMarkers = await Task.Run(() => TradeHistoryAnnotation.CreateMarkers(results.TradeHistory, pairBars), cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();

                InitChart(_symbol, pairBars, barPeriod, tradeHistoryMarkers, indicatorModel);
            }
        }

        /// <summary>
        /// Clears the control first, so each load shows exactly one stock chart built from the
        /// given bars.
        /// </summary>
        private void InitChart(Symbol symbol, CacheItemsArray<EasyPairBar> sourceArray, BarPeriod barPeriod, List<AlgoOutputPoint> tradeHistoryMarkers, AlgoIndicator algoIndicator = null)
        {
            _nevronChartControl.Clear();

            var symbolUniqueId = symbol.UniqueName;
            var displayName = symbol.DisplayName;
            var priceFormat = Currency.GetFormatByPrecision(symbol.Precision);
            var precision = symbol.Precision;
            // Both lambdas capture the symbol, so volume text and lot conversion follow this
            // load's symbol until Clear removes them.
            Func<double, string> volumeToString = volume => symbol.VolumeToLotQtyFormatString(volume);
            Func<double, decimal> lotsToVolume = lots => symbol.LotsToVolume((decimal)lots);

            var props = (ChartTemplate)Config.Instance.Chart.DefaultTemplate.Clone();
            props.ColorScheme = Config.Instance.ThemeConfig.CurrentStockChartTheme;

            _stockChart = _nevronChartControl.AddStockChart(symbolUniqueId, displayName, sourceArray, priceFormat, precision, barPeriod, null);
            _stockChart.VolumeToString = volumeToString;
            _stockChart.Restrictions.IsInteractive = true;
            _stockChart.Restrictions.IsShowIndicators = true;
            _stockChart.Restrictions.IsShowObjects = true;
            _stockChart.Restrictions.IsShowOctTools = false;
            _stockChart.Annotations?.ChangeSymbolSessionStatus(SymbolSessionStatus.Unknown);
            _stockChart.DataMdl.Tag = BaseDataModel.PropertiesChartTag;
            _stockChart.DataMdl.CanStartAlgoIndicators = false;

            // Applied after AddStockChart, once the chart exists in the control.
            _nevronChartControl.Charts.ChartProps = props;

            if (_nevronChartControl.Charts?.MainChart != null)
            {
                _nevronChartControl.Charts.MainChart.VolumeToString = volumeToString;
                _nevronChartControl.Charts.MainChart.LotsToVolume = lotsToVolume;
            }

            if (algoIndicator != null)
            {
                _nevronChartControl.AddIndicator(algoIndicator);
            }

            if (tradeHistoryMarkers != null)
            {
                _nevronChartControl.UpdateTradeHistoryAnnotation(tradeHistoryMarkers);
            }

            // Runs after the indicator and markers are added, so the first draw already includes
            // them.
            _stockChart.UpdateDataModel(null, false, false);

            IsVisible = true;
        }

        /// <summary>
        /// Returns null when plugin info is missing, when the plugin is not an indicator, or when
        /// creation throws (the error is logged). The key passed to Create is null when
        /// PluginConfig is null.
        /// </summary>
        private AlgoIndicator CreateIndicatorModel(AlgoBacktesterResults results, AlgoBacktesterConfig config)
        {
            try
            {
                if (results.PluginInfo != null && results.PluginInfo.Type == AlgoPluginType.Indicator)
                {
                    var indicator = AlgoIndicator.Create(config.PluginConfig?.Key, results.PluginInfo);
                    if (config.PluginConfig != null)
                    {
                        indicator.Update(config.PluginConfig);
                    }
                    if (results.Outputs != null)
                    {
                        indicator.InitOutputs(results.Outputs);
                    }
                    return indicator;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Error creating indicator: {0}", ex.ToString());
            }

            return null;
        }
    }
}
