/*
 * Handles a draggable marker that sets how much of the chart width is used by bars, leaving a gap
 * on the right. GetBarCountInScreen derives the bar count from the width and _shiftCoeff, and
 * caches the width, step and the allowed marker positions. Resizing and EndResizing clamp the
 * dragged marker to those positions, and EndResizing turns the final position back into a new
 * coefficient, so GetBarCountInScreen must run before a drag. The marker is drawn and hit-tested
 * as a small triangle at the top of the chart.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System.Drawing;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    // control class to handle shift (scale) on right stock
    public class RightStockShift
    {
        private int _shiftScalePos;
        private int _minShiftScalePos;
        private int _maxShiftScalePos;
        /// <summary>
        /// Fraction of the width used for bars when enabled; a drag keeps it near the 0.5..0.99
        /// limits, since its positions are clamped between the bar positions those limits give.
        /// </summary>
        private double _shiftCoeff = 0.89;

        private const int _smallShift = 16;
        private const int _triangleWidh = 5;
        private int _chartClientWidth;
        private int _XValueStep;
        private const double _minShiftCoeff = 0.5;
        private const double _maxShiftCoeff = 0.99;

        public bool IsChanging { get; set; }
        public bool IsEnabled { get; set; }

        public RightStockShift()
        {
            IsEnabled = false;
            IsChanging = false;
        }

        public int GetBarCountInScreen(int chartClientWidth, int XValueStep)
        {
            _chartClientWidth = chartClientWidth;
            _XValueStep = XValueStep;
            int barCount;
            if (IsEnabled)
            {
                // With width 1000, step 10 and coefficient 0.89: 89 bars, marker at 880, minimum
                // 490 (50 bars), maximum 980 (99 bars). When disabled, (1000 - 16) / 10 gives 98
                // bars.
                barCount = (int)(chartClientWidth * _shiftCoeff) / XValueStep;
                int minShiftBarCount = (int)(chartClientWidth * _minShiftCoeff) / XValueStep;
                int maxShiftBarCount = (int)(chartClientWidth * _maxShiftCoeff) / XValueStep;
                // During a drag the marker stays where the user put it instead of being reset from
                // the coefficient.
                if (!IsChanging)
                {
                    // The marker sits at (barCount - 1) * XValueStep, the X value of the last
                    // fitting bar when bars are spaced by the step starting at 0.
                    _shiftScalePos = (barCount-1) * XValueStep;
                }                
                _minShiftScalePos = (minShiftBarCount-1) * XValueStep;
                _maxShiftScalePos = (maxShiftBarCount-1) * XValueStep;
            }
            else
            {
                barCount = (int)((chartClientWidth - _smallShift) / XValueStep);
            }
            return barCount;
        }

        public bool IsMouseOnShiftTriangle(NChartControl chartControl, NChart chart, Point pt)
        {
            if (IsEnabled)
            {
                Point trianglePt = CalcSubs.ConvertPtToView(chartControl, chart, new NVector2DD {X=_shiftScalePos, Y=0});
                // Hit area is a square of twice the triangle width at the top of the chart,
                // centred on the marker's X.
                Rectangle trianglePtRect = new(trianglePt.X - _triangleWidh, 0, _triangleWidh * 2, _triangleWidh * 2);
                return trianglePtRect.Contains(pt);
            }
            return false;
        }

        public Point[] GetTriangleCoords(NChartControl chartControl, NChart chart)
        {
            // Null when disabled; otherwise a downward triangle whose two top corners are 5 px
            // either side of the marker and whose tip is 5 px below.
            Point[] trianglePtArr = null;
            if (IsEnabled)
            {
                Point trianglePt = CalcSubs.ConvertPtToView(chartControl, chart, new NVector2DD { X = _shiftScalePos, Y = 0 });
                trianglePtArr = new Point[3];
                trianglePtArr[0] = new Point(trianglePt.X - _triangleWidh, 0);
                trianglePtArr[1] = new Point(trianglePt.X + _triangleWidh, 0);
                trianglePtArr[2] = new Point(trianglePt.X, _triangleWidh);
            }
            return trianglePtArr;
        }

        /// <summary>
        /// Converts the cursor to scale units and clamps the marker to the cached min and max while
        /// dragging; the position is truncated to an int.
        /// </summary>
        public void Resizing(NChartControl chartControl, NChart chart, Point cursorPt)
        {
            NVector2DD cursorScalePt = CalcSubs.ConvertPtToScale2D(chartControl, chart, cursorPt);
            if (IsChanging)
            {
                if (cursorScalePt.X < _minShiftScalePos)
                {
                    _shiftScalePos = _minShiftScalePos;
                }
                else if (cursorScalePt.X > _maxShiftScalePos)
                {
                    _shiftScalePos = _maxShiftScalePos;
                }
                else
                {
                    _shiftScalePos = (int)cursorScalePt.X;
                }
            }
        }

        public void EndResizing(NChartControl chartControl, NChart chart, Point cursorPt)
        {
            if (IsChanging)
            {
                NVector2DD cursorScalePt = CalcSubs.ConvertPtToScale2D(chartControl, chart, cursorPt);
                if (cursorScalePt.X < _minShiftScalePos)
                {
                    _shiftScalePos = _minShiftScalePos;
                }
                else if (cursorScalePt.X > _maxShiftScalePos)
                {
                    _shiftScalePos = _maxShiftScalePos;
                }
                else
                {
                    _shiftScalePos = (int)cursorScalePt.X;
                }
                // Turns the marker back into a coefficient: position 880, step 10 and width 1000
                // give 890 / 1000 = 0.89, the value that produced it.
                _shiftCoeff = (_shiftScalePos + _XValueStep) / (double)_chartClientWidth;
                // Clearing the flag lets the next GetBarCountInScreen recompute the marker from
                // the new coefficient.
                IsChanging = false;
            }
        }
    }
}
