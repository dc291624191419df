namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

/// <summary>
/// The points and sizes that place a drawing on the chart.
/// </summary>
public interface IParameters : IProperties
{
}
