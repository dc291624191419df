/*
 * Contract for a vertical line set by a single DateTime rather than an array.
 */
using System;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IParametersVerticalLine
    {
        DateTime Time { get; set; }
    }
}
