/*
 * A price label is placed at one time and value point, with a left or right marker position.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IPriceLabelParameters : IParameters
{
    DateTime Time { get; set; }
    double Value { get; set; }
    PriceLabelPosition MarkerPosition { get; set; }
}
