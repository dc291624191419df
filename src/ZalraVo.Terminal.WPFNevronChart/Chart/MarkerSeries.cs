using Nevron.Chart;
using Nevron.GraphicsCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Extensions;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// Points drawn as markers. A point with a color or shape of its own gets its own marker style;
    /// the others use the series color and shape.
    /// </summary>
    public class MarkerSeries : NPointSeries, IMarkerSeries
    {
        /// <summary>
        /// The setters below do the work, so the fill and border colors and both marker dimensions
        /// match from the start.
        /// </summary>
        public MarkerSeries(Color color, float markerSize)
        {
            DataLabelStyle.Visible = false;
            UseXValues = true;
            MarkerStyle.Visible = true;
            MarkerStyle.PointShape = PointShape.Bar;
            MarkerColor = color;
            MarkerSize = markerSize;
        }

        public Color MarkerColor
        {
            get { return (MarkerStyle.FillStyle as NColorFillStyle)?.Color ?? Color.Empty; }
            set
            {
                // The fill and the border take the same color.
                MarkerStyle.FillStyle = new NColorFillStyle(value);
                MarkerStyle.BorderStyle.Color = value;
            }
        }

        public float MarkerSize
        {
            get { return MarkerStyle.Width.Value; }
            set
            {
                MarkerStyle.Width = new NLength(value);
                MarkerStyle.Height = new NLength(value);
            }
        }

        public void Update(IStockChartDataModel stockDm)
        {
            // Markers come from indicator outputs or trade history, never from the bars.
            throw new NotSupportedException();
        }

        public void Update(IEnumerable xData, IEnumerable yData)
        {
            // Per-point styles are cleared so styles from an earlier update are not left on the
            // new points.
            MarkerStyles.Clear();
            XValues.FillDoubleSeriesFromEnumerable(xData);
            Values.FillDoubleSeriesFromEnumerable(yData);
        }

        /// <summary>
        /// colors and shapes may be null or shorter than the points; missing entries fall back to
        /// the series. A point matching the series defaults gets no style of its own.
        /// </summary>
        public void Update(IList<double> xData, IList<double> yData, IList<Color?> colors, IList<PointShape> shapes)
        {
            Update(xData, yData);
            for (int i = 0; i < xData.Count; i++)
            {
                Color? color = colors != null && i < colors.Count ? colors[i] : null;
                PointShape shape = shapes != null && i < shapes.Count ? shapes[i] : MarkerStyle.PointShape;
                if (color == null && shape == MarkerStyle.PointShape)
                    continue;
                Color c = color ?? MarkerColor;
                // The size is copied at this moment; a later MarkerSize change reaches these
                // points only on the next update.
                MarkerStyles[i] = new NMarkerStyle
                {
                    Visible = true,
                    PointShape = shape,
                    Width = MarkerStyle.Width,
                    Height = MarkerStyle.Height,
                    FillStyle = new NColorFillStyle(c),
                    BorderStyle = new NStrokeStyle(1, c, LinePattern.Solid, 0, 1)
                };
            }
        }

        public void Clear()
        {
            XValues.Clear();
            Values.Clear();
            MarkerStyles.Clear();
        }
    }
}
