/*
 * Handler receiving a List of InsiderSummary values and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void InsiderSummaryEventHandler(List<InsiderSummary> values);
}
