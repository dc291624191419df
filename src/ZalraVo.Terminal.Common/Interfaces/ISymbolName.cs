/*
 * Exposes a read-only Symbol for implementers to supply.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ISymbolName
    {
        Symbol Symbol { get; }
    }
}
