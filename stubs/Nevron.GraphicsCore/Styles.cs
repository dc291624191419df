// Stand-in for Nevron Chart, which no registry serves: fill, stroke, text and frame styles, the screen resolution and the rendering settings' enums.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Nevron.GraphicsCore
{
    public enum LinePattern
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }

    public enum ShapeRenderingMode
    {
        HighSpeed,
        HighQuality,
    }

    public abstract class NFillStyle
    {
    }

    public class NColorFillStyle : NFillStyle
    {
        public NColorFillStyle(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class NHatchFillStyle : NFillStyle
    {
        public NHatchFillStyle(HatchStyle style, Color foreColor, Color backColor)
        {
            Style = style;
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public HatchStyle Style { get; set; }

        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }
    }

    public class NStrokeStyle
    {
        public NStrokeStyle()
        {
            Width = new NLength(1);
            Color = Color.Black;
        }

        public NStrokeStyle(float width, Color color, LinePattern pattern, int patternOffset, int patternFactor)
        {
            Width = new NLength(width);
            Color = color;
            Pattern = pattern;
            PatternOffset = patternOffset;
            PatternFactor = patternFactor;
        }

        public NLength Width { get; set; }

        public Color Color { get; set; }

        public LinePattern Pattern { get; set; }

        public int PatternOffset { get; set; }

        public int PatternFactor { get; set; }
    }

    public class NTextStyle
    {
        public NTextStyle(Font font, Color color)
        {
            Font = font;
            Color = color;
        }

        public Font Font { get; set; }

        public Color Color { get; set; }
    }

    public abstract class NFrameStyle
    {
    }

    public class NStandardFrameStyle : NFrameStyle
    {
        public NLength InnerBorderWidth { get; set; } = new NLength(1);
    }

    public class NResolution
    {
        public NResolution(float dpiX, float dpiY)
        {
            DpiX = dpiX;
            DpiY = dpiY;
        }

        // The resolution of the primary screen, read once.
        public static NResolution ScreenResolution { get; } = Read();

        public float DpiX { get; }

        public float DpiY { get; }

        private static NResolution Read()
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
                return new NResolution(graphics.DpiX, graphics.DpiY);
        }
    }
}
