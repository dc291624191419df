// Stand-in for the Infragistics gauges' internal classes, which are not part of this commit: the frames, scalers, ranges and visual data that the gauges call.
using System;
using System.Windows;

namespace Infragistics.Controls.Gauges
{
    /// <summary>
    /// Where the titles of a linear gauge or bullet graph sit relative to the scale.
    /// </summary>
    public enum TitlesPosition
    {
        ScaleStart,
        ScaleEnd,
        Static
    }

    /// <summary>
    /// Orientation of the scale of a linear gauge or bullet graph.
    /// </summary>
    public enum LinearScaleOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Shape of the needle of a linear gauge.
    /// </summary>
    public enum LinearGraphNeedleShape
    {
        Needle
    }

    /// <summary>
    /// Shape of the needle of a radial gauge.
    /// </summary>
    public enum RadialGaugeNeedleShape
    {
        Trapezoid
    }

    /// <summary>
    /// Shape of the pivot at the centre of a radial gauge's needle.
    /// </summary>
    public enum RadialGaugePivotShape
    {
        CircleOverlay
    }

    /// <summary>
    /// Shape of the backing of a radial gauge.
    /// </summary>
    public enum RadialGaugeBackingShape
    {
        Circular
    }

    /// <summary>
    /// How the ends of a radial gauge's scale are cut where it sweeps past its angles.
    /// </summary>
    public enum RadialGaugeScaleOversweepShape
    {
        Auto,
        Circular
    }

    /// <summary>
    /// Which label is dropped when the first and the last label of a full-circle scale meet.
    /// </summary>
    public enum RadialGaugeDuplicateLabelOmissionStrategy
    {
        OmitLast,
        OmitFirst,
        OmitBoth
    }

    public delegate void FormatLinearGraphLabelHandler(object sender, FormatLinearGraphLabelEventArgs e);

    public delegate void AlignLinearGraphLabelHandler(object sender, AlignLinearGraphLabelEventArgs e);

    public delegate void FormatRadialGaugeLabelHandler(object sender, FormatRadialGaugeLabelEventArgs e);

    public delegate void AlignRadialGaugeLabelHandler(object sender, AlignRadialGaugeLabelEventArgs e);

    public delegate void DoubleValueChangedEventHandler(object sender, DoubleValueChangedEventArgs e);

    /// <summary>
    /// Arguments of FormatLabel: the label text of a scale value, which the handler may change.
    /// </summary>
    public class FormatLinearGraphLabelEventArgs : EventArgs
    {
        public double ActualMinimumValue { get; set; }

        public double ActualMaximumValue { get; set; }

        public double Value { get; set; }

        public string Label { get; set; }
    }

    /// <summary>
    /// Arguments of AlignLabel: the size and the offset of a label from its anchor, which the handler may change.
    /// </summary>
    public class AlignLinearGraphLabelEventArgs : FormatLinearGraphLabelEventArgs
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }
    }

    /// <summary>
    /// Arguments of the radial gauge's FormatLabel; the angles are in radians.
    /// </summary>
    public class FormatRadialGaugeLabelEventArgs : EventArgs
    {
        public double ActualMinimumValue { get; set; }

        public double ActualMaximumValue { get; set; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }

        public double Angle { get; set; }

        public double Value { get; set; }

        public string Label { get; set; }
    }

    /// <summary>
    /// Arguments of the radial gauge's AlignLabel.
    /// </summary>
    public class AlignRadialGaugeLabelEventArgs : FormatRadialGaugeLabelEventArgs
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }
    }

    /// <summary>
    /// Arguments of ValueChanged.
    /// </summary>
    public class DoubleValueChangedEventArgs : EventArgs
    {
        public DoubleValueChangedEventArgs(double oldValue, double newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public double OldValue { get; private set; }

        public double NewValue { get; private set; }
    }
}
