/*
 * Volume choice: last used (0) or default, in the same order as DeviationUsage.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum VolumeUsage
    {
        LastUsed,
        ByDefault
    }
}
