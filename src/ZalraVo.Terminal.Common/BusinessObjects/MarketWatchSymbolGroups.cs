/*
 * Symbol groups for market watch, with Favorites as value 0.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum MarketWatchSymbolGroups
    {
        Favorites,
        MostTraded,
        TopRisers,
        TopFallers,
        MostVolatile
    }
}
