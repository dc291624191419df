/*
 * Handler receiving a List of Alert objects and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ServiceAlertEventHandler(List<Alert> alerts);
}
