/*
 * Animation frames for a bullet graph: the frame starts out with a bullet-specific scale frame,
 * and that scale frame adds an actual-value rectangle that is blended together with the base scale
 * state whenever it is interpolated.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Gauges
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class BulletGraphFrame : LinearGraphFrame
    {
        public BulletGraphFrame()
            : base()
        {
            ScaleFrame = new BulletGraphScaleFrame();
        }

        public override LinearGraphScaleFrame ScaleFrame { get; set; }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class BulletGraphScaleFrame : LinearGraphScaleFrame
    {
        public BulletGraphScaleFrame() 
        {
            this.ActualValue = new LinearGraphRectFrame();
        }
        public LinearGraphRectFrame ActualValue { get; set; }

        public override void Interpolate(double p, LinearGraphScaleFrame previous, LinearGraphScaleFrame next)
        {
            base.Interpolate(p, previous, next);

            // Both neighbours must be BulletGraphScaleFrame instances, or the casts throw
            // InvalidCastException. The rectangle is blended after the base state, with p and its
            // complement 1-p passed along.
            this.ActualValue = LinearGraphRectFrame.Interpolate(p, 1-p, ((BulletGraphScaleFrame)previous).ActualValue, ((BulletGraphScaleFrame)next).ActualValue);
        }
    }
}
