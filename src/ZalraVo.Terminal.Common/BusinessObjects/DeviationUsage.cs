/*
 * Two choices for which deviation to apply: the last one used, or the default.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum DeviationUsage
    {
        LastUsed,
        ByDefault
    }
}
