/*
 * Symbol choice: Automatic (0), last used, or default.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum SymbolUsage
    {
        Automatic,
        LastUsed,
        ByDefault
    }
}
