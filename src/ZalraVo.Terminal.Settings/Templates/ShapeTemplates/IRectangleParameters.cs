/*
 * Two time and value corner points are all that a rectangle needs for its placement.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IRectangleParameters : IParameters
{
    DateTime Time1 { get; set; }
		
    double Value1 { get; set; }
		
    DateTime Time2 { get; set; }
		
    double Value2 { get; set; }
}
