/*
 * Adds a WPF color, a LineWidth and a LineStyle to the common shape properties.
 */
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface ICommonLineProperties : ICommonProperties
{
    Color Color { get; set; }
		
    LineWidth Width { get; set; }
		
    LineStyle Style { get; set; }
}
