/*
 * Edits a chart template for the chart properties dialog and keeps a preview chart in step with
 * it. Each setting writes straight into the held template and then calls UpdatePreview.
 * UpdatePreview hands the preview control a clone of the template, with the histogram view model's
 * current settings in place of the template's own histogram. The constructor builds the preview
 * chart through InitStockChart. SetNewChartModel swaps in a whole new template. OnDispose unhooks
 * the histogram events and disposes the preview's control, so the instance is not meant for use
 * after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.ChartHistogramProperties;
using ZalraVo.Terminal.Settings.Configs;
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
        /// <summary>
        /// The preview's chart control, which OnDispose disposes together with this view model.
        /// </summary>
        private readonly NevronChartControl _nevronChartControl;
        /// <summary>
        /// The template being edited. Every setter changes it in place, ChartProps hands it out,
        /// and SetNewChartModel replaces it.
        /// </summary>
        private ChartTemplate _chartProps;
        /// <summary>
        /// The preview chart built by InitStockChart. It is cleared on dispose, and RedrawPreview
        /// skips it when it is null.
        /// </summary>
        private IStockChart _stockChart;

        /// <summary>
        /// The histogram view model must exist before InitStockChart runs, because InitStockChart
        /// calls UpdatePreview, which clones HistogramViewMdl's settings.
        /// </summary>
        public ChartPropertiesViewModel(NevronChartControl nevronChartControl, ChartTemplate cp, ChartHistogram ch, Symbol symbol, IList sourceArray, string yLabelFormat, int precision, SymbolSessionStatus symbolSessionStatus, BarPeriod periodicity, IBaseChart chart)
        {
            _nevronChartControl = nevronChartControl;
            _chartProps = cp;

            // The histogram is edited from the live chart's settings, not the template's copy.
            HistogramViewMdl = new ChartHistogramPropertiesViewModel(ch, symbol);
            // Histogram edits only copy into the preview's data model and redraw; they don't
            // rebuild the template clone.
            HistogramViewMdl.HistogramPropsChanged += OnHistogramPropsChanged;

            // chart must not be null here, because its data model supplies the symbol names.
            InitStockChart(chart.DataMdl.UniqueSymbolName, chart.DataMdl.DisplaySymbolName, sourceArray, yLabelFormat, precision, symbolSessionStatus, periodicity, chart);
        }

        /// <summary>
        /// The same object the setters edit, not a copy, so the caller sees every change made in
        /// the dialog.
        /// </summary>
        public ChartTemplate ChartProps => _chartProps;

        public ChartHistogramPropertiesViewModel HistogramViewMdl { get; }

        #region Template settings the dialog edits

        // Candlesticks are whatever is not bar, line or area, as the settings dialog reads it.
        public bool IsBarChart { get => _chartProps.Type == ChartType.Bar; set => SetChartType(ChartType.Bar, value); }
        /// <summary>
        /// Setting it to true writes ChartType.Candle explicitly, whatever the getter had inferred.
        /// </summary>
        public bool IsCandleChart { get => !IsBarChart && !IsLineChart && !IsAreaChart; set => SetChartType(ChartType.Candle, value); }
        public bool IsLineChart { get => _chartProps.Type == ChartType.Line; set => SetChartType(ChartType.Line, value); }
        public bool IsAreaChart { get => _chartProps.Type == ChartType.Area; set => SetChartType(ChartType.Area, value); }

        /// <summary>
        /// Every plain setting follows one pattern: it writes into the template, then
        /// OnTemplateChanged raises the setter's own name and refreshes the preview. No setter
        /// checks for an unchanged value, so setting the same value still redraws.
        /// </summary>
        public bool AutoScroll { get => _chartProps.AutoScroll; set { _chartProps.AutoScroll = value; OnTemplateChanged(); } }
        public bool Shift { get => _chartProps.Shift; set { _chartProps.Shift = value; OnTemplateChanged(); } }
        public bool ShowOHLC { get => _chartProps.ShowOHLC; set { _chartProps.ShowOHLC = value; OnTemplateChanged(); } }
        public bool ShowBidLine { get => _chartProps.ShowBidLine; set { _chartProps.ShowBidLine = value; OnTemplateChanged(); } }
        public bool ShowAskLine { get => _chartProps.ShowAskLine; set { _chartProps.ShowAskLine = value; OnTemplateChanged(); } }
        public bool ShowPeriodSeparators { get => _chartProps.ShowPeriodSeparators; set { _chartProps.ShowPeriodSeparators = value; OnTemplateChanged(); } }
        public bool ShowGrid { get => _chartProps.ShowGrid; set { _chartProps.ShowGrid = value; OnTemplateChanged(); } }
        public bool ShowTradeLevels { get => _chartProps.ShowTradeLevels; set { _chartProps.ShowTradeLevels = value; OnTemplateChanged(); } }
        public int ZoomId { get => _chartProps.ZoomId; set { _chartProps.ZoomId = value; OnTemplateChanged(); } }

        /// <summary>
        /// Each instance builds its own lists, in the order Enum.GetValues returns, which is by
        /// underlying value. Each entry carries a localizing callback for its display text.
        /// </summary>
        public List<EnumViewModel<ChartPriceType>> PriceTypes { get; } = GetEnumViewModels<ChartPriceType>();
        public ChartPriceType CandlePriceType { get => _chartProps.CandlePriceType; set { _chartProps.CandlePriceType = value; OnTemplateChanged(); } }
        public List<EnumViewModel<ChartShowVolumes>> ShowVolumesTypes { get; } = GetEnumViewModels<ChartShowVolumes>();
        public ChartShowVolumes ShowVolumes { get => _chartProps.ShowVolumes; set { _chartProps.ShowVolumes = value; OnTemplateChanged(); } }
        public List<EnumViewModel<ChartVolumeModes>> VolumeModes { get; } = GetEnumViewModels<ChartVolumeModes>();
        public ChartVolumeModes VolumeMode { get => _chartProps.VolumeMode; set { _chartProps.VolumeMode = value; OnTemplateChanged(); } }

        /// <summary>
        /// The presets and, last, the custom name, which stands for colours that match no preset.
        /// </summary>
        public List<string> ColorSchemeNames { get; } = ChartColorScheme.GetColorSchemeNames().Concat(new[] { ChartColorScheme.CustomColorSchemeName }).ToList();

        /// <summary>
        /// Choosing a preset puts a copy of it in the template; choosing the custom name changes
        /// nothing.
        /// </summary>
        public string ColorSchemeName
        {
            get
            {
                // A scheme that matches no preset gives an empty name here, which is shown as the
                // custom name.
                var name = ChartColorScheme.GetSchemeNameByScheme(_chartProps.ColorScheme);
                return string.IsNullOrEmpty(name) ? ChartColorScheme.CustomColorSchemeName : name;
            }
            set
            {
                // Null and the custom name change nothing. The name already shown is skipped
                // because the colours already match it, which saves a clone and a redraw.
                if (value == null || value == ChartColorScheme.CustomColorSchemeName || value == ColorSchemeName)
                    return;

                // The preset is cloned, so later colour edits change the template's copy and never
                // the shared preset.
                _chartProps.ColorScheme = (ChartColorScheme)ChartColorScheme.GetSchemeByName(value).Clone();
                // An empty name tells bindings that every property changed, since any of the ten
                // colours may now differ.
                RaisePropertyChanged(string.Empty);
                UpdatePreview();
            }
        }

        /// <summary>
        /// Colours are edited in place on the template's scheme object. OnColorChanged also
        /// re-raises ColorSchemeName, which is worked out from the colours on each read.
        /// </summary>
        public Color BackgroundColor { get => _chartProps.ColorScheme.BackgroundColor; set { _chartProps.ColorScheme.BackgroundColor = value; OnColorChanged(); } }
        public Color ForegroundColor { get => _chartProps.ColorScheme.ForegroundColor; set { _chartProps.ColorScheme.ForegroundColor = value; OnColorChanged(); } }
        public Color GridLineColor { get => _chartProps.ColorScheme.GridLineColor; set { _chartProps.ColorScheme.GridLineColor = value; OnColorChanged(); } }
        public Color BarUpColor { get => _chartProps.ColorScheme.BarUpColor; set { _chartProps.ColorScheme.BarUpColor = value; OnColorChanged(); } }
        public Color BarDownColor { get => _chartProps.ColorScheme.BarDownColor; set { _chartProps.ColorScheme.BarDownColor = value; OnColorChanged(); } }
        public Color BullCandleColor { get => _chartProps.ColorScheme.BullCandleColor; set { _chartProps.ColorScheme.BullCandleColor = value; OnColorChanged(); } }
        public Color BearCandleColor { get => _chartProps.ColorScheme.BearCandleColor; set { _chartProps.ColorScheme.BearCandleColor = value; OnColorChanged(); } }
        public Color LineChartColor { get => _chartProps.ColorScheme.LineChartColor; set { _chartProps.ColorScheme.LineChartColor = value; OnColorChanged(); } }
        public Color BidLineColor { get => _chartProps.ColorScheme.BidLineColor; set { _chartProps.ColorScheme.BidLineColor = value; OnColorChanged(); } }
        public Color AskLineColor { get => _chartProps.ColorScheme.AskLineColor; set { _chartProps.ColorScheme.AskLineColor = value; OnColorChanged(); } }

        private void SetChartType(ChartType type, bool isChecked)
        {
            // Only the radio button being checked writes; the one being unchecked says nothing.
            if (!isChecked)
                return;

            _chartProps.Type = type;
            // All four are raised, because each is read from the one Type field and IsCandleChart
            // is read from the other three.
            RaisePropertyChanged(nameof(IsBarChart));
            RaisePropertyChanged(nameof(IsCandleChart));
            RaisePropertyChanged(nameof(IsLineChart));
            RaisePropertyChanged(nameof(IsAreaChart));
            UpdatePreview();
        }

        /// <summary>
        /// CallerMemberName fills in the calling setter's name, so the ShowGrid setter raises
        /// "ShowGrid" without passing it.
        /// </summary>
        private void OnTemplateChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(propertyName);
            UpdatePreview();
        }

        /// <summary>
        /// An edited colour may make the scheme match a preset, or no preset any more.
        /// </summary>
        private void OnColorChanged([CallerMemberName] string propertyName = null)
        {
            // ColorSchemeName is raised before the colour's own name, and both go out before the
            // preview redraws.
            RaisePropertyChanged(nameof(ColorSchemeName));
            OnTemplateChanged(propertyName);
        }

        /// <summary>
        /// Each value becomes a view model that localizes its own text through LocalizationHelper.
        /// </summary>
        private static List<EnumViewModel<T>> GetEnumViewModels<T>() where T : struct, Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Select(value => new EnumViewModel<T>(value, v => LocalizationHelper.Localize(v))).ToList();
        }

        #endregion

        /// <summary>
        /// Builds the preview anew over the given bars: not interactive, without indicators,
        /// objects or trading tools, with the live chart's formats and price callbacks.
        /// </summary>
        public void InitStockChart(string uniqueSymbolName, string displaySymbolName, IList sourceArray, string yLabelFormat, int precision, SymbolSessionStatus symbolSessionStatus, BarPeriod periodicity, IBaseChart chart)
        {
            // The preview chart is added to the dialog's own control over the bars passed in, with
            // the live chart's label format and precision.
            _stockChart = _nevronChartControl.AddStockChart(uniqueSymbolName, displaySymbolName, sourceArray, yLabelFormat, precision, periodicity);
            _stockChart.Restrictions.IsInteractive = false;
            _stockChart.Restrictions.IsShowIndicators = false;
            _stockChart.Restrictions.IsShowObjects = false;
            _stockChart.Restrictions.IsShowOctTools = false;
            _stockChart.DataMdl.Tag = BaseDataModel.PropertiesChartTag;
            _stockChart.DataMdl.CanStartAlgoIndicators = false;
            // When Annotations is null, the session status is not passed on.
            _stockChart.Annotations?.ChangeSymbolSessionStatus(symbolSessionStatus);

            // The live chart's data model settings are copied onto the preview's before the first
            // UpdatePreview draws it.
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
            // The template is taken as it is, not cloned, so ChartProps now returns this same
            // object.
            _chartProps = template;
            HistogramViewMdl.UpdateModel(template.Histogram);
            // Every setting shown comes from the new template.
            RaisePropertyChanged(string.Empty);
            UpdatePreview();
        }

        private void OnHistogramPropsChanged()
        {
            // Without charts on the control there is nothing to draw into, so the edit is not
            // shown. UpdatePreview has the same guard.
            if (_nevronChartControl.Charts == null)
                return;

            // Copies the histogram view model's settings into the preview's data model directly
            // and redraws, without cloning the template again as UpdatePreview does.
            _nevronChartControl.Charts.DataMdl.Histogram.Props.CopyFrom(HistogramViewMdl.HistogramProps.ToChartMdl());
            RedrawPreview();
        }

        private void UpdatePreview()
        {
            if (_nevronChartControl.Charts == null)
                return;

            var props = (ChartTemplate)_chartProps.Clone();
            // The clone's histogram is replaced by the editor's current settings, so the preview
            // always shows what the histogram editor holds, whatever the template's own histogram
            // says.
            props.Histogram = (ChartHistogram)HistogramViewMdl.HistogramProps.Clone();
            // Assigning the clone is what applies the template to the preview; later edits to
            // _chartProps need another call here to show.
            _nevronChartControl.Charts.ChartProps = props;
            RedrawPreview();
        }

        private void RedrawPreview()
        {
            // A Reset notice reports the whole source as changed rather than single bars, after
            // which the control is refreshed.
            _stockChart?.UpdateDataModel(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), false, false);
            _nevronChartControl.RefreshChartControl();
        }

        /// <summary>
        /// The dialog is closing: the preview's chart control goes with it.
        /// </summary>
        protected override void OnDispose()
        {
            // The handler is unhooked first, so the histogram view model stops calling back into a
            // control that is about to be disposed.
            HistogramViewMdl.HistogramPropsChanged -= OnHistogramPropsChanged;
            _stockChart = null;
            _nevronChartControl.Dispose();
        }
    }
}
