/*
 * Handler receiving a List of MergerAndAcquisition objects and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void MergerAndAcquisitionsEventHandler(List<MergerAndAcquisition> mergerAndAcquisitions);
}
