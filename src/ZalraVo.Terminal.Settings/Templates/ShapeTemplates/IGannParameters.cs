/*
 * A Gann shape is placed by one time and value point, a second time with no value, and a scale.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IGannParameters : IParameters
{
    DateTime Time1 { get; set; }
		
    double Value1 { get; set; }
		
    DateTime Time2 { get; set; }
		
    double Scale { get; set; }
}
