/*
 * Handler receiving a list of BalanceSheet values.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void BalanceSheetEventHandler(List<BalanceSheet> values);
}
