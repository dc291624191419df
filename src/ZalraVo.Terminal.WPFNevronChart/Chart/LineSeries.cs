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
    /// A close-price line. Markers are off until a shape and a size are set.
    /// </summary>
    public class LineSeries : NLineSeries, ILineSeries
    {
        /// <summary>
        /// No fill and no markers; only the border stroke draws the line.
        /// </summary>
        public LineSeries(Color color, float lineWidth)
        {
            DataLabelStyle.Visible = false;
            UseXValues = true;
            BorderStyle = new NStrokeStyle(lineWidth, color, LinePattern.Solid, 0, 1);
            MarkerStyle.Visible = false;
        }

        public Color LineColor
        {
            get { return BorderStyle.Color; }
            set { BorderStyle.Color = value; }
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
            set
            {
                MarkerStyle.PointShape = value;
                // Markers show only with a shape other than None and a positive size, so the shape
                // and the size can be set in either order.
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

        public virtual void Update(IStockChartDataModel stockDm)
        {
            Update(stockDm.ArXval, stockDm.ArClose);
        }

        /// <summary>
        /// Virtual so a subclass can reshape the points before they are filled in.
        /// </summary>
        public virtual void Update(IEnumerable xData, IEnumerable yData)
        {
            XValues.FillDoubleSeriesFromEnumerable(xData);
            Values.FillDoubleSeriesFromEnumerable(yData);
        }
    }

    /// <summary>
    /// The line of the ask-side closes.
    /// </summary>
    public class LineAskSeries : LineSeries
    {
        public LineAskSeries(Color color, float lineWidth)
            : base(color, lineWidth)
        {
        }

        public override void Update(IStockChartDataModel stockDm)
        {
            Update(stockDm.ArXvalAsk, stockDm.ArCloseAsk);
        }
    }

    /// <summary>
    /// A line that holds each value until the next point: a corner point at the next X with the
    /// previous Y is put before every point but the first.
    /// </summary>
    public class StepLineSeries : LineSeries
    {
        public StepLineSeries(Color color, float lineWidth)
            : base(color, lineWidth)
        {
        }

        /// <summary>
        /// Example: x 1,2,3 and y 10,20,30 give (1,10),(2,10),(2,20),(3,20),(3,30). Input stops at
        /// the shorter sequence, and values must convert to double.
        /// </summary>
        public override void Update(IEnumerable xData, IEnumerable yData)
        {
            var xs = new List<double>();
            var ys = new List<double>();
            IEnumerator y = yData.GetEnumerator();
            foreach (object xObj in xData)
            {
                if (!y.MoveNext())
                    break;
                double x = Convert.ToDouble(xObj);
                // The corner point keeps the previous Y up to the new X, which makes the vertical
                // step.
                if (ys.Count > 0)
                {
                    xs.Add(x);
                    ys.Add(ys[ys.Count - 1]);
                }
                xs.Add(x);
                ys.Add(Convert.ToDouble(y.Current));
            }
            base.Update(xs, ys);
        }
    }
}
