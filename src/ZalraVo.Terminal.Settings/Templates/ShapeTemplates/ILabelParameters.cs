/*
 * Places a label by X and Y distances from an anchor corner, plus an angle.
 */
namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public interface ILabelParameters : IParameters
{
    int XDistance { get; set; }
    int YDistance { get; set; }
    AnchorType Anchor { get; set; }
    double Angle { get; set; }
}
