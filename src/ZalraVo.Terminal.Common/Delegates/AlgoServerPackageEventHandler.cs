/*
 * Handler taking an algo server model and an optional package, which defaults to null when a
 * caller omits it.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoServerPackageEventHandler(IAlgoServerModel serverModel, AlgoPackageInfo package = null);
}
