/*
 * A regression channel needs only two times and a ray flag, with no values.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IRegressionChannelParameters : IParameters
{
    DateTime Time1 { get; set; }
		
    DateTime Time2 { get; set; }
		
    bool IsRay { get; set; }
}
