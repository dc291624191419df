// Stand-in for Nevron Chart, which no registry serves: the vectors, ranges, lengths, margins, points and sizes of the chart's object model.
namespace Nevron.GraphicsCore
{
    public enum NGraphicsUnit
    {
        Pixel,
        Point,
    }

    public struct NVector2DD
    {
        public NVector2DD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public struct NRange1DD
    {
        public NRange1DD(double begin, double end)
        {
            Begin = begin;
            End = end;
        }

        public double Begin { get; set; }

        public double End { get; set; }
    }

    public struct NLength
    {
        public NLength(float value)
            : this(value, NGraphicsUnit.Pixel)
        {
        }

        public NLength(float value, NGraphicsUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public float Value { get; set; }

        public NGraphicsUnit Unit { get; set; }
    }

    public class NMarginsL
    {
        public NMarginsL(float left, float top, float right, float bottom)
        {
            Left = new NLength(left);
            Top = new NLength(top);
            Right = new NLength(right);
            Bottom = new NLength(bottom);
        }

        public NLength Left { get; set; }

        public NLength Top { get; set; }

        public NLength Right { get; set; }

        public NLength Bottom { get; set; }
    }

    public class NPointL
    {
        public NPointL(float x, float y)
        {
            X = new NLength(x);
            Y = new NLength(y);
        }

        public NLength X { get; set; }

        public NLength Y { get; set; }
    }

    public class NSizeL
    {
        public NSizeL(float width, float height)
        {
            Width = new NLength(width);
            Height = new NLength(height);
        }

        public NLength Width { get; set; }

        public NLength Height { get; set; }
    }
}
