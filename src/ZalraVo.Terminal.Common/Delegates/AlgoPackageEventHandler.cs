/*
 * Handler taking a single AlgoPackageInfo.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoPackageEventHandler(AlgoPackageInfo packageInfo);
}
