// Stand-in for Nevron Chart, which no registry serves: series data (value lists), the stock series with its candle and bar styles, and the line, area, bar and point series with their strokes, fills and markers.
using System;
using System.Collections;
using System.Collections.Generic;
using Nevron.GraphicsCore;

namespace Nevron.Chart
{
    public class NDataSeriesDouble : List<double>
    {
        public void FillFromEnumerable(IEnumerable values)
        {
            Clear();
            foreach (var value in values)
                Add(Convert.ToDouble(value));
        }
    }

    public class NDataLabelStyle
    {
        public bool Visible { get; set; } = true;
    }

    public abstract class NSeries
    {
        public string Name { get; set; }

        public bool Visible { get; set; } = true;

        public NDataLabelStyle DataLabelStyle { get; } = new NDataLabelStyle();
    }

    public class NStockSeries : NSeries
    {
        public bool UseXValues { get; set; }

        public NDataSeriesDouble XValues { get; } = new NDataSeriesDouble();

        public NDataSeriesDouble OpenValues { get; } = new NDataSeriesDouble();

        public NDataSeriesDouble HighValues { get; } = new NDataSeriesDouble();

        public NDataSeriesDouble LowValues { get; } = new NDataSeriesDouble();

        public NDataSeriesDouble CloseValues { get; } = new NDataSeriesDouble();

        public CandleStyle CandleStyle { get; set; }

        public NLength CandleWidth { get; set; } = new NLength(5, NGraphicsUnit.Point);

        public NStrokeStyle UpStrokeStyle { get; set; } = new NStrokeStyle();

        public NStrokeStyle DownStrokeStyle { get; set; } = new NStrokeStyle();

        public NStrokeStyle HighLowStrokeStyle { get; set; } = new NStrokeStyle();

        public NFillStyle UpFillStyle { get; set; }

        public NFillStyle DownFillStyle { get; set; }
    }

    public class NMarkerStyle
    {
        public bool Visible { get; set; }

        public PointShape PointShape { get; set; }

        public NLength Width { get; set; } = new NLength(5);

        public NLength Height { get; set; } = new NLength(5);

        public NFillStyle FillStyle { get; set; }

        public NStrokeStyle BorderStyle { get; set; } = new NStrokeStyle();
    }

    // Per-point styles, by data point index.
    public class NIndexedAttributeCollection : Dictionary<int, object>
    {
    }

    // A series of Y values placed at their own X values, or at their index.
    public abstract class NXYSeries : NSeries
    {
        public bool UseXValues { get; set; }

        public NDataSeriesDouble XValues { get; } = new NDataSeriesDouble();

        public NDataSeriesDouble Values { get; } = new NDataSeriesDouble();

        public NStrokeStyle BorderStyle { get; set; } = new NStrokeStyle();

        public NMarkerStyle MarkerStyle { get; set; } = new NMarkerStyle();

        public NIndexedAttributeCollection MarkerStyles { get; } = new NIndexedAttributeCollection();
    }

    public class NLineSeries : NXYSeries
    {
    }

    public class NAreaSeries : NXYSeries
    {
        public NFillStyle FillStyle { get; set; }
    }

    public class NBarSeries : NXYSeries
    {
        public NFillStyle FillStyle { get; set; }
    }

    public class NPointSeries : NXYSeries
    {
    }
}
