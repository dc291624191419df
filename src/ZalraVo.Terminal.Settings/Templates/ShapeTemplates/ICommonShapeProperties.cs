/*
 * Adds a background-drawing flag to the line color, width and style.
 */
namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface ICommonShapeProperties : ICommonLineProperties
{
    bool IsDrawAsBackground { get; set; }
}
