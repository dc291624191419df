/*
 * Contract for an object that holds a list of FiboLevel entries, with one color, line width and
 * line style shared by all of them.
 */
using System.Collections.Generic;
using System.Windows.Media;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IFiboLevels
    {
        List<FiboLevel> LstFiboLevels { get; set; }
        Color FiboLevelsColor { get; set; }
        IndicatorLineWidths FiboLevelWidth { get; set; }
        IndicatorLineStyles FiboLevelStyle { get; set; }
    }
}
