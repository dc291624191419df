/*
 * Main series with System.Drawing line color, visibility and write-only width, pattern and marker
 * settings.
 */
using Nevron.Chart;
using Nevron.GraphicsCore;
using System.Drawing;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface ILineSeries : IMainSeries
    {
        Color LineColor { get; set; }
        bool Visible { get; set; }

        float LineWidth { set; }
        LinePattern LineStyle { set; }
        PointShape MarkerPointShape { set; }
        float MarkerSize { set; }
    }
}
