/*
 * Says on which side, left or right, a price label's marker is placed.
 */
namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public enum PriceLabelPosition
{
    Left,
    Right
}
