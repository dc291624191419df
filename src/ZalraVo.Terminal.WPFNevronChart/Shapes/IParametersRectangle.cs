/*
 * Contract for shapes placed by an array of times and an array of values.
 */
using System;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IParametersRectangle
    {
        DateTime[] Time { get; set; }
        
        double[] Value { get; set; }
    }
}
