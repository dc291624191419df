/*
 * Handler signature receiving a List of FundOwnership values, returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void FundOwnershipEventHandler(List<FundOwnership> values);
}
