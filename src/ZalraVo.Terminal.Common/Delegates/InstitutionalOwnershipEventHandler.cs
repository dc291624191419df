/*
 * Handler receiving a List of InstitutionalOwnership values and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void InstitutionalOwnershipEventHandler(List<InstitutionalOwnership> values);
}
