/*
 * Callback that maps a symbol name to a List of ToolTipRow entries.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate List<ToolTipRow> GetSymbolToolTipRowsHandler(string symbolName);
}
