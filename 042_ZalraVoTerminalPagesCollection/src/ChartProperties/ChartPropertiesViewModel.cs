using System.Collections;
using System.Collections.Specialized;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.ChartHistogramProperties;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.PagesCollection.ChartProperties
{
    /// <summary>
    /// The template the properties dialog edits, with a preview of the chart's own bars drawn as
    /// the template says. The preview gets a copy, so it never writes into the template handed
    /// back through ChartProps.
    /// </summary>
    public class ChartPropertiesViewModel : ViewModelBase
    {
        private readonly NevronChartControl _nevronChartControl;
        private ChartTemplate _chartProps;
        private IStockChart _stockChart;

        public ChartPropertiesViewModel(NevronChartControl nevronChartControl, ChartTemplate cp, ChartHistogram ch, Symbol symbol, IList sourceArray, string yLabelFormat, int precision, SymbolSessionStatus symbolSessionStatus, BarPeriod periodicity, IBaseChart chart)
        {
            _nevronChartControl = nevronChartControl;
            _chartProps = cp;

            // The histogram is edited from the live chart's settings, not the template's copy.
            HistogramViewMdl = new ChartHistogramPropertiesViewModel(ch, symbol);
            HistogramViewMdl.HistogramPropsChanged += OnHistogramPropsChanged;

            InitStockChart(chart.DataMdl.UniqueSymbolName, chart.DataMdl.DisplaySymbolName, sourceArray, yLabelFormat, precision, symbolSessionStatus, periodicity, chart);
        }

        public ChartTemplate ChartProps => _chartProps;

        public ChartHistogramPropertiesViewModel HistogramViewMdl { get; }

        /// <summary>
        /// Builds the preview anew over the given bars: not interactive, without indicators,
        /// objects or trading tools, with the live chart's formats and price callbacks.
        /// </summary>
        public void InitStockChart(string uniqueSymbolName, string displaySymbolName, IList sourceArray, string yLabelFormat, int precision, SymbolSessionStatus symbolSessionStatus, BarPeriod periodicity, IBaseChart chart)
        {
            _stockChart = _nevronChartControl.AddStockChart(uniqueSymbolName, displaySymbolName, sourceArray, yLabelFormat, precision, periodicity);
            _stockChart.Restrictions.IsInteractive = false;
            _stockChart.Restrictions.IsShowIndicators = false;
            _stockChart.Restrictions.IsShowObjects = false;
            _stockChart.Restrictions.IsShowOctTools = false;
            _stockChart.DataMdl.Tag = BaseDataModel.PropertiesChartTag;
            _stockChart.DataMdl.CanStartAlgoIndicators = false;
            _stockChart.Annotations?.ChangeSymbolSessionStatus(symbolSessionStatus);

            if (chart?.DataMdl != null)
                chart.DataMdl.CopySettingsTo(_stockChart.DataMdl);

            UpdatePreview();

            // Set after ChartProps, as the chart pages do.
            if (_nevronChartControl.Charts?.MainChart != null)
                _nevronChartControl.Charts.MainChart.VolumeToString = chart?.VolumeToString;
        }

        /// <summary>
        /// Takes a loaded template whole, its histogram included; the histogram view model tells
        /// the dialog when that changes the histogram's visibility.
        /// </summary>
        public void SetNewChartModel(ChartTemplate template)
        {
            _chartProps = template;
            HistogramViewMdl.UpdateModel(template.Histogram);
            UpdatePreview();
        }

        private void OnHistogramPropsChanged()
        {
            if (_nevronChartControl.Charts == null)
                return;

            _nevronChartControl.Charts.DataMdl.Histogram.Props.CopyFrom(HistogramViewMdl.HistogramProps.ToChartMdl());
            RedrawPreview();
        }

        private void UpdatePreview()
        {
            if (_nevronChartControl.Charts == null)
                return;

            var props = (ChartTemplate)_chartProps.Clone();
            props.Histogram = (ChartHistogram)HistogramViewMdl.HistogramProps.Clone();
            _nevronChartControl.Charts.ChartProps = props;
            RedrawPreview();
        }

        private void RedrawPreview()
        {
            _stockChart?.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
            _nevronChartControl.RefreshChartControl();
        }

        /// <summary>
        /// The dialog is closing: the preview's chart control goes with it.
        /// </summary>
        protected override void OnDispose()
        {
            HistogramViewMdl.HistogramPropsChanged -= OnHistogramPropsChanged;
            _stockChart = null;
            _nevronChartControl.Dispose();
        }
    }
}
