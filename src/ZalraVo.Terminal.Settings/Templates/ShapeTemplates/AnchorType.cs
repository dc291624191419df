/*
 * Names the four corners that label parameters use as their Anchor.
 */
namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public enum AnchorType
{
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
}
