/*
 * Area series that draws a line of bid closes, or ask closes in the subclass, and fills under it.
 * Update copies the chosen model arrays into the series. The border carries the line and the fill
 * carries the area, so LineColor and AreaColor change them independently.
 */
using Nevron.Chart;
using Nevron.GraphicsCore;
using System.Collections;
using System.Drawing;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Extensions;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// A close-price line with the area under it filled. The fill starts in the line color.
    /// </summary>
    public class AreaSeries : NAreaSeries, IAreaSeries
    {
        public AreaSeries(Color color, float lineWidth)
        {
            DataLabelStyle.Visible = false;
            UseXValues = true;
            // A solid border of the given width and color forms the visible close line.
            BorderStyle = new NStrokeStyle(lineWidth, color, LinePattern.Solid, 0, 1);
            // Until AreaColor is set, the area is filled in the same color as the line.
            FillStyle = new NColorFillStyle(color);
            MarkerStyle.Visible = false;
        }

        public Color LineColor
        {
            get { return BorderStyle.Color; }
            set { BorderStyle.Color = value; }
        }

        public Color AreaColor
        {
            // Returns Color.Empty when the fill is not a plain color fill.
            get { return (FillStyle as NColorFillStyle)?.Color ?? Color.Empty; }
            set { FillStyle = new NColorFillStyle(value); }
        }

        public float LineWidth
        {
            set { BorderStyle.Width = new NLength(value); }
        }

        public LinePattern LineStyle
        {
            set { BorderStyle.Pattern = value; }
        }

        public PointShape MarkerPointShape
        {
            // A marker shows only when the shape is not None and the size is above zero. Each
            // setter checks the other value, so the two can be set in either order: MarkerSize 0
            // followed by a Circle shape stays hidden.
            set
            {
                MarkerStyle.PointShape = value;
                MarkerStyle.Visible = value != PointShape.None && MarkerStyle.Width.Value > 0;
            }
        }

        public float MarkerSize
        {
            set
            {
                MarkerStyle.Width = new NLength(value);
                MarkerStyle.Height = new NLength(value);
                MarkerStyle.Visible = value > 0 && MarkerStyle.PointShape != PointShape.None;
            }
        }

        /// <summary>
        /// Virtual, so AreaAskSeries can feed the ask arrays through the same path.
        /// </summary>
        public virtual void Update(IStockChartDataModel stockDm)
        {
            Update(stockDm.ArXval, stockDm.ArClose);
        }

        public void Update(IEnumerable xData, IEnumerable yData)
        {
            // X and Y values are filled in separate passes from the two sequences.
            XValues.FillDoubleSeriesFromEnumerable(xData);
            Values.FillDoubleSeriesFromEnumerable(yData);
        }
    }

    /// <summary>
    /// The area of the ask-side closes.
    /// </summary>
    public class AreaAskSeries : AreaSeries
    {
        public AreaAskSeries(Color color, float lineWidth)
            : base(color, lineWidth)
        {
        }

        public override void Update(IStockChartDataModel stockDm)
        {
            Update(stockDm.ArXvalAsk, stockDm.ArCloseAsk);
        }
    }
}
