// Stand-in for the Infragistics gauges' internal classes, which are not part of this commit: the frames, scalers, ranges and visual data that the gauges call.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Gauges
{
    /// <summary>
    /// Everything a radial gauge draws for one state. Extents are fractions of the gauge radius,
    /// angles are radians, clockwise from the positive x axis.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RadialGaugeFrame
    {
        /// <summary>
        /// Creates all three sub-frames up front, because Interpolate writes into this frame's
        /// existing sub-frames instead of replacing them; RadiusMultiplier starts at 1.0, which is
        /// also the value it blends from when a previous frame keeps that value.
        /// </summary>
        public RadialGaugeFrame()
        {
            this.ScaleFrame = new RadialGaugeScaleFrame();
            this.NeedleFrame = new RadialGaugeNeedleFrame();
            this.BackingFrame = new RadialGaugeBackingFrame();
            this.RadiusMultiplier = 1.0;
        }

        public RadialGaugeScaleFrame ScaleFrame { get; set; }

        public RadialGaugeNeedleFrame NeedleFrame { get; set; }

        public RadialGaugeBackingFrame BackingFrame { get; set; }

        public double RadiusMultiplier { get; set; }

        /// <summary>
        /// Blends every part of the gauge at progress p by handing p and the matching sub-frames of
        /// previous and next to each sub-frame's own Interpolate. The result lands in this
        /// instance, so the same target frame can be reused on every animation tick. All three
        /// frames must have non-null sub-frames, which the constructor ensures for frames made with
        /// it.
        /// </summary>
        public void Interpolate(double p, RadialGaugeFrame previous, RadialGaugeFrame next)
        {
            this.RadiusMultiplier = GaugeInterpolation.Value(p, previous.RadiusMultiplier, next.RadiusMultiplier);
            this.ScaleFrame.Interpolate(p, previous.ScaleFrame, next.ScaleFrame);
            this.NeedleFrame.Interpolate(p, previous.NeedleFrame, next.NeedleFrame);
            this.BackingFrame.Interpolate(p, previous.BackingFrame, next.BackingFrame);
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RadialGaugeScaleFrame
    {
        /// <summary>
        /// The arrays start empty rather than null, so that a fresh frame used as previous or next
        /// in Interpolate hands GaugeInterpolation.Values zero items instead of null.
        /// </summary>
        public RadialGaugeScaleFrame()
        {
            this.Ranges = new List<RadialGaugeRangeFrame>();
            this.LabelAngles = new double[0];
            this.Labels = new string[0];
            this.LabelWidths = new double[0];
            this.LabelHeights = new double[0];
            this.LabelXOffsets = new double[0];
            this.LabelYOffsets = new double[0];
            this.TickAngles = new double[0];
            this.MinorTickAngles = new double[0];
        }

        public double ScaleStartAngle { get; set; }
        public double ScaleEndAngle { get; set; }
        public double ScaleStartExtent { get; set; }
        public double ScaleEndExtent { get; set; }
        public double ScaleOversweep { get; set; }
        public Brush ScaleBrush { get; set; }

        public List<RadialGaugeRangeFrame> Ranges { get; set; }

        public Brush FontBrush { get; set; }
        public double LabelExtent { get; set; }
        public double[] LabelAngles { get; set; }
        public string[] Labels { get; set; }
        public double[] LabelWidths { get; set; }
        public double[] LabelHeights { get; set; }
        public double[] LabelXOffsets { get; set; }
        public double[] LabelYOffsets { get; set; }

        public Brush TickBrush { get; set; }
        public double TickStrokeThickness { get; set; }
        public double TickStartExtent { get; set; }
        public double TickEndExtent { get; set; }
        public double[] TickAngles { get; set; }
        public Brush MinorTickBrush { get; set; }
        public double MinorTickStrokeThickness { get; set; }
        public double MinorTickStartExtent { get; set; }
        public double MinorTickEndExtent { get; set; }
        public double[] MinorTickAngles { get; set; }

        /// <summary>
        /// Numbers are blended with GaugeInterpolation, while brushes and label text are taken from
        /// next as they stand, since they have no in-between value. The number of ranges and labels
        /// afterwards follows next.
        /// </summary>
        public void Interpolate(double p, RadialGaugeScaleFrame previous, RadialGaugeScaleFrame next)
        {
            this.ScaleStartAngle = GaugeInterpolation.Value(p, previous.ScaleStartAngle, next.ScaleStartAngle);
            this.ScaleEndAngle = GaugeInterpolation.Value(p, previous.ScaleEndAngle, next.ScaleEndAngle);
            this.ScaleStartExtent = GaugeInterpolation.Value(p, previous.ScaleStartExtent, next.ScaleStartExtent);
            this.ScaleEndExtent = GaugeInterpolation.Value(p, previous.ScaleEndExtent, next.ScaleEndExtent);
            this.ScaleOversweep = GaugeInterpolation.Value(p, previous.ScaleOversweep, next.ScaleOversweep);
            this.ScaleBrush = next.ScaleBrush;

            // Cleared first so that ranges from an earlier call don't pile up. Each call fills the
            // list with new range objects rather than changing old ones.
            this.Ranges.Clear();
            for (int i = 0; i < next.Ranges.Count; i++)
            {
                // A range with no partner in previous blends from itself. For example, with 2
                // previous ranges and 3 next ranges, the third range is built from next.Ranges[2]
                // twice and so shows its final shape at once. Ranges that previous has beyond
                // next's count are dropped.
                var from = i < previous.Ranges.Count ? previous.Ranges[i] : next.Ranges[i];
                this.Ranges.Add(RadialGaugeRangeFrame.Interpolate(p, from, next.Ranges[i]));
            }

            this.FontBrush = next.FontBrush;
            this.LabelExtent = GaugeInterpolation.Value(p, previous.LabelExtent, next.LabelExtent);
            // The array itself is shared with next, not copied, so changing next.Labels later
            // changes this frame's labels too.
            this.Labels = next.Labels;
            this.LabelAngles = GaugeInterpolation.Values(p, previous.LabelAngles, next.LabelAngles);
            this.LabelWidths = GaugeInterpolation.Values(p, previous.LabelWidths, next.LabelWidths);
            this.LabelHeights = GaugeInterpolation.Values(p, previous.LabelHeights, next.LabelHeights);
            this.LabelXOffsets = GaugeInterpolation.Values(p, previous.LabelXOffsets, next.LabelXOffsets);
            this.LabelYOffsets = GaugeInterpolation.Values(p, previous.LabelYOffsets, next.LabelYOffsets);

            this.TickBrush = next.TickBrush;
            this.MinorTickBrush = next.MinorTickBrush;
            this.TickStrokeThickness = GaugeInterpolation.Value(p, previous.TickStrokeThickness, next.TickStrokeThickness);
            this.TickStartExtent = GaugeInterpolation.Value(p, previous.TickStartExtent, next.TickStartExtent);
            this.TickEndExtent = GaugeInterpolation.Value(p, previous.TickEndExtent, next.TickEndExtent);
            this.TickAngles = GaugeInterpolation.Values(p, previous.TickAngles, next.TickAngles);
            this.MinorTickStrokeThickness = GaugeInterpolation.Value(p, previous.MinorTickStrokeThickness, next.MinorTickStrokeThickness);
            this.MinorTickStartExtent = GaugeInterpolation.Value(p, previous.MinorTickStartExtent, next.MinorTickStartExtent);
            this.MinorTickEndExtent = GaugeInterpolation.Value(p, previous.MinorTickEndExtent, next.MinorTickEndExtent);
            this.MinorTickAngles = GaugeInterpolation.Values(p, previous.MinorTickAngles, next.MinorTickAngles);
        }
    }

    /// <summary>
    /// A range of a radial gauge: the ring sector from StartAngle clockwise to EndAngle, whose
    /// inner and outer edges move linearly from the start extents to the end extents.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RadialGaugeRangeFrame
    {
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public Brush Brush { get; set; }
        public Brush Outline { get; set; }
        public double StrokeThickness { get; set; }
        public double StartInnerExtent { get; set; }
        public double EndInnerExtent { get; set; }
        public double StartOuterExtent { get; set; }
        public double EndOuterExtent { get; set; }

        /// <summary>
        /// Traces one closed polygon. The outer edge runs from StartAngle to EndAngle in 32 chords,
        /// then the inner edge runs back from EndAngle to StartAngle, and IsClosed joins the last
        /// inner point to the first outer point. Example: angles 0 and π/2, both outer extents 0.8,
        /// both inner extents 0.6, radius 100, centre (100,100). The outer edge goes from (180,100)
        /// to about (100,180), the inner edge from about (100,160) back to (160,100).
        /// </summary>
        public Geometry GetPathGeometry(double radius, double centerX, double centerY)
        {
            // The number of straight chords that stand in for each curved edge. A larger value
            // gives a smoother curve but more segments: here 32 outer plus 33 inner segments.
            const int steps = 32;
            var figure = new PathFigure { IsClosed = true, IsFilled = true };
            for (int i = 0; i <= steps; i++)
            {
                var point = this.EdgePoint((double)i / steps, this.StartOuterExtent, this.EndOuterExtent, radius, centerX, centerY);
                if (i == 0)
                {
                    figure.StartPoint = point;
                }
                else
                {
                    figure.Segments.Add(new LineSegment(point, true));
                }
            }

            // Runs backwards so that the inner edge starts where the outer edge ended. Walking it
            // forwards would make the outline cross itself into a bow-tie shape.
            for (int i = steps; i >= 0; i--)
            {
                figure.Segments.Add(new LineSegment(this.EdgePoint((double)i / steps, this.StartInnerExtent, this.EndInnerExtent, radius, centerX, centerY), true));
            }

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        /// <summary>
        /// A single fraction f, from 0 to 1, moves both the angle and the extent linearly, which
        /// makes the tapered edges in the class summary. Example: angles 0 and π, extents 0.5 to
        /// 0.9, radius 100, f 0.5. The angle is π/2 and the extent is 0.7 × 100 = 70, so the point
        /// is (centerX, centerY + 70). Because screen y grows downward, that point lies below the
        /// centre, which is why rising angles run clockwise.
        /// </summary>
        private Point EdgePoint(double f, double startExtent, double endExtent, double radius, double centerX, double centerY)
        {
            double angle = this.StartAngle + (this.EndAngle - this.StartAngle) * f;
            double extent = (startExtent + (endExtent - startExtent) * f) * radius;
            return new Point(centerX + extent * Math.Cos(angle), centerY + extent * Math.Sin(angle));
        }

        /// <summary>
        /// Returns a new frame rather than changing either input. Brush and Outline come from next;
        /// every number is blended.
        /// </summary>
        public static RadialGaugeRangeFrame Interpolate(double p, RadialGaugeRangeFrame previous, RadialGaugeRangeFrame next)
        {
            return new RadialGaugeRangeFrame
            {
                StartAngle = GaugeInterpolation.Value(p, previous.StartAngle, next.StartAngle),
                EndAngle = GaugeInterpolation.Value(p, previous.EndAngle, next.EndAngle),
                Brush = next.Brush,
                Outline = next.Outline,
                StrokeThickness = GaugeInterpolation.Value(p, previous.StrokeThickness, next.StrokeThickness),
                StartInnerExtent = GaugeInterpolation.Value(p, previous.StartInnerExtent, next.StartInnerExtent),
                EndInnerExtent = GaugeInterpolation.Value(p, previous.EndInnerExtent, next.EndInnerExtent),
                StartOuterExtent = GaugeInterpolation.Value(p, previous.StartOuterExtent, next.StartOuterExtent),
                EndOuterExtent = GaugeInterpolation.Value(p, previous.EndOuterExtent, next.EndOuterExtent),
            };
        }
    }

    /// <summary>
    /// The backing of a radial gauge: a disc of OuterExtent when its angles are equal, otherwise the
    /// ring sector between the extents that follows the scale angles, Oversweep beyond each end.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RadialGaugeBackingFrame
    {
        public Brush Brush { get; set; }
        public Brush Outline { get; set; }
        public double StrokeThickness { get; set; }
        public double CornerRadius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public double InnerExtent { get; set; }
        public double OuterExtent { get; set; }
        public double Oversweep { get; set; }

        /// <summary>
        /// Only exact equality of the two angles gives the full disc, and that disc ignores
        /// InnerExtent. Any other pair of angles becomes a constant-width sector built with
        /// RadialGaugeRangeFrame, widened by Oversweep at both ends. Example: angles 0 and π with
        /// Oversweep 0.1 give a sector from -0.1 to π + 0.1 radians.
        /// </summary>
        public Geometry GetPathGeometry(double radius, double centerX, double centerY)
        {
            if (this.StartAngle == this.EndAngle)
            {
                // The same radius is used on both axes, so the disc is a circle of OuterExtent ×
                // radius.
                return new EllipseGeometry(new Point(centerX, centerY), radius * this.OuterExtent, radius * this.OuterExtent);
            }

            var sector = new RadialGaugeRangeFrame
            {
                StartAngle = this.StartAngle - this.Oversweep,
                EndAngle = this.EndAngle + this.Oversweep,
                StartInnerExtent = this.InnerExtent,
                EndInnerExtent = this.InnerExtent,
                StartOuterExtent = this.OuterExtent,
                EndOuterExtent = this.OuterExtent,
            };
            return sector.GetPathGeometry(radius, centerX, centerY);
        }

        /// <summary>
        /// Blends in place like the other frames. Brush and Outline switch to next's values at
        /// once; the angles and extents are blended, and those decide whether GetPathGeometry draws
        /// a disc or a sector.
        /// </summary>
        public void Interpolate(double p, RadialGaugeBackingFrame previous, RadialGaugeBackingFrame next)
        {
            this.Brush = next.Brush;
            this.Outline = next.Outline;
            this.StrokeThickness = GaugeInterpolation.Value(p, previous.StrokeThickness, next.StrokeThickness);
            this.CornerRadius = GaugeInterpolation.Value(p, previous.CornerRadius, next.CornerRadius);
            this.StartAngle = GaugeInterpolation.Value(p, previous.StartAngle, next.StartAngle);
            this.EndAngle = GaugeInterpolation.Value(p, previous.EndAngle, next.EndAngle);
            this.InnerExtent = GaugeInterpolation.Value(p, previous.InnerExtent, next.InnerExtent);
            this.OuterExtent = GaugeInterpolation.Value(p, previous.OuterExtent, next.OuterExtent);
            this.Oversweep = GaugeInterpolation.Value(p, previous.Oversweep, next.Oversweep);
        }
    }

    /// <summary>
    /// The needle of a radial gauge, drawn pointing along angle 0 and turned by NeedleAngle when
    /// rendered. Its outline and its pivot are morph segments in fractions of the radius, so two
    /// needles of different shape can be blended.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class RadialGaugeNeedleFrame
    {
        public RadialGaugeNeedleFrame()
        {
            this.NeedleSegments = new List<MorphSegment>();
            this.CapSegments = new List<MorphSegment>();
        }

        public double NeedleAngle { get; set; }
        public Brush NeedleBrush { get; set; }
        public Brush NeedleOutline { get; set; }
        public double NeedleStrokeThickness { get; set; }
        public Brush CapBrush { get; set; }
        public Brush CapOutline { get; set; }
        public double CapStrokeThickness { get; set; }

        /// <summary>
        /// Start, end and width of the rectangle that stands for the needle in hit tests.
        /// </summary>
        public double NeedleStartExtent { get; set; }
        public double NeedleEndExtent { get; set; }
        public double NeedleWidth { get; set; }

        /// <summary>
        /// The lists belong to the frame and cannot be replaced from outside. PrepareNeedle and
        /// InterpolateSegments fill and trim them in place.
        /// </summary>
        internal List<MorphSegment> NeedleSegments { get; private set; }
        internal List<MorphSegment> CapSegments { get; private set; }

        /// <summary>
        /// Draws the outline from NeedleSegments as they stand; NeedleAngle is not applied here.
        /// Returns null when the needle has no segments.
        /// </summary>
        public Geometry GetPathGeometry(double radius, double centerX, double centerY)
        {
            return Render(this.NeedleSegments, radius, centerX, centerY);
        }

        /// <summary>
        /// The pivot of a CircleOverlay needle is drawn over it, so nothing lies under the needle.
        /// </summary>
        public Geometry GetUnderlayPathGeometry(double radius, double centerX, double centerY)
        {
            return null;
        }

        /// <summary>
        /// The pivot drawn over the needle, built from CapSegments in the same way as the needle
        /// outline.
        /// </summary>
        public Geometry GetOverlayPathGeometry(double radius, double centerX, double centerY)
        {
            return Render(this.CapSegments, radius, centerX, centerY);
        }

        /// <summary>
        /// Joins every segment into one closed, filled figure. Each segment continues from the
        /// point the previous one returned, and the first starts at the centre. With no segments it
        /// returns null rather than an empty geometry.
        /// </summary>
        private static Geometry Render(List<MorphSegment> segments, double radius, double centerX, double centerY)
        {
            if (segments.Count == 0)
            {
                return null;
            }

            var figure = new PathFigure { IsClosed = true, IsFilled = true };
            var last = new Point(centerX, centerY);
            foreach (var segment in segments)
            {
                last = segment.RenderSegment(last, figure, radius, centerX, centerY);
            }

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        /// <summary>
        /// Brushes and outlines switch to next at once; numbers and the shape segments are blended.
        /// The shapes go through InterpolateSegments, so both lists end up with next's segment
        /// counts.
        /// </summary>
        public void Interpolate(double p, RadialGaugeNeedleFrame previous, RadialGaugeNeedleFrame next)
        {
            this.NeedleAngle = GaugeInterpolation.Value(p, previous.NeedleAngle, next.NeedleAngle);
            this.NeedleBrush = next.NeedleBrush;
            this.NeedleOutline = next.NeedleOutline;
            this.NeedleStrokeThickness = GaugeInterpolation.Value(p, previous.NeedleStrokeThickness, next.NeedleStrokeThickness);
            this.CapBrush = next.CapBrush;
            this.CapOutline = next.CapOutline;
            this.CapStrokeThickness = GaugeInterpolation.Value(p, previous.CapStrokeThickness, next.CapStrokeThickness);
            this.NeedleStartExtent = GaugeInterpolation.Value(p, previous.NeedleStartExtent, next.NeedleStartExtent);
            this.NeedleEndExtent = GaugeInterpolation.Value(p, previous.NeedleEndExtent, next.NeedleEndExtent);
            this.NeedleWidth = GaugeInterpolation.Value(p, previous.NeedleWidth, next.NeedleWidth);
            InterpolateSegments(p, this.NeedleSegments, previous.NeedleSegments, next.NeedleSegments);
            InterpolateSegments(p, this.CapSegments, previous.CapSegments, next.CapSegments);
        }

        /// <summary>
        /// First grows or shrinks result to next's count, keeping the MorphSegment objects it
        /// already holds, then blends each one in place. Example: result holds 3, next holds 2 and
        /// previous holds 1. The last result segment is removed, segment 0 blends previous[0] into
        /// next[0], and segment 1, which has no partner, blends next[1] with itself.
        /// </summary>
        private static void InterpolateSegments(double p, List<MorphSegment> result, List<MorphSegment> previous, List<MorphSegment> next)
        {
            while (result.Count < next.Count)
            {
                result.Add(new MorphSegment());
            }

            while (result.Count > next.Count)
            {
                result.RemoveAt(result.Count - 1);
            }

            for (int i = 0; i < next.Count; i++)
            {
                result[i].InterpolateSegment(p, i < previous.Count ? previous[i] : next[i], next[i]);
            }
        }
    }

    /// <summary>
    /// The settings of a radial gauge's needle and its pivot, in fractions of the radius. NaN means
    /// the shape's own value.
    /// </summary>
    public class RadialGaugeNeedleParameters
    {
        public RadialGaugeNeedleShape NeedleShape { get; set; }
        public Brush NeedleBrush { get; set; }
        public Brush NeedleOutline { get; set; }
        public double NeedleStrokeThickness { get; set; }
        public double MinExtent { get; set; }
        public double MaxExtent { get; set; }
        public double MinWidth { get; set; }
        public double MaxWidth { get; set; }
        public double BaseFeatureExtent { get; set; }
        public double BaseFeatureWidth { get; set; }
        public double PointFeatureExtent { get; set; }
        public double PointFeatureWidth { get; set; }
        public RadialGaugePivotShape CapShape { get; set; }
        public Brush CapFill { get; set; }
        public Brush CapOutline { get; set; }
        public double CapStrokeThickness { get; set; }
        public double CapWidth { get; set; }
        public double CapInnerWidth { get; set; }
    }

    /// <summary>
    /// Builds the outline and the pivot of a radial gauge's needle from its parameters.
    /// </summary>
    public class RadialGaugeNeedlePreparer
    {
        // The trapezoid reaches from just behind the pivot to the scale, wide at its base and narrow
        // at its point.
        private const double TrapezoidMinExtent = -0.05;
        private const double TrapezoidMaxExtent = 0.55;
        private const double TrapezoidMinWidth = 0.05;
        private const double TrapezoidMaxWidth = 0.01;
        private const double PivotWidth = 0.1;

        public RadialGaugeNeedleParameters Parameters { get; set; }

        /// <summary>
        /// Fills a frame from Parameters, which must be set. Any NaN extent or width falls back to
        /// the trapezoid constants. With all defaults the outline points are (-0.05,-0.025),
        /// (0.55,-0.005), (0.55,0.005), (-0.05,0.025) and back to (-0.05,-0.025), and the hit-test
        /// width is max(0.05, 0.01) = 0.05.
        /// </summary>
        public void PrepareNeedle(RadialGaugeNeedleFrame frame)
        {
            var parameters = this.Parameters;
            double minExtent = Or(parameters.MinExtent, TrapezoidMinExtent);
            double maxExtent = Or(parameters.MaxExtent, TrapezoidMaxExtent);
            double minWidth = Or(parameters.MinWidth, TrapezoidMinWidth);
            double maxWidth = Or(parameters.MaxWidth, TrapezoidMaxWidth);

            frame.NeedleBrush = parameters.NeedleBrush;
            frame.NeedleOutline = parameters.NeedleOutline;
            frame.NeedleStrokeThickness = parameters.NeedleStrokeThickness;
            frame.CapBrush = parameters.CapFill;
            frame.CapOutline = parameters.CapOutline;
            frame.CapStrokeThickness = parameters.CapStrokeThickness;
            frame.NeedleStartExtent = minExtent;
            frame.NeedleEndExtent = maxExtent;
            // The hit rectangle takes the wider of the two ends, so it covers the whole trapezoid
            // whichever end is wider.
            frame.NeedleWidth = Math.Max(minWidth, maxWidth);

            var outline = new MorphSegment();
            outline.SegmentPoints.Add(new Point(minExtent, -minWidth / 2));
            outline.SegmentPoints.Add(new Point(maxExtent, -maxWidth / 2));
            outline.SegmentPoints.Add(new Point(maxExtent, maxWidth / 2));
            outline.SegmentPoints.Add(new Point(minExtent, minWidth / 2));
            outline.SegmentPoints.Add(new Point(minExtent, -minWidth / 2));
            // Cleared before adding so that repeated calls on the same frame replace the shape
            // instead of stacking outlines.
            frame.NeedleSegments.Clear();
            frame.NeedleSegments.Add(outline);

            // The pivot is a circle of two half arcs.
            double capRadius = Or(parameters.CapWidth, PivotWidth) / 2;
            frame.CapSegments.Clear();
            frame.CapSegments.Add(HalfCircle(capRadius, 1));
            frame.CapSegments.Add(HalfCircle(capRadius, -1));
        }

        /// <summary>
        /// With from = 1 the arc runs from (r, 0) to (-r, 0); with from = -1 it runs back. Both are
        /// marked clockwise with ArcRadius r, so in sequence they trace the two halves of one
        /// circle.
        /// </summary>
        private static MorphSegment HalfCircle(double radius, double from)
        {
            var segment = new MorphSegment { IsArcPhase = true, ArcRadius = radius, IsClockwise = true };
            segment.SegmentPoints.Add(new Point(from * radius, 0));
            segment.SegmentPoints.Add(new Point(-from * radius, 0));
            return segment;
        }

        /// <summary>
        /// Uses double.IsNaN because NaN compares unequal even to itself, so an equality test would
        /// never match. Only NaN falls back: Or(NaN, 0.55) is 0.55, but Or(0, 0.55) keeps the 0.
        /// </summary>
        private static double Or(double value, double fallback)
        {
            return double.IsNaN(value) ? fallback : value;
        }
    }
}
