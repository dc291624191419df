/*
 * Two time and value points, a scale and an ellipse flag give an arcs shape its position and form.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IArcsParameters : IParameters
{
    DateTime Time1 { get; set; }
		
    double Value1 { get; set; }
		
    DateTime Time2 { get; set; }
		
    double Value2 { get; set; }
		
    double Scale { get; set; }
		
    bool IsEllipse { get; set; }
}
