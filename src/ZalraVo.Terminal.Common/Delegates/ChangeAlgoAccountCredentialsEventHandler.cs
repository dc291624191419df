using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    /// <summary>
    /// Represents the method that will handle a change algo account credentials event
    /// </summary>
    /// <param name="serverModel">Server model</param>
    /// <param name="accountId">Account ID before change</param>
    /// <param name="accountCredentials">New account credentials</param>
    public delegate void ChangeAlgoAccountCredentialsEventHandler(IAlgoServerModel serverModel, string accountId, AlgoAccountCredentials accountCredentials);
}
