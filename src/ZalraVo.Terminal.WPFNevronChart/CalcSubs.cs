using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.WPFNevronChart
{
    /// <summary>
    /// Conversions between the chart's scale (time or index by price), its view (client pixels)
    /// and its viewport (panel lengths in points), plus the searches and fits the charts share.
    /// </summary>
    public static class CalcSubs
    {
        public const double DoubleComparationTolerance = 0.1;

        private const float PointsPerInch = 72f;

        #region colors
        public static Color ConvertToSystemDrawingColor(this System.Windows.Media.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// The color with the given alpha in place of its own.
        /// </summary>
        public static Color ConvertToSystemDrawingColor(this System.Windows.Media.Color color, byte alpha)
        {
            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        public static System.Windows.Media.Color ConvertToSystemWindowsMediaColor(this Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Black on light colors, white on dark ones (by perceived brightness).
        /// </summary>
        public static Brush GetOppositeBlackOrWhiteBrushByColor(Color color)
        {
            double brightness = 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
            return new SolidBrush(brightness > 127.5 ? Color.Black : Color.White);
        }

        public static Brush GetOppositeBlackOrWhiteBrushByColor(System.Windows.Media.Color color)
        {
            return GetOppositeBlackOrWhiteBrushByColor(color.ConvertToSystemDrawingColor());
        }

        public static string GetDefaultFontName()
        {
            return SystemFonts.DefaultFont.FontFamily.Name;
        }
        #endregion

        #region viewport and view
        public static float X_ToViewPort(int x)
        {
            return x * PointsPerInch / NResolution.ScreenResolution.DpiX;
        }

        public static float Y_ToViewPort(int y)
        {
            return y * PointsPerInch / NResolution.ScreenResolution.DpiY;
        }

        public static int X_ToClient(this float x)
        {
            return (int)Math.Round(x * NResolution.ScreenResolution.DpiX / PointsPerInch);
        }

        public static int Y_ToClient(this float y)
        {
            return (int)Math.Round(y * NResolution.ScreenResolution.DpiY / PointsPerInch);
        }

        /// <summary>
        /// The plot area of the chart in client pixels: its panel less the margins and the dock
        /// zone kept for the Y labels on the right. Cached rectangles (isRoundOut) take the pixels
        /// the plot area only partly covers; hit tests take only those it covers whole.
        /// </summary>
        public static Rectangle GetGridRectViewPort(NChartControl chartControl, NChart chart, bool isRoundOut)
        {
            float left = chart.Location.X.Value + chart.Margins.Left.Value;
            float top = chart.Location.Y.Value + chart.Margins.Top.Value;
            float right = chart.Location.X.Value + chart.Size.Width.Value - chart.Margins.Right.Value;
            float bottom = chart.Location.Y.Value + chart.Size.Height.Value - chart.Margins.Bottom.Value;
            if (chart is NCartesianChart cartesian)
                right -= cartesian.MinDockZoneMargins.Right.Value;
            float dpiX = NResolution.ScreenResolution.DpiX / PointsPerInch;
            float dpiY = NResolution.ScreenResolution.DpiY / PointsPerInch;
            int l, t, r, b;
            if (isRoundOut)
            {
                l = (int)Math.Floor(left * dpiX);
                t = (int)Math.Floor(top * dpiY);
                r = (int)Math.Ceiling(right * dpiX);
                b = (int)Math.Ceiling(bottom * dpiY);
            }
            else
            {
                l = (int)Math.Ceiling(left * dpiX);
                t = (int)Math.Ceiling(top * dpiY);
                r = (int)Math.Floor(right * dpiX);
                b = (int)Math.Floor(bottom * dpiY);
            }
            // The control's client area bounds the chart.
            if (chartControl != null)
            {
                r = Math.Min(r, chartControl.ClientSize.Width);
                b = Math.Min(b, chartControl.ClientSize.Height);
            }
            return new Rectangle(l, t, Math.Max(0, r - l), Math.Max(0, b - t));
        }

        private static NRange1DD GetAxisRange(NChart chart, StandardAxis axis)
        {
            NAxis nAxis = chart.Axis(axis);
            if (nAxis.PagingView != null)
                return nAxis.PagingView.ViewRange;
            if (nAxis.View is NRangeAxisView view)
                return view.Range;
            return new NRange1DD(0, 1);
        }

        public static Point ConvertPtToView(NChartControl chartControl, NChart chart, NVector2DD scalePt)
        {
            Rectangle grid = GetGridRectViewPort(chartControl, chart, false);
            return ScaleToView(grid, GetAxisRange(chart, StandardAxis.PrimaryX), GetAxisRange(chart, StandardAxis.PrimaryY), scalePt);
        }

        public static void ConvertCoordsToView(NChartControl chartControl, NChart chart, NVector2DD[] scalePts, out Point[] viewPts)
        {
            Rectangle grid = GetGridRectViewPort(chartControl, chart, false);
            NRange1DD xRange = GetAxisRange(chart, StandardAxis.PrimaryX);
            NRange1DD yRange = GetAxisRange(chart, StandardAxis.PrimaryY);
            viewPts = scalePts.Select(pt => ScaleToView(grid, xRange, yRange, pt)).ToArray();
        }

        public static NVector2DD ConvertPtToScale2D(NChartControl chartControl, NChart chart, Point viewPt)
        {
            Rectangle grid = GetGridRectViewPort(chartControl, chart, false);
            return ViewToScale(grid, GetAxisRange(chart, StandardAxis.PrimaryX), GetAxisRange(chart, StandardAxis.PrimaryY), viewPt);
        }

        public static void ConvertCoordsToScale2D(NChartControl chartControl, NChart chart, Point[] viewPts, out NVector2DD[] scalePts)
        {
            Rectangle grid = GetGridRectViewPort(chartControl, chart, false);
            NRange1DD xRange = GetAxisRange(chart, StandardAxis.PrimaryX);
            NRange1DD yRange = GetAxisRange(chart, StandardAxis.PrimaryY);
            scalePts = viewPts.Select(pt => ViewToScale(grid, xRange, yRange, pt)).ToArray();
        }

        /// <summary>
        /// A pixel of the grid for a scale point; Y grows downwards on screen. An empty range puts
        /// every value at the grid's start.
        /// </summary>
        public static Point ScaleToView(Rectangle grid, NRange1DD xRange, NRange1DD yRange, NVector2DD scalePt)
        {
            double xLen = xRange.End - xRange.Begin;
            double yLen = yRange.End - yRange.Begin;
            double x = grid.Left + (xLen == 0 ? 0 : (scalePt.X - xRange.Begin) / xLen * grid.Width);
            double y = grid.Bottom - (yLen == 0 ? 0 : (scalePt.Y - yRange.Begin) / yLen * grid.Height);
            return new Point((int)Math.Round(Clamp(x)), (int)Math.Round(Clamp(y)));
        }

        public static NVector2DD ViewToScale(Rectangle grid, NRange1DD xRange, NRange1DD yRange, Point viewPt)
        {
            double x = grid.Width == 0 ? xRange.Begin : xRange.Begin + (viewPt.X - grid.Left) * (xRange.End - xRange.Begin) / grid.Width;
            double y = grid.Height == 0 ? yRange.Begin : yRange.Begin + (grid.Bottom - viewPt.Y) * (yRange.End - yRange.Begin) / grid.Height;
            return new NVector2DD(x, y);
        }

        // Far-off points stay drawable: GDI+ overflows on coordinates beyond about 2^23.
        private static double Clamp(double v)
        {
            const double limit = 1 << 22;
            if (double.IsNaN(v))
                return 0;
            return Math.Max(-limit, Math.Min(limit, v));
        }

        public static Rectangle GetRectBy2DPointArr(Point[] pts)
        {
            int left = pts.Min(p => p.X);
            int top = pts.Min(p => p.Y);
            return Rectangle.FromLTRB(left, top, pts.Max(p => p.X), pts.Max(p => p.Y));
        }
        #endregion

        #region searches
        /// <summary>
        /// The bar that holds the time: the last one starting at or before it; -1 before the first
        /// bar or after the last.
        /// </summary>
        public static int FindIndexByTime(IList<EasyPairBar> bars, double time)
        {
            return FindByTime(bars.Count, i => bars[i].Time, time);
        }

        /// <summary>
        /// The tick at the time, else the last one before it; -1 before the first tick or after
        /// the last.
        /// </summary>
        public static int FindIndexByTime(IList<EasyTick> ticks, double time)
        {
            return FindByTime(ticks.Count, i => ticks[i].Time, time);
        }

        /// <summary>
        /// Searches from beginId to the end: isLast gives the last tick at or before the time,
        /// otherwise the first one at or after it. The result stays within the searched ticks.
        /// </summary>
        public static int FindIndexByTime(IList<EasyTick> ticks, int beginId, double time, bool isLast = false)
        {
            return FindIndexByTime(ticks, beginId, ticks.Count - 1, time, isLast);
        }

        public static int FindIndexByTime(IList<EasyTick> ticks, int beginId, int endId, double time, bool isLast)
        {
            int lo = Math.Max(0, beginId);
            int hi = Math.Min(ticks.Count - 1, endId);
            if (hi < lo)
                return lo;
            // The first tick later than the time (or at it, when the first one at or after is
            // wanted).
            int first = lo, last = hi + 1;
            while (first < last)
            {
                int mid = (first + last) / 2;
                if (isLast ? ticks[mid].Time <= time : ticks[mid].Time < time)
                    first = mid + 1;
                else
                    last = mid;
            }
            int id = isLast ? first - 1 : first;
            return Math.Max(lo, Math.Min(hi, id));
        }

        /// <summary>
        /// For indicator points: atOrBefore is the last point at or before the time (-1 when none),
        /// atOrAfter the first point at or after it (Count when none), or the first point after it
        /// when isAfterExclusive.
        /// </summary>
        public static void FindIndexByTime(IList<AlgoOutputPoint> points, long time, out int atOrBefore, out int atOrAfter, bool isAfterExclusive = false)
        {
            int first = 0, last = points.Count;
            while (first < last)
            {
                int mid = (first + last) / 2;
                if (points[mid].Time.Ticks <= time)
                    first = mid + 1;
                else
                    last = mid;
            }
            atOrBefore = first - 1;
            atOrAfter = !isAfterExclusive && atOrBefore >= 0 && points[atOrBefore].Time.Ticks == time ? atOrBefore : first;
        }

        private static int FindByTime(int count, Func<int, long> timeAt, double time)
        {
            if (count < 1 || time < timeAt(0) || time > timeAt(count - 1))
                return -1;
            int first = 0, last = count;
            while (first < last)
            {
                int mid = (first + last) / 2;
                if (timeAt(mid) <= time)
                    first = mid + 1;
                else
                    last = mid;
            }
            return first - 1;
        }

        /// <summary>
        /// The index of the value nearest to val in an ascending array; among equal values the
        /// first (findFirstIndFromStart) or the last. With isFindActiveRange the value at or after
        /// val (findFirstIndFromStart) or at or before it is taken instead of the nearest. With
        /// isExcludeOutrange a val outside the array's values gives -1.
        /// </summary>
        public static int FindNearestIndexByVal(double[] values, double val, bool findFirstIndFromStart = true, bool isFindActiveRange = false, bool isExcludeOutrange = true)
        {
            if (values == null || values.Length < 1)
                return -1;
            if (isExcludeOutrange && (val < values[0] || val > values[values.Length - 1]))
                return -1;
            // first = the first index whose value is not below val.
            int first = 0, last = values.Length;
            while (first < last)
            {
                int mid = (first + last) / 2;
                if (values[mid] < val)
                    first = mid + 1;
                else
                    last = mid;
            }
            int after = Math.Min(first, values.Length - 1);
            int before = Math.Max(first - 1, 0);
            if (first < values.Length && values[first] == val)
                before = after;
            int index;
            if (isFindActiveRange)
                index = findFirstIndFromStart ? after : before;
            else
                index = Math.Abs(values[after] - val) < Math.Abs(val - values[before]) ? after : before;
            double found = values[index];
            if (findFirstIndFromStart)
                while (index > 0 && values[index - 1] == found) index--;
            else
                while (index < values.Length - 1 && values[index + 1] == found) index++;
            return index;
        }
        #endregion

        #region geometry and fits
        public static double ConvertToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        public static double ConvertToDegrees(double radians)
        {
            return radians * 180 / Math.PI;
        }

        /// <summary>
        /// The least-squares line through the values (by their index): its values at the first and
        /// the last index, and the largest distance of a value from it.
        /// </summary>
        public static void GetLinearRegressionChannelParameters(IList<double> values, out double first, out double last, out double diffByY)
        {
            FitLine(values, out double a, out double b);
            first = a;
            last = a + b * Math.Max(0, values.Count - 1);
            diffByY = 0;
            for (int i = 0; i < values.Count; i++)
                diffByY = Math.Max(diffByY, Math.Abs(values[i] - (a + b * i)));
        }

        /// <summary>
        /// As the regression channel, with the standard deviation of the values from the line as
        /// the distance.
        /// </summary>
        public static void GetStandardDeviationChannelParameters(IList<double> values, out double first, out double last, out double diffByY)
        {
            FitLine(values, out double a, out double b);
            first = a;
            last = a + b * Math.Max(0, values.Count - 1);
            double sum = 0;
            for (int i = 0; i < values.Count; i++)
                sum += Math.Pow(values[i] - (a + b * i), 2);
            diffByY = values.Count > 0 ? Math.Sqrt(sum / values.Count) : 0;
        }

        // y = a + b * i; no values give 0, one value a flat line through it.
        private static void FitLine(IList<double> values, out double a, out double b)
        {
            int n = values.Count;
            if (n < 2)
            {
                a = n == 1 ? values[0] : 0;
                b = 0;
                return;
            }
            double meanX = (n - 1) / 2.0;
            double meanY = values.Average();
            double sxy = 0, sxx = 0;
            for (int i = 0; i < n; i++)
            {
                sxy += (i - meanX) * (values[i] - meanY);
                sxx += (i - meanX) * (i - meanX);
            }
            b = sxy / sxx;
            a = meanY - b * meanX;
        }
        #endregion
    }
}
