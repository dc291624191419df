/*
 * Text is placed at one time and value point with a rotation angle.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface ITextParameters : IParameters
{
    DateTime Time { get; set; }
    double Value { get; set; }
    double Angle { get; set; }
}
