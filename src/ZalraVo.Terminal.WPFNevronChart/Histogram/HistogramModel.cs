/*
 * Paints an order-book volume histogram over a chart's grid rectangle with GDI+. Ask levels go
 * above and bid levels below, and each bar extends leftward from one shared right edge. Draw is
 * the only entry point: it reads asks and bids from the last tick of the data model's source and
 * derives a single pixels-per-volume factor. It then hands both sides to one of two series
 * painters, which report the vertical extent they used so DrawScale can run its dotted guides
 * between them. Sizes, colours and modes all come from Props, and every drawing call runs inside a
 * clip set to the grid rectangle.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Color = System.Drawing.Color;

namespace ZalraVo.Terminal.WPFNevronChart.Histogram
{
    public class HistogramModel
    {
        /// <summary>
        /// Centre alignment centres ask labels on their anchor horizontally, and Far line alignment
        /// puts the text above the anchor.
        /// </summary>
        static StringFormat AskStrFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far };
        /// <summary>
        /// Near line alignment puts bid labels below their anchor, matching the downward stacking
        /// of bids.
        /// </summary>
        static StringFormat BidStrFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near };
        /// <summary>
        /// Upper limit on the number of dotted guides DrawScale draws for each scale.
        /// </summary>
        static int _scaleMaxCount = 3;

        public HistogramProperties Props { get; }

        public HistogramModel()
        {
            Props = new HistogramProperties();
        }

        /// <summary>
        /// Nothing is drawn while hidden, for a grid one pixel or less in either dimension, or
        /// without a data model. A source that is not a cache of pair bars gives empty lists, so
        /// maxVolume is 0 and, without a configured request volume, drawing stops before any bar.
        /// </summary>
        public void Draw(NChartControl chartControl, BaseChart chart, Graphics g, StockChartDataModel dm, Rectangle gridRect)
        {
            if (!Props.IsVisible || gridRect.Width <= 1 || gridRect.Height <= 1 || dm == null)
                return;

            Common.CacheItemsArray<Common.EasyPairBar> c = dm.Source as Common.CacheItemsArray<Common.EasyPairBar>;
            List<Common.BusinessObjects.FeedLevel2> asks;
            List<Common.BusinessObjects.FeedLevel2> bids;
            if (c != null)
            {
                asks = c.LastTick.GetAsks();
                bids = c.LastTick.GetBids();
            }
            else
            {
                asks = new List<Common.BusinessObjects.FeedLevel2>();
                bids = new List<Common.BusinessObjects.FeedLevel2>();
            }

            // Largest single-level volume on either side; it is the default full-width volume and
            // the range of the per-level scale.
            double maxVolume = Math.Max(GetMaxVolume(asks), GetMaxVolume(bids));

            // The caller's clip is kept and put back at the end of the normal path, so bars and
            // labels stay inside the grid.
            Region gRegion = g.Clip;
            g.Clip = new Region(gridRect);

            // Height of one digit in the axis font, used to step labels away from the bars and
            // from each other.
            int labelHeight = (int)g.MeasureString("9", chart.AxisLabelFont, int.MaxValue,
                    StringFormat.GenericTypographic).Height;

            // A configured request volume, converted from lots by the chart, fixes the volume that
            // fills the full bar width. Otherwise the largest level does, so the bars rescale with
            // each tick.
            double maxRequestVolume = Props.MaxRequestVolume > 0 && chart.LotsToVolume != null
                ? (double)chart.LotsToVolume(Props.MaxRequestVolume)
                : maxVolume;
            int histoRightCoord = GetHistoRightCoord(chartControl, chart, dm, gridRect);
            if (maxRequestVolume == 0)
                return;

            // Pixels per unit of volume, with the request volume spanning HistoBarSizeInPerc of
            // the grid width. Example: width 1000, 30 percent and request 600 give 300 / 600 =
            // 0.5, so a level of 200 is 100 px wide.
            double volumeKoef = gridRect.Width * Props.HistoBarSizeInPerc / 100 / maxRequestVolume;
            // Red marker at the left end of a full-width bar, where the request volume would
            // reach.
            DrawVerticalLine(g, gridRect, maxRequestVolume, histoRightCoord, volumeKoef);
            int askY;
            int bidY;
            // Asks pass sign -1 so their rows step upward, and bids pass +1 so theirs step
            // downward. askY and bidY come back as the outer vertical limits for the scale guides.
            if (Props.RealVolumes)
            {
                DrawHistoSeries(chartControl, chart, g, gridRect, asks, -1, histoRightCoord, volumeKoef,
                    CalcSubs.ConvertToSystemDrawingColor(Props.AskColor, Props.Alpha), CalcSubs.ConvertToSystemDrawingColor(Props.AskSumColor, Props.Alpha),
                    AskStrFormat, labelHeight,
                    out askY);
                DrawHistoSeries(chartControl, chart, g, gridRect, bids, 1, histoRightCoord, volumeKoef,
                    CalcSubs.ConvertToSystemDrawingColor(Props.BidColor, Props.Alpha), CalcSubs.ConvertToSystemDrawingColor(Props.BidSumColor, Props.Alpha),
                    BidStrFormat, labelHeight,
                    out bidY);
            }
            else
            {
                DrawRealPricesHistoSeries(chartControl, chart, g, gridRect, asks, -1, histoRightCoord, volumeKoef,
                    CalcSubs.ConvertToSystemDrawingColor(Props.AskColor, Props.Alpha), CalcSubs.ConvertToSystemDrawingColor(Props.AskSumColor, Props.Alpha),
                    AskStrFormat, labelHeight,
                    out askY);
                DrawRealPricesHistoSeries(chartControl, chart, g, gridRect, bids, 1, histoRightCoord, volumeKoef,
                    CalcSubs.ConvertToSystemDrawingColor(Props.BidColor, Props.Alpha), CalcSubs.ConvertToSystemDrawingColor(Props.BidSumColor, Props.Alpha),
                    BidStrFormat, labelHeight,
                    out bidY);
            }

            // Larger of the two per-side totals, the range of the cumulative scale. Both scales
            // use volumeKoef, so their guides line up with the bar widths.
            double sumVolume = Math.Max(GetSumVolume(asks), GetSumVolume(bids));
            DrawScale(chart, g, maxVolume, -1, histoRightCoord, volumeKoef, askY, bidY,
                CalcSubs.ConvertToSystemDrawingColor(Props.ScaleColor, Props.Alpha), AskStrFormat, labelHeight);
            DrawScale(chart, g, sumVolume, 1, histoRightCoord, volumeKoef, askY, bidY,
                CalcSubs.ConvertToSystemDrawingColor(Props.SumScaleColor, Props.Alpha), BidStrFormat, labelHeight);

            g.Clip = gRegion;
        }

        /// <summary>
        /// Right edge from which all bars extend leftward. With BindToChartShift and a last bar, it
        /// is the last bar's time converted to a view x and offset from the grid's left edge;
        /// otherwise it is the grid's right edge. A last-bar model coordinate of exactly 0 counts
        /// as unbound.
        /// </summary>
        private int GetHistoRightCoord(NChartControl chartControl, BaseChart chart, StockChartDataModel dm,
            Rectangle gridRect)
        {
            double lastBarX = Props.BindToChartShift && dm.LastBar != null
                ? dm.GetXCoordinateByTime(dm.LastBar.Time, false, false)
                : 0;


            System.Drawing.Point lastBarPt = CalcSubs.ConvertPtToView(chartControl, chart, new NVector2DD(lastBarX, 0));
            if (lastBarX != 0)
            {
                return gridRect.X + lastBarPt.X;
            }
            return gridRect.X + gridRect.Width;
        }

        /// <summary>
        /// Largest level volume; a null or empty list gives 0.
        /// </summary>
        private double GetMaxVolume(List<Common.BusinessObjects.FeedLevel2> lstL2)
        {
            if (lstL2 == null || lstL2.Count == 0)
                return 0;
            return lstL2.Select(i => i.Volume).Max();
        }

        /// <summary>
        /// Total volume of all levels; a null or empty list gives 0.
        /// </summary>
        private double GetSumVolume(List<Common.BusinessObjects.FeedLevel2> lstL2)
        {
            if (lstL2 == null || lstL2.Count == 0)
                return 0;
            return lstL2.Select(i => i.Volume).Sum();
        }

        private void DrawVerticalLine(Graphics g, Rectangle gridRect, double maxRequestVolume,
            int histoRightCoord, double volumeK)
        {
            using (Pen p = new Pen(Color.Red, 1))
            {
                var x = histoRightCoord - (int)(maxRequestVolume * volumeK);
                g.DrawLine(p, x, gridRect.Top, x, gridRect.Bottom);
            }
        }

        /// <summary>
        /// Draws one side as rows HistoBarThicknessInPixel high. Rows start at the first level's
        /// price and step one thickness per level, whatever the later levels' prices are. From the
        /// second row on, a sum-coloured extension to the left makes the row span the cumulative
        /// volume. scaleY gets two label heights beyond the outermost row, or 0 for an empty list.
        /// </summary>
        private void DrawHistoSeries(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect,
            List<Common.BusinessObjects.FeedLevel2> lstL2,
            int sign, int histoRightCoord, double volumeK, Color colorHisto, Color colorSum,
            StringFormat strFormat, int shiftLabelByY, out int scaleY)
        {
            scaleY = 0;
            if (lstL2 == null || lstL2.Count == 0)
                return;

            System.Drawing.Point cur = CalcSubs.ConvertPtToView(chartControl, chart,
                new NVector2DD(0, (double)lstL2[0].Price));

            // Lifts the first ask row so it ends at its price line, while the first bid row starts
            // at its own.
            if (sign < 0)
                cur.Y -= Props.HistoBarThicknessInPixel;

            double sum = 0;

            double maxFillVolume = 0;
            Point tlpFill = Point.Empty; // point of max by fill volume
            Point tlpSum = Point.Empty; // point of the last level
            using (Brush bh = new SolidBrush(Color.FromArgb(Props.Alpha, colorHisto)))
            using (Brush bs = new SolidBrush(Color.FromArgb(Props.Alpha, colorSum)))
            {
                foreach (var l2 in lstL2)
                {
                    int x = (int)(l2.Volume * volumeK);
                    Rectangle rc = new Rectangle(histoRightCoord - x, cur.Y, x, Props.HistoBarThicknessInPixel);

                    // Stops at the first row lying wholly above or below the grid; later rows
                    // would only move further out.
                    if (rc.Top < gridRect.Top && rc.Bottom < gridRect.Top)
                        break;
                    if (rc.Top > gridRect.Bottom && rc.Bottom > gridRect.Bottom)
                        break;
                    if (rc.Width > 0 && rc.Height > 0)
                        g.FillRectangle(bh, rc);

                    // Keeps the x of the widest level for the max label, while its y follows every
                    // row, so the label lands beside the outermost row drawn.
                    if (maxFillVolume < l2.Volume)
                    {
                        maxFillVolume = l2.Volume;
                        tlpFill.X = rc.X;
                    }
                    tlpFill.Y = rc.Y;

                    sum += l2.Volume;
                    // This holds from the second level on when earlier volumes are positive.
                    // Example at 0.5 px per unit with volumes 100 then 50: row two's own bar is 25
                    // px and the total 150 is 75 px. The extension therefore moves 50 px left and
                    // is 50 px wide, ending where the own bar starts.
                    if (sum > l2.Volume)
                    {
                        // draw SUM
                        x = (int)(sum * volumeK);
                        rc.X -= x - rc.Width;
                        rc.Width = x - rc.Width;
                        if (rc.Width > 0 && rc.Height > 0)
                            g.FillRectangle(bs, rc);
                    }
                    // The sum label is anchored at the left end of the last row, at the cumulative
                    // extent.
                    tlpSum = rc.Location;

                    cur.Y += sign * Props.HistoBarThicknessInPixel;
                }

                // draw labels at the edge of the chart
                DrawHistoLabel(chart, g, sign, strFormat, tlpSum, sum, bs);

                // Moves the max label one label height outward so it doesn't overlap the sum label
                // on the same row.
                tlpFill.Y += sign * shiftLabelByY; // shift up/down to make view not hardly readable
                DrawHistoLabel(chart, g, sign, strFormat, tlpFill, maxFillVolume, bh);

                scaleY = tlpFill.Y + sign * shiftLabelByY;
            }
        }

        /// <summary>
        /// Draws one side as one-pixel-high lines at the screen row of each level's own price. A
        /// first pass turns levels into points whose X holds the bar width in pixels. Consecutive
        /// levels on the same row are merged by adding their widths; vMax tracks the largest merged
        /// row volume and vTotal the volume of all levels. scaleY gets one label height beyond the
        /// sum label's row.
        /// </summary>
        private void DrawRealPricesHistoSeries(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect,
            List<Common.BusinessObjects.FeedLevel2> lstL2,
            int sign, int histoRightCoord, double volumeK, Color colorHisto, Color colorSum,
            StringFormat strFormat, int shiftLabelByY, out int scaleY)
        {
            scaleY = 0;
            if (lstL2 == null || lstL2.Count == 0)
                return;

            double vSum = 0, vMax = 0, vTotal = 0, maxFillVolume = 0;

            List<Point> lstPt = new List<Point>();

            foreach (var l2 in lstL2)
            {
                Point pp = CalcSubs.ConvertPtToView(chartControl, chart,
                    new NVector2DD(0, (double)l2.Price));
                pp.X = (int)(l2.Volume * volumeK);
                if (lstPt.Count > 0)
                {
                    // Only levels next to each other in the list merge; two levels on the same row
                    // with another level between them stay separate points.
                    if (lstPt.Last().Y == pp.Y)
                    {
                        pp.X += lstPt.Last().X;
                        lstPt[lstPt.Count - 1] = pp;
                        vSum += l2.Volume;
                        vMax = Math.Max(vMax, vSum);
                        vTotal += l2.Volume;
                        continue;
                    }
                }
                // add new point
                lstPt.Add(pp);
                vSum = l2.Volume;
                vMax = Math.Max(vMax, vSum);
                vTotal += l2.Volume;
            }

            double sum = 0;

            Point tlpFill = Point.Empty; // point of max by fill volume
            Point tlpSum = Point.Empty; // point of the last level
            Rectangle r = Rectangle.Empty;
            using (Brush bh = new SolidBrush(Color.FromArgb(Props.Alpha, colorHisto)))
            using (Brush bs = new SolidBrush(Color.FromArgb(Props.Alpha, colorSum)))
            {
                foreach (var pp in lstPt)
                {
                    r = new Rectangle(histoRightCoord - pp.X, pp.Y, pp.X, 1);
                    if (r.Top < gridRect.Top && r.Bottom < gridRect.Top)
                        break;
                    if (r.Top > gridRect.Bottom && r.Bottom > gridRect.Bottom)
                        break;

                    if (r.Width > 0)
                        g.FillRectangle(bh, r);

                    // Max and sum here are pixel widths, not volumes: the widest row fixes the max
                    // label's x, while its text uses vMax.
                    if (maxFillVolume < pp.X)
                    {
                        maxFillVolume = pp.X;
                        tlpFill.X = r.X;
                    }

                    // Running width of all rows so far; from the second row, the sum colour fills
                    // from histoRightCoord - sum up to the row's own bar. Example: widths 40 then
                    // 30 give an extension from right-70 to right-30.
                    sum += pp.X;
                    if (sum > pp.X)
                    {
                        // draw SUM
                        r.X = histoRightCoord - (int)sum;
                        r.Width = (int)sum - pp.X;
                        if (r.Width > 0) g.FillRectangle(bs, r);
                    }
                }

                // r is the last rectangle built in the loop, including one that ended the loop by
                // lying outside the grid.
                tlpSum = r.Location;
                // draw labels at the edge of the chart
                DrawHistoLabel(chart, g, sign, strFormat, tlpSum, vTotal, bs);

                // The max label shares the sum label's row, moved one label height outward, and
                // keeps the widest row's x.
                tlpFill.Y = tlpSum.Y + sign * shiftLabelByY; // shift up/down to make view not hardly readable
                DrawHistoLabel(chart, g, sign, strFormat, tlpFill, vMax, bh);

                scaleY = tlpFill.Y;
            }
        }

        /// <summary>
        /// Point.Empty means no anchor was recorded, and then nothing is drawn. Text comes from the
        /// chart's VolumeToString when set, otherwise the number's default format. With
        /// drawLabelInsideGridRect, an anchor whose x is less than half the text width moves to the
        /// full text width, so the centred text begins half its width from x 0.
        /// </summary>
        private void DrawHistoLabel(BaseChart chart, Graphics g, int sign, StringFormat strFormat, Point pt, double volume,
            Brush brush, bool drawLabelInsideGridRect = true)
        {
            if (pt == Point.Empty)
                return;

            if (sign > 0)
                pt.Y += Props.HistoBarThicknessInPixel; // to make bid markei visible because of BidStrFormat

            string volStr = chart.VolumeToString == null ? (volume.ToString()) : chart.VolumeToString(volume);
            if (drawLabelInsideGridRect)
            {
                SizeF strSize = g.MeasureString(volStr, chart.AxisLabelFont, int.MaxValue,
                   StringFormat.GenericTypographic);
                if (strSize.Width / 2 > pt.X)
                    pt.X = (int)strSize.Width;
            }
            g.DrawString(volStr, chart.AxisLabelFont, brush, pt.X, pt.Y, strFormat);
        }

        /// <summary>
        /// Draws up to _scaleMaxCount dotted guides at multiples of the CalculateScale step that
        /// stay below max. Each guide runs from y1 to y2 and is labelled at y1 for sign -1 or at y2
        /// otherwise. Example: max 870 gives step 300, so guides are drawn at 300 and 600, and 900
        /// is skipped.
        /// </summary>
        private void DrawScale(BaseChart chart, Graphics g, double max, int sign, int histoRightCoord, double volumeK, int y1, int y2,
            Color color, StringFormat strFormat, int shiftLabelByY)
        {
            double s = CalculateScale(max);
            int i = 0;
            double val = s;

            Point pt = new Point(0, sign < 0 ? y1 : y2);

            using (Pen scalePen = new Pen(Color.FromArgb(Props.Alpha, color), 1)
            { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
            using (Brush bs = new SolidBrush(Color.FromArgb(Props.Alpha, color)))
                while (val < max && i < _scaleMaxCount)
                {
                    int x = histoRightCoord - (int)(val * volumeK);
                    g.DrawLine(scalePen, x, y1, x, y2);

                    pt.X = x;
                    DrawHistoLabel(chart, g, sign, strFormat, pt, val, bs, false);

                    val += s;
                    i++;
                }
        }

        /// <summary>
        /// Picks a guide step from the size of max. max is divided by 10 until it is at most 10,
        /// with the factor counted in ord, and the reduced value chooses a multiplier. Example: 870
        /// becomes 8.7 with ord 100, which is above 7.5, giving 300. A max of 0 or less returns
        /// 0.5, which is not below max, so DrawScale draws nothing.
        /// </summary>
        private double CalculateScale(double max)
        {
            int ord = 1;
            while (max > 10)
            {
                ord *= 10;
                max /= 10;
            }
            if (max > 9)
                return 3.5 * ord;
            if (max > 7.5)
                return 3 * ord;
            if (max > 6)
                return 2.5 * ord;
            if (max > 4.5)
                return 2 * ord;
            if (max > 3.5)
                return 1.5 * ord;
            if (max > 2.5)
                return 2 * ord;
            if (max > 1.8)
                return 1.5 * ord;
            if (max > 1.2)
                return 1 * ord;
            return 0.5 * ord;
        }
    }
}
