/*
 * Handler pairing an algo server model with the account credentials for that server.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoAccountCredentialsEventHandler(IAlgoServerModel serverModel, AlgoAccountCredentials accountCredentials);
}
