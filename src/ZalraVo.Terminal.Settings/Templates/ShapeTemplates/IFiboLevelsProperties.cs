/*
 * Describes Fibonacci level drawing: one color, width and style shared by all levels, the level
 * set itself, and a method returning a default list of level templates.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IFiboLevelsProperties : IProperties  
{
    Color LevelColor { get; set; }
		
    LineWidth LevelWidth { get; set; }
		
    LineStyle LevelStyle { get; set; }
		
    FiboLevels Levels { get; set; }

    List<FiboLevelTemplate> GetDefaultLevels();
}
