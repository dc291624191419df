// Stand-in for the Infragistics gauges' internal classes, which are not part of this commit: the frames, scalers, ranges and visual data that the gauges call.
using System;
using System.Windows.Media;

namespace Infragistics.Controls.Gauges
{
    /// <summary>
    /// Maps the values of a linear scale to pixel positions between a start and an end position.
    /// </summary>
    public class LinearGraphScaler
    {
        private readonly double _minimumValue;
        private readonly double _maximumValue;
        private readonly double _startPosition;
        private readonly double _endPosition;
        private readonly bool _isInverted;

        public LinearGraphScaler(double minimumValue, double maximumValue, double startPosition, double endPosition, bool isInverted)
        {
            this._minimumValue = minimumValue;
            this._maximumValue = maximumValue;
            this._startPosition = startPosition;
            this._endPosition = endPosition;
            this._isInverted = isInverted;
        }

        /// <summary>
        /// The position of a value; an inverted scale puts the minimum at the end position.
        /// </summary>
        public double Scale(double value)
        {
            double fraction = (value - this._minimumValue) / (this._maximumValue - this._minimumValue);
            if (this._isInverted)
            {
                fraction = 1.0 - fraction;
            }

            return this._startPosition + fraction * (this._endPosition - this._startPosition);
        }

        /// <summary>
        /// The value at a position; the inverse of Scale.
        /// </summary>
        public double Unscale(double position)
        {
            double fraction = (position - this._startPosition) / (this._endPosition - this._startPosition);
            if (this._isInverted)
            {
                fraction = 1.0 - fraction;
            }

            return this._minimumValue + fraction * (this._maximumValue - this._minimumValue);
        }
    }

    /// <summary>
    /// Maps the values of a radial scale to angles in radians. StartAngle is always below EndAngle,
    /// and the scale runs clockwise from StartAngle to EndAngle, or back from EndAngle when the
    /// sweep is counterclockwise.
    /// </summary>
    public class RadialGaugeScaler
    {
        private readonly double _minimumValue;
        private readonly double _maximumValue;
        private readonly SweepDirection _sweepDirection;

        /// <param name="startAngle">Angle of the minimum, in degrees.</param>
        /// <param name="endAngle">Angle of the maximum, in degrees.</param>
        public RadialGaugeScaler(double minimumValue, double maximumValue, double startAngle, double endAngle, SweepDirection sweepDirection)
        {
            this._minimumValue = minimumValue;
            this._maximumValue = maximumValue;
            this._sweepDirection = sweepDirection;

            double start = startAngle * Math.PI / 180.0;
            double end = endAngle * Math.PI / 180.0;
            if (sweepDirection == SweepDirection.Counterclockwise)
            {
                double temp = start;
                start = end;
                end = temp;
            }

            while (start < 0)
            {
                start += 2 * Math.PI;
            }

            while (end <= start)
            {
                end += 2 * Math.PI;
            }

            this.StartAngle = start;
            this.EndAngle = end;
        }

        public double StartAngle { get; private set; }

        public double EndAngle { get; private set; }

        public double Scale(double value)
        {
            double fraction = (value - this._minimumValue) / (this._maximumValue - this._minimumValue);
            if (this._sweepDirection == SweepDirection.Counterclockwise)
            {
                return this.EndAngle - fraction * (this.EndAngle - this.StartAngle);
            }

            return this.StartAngle + fraction * (this.EndAngle - this.StartAngle);
        }

        public double Unscale(double angle)
        {
            double fraction = (angle - this.StartAngle) / (this.EndAngle - this.StartAngle);
            if (this._sweepDirection == SweepDirection.Counterclockwise)
            {
                fraction = 1.0 - fraction;
            }

            return this._minimumValue + fraction * (this._maximumValue - this._minimumValue);
        }

        /// <summary>
        /// Orders two scaled angles so that the first is where a clockwise arc between them starts.
        /// </summary>
        public static Tuple<double, double> NormalizeAngles(double startAngle, double endAngle, SweepDirection sweepDirection)
        {
            if (sweepDirection == SweepDirection.Counterclockwise)
            {
                return new Tuple<double, double>(endAngle, startAngle);
            }

            return new Tuple<double, double>(startAngle, endAngle);
        }
    }
}
