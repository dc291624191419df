/*
 * Gives text templates a WPF color, a size and a font family name beside the common properties.
 */
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface ICommonTextProperties : ICommonProperties
{
    Color Color { get; set; }
    int Size { get; set; }
    string FontFamilyName { get; set; }
}
