/*
 * Two symbol group kinds; Favorites is declared first, so it is the default value.
 */
namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models
{
    public enum SymbolGroupType
    {
        Favorites,
        Portfolio
    }
}
