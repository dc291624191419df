/*
 * Symbol list filters; All is declared first, so it is the default value.
 */
namespace ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog
{
    public enum FilterType { All, Visible, Portfolio }
}
