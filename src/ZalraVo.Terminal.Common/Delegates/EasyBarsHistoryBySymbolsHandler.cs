/*
 * Handler signature taking one BarsHistoryBySymbolsEventArgs object and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void EasyBarsHistoryBySymbolsHandler(BarsHistoryBySymbolsEventArgs e);
}
