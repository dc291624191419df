using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    /// <summary>
    /// Represents the method that will handle a remove account event
    /// </summary>
    /// <param name="serverModel">Server model</param>
    /// <param name="model">Account</param>
    public delegate void RemoveAlgoAccountEventHandler(IAlgoServerModel serverModel, AlgoAccountModel model);
}
