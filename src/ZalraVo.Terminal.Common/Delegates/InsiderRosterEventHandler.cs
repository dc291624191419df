/*
 * Handler receiving a List of InsiderRoster values and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void InsiderRosterEventHandler(List<InsiderRoster> values);
}
