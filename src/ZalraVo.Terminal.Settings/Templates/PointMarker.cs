/*
 * Names nine point marker shapes: bar, cones, sphere, crosses and a star.
 */
namespace ZalraVo.Terminal.Settings.Templates
{
    public enum PointMarker
    {
        Bar,
        Cone,
        InvertedCone,
        Sphere,
        Cross,
        DiagonalCross,
        LineCross,
        LineDiagonalCross,
        Star,
    }
}
