/*
 * Handler receiving a List of IpoV2 objects and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void IpoEventHandler(List<IpoV2> upcomingIpos);
}
