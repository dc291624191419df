/*
 * Looks up a Symbol by its name string through GetSymbolOrNull.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ISymbolProvider
    {
        Symbol GetSymbolOrNull(string symbolName);
    }
}
