/*
 * Handler signature taking one EasyPairBarsHistoryBySymbolsEventArgs object and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void EasyPairBarsHistoryBySymbolsHandler(EasyPairBarsHistoryBySymbolsEventArgs e);
}
