/*
 * Series of markers; its Update overload takes per-point x, y, nullable colors and point shapes,
 * and Clear empties it.
 */
using System.Collections.Generic;
using Nevron.Chart;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IMarkerSeries : IMainSeries
    {
        System.Drawing.Color MarkerColor { get; set; }
        float MarkerSize { get; set; }
        void Update(IList<double> xData, IList<double> yData, IList<System.Drawing.Color?> colors, IList<PointShape> shapes);
        void Clear();
    }
}
