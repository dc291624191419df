/*
 * Carries what every shape template shares: an id string, name, description, selection state and
 * window number.
 */
namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface ICommonProperties : IVisualizationProperties
{
    string Guid { get; set; }
    string Name { get; set; }
    string Description { get; set; }
    bool IsSelected { get; set; }
    int WindowId { get; set; }
}
