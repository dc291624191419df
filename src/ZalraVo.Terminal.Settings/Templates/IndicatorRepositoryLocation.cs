/*
 * Names five indicator repository locations: embedded, and local or common repositories and
 * extensions.
 */
namespace ZalraVo.Terminal.Settings.Templates
{
    public enum IndicatorRepositoryLocation
    {
        Embedded,
        LocalRepository,
        LocalExtensions,
        CommonRepository,
        CommonExtensions
    }
}
