namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

/// <summary>
/// Any group of drawing settings that the shape dialog shows on a tab.
/// </summary>
public interface IProperties
{
}
