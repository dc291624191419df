/*
 * A vertical line needs only a single time to be placed.
 */
using System;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface IVerticalLineParameters : IParameters
{
    DateTime Time { get; set; }
}
