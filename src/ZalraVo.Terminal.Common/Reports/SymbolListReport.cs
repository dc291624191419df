/*
 * Returns the symbols and currencies that answer a symbol list request. Both lists stay null until
 * assigned.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Reports
{
    /// <summary>
    /// Report depends on Request. 
    /// </summary>
    public class SymbolListReport : Report
    {
        public List<Symbol> Symbols { get; set; }
        public List<Currency> Currencies { get; set; }

        public SymbolListReport()
        {
        }
    }
}
