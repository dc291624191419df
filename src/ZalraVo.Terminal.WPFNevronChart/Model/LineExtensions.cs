/*
 * Converts indicator display settings between the chart's own enums, the algorithm business-object
 * types, the Nevron chart library types and WPF colors. Every method is a stateless static helper,
 * and most are plain switch mappings that fall back to a fixed default when the input matches no
 * case. Some mappings are lossy in one direction or the other, so converting a value out and back
 * can change it. Colors pass through ToAlgoApiColor, which swaps the alpha byte, before
 * ToChartColor tests them against the algorithm API's transparent color.
 */
using System;
using System.Linq;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public static class LineExtensions
    {
        public static ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle ToAlgoLineStyle(this IndicatorLineStyles style)
        {
            // Dash and dot styles map to their nearest algorithm style. DashDot and DashDotDot
            // both become LinesDots, so DashDotDot cannot be recovered by converting back. Any
            // value not listed falls through to Solid.
            switch (style)
            {
                case IndicatorLineStyles.Solid: return ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.Solid;
                case IndicatorLineStyles.Dash: return ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.Lines;
                case IndicatorLineStyles.Dot: return ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.Dots;
                case IndicatorLineStyles.DashDot: return ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.LinesDots;
                case IndicatorLineStyles.DashDotDot: return ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.LinesDots;
            }
            return ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.Solid;
        }

        public static ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize ToAlgoMarkerSize(this IndicatorMarkerSizes style)
        {
            // Only the three named sizes are mapped. Any other value falls back to Small.
            switch (style)
            {
                case IndicatorMarkerSizes.Small: return ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize.Small;
                case IndicatorMarkerSizes.Medium: return ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize.Medium;
                case IndicatorMarkerSizes.Large: return ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize.Large;
            }
            return ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize.Small;
        }
        public static Nevron.GraphicsCore.LinePattern ToChartLineStyle(this IndicatorLineStyles style)
        {
            // Each chart style maps to the Nevron pattern of the same name, with Solid as the
            // fallback for any value not listed.
            switch (style)
            {
                case IndicatorLineStyles.Solid: return Nevron.GraphicsCore.LinePattern.Solid;
                case IndicatorLineStyles.Dash: return Nevron.GraphicsCore.LinePattern.Dash;
                case IndicatorLineStyles.Dot: return Nevron.GraphicsCore.LinePattern.Dot;
                case IndicatorLineStyles.DashDot: return Nevron.GraphicsCore.LinePattern.DashDot;
                case IndicatorLineStyles.DashDotDot: return Nevron.GraphicsCore.LinePattern.DashDotDot;
            }
            return Nevron.GraphicsCore.LinePattern.Solid;
        }

        public static Nevron.Chart.PointShape ToChartPointShape(this IndicatorPointShapes pointShape)
        {
            // Nine shapes are mapped one to one by name. Any unlisted shape is drawn as Bar.
            switch (pointShape)
            {
                case IndicatorPointShapes.Bar: return Nevron.Chart.PointShape.Bar;
                case IndicatorPointShapes.Cone: return Nevron.Chart.PointShape.Cone;
                case IndicatorPointShapes.InvertedCone: return Nevron.Chart.PointShape.InvertedCone;
                case IndicatorPointShapes.Sphere: return Nevron.Chart.PointShape.Sphere;
                case IndicatorPointShapes.Cross: return Nevron.Chart.PointShape.Cross;
                case IndicatorPointShapes.DiagonalCross: return Nevron.Chart.PointShape.DiagonalCross;
                case IndicatorPointShapes.LineCross: return Nevron.Chart.PointShape.LineCross;
                case IndicatorPointShapes.LineDiagonalCross: return Nevron.Chart.PointShape.LineDiagonalCross;
                case IndicatorPointShapes.Star: return Nevron.Chart.PointShape.Star;
            }
            return Nevron.Chart.PointShape.Bar;
        }

        public static unsafe Algo.Api.Colors ToAlgoApiColor(this uint argbColor)
        {
            // The four stack bytes let the same value be read both as one uint and as four bytes.
            // A write through span2 therefore changes span[0], which is what the method returns.
            byte* value = stackalloc byte[4];
            *(int*)value = (int)argbColor;
            Span<uint> span = new Span<uint>(value, 1);
            Span<byte> span2 = System.Runtime.InteropServices.MemoryMarshal.Cast<uint, byte>(span);
            // Index 3 is the highest byte of the uint on a little-endian machine, which is the
            // alpha byte of an ARGB value. Fully opaque and fully transparent are swapped, and
            // every other alpha is kept. For example, 0xFF112233 becomes 0x00112233, 0x00112233
            // becomes 0xFF112233, and 0x80112233 is unchanged.
            if (span2[3] == 255)
            {
                span2[3] = 0;
            }
            else if (span2[3] == 0)
            {
                span2[3] = 255;
            }
            return (Algo.Api.Colors)((int)span[0]);
        }

        /// <summary>
        /// Converts a stored color for display. A null value and any exception thrown while
        /// converting both produce Red rather than failing.
        /// </summary>
        public static System.Windows.Media.Color ToChartColor(this uint? algoColor)
        {
            try
            {
                if (algoColor != null)
                {
                    // The transparency test is made on the alpha-swapped algorithm value, not on
                    // the raw input. A match returns the WPF transparent color directly instead of
                    // calling ToWindowsColor.
                    if (algoColor.Value.ToAlgoApiColor() == Algo.Api.Colors.Transparent)
                        return System.Windows.Media.Colors.Transparent;

                    return algoColor.Value.ToWindowsColor();
                }
            }
            catch (Exception)
            {
            }
            return System.Windows.Media.Colors.Red;
        }

        /// <summary>
        /// The cast truncates toward zero, so the result is clamped to the range from one to five
        /// pixels. For example, 0.5 gives 0 and returns OnePixel, 2.7 gives 2 and is cast to the
        /// enum member whose value is 2, and 7.0 returns FivePixels.
        /// </summary>
        public static IndicatorLineWidths ToChartLineWidths(double algoThickness)
        {
            var width = (int)algoThickness;

            if (width < 1)
                return IndicatorLineWidths.OnePixel;

            else if (width > 5)
                return IndicatorLineWidths.FivePixels;

            else
                return (IndicatorLineWidths)width;
        }

        /// <summary>
        /// Several algorithm styles collapse onto one chart style, so converting back and forth may
        /// not return the starting value. Dots, DotsRare and DotsVeryRare all become Dot.
        /// </summary>
        public static IndicatorLineStyles ToChartLineStyle(this ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle algoLineStyle)
        {
            // LinesDots maps back to DashDot, so a chart style of DashDotDot comes back as DashDot
            // after a round trip. Any algorithm style not listed becomes Solid.
            switch (algoLineStyle)
            {
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.Solid: return IndicatorLineStyles.Solid;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.Dots: return IndicatorLineStyles.Dot;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.DotsRare: return IndicatorLineStyles.Dot;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.DotsVeryRare: return IndicatorLineStyles.Dot;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.LinesDots: return IndicatorLineStyles.DashDot;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoLineStyle.Lines: return IndicatorLineStyles.Dash;
            }
            return IndicatorLineStyles.Solid;
        }

        public static IndicatorLineTypes ToChartPlotType(this ZalraVo.Terminal.Common.BusinessObjects.AlgoPlotType algoPlotType, bool isVisible)
        {
            // Visibility is checked first, so a hidden plot returns None whatever its plot type.
            // Callers must pass the visibility flag rather than relying on the plot type alone.
            if (!isVisible)
                return IndicatorLineTypes.None;

            // Points are drawn as Symbols, and each other listed type maps to the chart type of
            // the same name. Any unknown plot type falls back to Line.
            switch (algoPlotType)
            {
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoPlotType.Line:
                    return IndicatorLineTypes.Line;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoPlotType.Histogram:
                    return IndicatorLineTypes.Histogram;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoPlotType.Points:
                    return IndicatorLineTypes.Symbols;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoPlotType.DiscontinuousLine:
                    return IndicatorLineTypes.DiscontinuousLine;
            }
            return IndicatorLineTypes.Line;
        }

        public static IndicatorMarkerSizes ToIndicatorMarkerSize(this ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize style)
        {
            // This is the reverse of ToAlgoMarkerSize. The three sizes map one to one, so they
            // survive a round trip, and any other value becomes Small.
            switch (style)
            {
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize.Small: return IndicatorMarkerSizes.Small;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize.Medium: return IndicatorMarkerSizes.Medium;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoMarkerSize.Large: return IndicatorMarkerSizes.Large;
            }
            return IndicatorMarkerSizes.Small;
        }

        public static float ToChartMarkerSize(this IndicatorMarkerSizes algoMarkerSize)
        {
            // Gives the marker size in chart units: Small is 4, Medium is 8 and Large is 12. Any
            // other value gets the Small size of 4.
            switch (algoMarkerSize)
            {
                case IndicatorMarkerSizes.Small: return 4;
                case IndicatorMarkerSizes.Medium: return 8;
                case IndicatorMarkerSizes.Large: return 12;
            }
            return 4;
        }

        /// <summary>
        /// The overlay is pane 0 and each window its own pane from 1. An unknown target goes to
        /// pane 0, the same pane as Overlay.
        /// </summary>
        public static int ToOutputWindowId(this ZalraVo.Terminal.Common.BusinessObjects.AlgoOutputTarget target)
        {
            switch (target)
            {
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoOutputTarget.Overlay: return 0;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoOutputTarget.Window1: return 1;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoOutputTarget.Window2: return 2;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoOutputTarget.Window3: return 3;
                case ZalraVo.Terminal.Common.BusinessObjects.AlgoOutputTarget.Window4: return 4;
            }
            return 0;
        }
    }
}
