/*
 * Handler receiving a List of Split objects and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void SplitsEventHandler(List<Split> splits);
}
