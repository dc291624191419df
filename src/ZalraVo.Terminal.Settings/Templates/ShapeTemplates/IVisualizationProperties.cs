/*
 * Holds eleven Is...Selected flags, one for each period named from S1 through Monthly, marking
 * which of those periods are selected for a template.
 */
namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IVisualizationProperties : IProperties
{
    bool IsS1Selected { get; set; }
    bool IsS10Selected { get; set; }
    bool IsM1Selected { get; set; }
    bool IsM5Selected { get; set; }
    bool IsM15Selected { get; set; }
    bool IsM30Selected { get; set; }
    bool IsH1Selected { get; set; }
    bool IsH4Selected { get; set; }
    bool IsDailySelected { get; set; }
    bool IsWeeklySelected { get; set; }
    bool IsMonthlySelected { get; set; }
}
