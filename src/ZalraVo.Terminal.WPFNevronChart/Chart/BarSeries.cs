using Nevron.Chart;
using Nevron.GraphicsCore;
using System.Collections;
using System.Drawing;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Extensions;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// Bars from zero: the volumes of the bid-side bars, or the values of a histogram indicator.
    /// </summary>
    public class BarSeries : NBarSeries, IBarSeries
    {
        public BarSeries()
        {
            DataLabelStyle.Visible = false;
            UseXValues = true;
        }

        public Color BarColor
        {
            set
            {
                FillStyle = new NColorFillStyle(value);
                BorderStyle.Color = value;
            }
        }

        public virtual void Update(IStockChartDataModel stockDm)
        {
            Update(stockDm.ArXval, stockDm.ArVolume);
        }

        public void Update(IEnumerable xData, IEnumerable yData)
        {
            XValues.FillDoubleSeriesFromEnumerable(xData);
            Values.FillDoubleSeriesFromEnumerable(yData);
        }
    }

    /// <summary>
    /// The volumes of the ask-side bars.
    /// </summary>
    public class BarAskSeries : BarSeries
    {
        public override void Update(IStockChartDataModel stockDm)
        {
            Update(stockDm.ArXvalAsk, stockDm.ArVolumeAsk);
        }
    }
}
