/*
 * Draws a fixed set of horizontal levels, each with its own colour, style, width and optional
 * name, in one chart window. The shape is never placed by the user, since Init always returns
 * false and there is no properties key. Each level is drawn across the grid with its value label
 * on the right and its name on the left. Hit testing checks every level that lies within the
 * Y-axis range against the cursor band.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeIndicatorLevels : ShapeBase
    {
        public List<AlgoIndicatorLevel> Levels { get; set; }

        /// <summary>
        /// Empty key: these levels have no property editor of their own.
        /// </summary>
        public override string ShapePropertiesKey => string.Empty;


        public ShapeIndicatorLevels()
            : base()
        {
            DefaultName = "Horizontal Levels";
            Name = DefaultName;
        }


        /// <summary>
        /// Draws one level on its own, using the level's colour, style and width and the given
        /// chart's data model precision.
        /// </summary>
        public static void DrawIndicatorLevel(AlgoIndicatorLevel level, NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect)
        {
            NVector2DD[] arr2DD = new NVector2DD[] { new NVector2DD(0, level.Value) };
            CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out Point[] arViewMain);

            // Tested in pixels against the grid, so a level off screen draws nothing, not even a
            // label.
            if (arViewMain[0].Y >= gridRect.Top && arViewMain[0].Y <= gridRect.Bottom)
            {
                Point pt1 = new Point(gridRect.Left, arViewMain[0].Y);
                Point pt2 = new Point(gridRect.Right, arViewMain[0].Y);

                using (Pen penDrawArea = new Pen(CalcSubs.ConvertToSystemDrawingColor(level.Color, 255)) { DashStyle = level.Style.ToSystemDrawingDashStyle(), Width = (int)level.Width })
                {
                    g.DrawLine(penDrawArea, pt1, pt2);
                }

                using (Brush brush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(level.Color, 255)))
                {
                    // Formatted to the data model precision with trailing zeros kept, for example
                    // 70 at precision 2 is shown as 70.00.
                    var val = ((decimal)level.Value).ToDecimalWithTrailingZeros(chart.DataMdl.Precision, false).ToString(CultureInfo.InvariantCulture);
                    ChartLabel.DrawHorizontalLineLabel(g, pt2, val,
                        gridRect, chart.AxisLabelFont, brush, CalcSubs.GetOppositeBlackOrWhiteBrushByColor(level.Color));

                    if (!string.IsNullOrEmpty(level.Name))
                    {
                        // The name starts two pixels inside the left grid edge so it does not
                        // touch the border.
                        pt1.X += 2;
                        g.DrawString(level.Name, chart.AxisLabelFont, brush, pt1, SetOfAnnotations.StrFrmtLabel);
                    }
                }
            }
        }

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            // A shape with no levels assigned draws nothing.
            if (Levels == null) return;

            if (chart.WindowId == WindowId)
            {
                foreach (AlgoIndicatorLevel level in Levels)
                {
                    DrawIndicatorLevel(level, chartControl, chart, g, gridRect);
                }
            }
        }

        public override void DrawOverlay(NChartControl chartControl, ChartCollection charts, Graphics g, BaseDataModel dm)
        {
        }

        /// <summary>
        /// Cursor placement is not supported; levels come only from Levels or CopyFrom.
        /// </summary>
        public override bool Init(NChartControl chartControl, ChartCollection charts, Point cursorPt)
        {
            return false;
        }

        /// <summary>
        /// True as soon as any level inside the Y-axis range falls within the vertical cursor band
        /// from arrPt[0].Y to arrPt[1].Y.
        /// </summary>
        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            if (Levels == null)
            {
                return false;
            }

            if (chart.WindowId != WindowId)
            {
                return false;
            }

            foreach (AlgoIndicatorLevel level in Levels)
            {
                if (level.Value < chart.AxisRangeY.Begin || level.Value > chart.AxisRangeY.End)
                {
                    continue;
                }

                Point pt = CalcSubs.ConvertPtToView(chartControl, chart, new NVector2DD(0, level.Value));

                if (arrPt[0].Y <= pt.Y && pt.Y <= arrPt[1].Y)
                {
                    return true;
                }
            }

            return false;
        }

        public override void CopyFrom(ShapeBase shape)
        {
            ShapeIndicatorLevels shapeIndicatorLevel = shape as ShapeIndicatorLevels;

            if (shapeIndicatorLevel != null)
            {
                base.CopyFrom(shape);
                // Each level is rebuilt through its copy constructor, so the two shapes do not
                // share level objects; a null list stays null.
                Levels = shapeIndicatorLevel.Levels?.Select(l => new AlgoIndicatorLevel(l)).ToList();
            }
        }
    }
}
