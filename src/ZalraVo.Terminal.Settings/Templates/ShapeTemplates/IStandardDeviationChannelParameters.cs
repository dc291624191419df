/*
 * Two times, a ray flag and a number of deviations describe a standard deviation channel.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IStandardDeviationChannelParameters : IParameters
{
    DateTime Time1 { get; set; }
		
    DateTime Time2 { get; set; }
		
    bool IsRay { get; set; }
		
    double Deviations { get; set; }
}
