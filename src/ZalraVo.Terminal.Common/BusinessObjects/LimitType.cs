/*
 * Limit kinds: None (0), Regular, Iceberg and Hidden.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum LimitType
    {
        None,
        Regular,
        Iceberg,
        Hidden
    }
}
