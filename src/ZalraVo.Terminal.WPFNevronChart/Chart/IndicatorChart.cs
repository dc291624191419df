/*
 * Renders an indicator panel that shares the main chart's Y-label shift and ignores navigation
 * input. UpdateChart holds the data model's lock while it takes the X range, ticks and period
 * separators, then lets the indicator lines report their Y extent. An empty extent falls back to a
 * fixed 1..2 range. Otherwise the Y labels switch to scientific notation when the values are very
 * large or very small.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.Dom;
using Nevron.GraphicsCore;
using System;
using System.Globalization;
using System.Windows.Input;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    internal class IndicatorChart : BaseChart
    {
        private const string _scientificYLabelFormat = "0.##E+0";
        private const string _generalYLabelFormat = "0.######";
        private string _yLabelFormat;

        /// <summary>
        /// Absolute axis bounds beyond which Y labels switch to scientific format.
        /// </summary>
        private const double ScientificAxisMaxBorder = 10000;
        private const double ScientificAxisMinBorder = 0.0001;

        public override string YLabelFormat { get { return _yLabelFormat; } }

        /// <summary>
        /// The control must already hold a BaseChart at index 0, whose ShiftForYLabels is copied so
        /// both panels align.
        /// </summary>
        public IndicatorChart(NChartControl chartControl, BaseDataModel dm, double screenEnlargeKoef, ChartTemplate chartProps) :
            base(chartControl, screenEnlargeKoef, isEnableUpdateTimer: false)
        {
            _dm = dm;
            _isNormalizedXAxis = false;

            ShiftForYLabels = ((BaseChart)chartControl.Charts[0]).ShiftForYLabels;

            InitChartItems();

            ChangeGridVisibility(chartProps.ShowGrid);
        }

        private void InitChartItems()
        {
            // config X Axis
            InitXAxisLabelStyle();

            CreateXScaleConfigurator();

            // config Y Axis
            _yLabelFormat = _generalYLabelFormat;
            // Y labels always start in the general format; UpdateChart may switch them later.
            CreateYScaleConfigurator(_yLabelFormat);

            _title = new ChartTitle() { Position = TitlePosition.LeftTop, HideStatuses = true };
        }

        public override void UpdateChart()
        {
            // Holding the data model's sync object keeps the data fixed while ranges and lines are
            // computed.
            lock (_dm.DataArrSync)
            {
                UpdateAxisMinMax(StandardAxis.PrimaryX, _dm.AxisRangeX);

                UpdateXAxisCustomTicks();
                UpdatePeriodSeparators();

                double newYMin, newYMax;
                bool newYAxisIsFixedMinEnabled;
                UpdateIndicatorLines(out newYMin, out newYMax, out newYAxisIsFixedMinEnabled);

                // A minimum still at double.MaxValue or a maximum still at double.MinValue is
                // treated as no data.
                if (newYMin == double.MaxValue || newYMax == double.MinValue)
                {
                    SetDefaultYAxisMinMax();
                    return;
                }

                CustomYAxisMinMax.IsFixedMinimumEnabled = newYAxisIsFixedMinEnabled;
                CustomYAxisMinMax.SetMinMaxByData(newYMin, newYMax);

                double absMin = Math.Abs(CustomYAxisMinMax.ActualMinimum);
                double absMax = Math.Abs(CustomYAxisMinMax.ActualMaximum);

                // A range of 0..20000 exceeds 10000 and switches to scientific. A range of
                // -0.00005..0.00003 is entirely below 0.0001 and also switches. A range of 0..50
                // stays general, because only one bound is tiny.
                if ((absMin > ScientificAxisMaxBorder ||
                    absMax > ScientificAxisMaxBorder) ||
                    (absMin < ScientificAxisMinBorder &&
                    absMax < ScientificAxisMinBorder))
                {
                    // The formatter is replaced once; this class never resets _yLabelFormat to the
                    // general format.
                    if (_yLabelFormat != _scientificYLabelFormat)
                    {
                        // update format to scientific
                        _yScale.LabelValueFormatter = new NNumericValueFormatter(_scientificYLabelFormat)
                        {
                            CultureInfo = CultureInfo.InvariantCulture
                        };
                        _yLabelFormat = _scientificYLabelFormat;
                    }
                }

                UpdateAxisMinMax(StandardAxis.PrimaryY, CustomYAxisMinMax.RangeAxisView);
            }
        }


        // An indicator window follows the main chart, which takes the keys, scrolling and the
        // jumps to either end for every window.
        public override bool KeyPress(string strKey, KeyEventArgs e, bool isCtrlPressed, bool isAltPressed, bool isShiftPressed)
        {
            // Returning false reports the key as not handled here.
            return false;
        }

        public override bool Scroll(int diffX, bool isAllowRequestData, bool isScrollPage = false)
        {
            return false;
        }

        public override void GoToHome()
        {
        }

        public override void GoToEnd()
        {
        }

        private void SetDefaultYAxisMinMax()
        {
            // Gives the axis a valid range to show when there is nothing to plot.
            CustomYAxisMinMax.SetMinMaxByData(1, 2);
            UpdateAxisMinMax(StandardAxis.PrimaryY, CustomYAxisMinMax.RangeAxisView);
        }

        /// <summary>
        /// Copies major and minor ticks from another scale; labels are copied only while the X axis
        /// is visible.
        /// </summary>
        private void UpdateXAxisCustomTicks(Scale xScale)
        {
            _xScale.CustomMajorTicks = xScale.CustomMajorTicks;
            if (XAxisVisibility)
                _xScale.CustomLabels = xScale.CustomLabels;

            _xScale.CustomMinorTicks = xScale.CustomMinorTicks;
        }
    }
}
