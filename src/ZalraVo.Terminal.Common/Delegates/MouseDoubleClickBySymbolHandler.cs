/*
 * Handler receiving a MarketWatchAction and a symbol name string.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void MouseDoubleClickBySymbolHandler(MarketWatchAction action, string symbolName);
}
