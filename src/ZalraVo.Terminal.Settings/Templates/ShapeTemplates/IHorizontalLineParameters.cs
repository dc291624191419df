/*
 * A horizontal line needs only a single value to be placed.
 */
namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IHorizontalLineParameters : IParameters
{
    double Value { get; set; }
}
