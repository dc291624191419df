/*
 * Point shapes with explicit values 0 to 8; Bar is the default.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum IndicatorPointShapes
    {
        Bar = 0,
        Cone = 1,
        InvertedCone = 2,
        Sphere = 3,
        Cross = 4,
        DiagonalCross = 5,
        LineCross = 6,
        LineDiagonalCross = 7,
        Star = 8
    }
}
