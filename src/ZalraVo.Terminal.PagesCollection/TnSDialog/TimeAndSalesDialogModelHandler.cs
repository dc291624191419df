/*
 * Callback that returns a symbol's trade transactions and reports success separately through the
 * out flag.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.PagesCollection.TnSDialog
{
    public delegate List<TradeTransaction> GetHistoryBySymbolCallBackHandler(string uniqueSymbolName, out bool isSuccess);
}
