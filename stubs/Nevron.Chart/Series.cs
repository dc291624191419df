// Stand-in for Nevron Chart, which no registry serves: series data (value lists) and the stock series with its candle and bar styles.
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
}
