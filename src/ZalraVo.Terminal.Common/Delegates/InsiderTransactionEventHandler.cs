/*
 * Handler receiving a List of InsiderTransaction values and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void InsiderTransactionEventHandler(List<InsiderTransaction> values);
}
