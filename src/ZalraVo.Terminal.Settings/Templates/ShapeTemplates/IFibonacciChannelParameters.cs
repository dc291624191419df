/*
 * Three time and value anchor points and an IsRay flag fix where a Fibonacci channel sits on the
 * chart.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IFibonacciChannelParameters : IParameters
{
    DateTime Time1 { get; set; }
		
    double Value1 { get; set; }
		
    DateTime Time2 { get; set; }
		
    double Value2 { get; set; }
		
    DateTime Time3 { get; set; }
		
    double Value3 { get; set; }
		
    bool IsRay { get; set; }
}
