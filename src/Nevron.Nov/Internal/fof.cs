/*
 * Scan-conversion helpers that turn edge crossings into filled pixel spans on a BitmapCanvas.
 * HintedSpanRasterizer marks the columns a crossing covers in the per-row coverage array.
 * ProcessRow writes those marks out as spans and then clears them. Crossings too narrow to cover a
 * column after rounding can be deferred as ScanSegments; Begin later drains that list through
 * EmitCoverage, which fills one pixel only if neither end of the segment is already inked.
 */
using Nevron.Nov;
using Nevron.Nov.DataStructures;
using Nevron.Nov.TrueType;
using System;

namespace Nevron.Nov.Internal
{        
    /// <summary>
    /// One deferred narrow crossing: its column range, its row, and the single column to fill if
    /// neither end is inked.
    /// </summary>
    internal struct ScanSegment
    {
        internal int Start;

        internal int End;

        internal int Row;

        internal int Coverage;

        public ScanSegment(int start, int end, int row, int coverage)
        {
            this.Start = start;
            this.End = end;
            this.Row = row;
            this.Coverage = coverage;
        }
    }

    internal abstract class SpanRasterizerBase : Rasterizer
    {        
        protected bool[] coverage;

        protected NList<ScanSegment> pendingSpans;

        protected BitmapCanvas outputSink;

        public SpanRasterizerBase(int width, BitmapCanvas canvas)
            : base(width)
        {            
            this.coverage = new bool[width];            
            this.pendingSpans = new NList<ScanSegment>();            
            this.outputSink = canvas;
        }

        /// <summary>
        /// Only columns below scanlineY are scanned, but the whole array is cleared. Example:
        /// coverage F, T, T, F, T with scanlineY 5 gives FillSpan over columns [1,3) and [4,5).
        /// </summary>
        public override void ProcessRow(int row)
        {
            byte value = this.coverage[0] ? byte.MaxValue : (byte)0;
            int spanStart = 0;
            for (int i = 1; i < this.scanlineY; i++)
            {
                byte next = this.coverage[i] ? byte.MaxValue : (byte)0;
                if (next != value)
                {
                    if (value != 0)
                    {
                        this.outputSink.FillSpan(row, value, spanStart, i);
                    }
                    value = next;
                    spanStart = i;
                }
            }
            // Closes a filled run that reaches the last scanned column.
            if (value != 0 && spanStart != this.scanlineY)
            {
                this.outputSink.FillSpan(row, value, spanStart, this.scanlineY);
            }
            for (int j = 0; j < this.coverage.Length; j++)
            {
                this.coverage[j] = false;
            }
        }

        public override void Begin(GlyphRasterizer rasterizer)
        {
            // Draws deferred segments in the order they were added, then empties the list so none
            // is drawn twice.
            int count = this.pendingSpans.ItemCount;
            for (int i = 0; i < count; i++)
            {
                this.EmitCoverage(rasterizer, this.pendingSpans[i]);
            }
            this.pendingSpans.Clear();
        }

        protected abstract void EmitCoverage(GlyphRasterizer rasterizer, ScanSegment segment);

        /// <summary>
        /// RenderOptions decides whether a segment is kept: Value1 and Value3 always, Value2 and
        /// Value4 only when IsInsideBoth is false, any other value never. Value1 and Value2 fill
        /// the first column. Value3 and Value4 fill the column whose centre is nearer the midpoint,
        /// or last on a tie. Example: 3.6 to 4.2 has midpoint 3.9, which is 0.4 from column 3 and
        /// 0.6 from column 4, so column 3 is filled.
        /// </summary>
        protected void AddCurveSpans(GlyphRasterizer rasterizer, int row, int first, int last, Sample from, Sample to)
        {
            double x = from.Time;
            double x2 = to.Time;
            ChoiceKind options = rasterizer.RenderOptions;
            switch (options)
            {
                case ChoiceKind.Value1:
                    this.pendingSpans.Add(new ScanSegment(first, last, row, first));
                    return;
                case ChoiceKind.Value2:
                    if (!Rasterizer.IsInsideBoth(row, from, to))
                    {
                        this.pendingSpans.Add(new ScanSegment(first, last, row, first));
                    }
                    return;
                case ChoiceKind.Value3:
                    break;
                case ChoiceKind.Value4:
                    if (Rasterizer.IsInsideBoth(row, from, to))
                    {
                        return;
                    }
                    break;
                default:
                    return;
            }
            double middle = (x + x2) * 0.5;
            if (Math.Abs((double)first + 0.5 - middle) < Math.Abs((double)last + 0.5 - middle))
            {
                this.pendingSpans.Add(new ScanSegment(first, last, row, first));
            }
            else
            {
                this.pendingSpans.Add(new ScanSegment(first, last, row, last));
            }
        }

