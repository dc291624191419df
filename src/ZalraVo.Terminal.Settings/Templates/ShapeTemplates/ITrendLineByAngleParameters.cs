/*
 * Two time and value points, a ray flag and an angle describe a trend line set by angle.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface ITrendLineByAngleParameters : IParameters
{
    DateTime Time1 { get; set; }
		
    double Value1 { get; set; }
		
    DateTime Time2 { get; set; }
		
    double Value2 { get; set; }
		
    bool IsRay { get; set; }
		
    double Angle { get; set; }
}
