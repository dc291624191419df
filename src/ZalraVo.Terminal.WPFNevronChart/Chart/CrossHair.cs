/*
 * Draws the chart's crosshair over the visible chart panes: a vertical line through all panes, a
 * horizontal line in the pane under the cursor, and value labels on the axes and in the centre. In
 * sticky mode the vertical line snaps to the data model's nearest point. FixCursor pins an anchor;
 * while the anchor is pinned, the crosshair stays at the anchor. If the cursor is in the anchor's
 * pane, a line joins the anchor to the cursor and a label at the cursor shows the distance in
 * points, percent, bars and time. CursorPt must be set before Draw or FixCursor, since both read
 * it.
 */
using Nevron.Chart.WinForm;
using System.Drawing;
using System;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Nevron.GraphicsCore;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class CrossHair
    {
        private ChartLabel _lineLabel;
        private bool _mouseinGridRect;

        /// <summary>
        /// Anchor in view pixels while the crosshair is pinned; null otherwise, which is what
        /// IsFixed reports.
        /// </summary>
        private Point? FixedPoint;
        /// <summary>
        /// WindowId of the pane holding the anchor; reset to 0 when unpinned.
        /// </summary>
        private int _fixedPointChartId;
        /// <summary>
        /// Measuring label, kept by the colour setters as the inverse of _lineLabel's colours.
        /// </summary>
        private ChartLabel _fixedLabel;

        private Color _lineColor;
        /// <summary>
        /// The line colour is the line label's background and the measuring label's text colour, so
        /// both labels follow it.
        /// </summary>
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
                _lineLabel.BackColor = value;
                _fixedLabel.ForeColor = value;
            }
        }

        public Color LineLabelForeColor
        {
            get { return _lineLabel.ForeColor; }
            set
            {
                _lineLabel.ForeColor = value;
                _fixedLabel.BackColor = value;
            }
        }

        public Font LabelFont 
        {
            get { return _lineLabel.LabelFont; }
            set
            {
                _lineLabel.LabelFont = value;
                _fixedLabel.LabelFont = value;
            }
        }

        public Point CursorPt { get; set; }

        public bool MouseInGridRect
        {
            get { return _mouseinGridRect; }
        }

        public bool IsFixed
        {
            get
            {
                return FixedPoint.HasValue;
            }
        }

        public CrossHair()
        {
            InitProperties();
        }

        private void InitProperties()
        {
            _lineColor = Color.Gray;

            _lineLabel = new ChartLabel
            {
                BackColor = Color.Gray,
                ForeColor = Color.White,
                LabelFont = new Font("Tahoma", 7F)
            };

            _fixedLabel = new ChartLabel
            {
                BackColor = Color.White,
                ForeColor = Color.Gray,
                LabelFont = new Font("Tahoma", 7F)
            };
            
            _mouseinGridRect = false;
        }

        private bool IsLeftMouseDownAndCursorInTheSameChart(int chartId)
        {
            return FixedPoint.HasValue && _fixedPointChartId == chartId;
        }

        public void FixCursor(NChartControl chartControl, Nevron.Chart.NChart chart, ChartCollection charts, BaseDataModel dm, bool isFixed)
        {
            // With a sticky cursor and a found nearest point, the anchor is that data point's
            // position in the view rather than the raw cursor pixel.
            if (isFixed)
            {
                if (dm._zoomInfo.IsCursorSticked && dm.CursorNearesPt.IsFound)
                    FixedPoint = CalcSubs.ConvertPtToView(chartControl, chart, dm.CursorNearesPt.OutScalePt);
                else
                    FixedPoint = CursorPt;

                // The anchor's pane is the last visible pane whose grid contains the cursor; if
                // none does, the earlier id is kept.
                for (int i = 0; i < charts.VisibleChartsCount; i++)
                {
                    var ch = charts.GetVisibleChartByIndex(i);
                    if (CalcSubs.GetGridRectViewPort(chartControl, ch, false).Contains(CursorPt))
                        _fixedPointChartId = ch.WindowId;
                }
            }
            else
            {
                FixedPoint = null;
                _fixedPointChartId = 0;
            }
        }

        public void Draw(NChartControl chartControl, ChartCollection charts, Graphics g, BaseDataModel dm)
        {
            // Any exception while drawing is swallowed, so a failure only cuts short this frame's
            // crosshair.
            try
            {
                // Holds ChartsLocker for the whole drawing, so code locking the same object cannot
                // change the panes between counting and indexing them.
                lock (charts.ChartsLocker)
                {
                    Rectangle[] arGridRect = new Rectangle[charts.VisibleChartsCount];
                    int visibleChartId = -1;
                    // If grids overlap, the last pane containing the cursor wins; if there is
                    // none, the mouse is marked as outside and nothing is drawn.
                    for (int i = 0; i < charts.VisibleChartsCount; i++)
                    {
                        arGridRect[i] = CalcSubs.GetGridRectViewPort(chartControl, charts.GetVisibleChartByIndex(i), false);
                        if (arGridRect[i].Contains(CursorPt))
                            visibleChartId = i;
                    }

                    if (visibleChartId >= 0)
                        _mouseinGridRect = true;
                    else
                    {
                        _mouseinGridRect = false;
                        return;
                    }

                    var ch = charts.GetVisibleChartByIndex(visibleChartId);
                    var cursorScalePt = CalcSubs.ConvertPtToScale2D(chartControl, ch, CursorPt);

                    if (dm._zoomInfo.IsCursorSticked)
                    {
                        // Sticky mode takes X from the nearest data point and Y from the cursor,
                        // so the horizontal line follows the mouse while the vertical one snaps to
                        // data.
                        var offsetScalePt = new NVector2DD(dm.CursorNearesPt.OutScalePt.X, cursorScalePt.Y);
                        StickedDraw(chartControl, ch, g, dm, arGridRect, ch.WindowId, visibleChartId, cursorScalePt, dm.CursorNearesPt.IsFound, offsetScalePt);
                    }
                    else
                        RegularDraw(chartControl, ch, g, dm, arGridRect, ch.WindowId, visibleChartId, CursorPt, cursorScalePt);
                }
            }
            catch { }
        }

        /// <summary>
        /// When a nearest point was found, moves both the pixel X and the scale X to it while
        /// keeping the cursor's Y; otherwise draws at the raw cursor.
        /// </summary>
        private void StickedDraw(NChartControl chartControl, Nevron.Chart.NChart chart, Graphics g, BaseDataModel dm, Rectangle[] arGridRect, int chartId, int visibleChartId, NVector2DD cursorScalePt, bool isNearestPtFound, NVector2DD outScalePt)
        {
            Point cursorOffsetPt;

            if (isNearestPtFound)
            {
                cursorOffsetPt = CalcSubs.ConvertPtToView(chartControl, chart, outScalePt);
                cursorOffsetPt.Y = CursorPt.Y;
                cursorScalePt = outScalePt;
            }
            else
                cursorOffsetPt = CursorPt;

            RegularDraw(chartControl, chart, g, dm, arGridRect, chartId, visibleChartId, cursorOffsetPt, cursorScalePt);
        }

        /// <summary>
        /// When pinned, the crosshair is drawn at the anchor and the live cursor becomes prevPt,
        /// the other end of the measuring line; otherwise prevPt and prevScalePt stay at zero.
        /// </summary>
        private void RegularDraw(NChartControl chartControl, Nevron.Chart.NChart chart, Graphics g, BaseDataModel dm, Rectangle[] arGridRect, int chartId, int visibleChartId, Point crossHairPt, NVector2DD crossHairScalePt)
        {
            Point prevPt = new Point(0, 0);

            NVector2DD prevScalePt = new NVector2DD(0, 0);
            if (FixedPoint.HasValue)
            {
                prevPt = crossHairPt;
                crossHairPt = FixedPoint.Value;

                prevScalePt = crossHairScalePt;
                crossHairScalePt = CalcSubs.ConvertPtToScale2D(chartControl, chart, crossHairPt);
            }
            using (var pen = new Pen(_lineColor))
            {
                // The vertical line crosses every pane, the horizontal one only the pane under the
                // cursor.
                for (int i = 0; i < arGridRect.Length; i++)
                {
                    if (visibleChartId == i)
                        g.DrawLine(pen, arGridRect[i].Left, crossHairPt.Y, arGridRect[i].Right, crossHairPt.Y);

                    g.DrawLine(pen, crossHairPt.X, arGridRect[i].Top, crossHairPt.X, arGridRect[i].Bottom);

                    if (IsLeftMouseDownAndCursorInTheSameChart(chartId))
                        g.DrawLine(pen, crossHairPt.X, crossHairPt.Y, prevPt.X, prevPt.Y);
                }
            }

            _lineLabel.DrawHorizontalLineLabel(g, crossHairPt, crossHairScalePt.Y.ToString(dm.YLabelFormat, CultureInfo.InvariantCulture), arGridRect[visibleChartId]);
            // The time label is placed against the last grid rectangle in the array.
            _lineLabel.DrawVerticalLineLabel(g, crossHairPt, dm.GetXLabelByCursorPos(crossHairScalePt.X, true, true), arGridRect[arGridRect.Length - 1]);

            string caption, value;
            if (dm.GetItemByCursorPos(crossHairScalePt.X, out caption, out value))
                _lineLabel.DrawCentralLabel(g, crossHairPt, caption, value, arGridRect[visibleChartId]);

            if (IsLeftMouseDownAndCursorInTheSameChart(chartId))
            {
                var diffInCandles = dm.GetDiffInCandlesBy2ScalePoints(prevScalePt.X, crossHairScalePt.X);
                string priceDiffSign;
                var diffInPips = dm.GetDiffInPipsBy2Points(prevScalePt.Y, crossHairScalePt.Y, out priceDiffSign);

                var xLabel = dm.GetXLabelByCursorPos(prevScalePt.X, true, false);
                var yLabel = prevScalePt.Y.ToString(dm.YLabelFormat, CultureInfo.InvariantCulture);
                var timeSpanDiffByPeriodStr = GetTimeSpanDiffByPeriod(dm, diffInCandles);

                var priceHintSb = new StringBuilder();
                if (!string.IsNullOrEmpty(yLabel))
                    priceHintSb.Append(yLabel);
                if (!string.IsNullOrEmpty(yLabel) && !string.IsNullOrEmpty(xLabel))
                    priceHintSb.Append(" / ");
                if (!string.IsNullOrEmpty(xLabel))
                    priceHintSb.Append(xLabel);

                var sb = new StringBuilder();
                if (!string.IsNullOrEmpty(diffInPips))
                    sb.Append(string.Format("{0} {1} ({2}%)", diffInPips, LocalizeDictionary.GetLocalizedString("Strings", "pts", null), priceDiffSign));
                // A negative bar count is left out; zero is still shown.
                if (diffInCandles >= 0)
                {
                    if (sb.Length > 0) sb.Append(" / ");
                    sb.Append(string.Format("{0} {1}", diffInCandles, LocalizeDictionary.GetLocalizedString("Strings", "bar", null)));
                }
                if (!string.IsNullOrEmpty(timeSpanDiffByPeriodStr))
                {
                    if (sb.Length > 0) sb.Append(" / ");
                    sb.Append(timeSpanDiffByPeriodStr);
                }

                int shiftY;
                // The measuring label's offset shrinks as the zoom id grows: 20, 15, then 10
                // pixels for any other id. It moves the label right of the cursor and is also
                // passed to the label itself.
                switch (dm._zoomInfo.CurrentZoomId)
                {
                    case 0: shiftY = 20; break;
                    case 1: shiftY = 15; break;
                    default: shiftY = 10; break;
                }

                var pt = new Point(prevPt.X + shiftY, prevPt.Y);
                _fixedLabel.DrawCentralLabel(g, pt, priceHintSb.ToString(), sb.ToString(), arGridRect[visibleChartId], shiftY);
            }
        }

        /// <summary>
        /// Turns a bar count into elapsed periods for stock models: a periodicity written as
        /// letters then digits, e.g. MN1 with 3 bars, gives 3MN. Other models, counts of zero or
        /// less, and names without trailing digits give an empty string.
        /// </summary>
        private string GetTimeSpanDiffByPeriod(BaseDataModel dm, int diffInCandles)
        {
            var dt = dm as StockChartDataModel;
            if (dt != null && diffInCandles > 0)
            {
                var reg = new Regex(@"([a-zA-Z]+)(\d+)"); //to split string on string and number e.g. to split MN1 on MN and 1
                var matches = reg.Match(dt.Periodicity.ToString());

                string strCandles = matches.Groups[1].ToString();
                int number;
                if (int.TryParse(matches.Groups[2].ToString(), out number))
                    return (diffInCandles*number).ToString() + strCandles;
            }
            return String.Empty;
        }
    }
}
