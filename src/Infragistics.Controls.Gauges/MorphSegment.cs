/*
 * Holds one piece of a morphable outline, either a circular arc or a polyline. RenderSegment
 * scales its points by a radius and offsets them by a center, then adds them to a WPF PathFigure.
 * InterpolateSegment blends two such segments into this one. When the two differ in kind, sweep
 * direction or large-arc flag, or when either is already a tween, both are first sampled into
 * 20-point polylines by GenerateTween so they can be blended point by point. Sampled points are
 * cached on the source segments through HasTweenPoints. Reset clears the points and the tween and
 * arc flags before the segment is reused.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Gauges
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class MorphSegment
    {
        /// <summary>
        /// For an arc, index 0 is the start point and index 1 the end point. For a line, every
        /// point after the first becomes a polyline vertex when rendered.
        /// </summary>
        public List<Point> SegmentPoints;
        /// <summary>
        /// Sampled polyline form of the segment. GenerateTween fills it for a plain segment;
        /// InterpolateSegment copies it from SegmentPoints for a blended tween.
        /// </summary>
        public List<Point> TweenPoints;
        /// <summary>
        /// When true, the segment is drawn as an ArcSegment from point 0 to point 1 rather than as
        /// a polyline.
        /// </summary>
        public bool IsArcPhase;
        public double ArcRadius;
        /// <summary>
        /// Set on a blended segment whose sources could not be matched directly. When that segment
        /// is itself used as a source later, its TweenPoints serve as its points.
        /// </summary>
        public bool IsTween;
        /// <summary>
        /// Marks TweenPoints as current, so InterpolateSegment does not resample a source segment
        /// on every frame.
        /// </summary>
        public bool HasTweenPoints;
        public bool IsLargeArc;
        public bool IsClockwise;

        // pointsCount must be > 1
        public MorphSegment()
        {
            SegmentPoints = new List<Point>();
            TweenPoints = new List<Point>();
        }

        /// <summary>
        /// Samples the segment into 20 points. Both branches read SegmentPoints[1], so a non-empty
        /// segment needs at least two points or the indexer throws.
        /// </summary>
        internal void GenerateTween(double otherArc)
        {
            this.TweenPoints.Clear();
            // Samples fall at p = i/20, so the last one is at p = 0.95 and the end point itself is
            // never emitted. For example, a line from (0,0) to (20,0) yields x = 0, 1, ..., 19.
            int segmentCount = 20;

            if (this.IsArcPhase)
            {
                // an empty segment is treated as a single point at the origin
                Point point1;
                Point point2;
                if (this.SegmentPoints.Count == 0)
                {
                    point1 = new Point(0, 0);
                    point2 = new Point(0, 0);
                }
                else
                {
                    point1 = this.SegmentPoints[0];
                    point2 = this.SegmentPoints[1];
                }

                //  return arcs
                Point center = GeometryUtil.GetCenterFromArcSegment(point1, point2, this.ArcRadius, !this.IsClockwise, this.IsLargeArc);
                // These are the angles of both endpoints around the recovered center. The loops
                // below shift the end angle by whole turns so the sweep runs in the segment's
                // direction.
                double start = GeometryUtil.GetAngleTo(center, point1);
                double end = GeometryUtil.GetAngleTo(center, point2);

                // A clockwise sweep needs end >= start. For example, start 3π/2 and end π/2
                // becomes end 5π/2, which is a half-turn sweep.
                while (this.IsClockwise && end < start)
                {
                    end += 2 * Math.PI;
                }

                // A counterclockwise sweep needs end <= start, so end is moved down by whole
                // turns.
                while (!this.IsClockwise && end > start)
                {
                    end -= 2 * Math.PI;
                }

                double angleSize = 0.0;
                for (int i = 0; i < segmentCount; i++)
                {
                    double p = (double)i / segmentCount;
                    // Both branches evaluate to start + (end - start) * p, because the sign of end
                    // - start already carries the direction.
                    if (this.IsClockwise)
                    {
                        angleSize = start + (end - start) * p;
                    }
                    else
                    {
                        angleSize = start - (start - end) * p;
                    }
                    // Each sample is placed on the circle of radius ArcRadius around the recovered
                    // center.
                    this.TweenPoints.Add(new Point(center.X + Math.Cos(angleSize) * this.ArcRadius, center.Y + Math.Sin(angleSize) * this.ArcRadius));
                }
            }
            else
            {
                //  lines

                // an empty segment is treated as a single point at the origin
                Point point1;
                Point point2;
                if (this.SegmentPoints.Count == 0)
                {
                    point1 = new Point(0, 0);
                    point2 = new Point(0, 0);
                }
                else
                {
                    point1 = this.SegmentPoints[0];
                    point2 = this.SegmentPoints[1];
                }
                double x1 = point1.X;
                double y1 = point1.Y;

                double x2 = point2.X;
                double y2 = point2.Y;

                for (int i = 0; i < segmentCount; i++)
                {
                    double p = (double)i / segmentCount;
                    this.TweenPoints.Add(new Point(x1 + (x2 - x1) * p, y1 + (y2 - y1) * p));
                }
            }

            // Reset and InterpolateSegment (on the target segment) clear this flag again.
            this.HasTweenPoints = true;
        }

        /// <summary>
        /// Appends this segment to pf, mapping each stored point q to (centerX + radius*q.X,
        /// centerY + radius*q.Y). It returns the last mapped point so the caller can chain
        /// segments. An empty segment adds nothing and returns lastPoint unchanged.
        /// </summary>
        public Point RenderSegment(Point lastPoint, PathFigure pf, double radius, double centerX, double centerY)
        {
            MorphSegment morphSegment = this;
            List<Point> segmentPoints = morphSegment.SegmentPoints;
            int pointCount = segmentPoints.Count;
            if (pointCount == 0)
            {
                return lastPoint;
            }

            // set the start point if needed, which should be the first point
            if (pf.Segments.Count == 0)
            {
                // Only the first segment added to a figure sets StartPoint. Later segments
                // continue from the figure's current point, so their own first point is not drawn.
                Point point = segmentPoints[0];
                pf.StartPoint = new Point(centerX + radius * point.X, centerY + radius * point.Y);
            }

            PathSegment nextSegment = null;
            if (morphSegment.IsArcPhase)
            {
                // The arc's start is implied by the figure's current point, so only the end point,
                // index 1, is placed.
                if (pointCount > 1)
                {
                    ArcSegment arc = new ArcSegment();
                    nextSegment = arc;
                    Point point = segmentPoints[1];

                    arc.Point = new Point(centerX + radius * point.X, centerY + radius * point.Y);
                    arc.IsLargeArc = morphSegment.IsLargeArc;
                    arc.SweepDirection = morphSegment.IsClockwise ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
                    // ArcRadius is in the same units as the points, so it is scaled by radius too.
                    // For example, ArcRadius 0.5 with radius 200 gives a 100 by 100 size.
                    arc.Size = new Size(morphSegment.ArcRadius * radius, morphSegment.ArcRadius * radius);

                    lastPoint = arc.Point;
                }
            }
            else
            {
                PolyLineSegment next = new PolyLineSegment();
                nextSegment = next;
                // With a single point, the polyline stays empty and lastPoint is returned
                // unchanged.
                if (pointCount > 1)
                {
                    // skip the first point
                    PointCollection points = next.Points;
                    Point point;
                    for (int i = 1; i < pointCount; i++)
                    {
                        point = segmentPoints[i];
                        points.Add(new Point(centerX + radius * point.X, centerY + radius * point.Y));
                    }

                    lastPoint = next.Points[next.Points.Count - 1];
                }
            }

            pf.Segments.Add(nextSegment);

            return lastPoint;
        }

        /// <summary>
        /// Writes into this segment the blend at fraction p from previous toward next; the
        /// ArcRadius formula at the end shows that p = 0 means previous. It may also generate and
        /// cache tween points on previous and next, so it changes those objects too.
        /// </summary>
        public void InterpolateSegment(double p, MorphSegment previous, MorphSegment next)
        {
            MorphSegment morphSegment = this;
            List<Point> previousPoints = previous.SegmentPoints;
            bool previousTween = false;
            List<Point> nextPoints = next.SegmentPoints;
            bool nextTween = false;

            // When both sources are empty, this segment is left exactly as it was, flags included.
            if (previousPoints.Count == 0 && nextPoints.Count == 0)
            {
                return;
            }

            // The flags are cleared here and then rebuilt from the two sources below.
            morphSegment.IsArcPhase = false;
            morphSegment.IsTween = false;
            morphSegment.HasTweenPoints = false;
            morphSegment.IsLargeArc = false;
            morphSegment.IsClockwise = false;

            //  if the phases don't match up, do a tween between the two
            //  also do the same if point counts differ
            //  check tween first and check second one so we don't
            //  regenerate tween values all the time
            if (previous.IsTween)
            {
                previousTween = true;
            }
            if (next.IsTween)
            {
                nextTween = true;
            }

            // A mismatch in kind or arc flags, or an existing tween on either side, forces both
            // sides to be blended as sampled polylines. The result is then marked as a tween.
            if (previous.IsArcPhase != next.IsArcPhase || previous.IsTween || next.IsTween || previous.IsLargeArc != next.IsLargeArc || previous.IsClockwise != next.IsClockwise)
            {
                previousTween = true;
                nextTween = true;
                morphSegment.IsTween = true;
            }

            // A plain source has its samples generated once and cached. A source that is already a
            // tween is skipped here and handled below.
            if (previousTween && !previous.IsTween)
            {
                if (!previous.HasTweenPoints)
                {
                    previous.GenerateTween(next.ArcRadius);
                }

                previousPoints = previous.TweenPoints;
            }

            if (nextTween && !next.IsTween)
            {
                if (!next.HasTweenPoints)
                {
                    next.GenerateTween(previous.ArcRadius);
                }

                nextPoints = next.TweenPoints;
            }

            // Tween sources always supply the TweenPoints stored when they were blended.
            if (previous.IsTween)
            {
                previousPoints = previous.TweenPoints;
            }

            if (next.IsTween)
            {
                nextPoints = next.TweenPoints;
            }

            morphSegment.TweenPoints.Clear();

            //  actually do the interpolation
            if (previous.IsArcPhase && next.IsArcPhase)
            {
                // The result stays an arc only when both sources are arcs.
                morphSegment.IsArcPhase = true;
            }

            // InterpolationUtil fills SegmentPoints from the two chosen point lists.
            InterpolationUtil.InterpolatePoints(morphSegment.SegmentPoints, p, previousPoints, nextPoints);

            if (morphSegment.IsTween)
            {
                //  fill out the tween points
                int tweenCount = morphSegment.SegmentPoints.Count;
                Point point;
                for (int i = 0; i < tweenCount; i++)
                {
                    point = morphSegment.SegmentPoints[i];
                    morphSegment.TweenPoints.Add(new Point(point.X, point.Y));
                }
                morphSegment.HasTweenPoints = true;
            }

            // A flag the two sources disagree on stays false from the reset above.
            if (previous.IsLargeArc == next.IsLargeArc)
            {
                morphSegment.IsLargeArc = next.IsLargeArc;
            }

            if (previous.IsClockwise == next.IsClockwise)
            {
                morphSegment.IsClockwise = next.IsClockwise;
            }

            if (morphSegment.IsArcPhase)
            {
                // For example, radii 0.4 and 0.8 at p = 0.25 give 0.4 + 0.4 * 0.25 = 0.5.
                morphSegment.ArcRadius = previous.ArcRadius + (next.ArcRadius - previous.ArcRadius) * p;
            }
        }

        /// <summary>
        /// Empties both point lists and clears the tween and arc flags. IsLargeArc, IsClockwise and
        /// ArcRadius keep their values.
        /// </summary>
        internal void Reset()
        {
            this.SegmentPoints.Clear();
            this.TweenPoints.Clear();
            this.IsTween = false;
            this.HasTweenPoints = false;
            this.IsArcPhase = false;
        }
    }
}
