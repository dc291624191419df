// Stand-in for the Infragistics gauges' internal classes, which are not part of this commit: the frames, scalers, ranges and visual data that the gauges call.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Gauges
{
    /// <summary>
    /// Everything a linear gauge or bullet graph draws for one state: the scale, the backing and the
    /// needle (the target value marker of a bullet graph). Two frames are blended by Interpolate
    /// while an animation runs.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LinearGraphFrame
    {
        public LinearGraphFrame()
        {
            this.ScaleFrame = new LinearGraphScaleFrame();
            this.BackingFrame = new LinearGraphBackingFrame();
            this.NeedleFrame = new LinearGraphRectFrame();
        }

        public virtual LinearGraphScaleFrame ScaleFrame { get; set; }

        public LinearGraphBackingFrame BackingFrame { get; set; }

        public LinearGraphRectFrame NeedleFrame { get; set; }

        /// <summary>
        /// Makes this frame the state at p between previous (p = 0) and next (p = 1).
        /// </summary>
        public void Interpolate(double p, LinearGraphFrame previous, LinearGraphFrame next)
        {
            this.ScaleFrame.Interpolate(p, previous.ScaleFrame, next.ScaleFrame);
            this.BackingFrame.Interpolate(p, previous.BackingFrame, next.BackingFrame);
            this.NeedleFrame = LinearGraphRectFrame.Interpolate(p, 1 - p, previous.NeedleFrame, next.NeedleFrame);
        }
    }

    /// <summary>
    /// The frame of a linear gauge, whose scale carries the needle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LinearGaugeFrame : LinearGraphFrame
    {
        public LinearGaugeFrame()
        {
            this.ScaleFrame = new LinearGaugeScaleFrame();
        }
    }

    /// <summary>
    /// The scale of a linear frame. Positions along the scale (ticks, labels, ranges) are pixels from
    /// the scaler; extents across it are fractions of the scale breadth.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LinearGraphScaleFrame
    {
        public LinearGraphScaleFrame()
        {
            this.Ranges = new List<LinearGraphRectFrame>();
            this.ScaleBackgroundFrame = new LinearGraphRectFrame();
            this.Ticks = new double[0];
            this.MinorTicks = new double[0];
            this.Labels = new string[0];
            this.LabelValues = new double[0];
            this.LabelWidths = new double[0];
            this.LabelHeights = new double[0];
            this.LabelXOffsets = new double[0];
            this.LabelYOffsets = new double[0];
            this.ScaleStartExtent = double.NaN;
            this.ScaleEndExtent = double.NaN;
            this.ScaleInnerExtent = double.NaN;
            this.ScaleOuterExtent = double.NaN;
        }

        public double ScaleStartExtent { get; set; }
        public double ScaleEndExtent { get; set; }
        public double ScaleInnerExtent { get; set; }
        public double ScaleOuterExtent { get; set; }

        public List<LinearGraphRectFrame> Ranges { get; set; }
        public LinearGraphRectFrame ScaleBackgroundFrame { get; set; }

        public Brush FontBrush { get; set; }
        public Brush TickBrush { get; set; }
        public double TickStrokeThickness { get; set; }
        public double TickStartExtent { get; set; }
        public double TickEndExtent { get; set; }
        public Brush MinorTickBrush { get; set; }
        public double MinorTickStrokeThickness { get; set; }
        public double MinorTickStartExtent { get; set; }
        public double MinorTickEndExtent { get; set; }
        public double[] Ticks { get; set; }
        public double[] MinorTicks { get; set; }

        public double LabelExtent { get; set; }
        public string[] Labels { get; set; }
        public double[] LabelValues { get; set; }
        public double[] LabelWidths { get; set; }
        public double[] LabelHeights { get; set; }
        public double[] LabelXOffsets { get; set; }
        public double[] LabelYOffsets { get; set; }

        /// <summary>
        /// The scale body: length pixels along from start, between the inner and outer extents across.
        /// </summary>
        public Geometry GetPathGeometry(Point start, double breadth, double length, LinearScaleOrientation orientation)
        {
            return LinearGraphGeometry.Band(start, breadth, orientation,
                start.X, start.X + length, start.Y, start.Y + length,
                this.ScaleInnerExtent, this.ScaleInnerExtent, this.ScaleOuterExtent, this.ScaleOuterExtent);
        }

        public virtual void Interpolate(double p, LinearGraphScaleFrame previous, LinearGraphScaleFrame next)
        {
            this.ScaleStartExtent = GaugeInterpolation.Value(p, previous.ScaleStartExtent, next.ScaleStartExtent);
            this.ScaleEndExtent = GaugeInterpolation.Value(p, previous.ScaleEndExtent, next.ScaleEndExtent);
            this.ScaleInnerExtent = GaugeInterpolation.Value(p, previous.ScaleInnerExtent, next.ScaleInnerExtent);
            this.ScaleOuterExtent = GaugeInterpolation.Value(p, previous.ScaleOuterExtent, next.ScaleOuterExtent);

            this.Ranges.Clear();
            for (int i = 0; i < next.Ranges.Count; i++)
            {
                var from = i < previous.Ranges.Count ? previous.Ranges[i] : next.Ranges[i];
                this.Ranges.Add(LinearGraphRectFrame.Interpolate(p, 1 - p, from, next.Ranges[i]));
            }

            this.ScaleBackgroundFrame = LinearGraphRectFrame.Interpolate(p, 1 - p, previous.ScaleBackgroundFrame, next.ScaleBackgroundFrame);

            this.FontBrush = next.FontBrush;
            this.TickBrush = next.TickBrush;
            this.MinorTickBrush = next.MinorTickBrush;
            this.TickStrokeThickness = GaugeInterpolation.Value(p, previous.TickStrokeThickness, next.TickStrokeThickness);
            this.TickStartExtent = GaugeInterpolation.Value(p, previous.TickStartExtent, next.TickStartExtent);
            this.TickEndExtent = GaugeInterpolation.Value(p, previous.TickEndExtent, next.TickEndExtent);
            this.MinorTickStrokeThickness = GaugeInterpolation.Value(p, previous.MinorTickStrokeThickness, next.MinorTickStrokeThickness);
            this.MinorTickStartExtent = GaugeInterpolation.Value(p, previous.MinorTickStartExtent, next.MinorTickStartExtent);
            this.MinorTickEndExtent = GaugeInterpolation.Value(p, previous.MinorTickEndExtent, next.MinorTickEndExtent);
            this.Ticks = GaugeInterpolation.Values(p, previous.Ticks, next.Ticks);
            this.MinorTicks = GaugeInterpolation.Values(p, previous.MinorTicks, next.MinorTicks);

            this.LabelExtent = GaugeInterpolation.Value(p, previous.LabelExtent, next.LabelExtent);
            this.Labels = next.Labels;
            this.LabelValues = GaugeInterpolation.Values(p, previous.LabelValues, next.LabelValues);
            this.LabelWidths = GaugeInterpolation.Values(p, previous.LabelWidths, next.LabelWidths);
            this.LabelHeights = GaugeInterpolation.Values(p, previous.LabelHeights, next.LabelHeights);
            this.LabelXOffsets = GaugeInterpolation.Values(p, previous.LabelXOffsets, next.LabelXOffsets);
            this.LabelYOffsets = GaugeInterpolation.Values(p, previous.LabelYOffsets, next.LabelYOffsets);
        }
    }

    /// <summary>
    /// The scale of a linear gauge, with its needle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LinearGaugeScaleFrame : LinearGraphScaleFrame
    {
        public LinearGaugeScaleFrame()
        {
            this.Needle = new LinearGraphNeedleFrame();
        }

        public LinearGraphNeedleFrame Needle { get; set; }

        public override void Interpolate(double p, LinearGraphScaleFrame previous, LinearGraphScaleFrame next)
        {
            base.Interpolate(p, previous, next);

            var nextNeedle = ((LinearGaugeScaleFrame)next).Needle;
            var previousNeedle = ((LinearGaugeScaleFrame)previous).Needle ?? nextNeedle;
            var needle = new LinearGraphNeedleFrame();
            needle.Interpolate(p, previousNeedle, nextNeedle);
            this.Needle = needle;
        }
    }

    /// <summary>
    /// A band along the scale (a range, the value bar or the target marker of a bullet graph): from
    /// StartValue to EndValue in pixels along, between the inner and outer extents across, which may
    /// differ at the two ends.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LinearGraphRectFrame
    {
        public Brush Brush { get; set; }
        public Brush Outline { get; set; }
        public double StrokeThickness { get; set; }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public double StartInnerExtent { get; set; }
        public double EndInnerExtent { get; set; }
        public double StartOuterExtent { get; set; }
        public double EndOuterExtent { get; set; }

        /// <summary>
        /// Along a vertical scale the positions count up from the bottom of the viewport length.
        /// </summary>
        public Geometry GetPathGeometry(Point start, double breadth, double length, LinearScaleOrientation orientation)
        {
            return LinearGraphGeometry.Band(start, breadth, orientation,
                this.StartValue, this.EndValue, length - this.StartValue, length - this.EndValue,
                this.StartInnerExtent, this.EndInnerExtent, this.StartOuterExtent, this.EndOuterExtent);
        }

        /// <summary>
        /// A new band weighing next by p and previous by q.
        /// </summary>
        public static LinearGraphRectFrame Interpolate(double p, double q, LinearGraphRectFrame previous, LinearGraphRectFrame next)
        {
            return new LinearGraphRectFrame
            {
                Brush = next.Brush,
                Outline = next.Outline,
                StrokeThickness = previous.StrokeThickness * q + next.StrokeThickness * p,
                StartValue = previous.StartValue * q + next.StartValue * p,
                EndValue = previous.EndValue * q + next.EndValue * p,
                StartInnerExtent = previous.StartInnerExtent * q + next.StartInnerExtent * p,
                EndInnerExtent = previous.EndInnerExtent * q + next.EndInnerExtent * p,
                StartOuterExtent = previous.StartOuterExtent * q + next.StartOuterExtent * p,
                EndOuterExtent = previous.EndOuterExtent * q + next.EndOuterExtent * p,
            };
        }
    }

    /// <summary>
    /// The backing behind the whole gauge, between its inner and outer extents across.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LinearGraphBackingFrame
    {
        public Brush Brush { get; set; }
        public Brush Outline { get; set; }
        public double StrokeThickness { get; set; }
        public double InnerExtent { get; set; }
        public double OuterExtent { get; set; }

        /// <param name="breadth">Size of the backing viewport across the scale.</param>
        /// <param name="length">Size of the backing viewport along the scale.</param>
        public Geometry GetPathGeometry(double breadth, double length, LinearScaleOrientation orientation)
        {
            return LinearGraphGeometry.Band(new Point(0, 0), breadth, orientation, 0, length, 0, length,
                this.InnerExtent, this.InnerExtent, this.OuterExtent, this.OuterExtent);
        }

        public void Interpolate(double p, LinearGraphBackingFrame previous, LinearGraphBackingFrame next)
        {
            this.Brush = next.Brush;
            this.Outline = next.Outline;
            this.StrokeThickness = GaugeInterpolation.Value(p, previous.StrokeThickness, next.StrokeThickness);
            this.InnerExtent = GaugeInterpolation.Value(p, previous.InnerExtent, next.InnerExtent);
            this.OuterExtent = GaugeInterpolation.Value(p, previous.OuterExtent, next.OuterExtent);
        }
    }

    /// <summary>
    /// The needle of a linear gauge at NeedleValue pixels along the scale. Its outline is a list of
    /// points made by LinearGraphNeedlePreparer: X is the extent across the scale, Y the offset along
    /// it, both as fractions of the scale breadth.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class LinearGraphNeedleFrame
    {
        public LinearGraphNeedleFrame()
        {
            this.Outline = new List<Point>();
        }

        public Brush NeedleBrush { get; set; }
        public Brush NeedleOutline { get; set; }
        public double NeedleStrokeThickness { get; set; }
        public double NeedleAngle { get; set; }
        public double NeedleValue { get; set; }
        internal LinearScaleOrientation Orientation { get; set; }

        internal List<Point> Outline { get; private set; }

        /// <summary>
        /// The needle outline for a scale width pixels broad, placed at x along a horizontal scale or
        /// at y on a vertical one.
        /// </summary>
        public Geometry GetPathGeometry(double width, double x, double y)
        {
            if (this.Outline.Count == 0)
            {
                return null;
            }

            var figure = new PathFigure { IsClosed = true, IsFilled = true };
            for (int i = 0; i < this.Outline.Count; i++)
            {
                var point = this.Outline[i];
                var onScale = this.Orientation == LinearScaleOrientation.Vertical
                    ? new Point(x + width * point.X, y + width * point.Y)
                    : new Point(x + width * point.Y, y + width * (1 - point.X));
                if (i == 0)
                {
                    figure.StartPoint = onScale;
                }
                else
                {
                    figure.Segments.Add(new LineSegment(onScale, true));
                }
            }

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        public void Interpolate(double p, LinearGraphNeedleFrame previous, LinearGraphNeedleFrame next)
        {
            this.NeedleBrush = next.NeedleBrush;
            this.NeedleOutline = next.NeedleOutline;
            this.Orientation = next.Orientation;
            this.NeedleStrokeThickness = GaugeInterpolation.Value(p, previous.NeedleStrokeThickness, next.NeedleStrokeThickness);
            this.NeedleAngle = GaugeInterpolation.Value(p, previous.NeedleAngle, next.NeedleAngle);
            this.NeedleValue = GaugeInterpolation.Value(p, previous.NeedleValue, next.NeedleValue);
            InterpolationUtil.InterpolatePoints(this.Outline, p, previous.Outline, next.Outline);
        }
    }

    /// <summary>
    /// The settings of a linear gauge's needle. A NaN extent or width falls back to the shape's own.
    /// </summary>
    public class LinearGraphNeedleParameters
    {
        public LinearGraphNeedleShape NeedleShape { get; set; }
        public bool IsScaleInverted { get; set; }
        public LinearScaleOrientation ScaleOrientation { get; set; }
        public double InnerExtent { get; set; }
        public double OuterExtent { get; set; }
        public double InnerPointExtent { get; set; }
        public double OuterPointExtent { get; set; }
        public double InnerBaseWidth { get; set; }
        public double OuterBaseWidth { get; set; }
        public double InnerPointWidth { get; set; }
        public double OuterPointWidth { get; set; }

        /// <summary>
        /// Half the needle's breadth as a fraction of the scale breadth.
        /// </summary>
        public double DefaultWidth { get; set; }
    }

    /// <summary>
    /// Builds the outline of a linear gauge's needle from its parameters.
    /// </summary>
    public class LinearGraphNeedlePreparer
    {
        public LinearGraphNeedleParameters Parameters { get; set; }

        /// <summary>
        /// The Needle shape runs across the scale from the inner to the outer extent. It is
        /// InnerBaseWidth wide at the inner end, narrows or widens to the point widths between the
        /// two point extents, and is OuterBaseWidth wide at the outer end.
        /// </summary>
        public void PrepareNeedle(LinearGraphNeedleFrame frame)
        {
            var parameters = this.Parameters;
            double width = parameters.DefaultWidth;
            double inner = Or(parameters.InnerExtent, 0.0);
            double outer = Or(parameters.OuterExtent, 1.0);
            double innerPoint = Or(parameters.InnerPointExtent, inner);
            double outerPoint = Or(parameters.OuterPointExtent, outer);
            double innerBase = Or(parameters.InnerBaseWidth, width);
            double innerPointWidth = Or(parameters.InnerPointWidth, width);
            double outerPointWidth = Or(parameters.OuterPointWidth, width);
            double outerBase = Or(parameters.OuterBaseWidth, width);

            frame.Orientation = parameters.ScaleOrientation;
            frame.Outline.Clear();
            frame.Outline.Add(new Point(inner, -innerBase));
            frame.Outline.Add(new Point(innerPoint, -innerPointWidth));
            frame.Outline.Add(new Point(outerPoint, -outerPointWidth));
            frame.Outline.Add(new Point(outer, -outerBase));
            frame.Outline.Add(new Point(outer, outerBase));
            frame.Outline.Add(new Point(outerPoint, outerPointWidth));
            frame.Outline.Add(new Point(innerPoint, innerPointWidth));
            frame.Outline.Add(new Point(inner, innerBase));
        }

        private static double Or(double value, double fallback)
        {
            return double.IsNaN(value) ? fallback : value;
        }
    }

    internal static class LinearGraphGeometry
    {
        /// <summary>
        /// A closed band between two positions along the scale (x on a horizontal scale, y on a
        /// vertical one), its inner and outer edges at the given extents across. Horizontal extents
        /// count up from the bottom of the breadth, vertical ones from the left.
        /// </summary>
        public static Geometry Band(Point start, double breadth, LinearScaleOrientation orientation,
            double startX, double endX, double startY, double endY,
            double startInner, double endInner, double startOuter, double endOuter)
        {
            if (double.IsNaN(startInner) || double.IsNaN(endInner) || double.IsNaN(startOuter) || double.IsNaN(endOuter))
            {
                return null;
            }

            Point[] corners;
            if (orientation == LinearScaleOrientation.Vertical)
            {
                corners = new[]
                {
                    new Point(start.X + breadth * startInner, startY),
                    new Point(start.X + breadth * endInner, endY),
                    new Point(start.X + breadth * endOuter, endY),
                    new Point(start.X + breadth * startOuter, startY),
                };
            }
            else
            {
                corners = new[]
                {
                    new Point(startX, start.Y + breadth * (1 - startInner)),
                    new Point(endX, start.Y + breadth * (1 - endInner)),
                    new Point(endX, start.Y + breadth * (1 - endOuter)),
                    new Point(startX, start.Y + breadth * (1 - startOuter)),
                };
            }

            var figure = new PathFigure { StartPoint = corners[0], IsClosed = true, IsFilled = true };
            for (int i = 1; i < corners.Length; i++)
            {
                figure.Segments.Add(new LineSegment(corners[i], true));
            }

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }
    }

    internal static class GaugeInterpolation
    {
        public static double Value(double p, double previous, double next)
        {
            if (double.IsNaN(previous))
            {
                return next;
            }

            return previous + (next - previous) * p;
        }

        /// <summary>
        /// Blends two arrays item by item; arrays of different lengths cannot be paired, so next is taken.
        /// </summary>
        public static double[] Values(double p, double[] previous, double[] next)
        {
            if (previous == null || previous.Length != next.Length)
            {
                return next;
            }

            var result = new double[next.Length];
            for (int i = 0; i < next.Length; i++)
            {
                result[i] = Value(p, previous[i], next[i]);
            }

            return result;
        }
    }
}
