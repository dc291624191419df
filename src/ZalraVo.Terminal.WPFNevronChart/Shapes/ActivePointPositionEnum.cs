/*
 * Nine positions on a three-by-three grid, from TopLeft to BottomRight, plus UnknownPosition,
 * which is the default 0.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using System.Drawing.Drawing2D;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public enum ActivePointPositionEnum
    {
        UnknownPosition,
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