        protected bool IsEdgeCovered(BitmapCanvas canvas, int row, int start, int end)
        {
            // True when either end column is already inked on the row, in which case EmitCoverage
            // adds nothing.
            return canvas.IsInk(start, row) || canvas.IsInk(end, row);
        }

        protected bool IsEdgeCoveredPair(BitmapCanvas canvas, int column, int firstRow, int secondRow)
        {
            return canvas.IsInk(column, firstRow) || canvas.IsInk(column, secondRow);
        }

        protected bool HasEmptyNeighbor(GlyphBitmap bitmap, int left, int right, int top, int bottom)
        {
            // Tests the four corner pixels, using jcg as the column limit and kcg as the row
            // limit. Corners outside those limits are skipped, and any in-range corner for which
            // ibg returns 0 makes the result true.
            int width = bitmap.jcg;
            int height = bitmap.kcg;
            bool topInside = top >= 0 && top < height;
            bool bottomInside = bottom >= 0 && bottom < height;
            bool leftInside = left >= 0 && left < width;
            bool rightInside = right >= 0 && right < width;
            if (topInside)
            {
                if (leftInside && (int)bitmap.ibg(left, top) == 0)
                {
                    return true;
                }
                if (rightInside && (int)bitmap.ibg(right, top) == 0)
                {
                    return true;
                }
            }
            if (bottomInside)
            {
                if (leftInside && (int)bitmap.ibg(left, bottom) == 0)
                {
                    return true;
                }
                if (rightInside && (int)bitmap.ibg(right, bottom) == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    internal class HintedSpanRasterizer : SpanRasterizerBase
    {        
        public HintedSpanRasterizer(int width, BitmapCanvas canvas)
            : base(width, canvas)
        {
        }

        public override void ProcessSegment(GlyphRasterizer rasterizer, int edgeIndex, double y, Sample from, Sample to)
        {            
            // Crossings at most one pixel wide under font hinting may take the snap path. All
            // others fill the columns from left rounded to right rounded, exclusive; for example,
            // 2.3 to 5.7 fills columns 2 to 5.
            double left = from.Time;
            double right = to.Time;
            if (right - left <= 1.0 && rasterizer.UseFontHinting)
            {
                int first = (int)left;
                int last = (int)right;
                double leftFraction = left - (double)first;
                double rightFraction = right - (double)last;
                bool snap;
                // Snapping covers narrow cases where rounding both ends leaves no column, such as
                // 3.6 to 3.8 or 3.7 to 4.3; these crossings are deferred instead of filled.
                if (first == last)
                {
                    snap = (leftFraction >= 0.5 && rightFraction >= 0.5) || (leftFraction <= 0.5 && rightFraction <= 0.5);
                }
                else
                {
                    snap = leftFraction >= 0.5 && rightFraction <= 0.5;
                }
                if (snap)
                {
                    // A snapped crossing that falls outside the coverage width is dropped without
                    // any fill.
                    if (first < this.coverage.Length && first >= 0 && last < this.coverage.Length && last >= 0)
                    {
                        this.AddCurveSpans(rasterizer, (int)y, first, last, from, to);
                    }
                    return;
                }
            }
            int i = (int)(left + 0.5);
            int end = (int)(right + 0.5);
            while (i < end)
            {
                this.coverage[i] = true;                
                i++;
            }
        }

        protected override void EmitCoverage(GlyphRasterizer rasterizer, ScanSegment segment)
        {
            // Fills only the chosen Coverage column, and only when IsEdgeCovered finds no ink at
            // either end of the segment.
            int start = segment.Start;
            int end = segment.End;
            int row = segment.Row;
            int column = segment.Coverage;
            if (!this.IsEdgeCovered(this.outputSink, row, start, end))
            {
                this.outputSink.FillSpan(row, byte.MaxValue, column, column + 1);
            }
        }
    }

    internal sealed class EdgeState
    {        
        public int Column;
        public int Row;
        public bool IsOpen;

        internal EdgeState()
        {
        }

        /// <summary>
        /// Returns all three fields to their default values.
        /// </summary>
        public void Reset()
        {
            this.Column = 0;
            this.Row = 0;
            this.IsOpen = false;
        }
    }

}
