/*
 * Handler receiving a list of CashFlow values.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void CashFlowEventHandler(List<CashFlow> values);
}
