/*
 * Contract for a regression channel given by a time array and an IsRaw flag; it has no value
 * array.
 */
using System;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IParametersRegressionChannel
    {
        DateTime[] Time { get; set; }

        bool IsRaw { get; set; }
    }
}
