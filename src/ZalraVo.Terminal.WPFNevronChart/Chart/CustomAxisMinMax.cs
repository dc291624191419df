/*
 * Works out an axis's visible range from the data minimum and maximum plus optional fixed bounds.
 * Data bounds are padded by 10% of the span below and 20% above, while a fixed bound is used as
 * is. Reading RangeAxisView also stores the result that ActualMinimum and ActualMaximum return, so
 * those values are current only after it has been read.
 */
using System;
using ZalraVo.Terminal.Settings.Templates;
using Nevron.GraphicsCore;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class CustomAxisMinMax
    {
        private double _minByData;
        private double _maxByData;

        private double _beginValue;
        private double _endValue;
        
        /// default values for new indicator window
        private const double _defaultMin = 1;
        private const double _defaultMax = 2;

        public CustomAxisMinMax()
        {
            IsFixedMinimumEnabled = false;
            _beginValue = _minByData = FixedMinimum = _defaultMin;
            IsFixedMaximumEnabled = false;
            _endValue = _maxByData = FixedMaximum = _defaultMax;
        }

        public bool IsFixedMinimumEnabled { get; set; }
        public bool IsFixedMaximumEnabled { get; set; }
        public double FixedMinimum { get; set; }
        public double FixedMaximum { get; set; }

        public double ActualMinimum { get { return IsFixedMinimumEnabled ? FixedMinimum : _beginValue; } }
        public double ActualMaximum { get { return IsFixedMaximumEnabled ? FixedMaximum : _endValue; } }

        public NRange1DD RangeAxisView
        {
            get
            {
                _beginValue = IsFixedMinimumEnabled ? FixedMinimum : _minByData;
                _endValue = IsFixedMaximumEnabled ? FixedMaximum : _maxByData;

                // A span of zero or less is widened to 1 before padding, so equal min and max
                // still get a margin.
                if (_endValue <= _beginValue)
                    _endValue = _beginValue + 1;

                var absYRange = Math.Abs(_endValue - _beginValue);
                // Example: data from 10 to 20 gives a span of 10 and a range of 9 to 22; data from
                // 5 to 5 gives a span of 1 and a range of 4.9 to 5.2.
                _beginValue = IsFixedMinimumEnabled ? FixedMinimum : _minByData - 0.1 * absYRange;
                _endValue = IsFixedMaximumEnabled ? FixedMaximum : _maxByData + 0.2 * absYRange;

                if (_endValue <= _beginValue)
                    _endValue = _beginValue + 1;

                return new NRange1DD(_beginValue, _endValue);
            }
        }

        public void InitFrom(IndicatorWindow indWindow)
        {
            IsFixedMinimumEnabled = indWindow.IsFixedMinimumEnabled;
            FixedMinimum = (double)indWindow.FixedMinimum;
            IsFixedMaximumEnabled = indWindow.IsFixedMaximumEnabled;
            FixedMaximum = (double)indWindow.FixedMaximum;
        }

        public void SetMinMaxByData(double min, double max)
        {
            // Double.MaxValue as min or Double.MinValue as max is replaced by the default 1 or 2.
            _minByData = min == Double.MaxValue ? _defaultMin : min;
            _maxByData = max == Double.MinValue ? _defaultMax : max;
        }
    }
}
