/*
 * Same groups as MarketWatchSymbolGroups, except that All replaces Favorites at value 0.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum MobileHubSymbolGroupsUpdates
    {
        All,
        MostTraded,
        TopRisers,
        TopFallers,
        MostVolatile
    }
}
