/*
 * Callback that maps a symbol name to a Symbol object.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate Symbol GetSymbolByNameCallBackHandler(string symbolName);
}
