/*
 * Two time and value points plus a scale fix an ellipse's placement and proportions.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IEllipseParameters : IParameters
{
    DateTime Time1 { get; set; }
		
    double Value1 { get; set; }
		
    DateTime Time2 { get; set; }
		
    double Value2 { get; set; }
		
    double Scale { get; set; }
}
