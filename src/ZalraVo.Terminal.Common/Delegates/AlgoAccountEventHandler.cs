/*
 * Handler taking a single AlgoAccountModel.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoAccountEventHandler(AlgoAccountModel model);
}
