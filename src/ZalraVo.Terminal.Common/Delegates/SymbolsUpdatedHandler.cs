/*
 * Handler taking one SymbolListReport object and returning nothing.
 */
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void SymbolsUpdatedHandler(SymbolListReport symbolsListReport);
}
